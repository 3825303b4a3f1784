/*
 * Animates a waiting label: every delayTime seconds it redraws the shared static text followed by
 * a number of dots that cycles 1, 2, 3, 4, 5, 0.
 */
using UnityEngine;

public class UILoginWaiting : UIBase
{
    public UILabel content;

    public static string text;


    public float delayTime = 0f;
    private float durTime = 0f;
    float timeCount = 0;
    void Update()
    {
        this.durTime += Time.deltaTime;
        if (this.durTime < this.delayTime)
        {
            return;
        }
        this.durTime = 0f;
        timeCount++;
        if (timeCount >5)
        {
            timeCount = 0;
        }


        content.text = text;
        for (int i = 0;i < timeCount;++i)
        {
            content.text += ".";
        }
    }
}

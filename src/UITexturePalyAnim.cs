/*
 * While enabled, a coroutine shows a random one of three dice sprites every mShowTime seconds. It
 * is started by name so OnDisable can stop it by the same name.
 */
using UnityEngine;
using System.Collections;

public class UITexturePalyAnim : MonoBehaviour
{
    public float mShowTime;
    public UISprite mTexture;
    private string[] diceIcon = { "icon_1和5點", "icon_2和3點", "icon_4和6點"};
    void OnEnable()
    {


        StartCoroutine("PlayAnim");
    }

    IEnumerator PlayAnim()
    {
        while (true)
        {
            // The integer Range excludes its upper bound, so id is 0, 1 or 2, matching the three
            // names.
            int id = Random.Range(0, 3);
            mTexture.spriteName = diceIcon[id];
            yield return new WaitForSeconds(mShowTime);
        }
    }

    void OnDisable()
    {
        StopCoroutine("PlayAnim");
    }

}

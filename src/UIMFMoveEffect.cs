/*
 * Drives the fly-in icons shown after UIMFPress finishes. Awake assigns each sprite, staggers its
 * tweens and hides it; Play reveals them all and starts the shared tween; OnEndFly hides the
 * effect objects.
 */
using UnityEngine;

public class UIMFMoveEffect : MonoBehaviour
{
    public UIPlayTween mTween;

    public GameObject[] srcsplist = null;
    public GameObject[] effectlist = null;
  
    void Awake()
    {
        float duration = 0.8f; //动画播放时间
        float delay = 0.2f;  

        for (int i = 0; i < srcsplist.Length; i++)
        {
            GameObject go = srcsplist[i];
            UISprite target = go.GetComponent<UISprite>();
            // Sprite names follow the array index: jmf01 for index 0 up to jmf09 for index 8.
            DynamicAtlasMgr.Instance.SetUISprite(target, "Icon/jmf/jmf0" + (i + 1), null);

            TweenTransform ctween = go.GetComponent<TweenTransform>();
            ctween.duration = duration;
            // Delays repeat in groups of four. Index 5 moves after 0.2 s and starts scaling at 0.8
            // + 0.2 = 1.0 s, once its own move has finished.
            ctween.delay = (i % 4) * delay;


            TweenScale sctween = go.GetComponent<TweenScale>();
            sctween.duration = duration;
            sctween.delay = duration + (i % 4) * delay;

            go.transform.parent.gameObject.SetActive(false);
        }        
    }

    //飞入后调用这个
    public void OnEndFly()
    {       for (int i = 0; i < srcsplist.Length; i++)
        {
            if (effectlist[i]!=null)
             effectlist[i].transform.gameObject.SetActive(false);
        }
    }

    public void Play()
    {
        for (int i = 0; i < srcsplist.Length; i++)
        {
            if (srcsplist[i]!=null)
            srcsplist[i].transform.parent.gameObject.SetActive(true);
        }

        mTween.Play(true);       
    }
}

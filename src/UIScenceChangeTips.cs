/*
 * After the loading screen event, shows the current map's name with a scale tween when
 * c_scensechangecfg enables it for that map. The sequence is a 0.5-second wait, then Play opens
 * the label over 0.4 seconds. restPlay follows 3 seconds later and closes it over 0.2 seconds, and
 * End then flattens the scale.
 */
using UnityEngine;

public class UIScenceChangeTips : MonoBehaviour {

    public TweenScale tween;
    public UILabel mapnamelbl;
    UIFont mfont;
    void Awake()
    {

        // Registered here and removed in OnDestroy, so the listener lives exactly as long as this
        // object.
        Messenger.AddListener("Key_LoadingSceneActive", OnLoadingDisable);
        mfont = Resources.Load<UIFont>("Font/font_x_1/font_x_1");
        tween.gameObject.SetActive(false);
        tween.enabled = false;

    }

    void OnDestroy()
    {
        Messenger.RemoveListener("Key_LoadingSceneActive", OnLoadingDisable);
    }
    void OnLoadingDisable()
    {
        // Maps missing from the config count as false, so their name is not shown.
        bool showName = c_scensechangecfg.GetThis(LevelManager.currentMapId);
        
        if (!showName) return;
        Invoke("Play", 0.5f);
    }

    void Play()
    {
        MapSettingInfo info = MapManager.Instance.GetMapSettingInfo(LevelManager.currentMapId);
        if (info != null)
        {

            mapnamelbl.bitmapFont = mfont;
            mapnamelbl.text = info.name;
            tween.gameObject.SetActive(true);
            // Starts almost flat on y, so the forward tween opens the label vertically.
            tween.transform.localScale = new Vector3(1f, 0.0001f, 1f);
            // Clears the End callback left by a previous reverse play, so it does not fire when
            // this forward play finishes.
            tween.onFinished.Clear();
            tween.duration = 0.4f;
            tween.PlayForward();
        }
        // Scheduled even when the map has no setting info, in which case the reverse play runs on
        // the old state.
        Invoke("restPlay", 3);
    }
    void restPlay()
    {
        tween.duration = 0.2f;
        tween.AddOnFinished(End);
        tween.PlayReverse();
    }
    void End()
    {
        tween.transform.localScale = new Vector3(0.0001f, 0.0001f, 1f);
    }

    bool flag = true;
    void OnEnable()
    {
       
    }
}

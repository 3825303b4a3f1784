/*
 * Keeps this object's child UISprite matching a target sprite's width and/or height every frame.
 * Start switches the component off when either sprite is missing.
 */
using UnityEngine;

public class BgSimpleAutoSize : MonoBehaviour {
    public UISprite mTargetBgSp;

    private UISprite mSprite;
    public bool fixeWidth = false;
    public bool fixeHeight = false;
    void Start()
    {
        mSprite = GetComponentInChildren<UISprite>(true);

        if (mTargetBgSp == null || mSprite == null)
        {
            // Disabling stops Update, which would otherwise dereference the missing sprites.
            this.enabled = false;
            return;
        }
        this.enabled = true;
    }

    /// <summary>
    /// 重启此方法
    /// </summary>
    public void Restart()
    {
        Start();
    }

    // Update is called once per frame
    void Update()
    {
        if(fixeWidth)
            mSprite.width = mTargetBgSp.width;
        if (fixeHeight)
            mSprite.height = mTargetBgSp.height;
    }
}

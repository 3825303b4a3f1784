/*
 * One row of the amulet list. Awake finds the labels, button and icon by child path, so the prefab
 * must keep those names. IsSetGray tints the labels, every sprite under bg and the icon either
 * grey or white. SetTexture loads the icon by asset path and keeps the texture handle, releasing
 * the old one on reload and on destroy.
 */
using System;
using UnityEngine;
public class UIHongmengAmuletItem : MonoBehaviour
{
    [HideInInspector]
    public UILabel placeName;
    [HideInInspector]
    public UILabel numberUILabel;
    [HideInInspector]
    public UILabel labelUILabel;
    [HideInInspector]
    public UILabel lineNumber;
    [HideInInspector]
    public UIButton btn;
    [HideInInspector]
    public UITexture spriteIcon;

    public Color gray;

    private Transform bgParent;
    private UITextureContext textureContent;

    private void Awake()
    {
        placeName = transform.Find("placeName").GetComponent<UILabel>();
        numberUILabel = transform.Find("rest/number").GetComponent<UILabel>();
        labelUILabel = transform.Find("rest/label").GetComponent<UILabel>();
        lineNumber = transform.Find("line/lineNumber").GetComponent<UILabel>();
        btn = transform.Find("btn").GetComponent<UIButton>();
        spriteIcon = transform.Find("bg/SpriteIcon").GetComponent<UITexture>();
    }

    public void IsSetGray(bool isGray)
    {
        // Leaving gray at black in the inspector falls back to a fixed colour.
        Color grayColor = gray == Color.black ? new Color(180 / 255f, 182 / 255f, 185 / 255f, 1f) : gray;

        Color resultColor = isGray ? grayColor: Color.white;

        placeName.color = resultColor;
        numberUILabel.color = resultColor;
        labelUILabel.color = resultColor;

        // bg is looked up again on every call.
        bgParent = transform.Find("bg");
        UISprite[] sprites = bgParent.GetComponentsInChildren<UISprite>();
        foreach (UISprite sprite in sprites)
        {
            sprite.color = resultColor;
        }
        spriteIcon.color = resultColor;
    }

    public void SetTexture(string abName)
    {
        if (textureContent != null)
        {
            textureContent.Release();
            textureContent = null;
        }

        // The resource name is the part after the last slash, e.g. a/b/icon gives icon; with no
        // slash the whole string is used.
        string resName = abName.Substring(abName.LastIndexOf('/') + 1);
        textureContent = UIHelper.LoadTex(abName, resName, spriteIcon);
    }

    public void OnDestroy()
    {
        if (textureContent != null)
        {
            textureContent.Release();
            textureContent = null;
        }
    }
}

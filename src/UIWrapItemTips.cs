/*
 * Shows a tip panel for a wrap item with its description, activation and equip attributes, battle
 * points, owned versus needed count, and a rotatable 3D model. Init looks up the item's
 * WrapItemShowData from its first extended parameter. When none exists, it closes without base
 * initialisation, so every later step can rely on CurShowData being set. The base class then
 * drives SetContentLayout and AdjustContentPos, and Close releases the loaded model and clears the
 * show data.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIWrapItemTips : UIPropTipsBase
{
    public UILabel mPropDes;
    public UILabel mActivePropertyDes;
    public UILabel mEquipPropertyDes;
    public UILabel mNeedCount;

    public UIAddModelWithEffect mModelLoader;
    public UITexture mModelTex;
    public RotateObj mRotateObj;
    public UILabel mBattlePoint;

    private WrapItemShowData CurShowData { get; set; }

    public override void Init(Item item, List<UITips.UITipsBtnInfo> list, params object[] data)
    {
        // The item's first extended parameter is the key for its show data.
        CurShowData = ItemSetting.GetWrapItemShowData(item.info.aryExtParam[0]);
        if (CurShowData == null)
        {
            Close();
            return;
        }
        base.Init(item, list, data);
    }

    public override void Close()
    {
        base.Close();
        mModelLoader.ReleaseModelAndEffect();
        CurShowData = null;
    }

    protected override void SetContentLayout()
    {
        base.SetContentLayout();
        mPropDes.text = CurItem.info.szIntro;
        var totm = WardrobeSetting.GetMagicData(CurShowData.WrapTypeId, 0);
        if (totm != null)
        {
            // Attribute slots 0 to 4 describe the activation effects, and slots 5 to 7 the equip
            // effects.
            mActivePropertyDes.text = GetMagicDes(totm.sMagicAttrib, 0, 5);
            mEquipPropertyDes.text = GetMagicDes(totm.sMagicAttrib, 5, 3);
        }
        else
        {
            mActivePropertyDes.text = string.Empty;
            mEquipPropertyDes.text = string.Empty;
        }
        
        // Sections whose text ended up empty are hidden, and AdjustContentPos then gives them no
        // height.
        mActivePropertyDes.transform.parent.gameObject.SetActive(!string.IsNullOrEmpty(mActivePropertyDes.text));
        mEquipPropertyDes.transform.parent.gameObject.SetActive(!string.IsNullOrEmpty(mEquipPropertyDes.text));

        mBattlePoint.text = string.Format("啟動戰力: +{0}", totm != null ? totm.nBattlePoint : 0);
        var haveCount = ItemManager.instance.GetItemNumInBag(CurItem.index);
        // The owned count is green when it meets the need and red otherwise, followed by the need
        // in yellow; for example, 3 owned of 5 shows a red 3 over a yellow 5.
        mNeedCount.text = haveCount >= CurShowData.NeedCount ? string.Format("[00ff00]{0}[-][ffff00]/{1}[-]", haveCount, CurShowData.NeedCount) : string.Format("[ff0000]{0}[-][ffff00]/{1}[-]", haveCount, CurShowData.NeedCount);
        LoadModel();
    }

    protected override void AdjustContentPos()
    {
        base.AdjustContentPos();
        // Stacks the sections downward from 0; curY grows more negative as each non-empty section
        // adds its height and spacing.
        float curY = 0;
        SetLabelOffset(mPropDes, ref curY, 0);
        SetLabelOffset(mBattlePoint, ref curY, 0);
        mActivePropertyDes.transform.parent.localPosition = Vector3.up * curY;
        if (!string.IsNullOrEmpty(mActivePropertyDes.text))
        {
           curY -= mActivePropertyDes.height + mInterval - mActivePropertyDes.spacingY - mActivePropertyDes.transform.localPosition.y;
        }
        mEquipPropertyDes.transform.parent.localPosition = Vector3.up * curY;
        if (!string.IsNullOrEmpty(mEquipPropertyDes.text))
        {
            curY -= mEquipPropertyDes.height + mInterval - mEquipPropertyDes.spacingY - mEquipPropertyDes.transform.localPosition.y;
        }
 
        mNeedCount.transform.parent.localPosition = Vector3.up * curY;
    }

    /// <summary>
    /// Joins the descriptions of up to count slots from startIndex with newlines, stopping at the
    /// end of the array and leaving out empty descriptions; returns an empty string when none
    /// remain.
    /// </summary>
    private string GetMagicDes(MagicAttrib[] attrib, int startIndex, int count)
    {
        var des = "";
        for (int i = startIndex; i < startIndex + count && i < attrib.Length; i++)
        {
            // Attributes at or below MAGIC_ATTRIB.magic_invalid are empty slots and are skipped.
            if (attrib[i].attribType <= MAGIC_ATTRIB.magic_invalid)
                continue;
            var totalStr = UIHelper.GetMagicDesc(attrib[i], false);
            if (!string.IsNullOrEmpty(totalStr))
            {
                if (string.IsNullOrEmpty(des))
                    des = totalStr;
                else
                    des = string.Format("{0}\n{1}", des, totalStr);
            }
        }
        return des;
    }

    void LoadModel()
    {
        var param = new UIAddModelWithEffect.ModelWithEffectData();
        param.Pos = UIAddModelWithEffect.eModelDisplayPos.WrapItemTips;
        // The asset bundle and resource names are format patterns filled with the player's faction
        // id, and the bundle name is lowercased.
        param.ModelAbName = string.Format(CurShowData.AbName, Player.me.GetFactionId()).ToLower();
        param.ModelResName = string.Format(CurShowData.ResName, Player.me.GetFactionId());
        param.ModelTex = mModelTex;
        
        mModelLoader.LoadModelAndEffect(param);
        // Reads the mesh straight after the load call, so the loader must have set CurModelArgs by
        // then.
        mRotateObj.mTarget = mModelLoader.CurModelArgs.avatarMesh.transform;
    }

    /// <summary>
    /// Copies the field of view and the camera position and rotation from the show data into the
    /// model arguments.
    /// </summary>
    void OnCameraInfoCallback(UIModelArgs args)
    {
        args.fieldOfView = CurShowData.Fieldofview;
        args.cameraPosition = CurShowData.CameraPosition;
        args.cameraRotation = CurShowData.CameraRotation;
    }
}

/*
 * Presents three reward cards, each showing a pet, mount or outfit as a 3D model that a private
 * camera renders into a UI texture, and lets the player buy one. OpenWindow builds the models
 * through SetModel and then highlights the first card through SelCard. The select button checks
 * currency, then notifies the server script TaskSelectPetRide with the 1-based card index. For
 * mounts and outfits it first keeps the chosen model on a persistent node and shows an activation
 * tip whose callbacks finish the purchase. CloseWindow releases and destroys the models, that node
 * and the camera.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Engine;

public class UITaskSelect : UIBase
{
    // 默认的卡牌数
    private const int CardCount = 3;

    /// <summary>
    /// Set on open; SelCard, SetDiscount and the click handlers read ids, prices and currency from
    /// it.
    /// </summary>
    private UITaskSelectData myData;    //之前传入的数据

    public Transform portrait;
    public UILabel[] NameLabels;
    public UILabel[] DiscountLabels;
    public UILabel[] QualityLabels;
    public UILabel[] BattlepointLabels;
    public UISprite mTitle;
    public RotateObj[] rotateObjs;
    public GameObject[] CardObjs;
    public GameObject SelObj;
    public UILabel OriPriceLabel;
    public UILabel BtnLabel;
    public UITexture ModelTex;
    private Camera ModelCamera;
    /// <summary>
    /// Holds the chosen mount or outfit model. It is created on the first select click and
    /// destroyed in CloseWindow.
    /// </summary>
    GameObject m_parentNode;
    public UIWardrobeActiveComponent m_activeTips;


    /// <summary>
    /// Models are appended in card order and indexed by card number.
    /// </summary>
    private List<AvatarMesh> mAvatarMeshs = new List<AvatarMesh>();

    /// <summary>
    /// Starts at -1 so the first SelCard(0) passes the same-index check.
    /// </summary>
    private int mCurSelCard = -1;       //当前选择卡牌 

    /// <summary>
    /// 打开界面
    /// </summary>
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        // Before the base window opens, every label under each battle point label's parent
        // switches to the fight font.
        for (int i = 0; i < BattlepointLabels.Length; i++)
        {
            UILabel[] labels = BattlepointLabels[i].transform.parent.GetComponentsInChildren<UILabel>(true);
            for (int j = 0; j < labels.Length; ++j)
            {
                labels[j].mUseSelfFont = true;
                labels[j].bitmapFont = UIManager.Instance.mFightFont;
            }
        }

        base.OpenWindow(font, info);

        UIHelper.SetMeshCameraActive(false);

        myData = info.mUIData as UITaskSelectData;
        if (myData != null)
        {
            this.SetModel(myData);
            // The first card is selected only when data arrived, as SelCard dereferences myData.
            SelCard(0);
        }   
    }

    /// <summary>
    /// 选择卡牌
    /// </summary>
    /// <param name="index"></param>
    private void SelCard(int index)
    {
        // Selecting the card that is already selected does nothing.
        if (mCurSelCard != index)
        {
            mCurSelCard = index;
            SelObj.transform.parent = CardObjs[index].transform;
            SelObj.transform.localPosition = Vector3.zero;
            SelObj.SetActive(true);
            // The original price line shows only for paid cards. For card 1, with current 300 and
            // original 500, the button reads the currency name, then 300, then 領取; the free card 0
            // reads just 領取.
            OriPriceLabel.gameObject.SetActive(myData.CurPrices[index] > 0 );
            OriPriceLabel.text = myData.CurPrices[index] == 0 ? string.Empty : string.Format("原價:{0}{1}", UIHelper.ParseCurrency2LabelName((int)myData.CurType), myData.OrgPrices[index]);
            BtnLabel.text = myData.CurPrices[index] == 0 ? "領取" : string.Format("{0}{1}領取", UIHelper.ParseCurrency2LabelName((int)myData.CurType), myData.CurPrices[index]);
        }
    }

    private void SetModel(UITaskSelectData data)
    {
        if (data.bType == 1)
        {
            // The pet layout string must split on '|' into exactly six entries, a position at 2i
            // and an euler rotation at 2i+1 for each card; any other count uses the fixed layout.
            string[] mPetPosx = ConstDefineMgr.Instance.mPetPos.Split('|');
            bool mSetPos = (mPetPosx.Length == 6);
            // Pet battle points are fixed text per card rather than looked up.
            string[] mBattlePointString = new string[] { "7300+", "17500+", "34500+" };
            for (int Index = 0; Index < 3; Index++)
            {
                PetsSetting.PetsData petData = PetsSetting.GetDicPetBaseDataById((uint)data.lstIDs[Index]);
                if (petData != null)
                {
                    NpcTemplate petNpc = NpcSetting.LoadNpcTemplateData(petData.npcID);
                    if (petNpc != null)
                    {
                        var go = new GameObject(string.Format("mesh_{0}", Index));

                        if (!mSetPos)
                        {
                            // Fixed layout: card 0 sits at x 0.56 turned -15°, card 1 at x -0.44
                            // turned 15°, and card 2 at x -1.44 turned 45°.
                            go.transform.rotation = Quaternion.AngleAxis(-15f + Index * 30f, Vector3.up);
                            go.transform.position = new Vector3(0.56f - Index, 0.0f, 0.0f);
                        }
                        else
                        {
                            go.transform.position = Utils.VectorParse(mPetPosx[Index * 2]);
                            go.transform.eulerAngles = Utils.VectorParse(mPetPosx[1 + Index * 2]);
                        }


                        this.mAvatarMeshs.Add(go.AddComponent<AvatarMesh>());
                        string mAssetPath = petNpc.res;
                        // The skeleton bundle sits under actorskeleton/, and the mesh asset adds
                        // _Mesh to the same resource name.
                        string mAssetSKeletonPath = string.Format("actorskeleton/{0}", mAssetPath);
                        string mAssetMeshPath = string.Format("{0}_Mesh", petNpc.res);
                        this.mAvatarMeshs[Index].SetSkeletonPath(mAssetSKeletonPath, mAssetMeshPath);
                        // Puts the model on the layer that ModelCamera renders.
                        this.mAvatarMeshs[Index].SetLayer(Layers.UIMesh);

                        this.NameLabels[Index].text = petData.petName;
                        rotateObjs[Index].mTarget = go.transform;
                        BattlepointLabels[Index].text = mBattlePointString[Index];
                        QualityLabels[Index].text = string.Format("{0}階", petData.nDevelopLevel);
                        SetDiscount(Index);
                    }
                }
            }
            this.mTitle.spriteName = "font1_xianchong";
        }
        else if (data.bType == 2)
        {
            string[] mPostxx = ConstDefineMgr.Instance.mMountPos.Split('|');
            bool mSetPos = (mPostxx.Length == 6);
            for (int Index = 0; Index < 3; Index++)
            {
                // Mounts come from the horse wardrobe table, and mMountPos follows the same
                // six-entry layout rule.
                WardrobeSetting.KWardrobeData wardData = WardrobeSetting.GetData(KE_WardrobeType.emWARDROBE_HORSE, (uint)data.lstIDs[Index]);
                if (wardData != null)
                {
                    var go = new GameObject(string.Format("mesh_{0}", Index));
                    if (!mSetPos)
                    {
                        // The fixed layout spaces cards 4.4 units apart, at x 2.2, -2.2 and -6.6,
                        // with the same -15°, 15° and 45° turns.
                        go.transform.position = new Vector3(2.20f - Index * 4.40f, 0.0f, 0.0f);
                        go.transform.rotation = Quaternion.AngleAxis(-15f + Index * 30f, Vector3.up);
                    }
                    else 
                    {
                        go.transform.position = Utils.VectorParse(mPostxx[Index * 2]);
                        go.transform.eulerAngles = Utils.VectorParse(mPostxx[1 + Index * 2]);

                    }


                    this.mAvatarMeshs.Add(go.AddComponent<AvatarMesh>());
                    // Mounts use the male resource name for both the bundle and the asset.
                    string mAssetPath = ActorDefine.GetPlayerEquipmentBundleName(ePlayerDefId.None, 0, ePlayerActorEquipPart.Horse, wardData.szResMale);
                    this.mAvatarMeshs[Index].SetSkeletonPath(mAssetPath, wardData.szResMale);
                    this.mAvatarMeshs[Index].SetLayer(Layers.UIMesh);

                    this.NameLabels[Index].text = ItemManager.GetColorStr(wardData.strName, wardData.mQlt);
                    rotateObjs[Index].mTarget = go.transform;
                    // Mounts and outfits take battle points from level-0 magic data and a quality
                    // name by card position.
                    SetWardrobeBattlepoint(Index, wardData);
                    SetQuality(Index);
                    SetDiscount(Index);
                }
            }
            this.mTitle.spriteName = "font1_xianchong";
        }
        else if (data.bType == 3)
        {
            string[] mPoss = ConstDefineMgr.Instance.mClothPos.Split('|');
            bool mSetPos = (mPoss.Length == 6);
            for (int Index = 0; Index < 3;Index++)
            {
                WardrobeSetting.KWardrobeData wardData = WardrobeSetting.GetData(KE_WardrobeType.emWARDROBE_CLOTHES, (uint)data.lstIDs[Index]);
                if (wardData != null)
                {
                    var go = new GameObject(string.Format("mesh_{0}", Index));

                    
                    if (!mSetPos)
                    {
                        go.transform.position = new Vector3(2.20f - Index * 4.40f, 0.0f, 0.0f);
                        go.transform.rotation = Quaternion.AngleAxis(-15f + Index * 30f, Vector3.up);
                    }
                    else 
                    {
                        go.transform.position = Utils.VectorParse(mPoss[Index*2]);
                        go.transform.eulerAngles = Utils.VectorParse(mPoss[1 + Index*2]);
                    }


                    this.mAvatarMeshs.Add(go.AddComponent<AvatarMesh>());
                    this.mAvatarMeshs[Index].SetQuality(SkinQuality.Bone4);
                    // The outfit preview copies the player's current avatar meshes and skeleton.
                    // It then replaces slot 2 with the player's weapon and slot 1 with the
                    // candidate body, with both loads queued at the front.
                    this.mAvatarMeshs[Index].CopyMeshFrom(Player.me.GetNpc().GetActor().GetAvatarMesh());
                    int mJob = (int)GameClient.Instance.mainPlayerNpc.job;
                    string mMeshWeapon = Player.me.GetNpc().mMeshInfo[ePlayerActorEquipPart.Weapon];
                    this.mAvatarMeshs[Index].SetMesh(2, ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)mJob, 1, ePlayerActorEquipPart.Weapon, mMeshWeapon), mMeshWeapon, eAssetLoadQueue.Front);
                    this.mAvatarMeshs[Index].SetMesh(1, ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)mJob, 1, ePlayerActorEquipPart.Body, wardData.szResMale), wardData.szResMale, eAssetLoadQueue.Front);
                    this.mAvatarMeshs[Index].CopySkeletonFrom(Player.me.GetNpc().GetActor().GetAvatarMesh());
                    this.mAvatarMeshs[Index].SetLayer(Layers.UIMesh);

                    this.NameLabels[Index].text = ItemManager.GetColorStr(wardData.strName, wardData.mQlt);
                    rotateObjs[Index].mTarget = go.transform;
                    SetWardrobeBattlepoint(Index, wardData);
                    SetQuality(Index);
                    SetDiscount(Index);
                    // Cloth colors are applied only once the skeleton exists, so a coroutine waits
                    // for it.
                    StartCoroutine(ChangeClothesColor(wardData, Index));
                }
            }
        }
            
        // An existing camera is reused; Unity's bool conversion also treats a destroyed camera as
        // missing.
        if(!ModelCamera)
        {
            this.ModelCamera = new GameObject("Camera").AddComponent<Camera>();
        }
        // Turned 180° about Y, the camera faces negative Z.
        ModelCamera.transform.rotation = Quaternion.AngleAxis(0f + 180f, Vector3.up);

        ModelCamera.transform.position = Vector3.zero;
        ModelCamera.fieldOfView = 14f;
        // Only objects on the UIMesh layer are drawn, over a transparent clear color, so the
        // texture holds just the models.
        ModelCamera.cullingMask = LayerMask.GetMask("UIMesh");
        ModelCamera.clearFlags = CameraClearFlags.SolidColor;
        ModelCamera.backgroundColor = Color.clear;
        ModelCamera.allowMSAA = false;
        ModelCamera.allowHDR = false;
        ModelCamera.nearClipPlane = 1f;
        ModelCamera.farClipPlane = 100.0f;

        // The render texture matches the full UI screen size.
        ModelTex.width = ScreenInfo.Instance.GetUIFullScreenWidth();
        ModelTex.height = ScreenInfo.Instance.GetUIFullScreenHeight();
        UIHelper.RenderToTexture(ModelCamera, ModelTex);

        UIBaseWindow.setCamera(ModelCamera, portrait, portrait.parent);

    }

    /// <summary>
    /// 设置战斗力
    /// </summary>
    /// <param name="index"></param>
    /// <param name="data"></param>
    private void SetWardrobeBattlepoint(int index, WardrobeSetting.KWardrobeData data)
    {
        // Battle points come from the item's magic type at level 0.
        WardrobeSetting.KWardrobeMagicData magicData = WardrobeSetting.GetMagicData(data.nMagicType, 0);
        this.BattlepointLabels[index].text = magicData.nBattlePoint.ToString();
    }

    /// <summary>
    /// 设置品质
    /// </summary>
    /// <param name="index"></param>
    private void SetQuality(int index)
    {
        // Quality depends on card position, not on the item: 凡品, 上品, then 珍品 for any higher index.
        if (index == 0)
        {
            this.QualityLabels[index].text = "凡品";
        }
        else if (index == 1)
        {
            this.QualityLabels[index].text = "上品";
        }
        else
        {
            this.QualityLabels[index].text = "珍品";
        }
    }

    /// <summary>
    /// 设置折扣
    /// </summary>
    /// <param name="index"></param>
    private void SetDiscount(int index)
    {
        // The free check also keeps the division below from running on card 0, whose original
        // price is 0 too.
        if (myData.CurPrices[index] == 0)
        {
            this.DiscountLabels[index].text = "免費";
        }
        else
        {
            // The discount is the current price times 10 divided by the original price, to one
            // decimal: card 1 gives 300×10/500 = 6.0折, and card 2 gives 1500×10/3000 = 5.0折.
            this.DiscountLabels[index].text = string.Format("{0:N1}折", myData.CurPrices[index] * 10.0f / myData.OrgPrices[index]);
        }
    }


    private IEnumerator ChangeClothesColor(WardrobeSetting.KWardrobeData data, int _index)
    {
        // Waits one frame at a time until the model's skeleton has loaded.
        while (this.mAvatarMeshs[_index].GetSkeleton() == null)
            yield return null;

        WardrobeBase mWardrobeCase = Player.me.mWardrobe.GetWardrobe(0);
        WardrobeItem witem = mWardrobeCase.GetItem((uint)data.nId);
        // If the player owns the item in wardrobe 0, the model uses the player's two saved color
        // schemes; otherwise it uses the item's first two preview colors.
        if (witem != null)
        {
            Color mColor;
            mColor = GameUtils.Uint2Color(witem.GetColorScheme());
            this.mAvatarMeshs[_index].SetClothColor(mColor);
            mColor = GameUtils.Uint2Color(witem.GetColorScheme2());
            this.mAvatarMeshs[_index].SetClothSecondColor(mColor);
        }
        else
        {
            this.mAvatarMeshs[_index].SetClothColor(data.previewColor[0]);
            this.mAvatarMeshs[_index].SetClothSecondColor(data.previewColor[1]);
        }
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    public override void CloseWindow()
    {
        base.CloseWindow();

        // Models destroyed by the select button compare equal to null under Unity's overloaded
        // equality, so this check skips them.
        for (int i = 0; i < this.mAvatarMeshs.Count; i++)
        {
            if (this.mAvatarMeshs[i] != null)
            {
                this.mAvatarMeshs[i].ReleaseAll();
                GameObject.Destroy(this.mAvatarMeshs[i].gameObject);
            }
        }

        // Destroying the node also destroys the chosen model that was moved under it.
        GameObject.Destroy(m_parentNode);

        if (ModelCamera)
        {
            GameObject.Destroy(ModelCamera.gameObject);
        }

        UIHelper.SetMeshCameraActive(false);

    }

    /// <summary>
    /// 事件处理
    /// </summary> 
    public override void OnClickEvent(GameObject obj)
    {
        // Click names split on '_': closeBtn, cardObj_N with a 0-based N, or any name containing
        // btnSel.
        string[] objName = obj.name.Split('_');
        if (objName[0].Equals("closeBtn"))
        {
            Close();
        }
        else if (objName[0].Equals("cardObj"))
        {
            int index = int.Parse(objName[1]);
            SelCard(index);
        }
        else if (obj.name.Contains("btnSel"))
        {
            if (myData != null)
            {
                int currency = Player.me.GetMyECNum(myData.CurType);
                // Buying needs at least the selected card's current price in the data's currency.
                if (currency < myData.CurPrices[mCurSelCard])
                {
                    // 元宝不足
                    UIManager.Instance.ShowEcNumNotEnough(myData.CurType);
                    return;
                }
                // Mounts and outfits keep the chosen model alive on a node that survives scene
                // loads and discard the other models right away; pets go straight to the server.
                if (myData.bType == 2 || myData.bType == 3)
                {
                    if (m_parentNode == null)
                    {
                        m_parentNode = new GameObject("ParentNode");
                        GameObject.DontDestroyOnLoad(m_parentNode);
                    }

                    // Resets the local transform so the model sits at the node's origin, unscaled
                    // and unrotated.
                    mAvatarMeshs[mCurSelCard].transform.parent = m_parentNode.transform;
                    mAvatarMeshs[mCurSelCard].transform.localPosition = Vector3.zero;
                    mAvatarMeshs[mCurSelCard].transform.localScale = Vector3.one;
                    mAvatarMeshs[mCurSelCard].transform.localRotation = Quaternion.identity;
                    for (int i = 0; i < mAvatarMeshs.Count; i++)
                    {
                        if (i != mCurSelCard)
                        {
                            mAvatarMeshs[i].ReleaseAll();
                            // DestroyImmediate removes the other models within this frame instead
                            // of at frame end.
                            GameObject.DestroyImmediate(mAvatarMeshs[i].gameObject);
                        }
                    }

                    var data = new UIWingSystemFastEquipData();
                    switch (myData.bType)
                    {
                        case 2:
                            {
                                var magics = WardrobeSetting.GetData(KE_WardrobeType.emWARDROBE_HORSE, (uint)myData.lstIDs[mCurSelCard]);
                                data.id = magics.nId;
                                // The type matches the wardrobe kind that the callback passes to
                                // ApplyEquip: 2 for mounts and 0 for outfits.
                                data.type = 2;
                                data.m_cfg = magics;
                                // The tip is given two paths. The equip callback equips the item,
                                // notifies the server and closes, while the last action only
                                // notifies the server and closes.
                                m_activeTips.Show(EquipCallBack1, data, () =>
                                {
                                    Networking.RemoteProcedureCall.CallServerScript("TaskSelectPetRide", myData.bType, mCurSelCard + 1);
                                    Close();
                                });
                            }
                            break;
                        case 3:
                            {
                                var magics = WardrobeSetting.GetData(KE_WardrobeType.emWARDROBE_CLOTHES, (uint)myData.lstIDs[mCurSelCard]);
                                data.id = magics.nId;
                                data.type = 0;
                                data.m_cfg = magics;
                                m_activeTips.Show(EquipClothesCallBack1, data, () =>
                                {
                                    Networking.RemoteProcedureCall.CallServerScript("TaskSelectPetRide", myData.bType, mCurSelCard + 1);
                                    Close();
                                });
                            }
                            break;
                    }
                }
                else
                {
                    // The server receives the card number 1-based.
                    Networking.RemoteProcedureCall.CallServerScript("TaskSelectPetRide", myData.bType, mCurSelCard + 1);
                    Close();
                }
            }
        }
    }



    void EquipCallBack1(UIWingSystemFastEquipData _data)
    {
        // The mount is equipped in wardrobe 2 before the server is notified.
        Player.me.mWardrobe.ApplyEquip(2, (uint)_data.id);

        Networking.RemoteProcedureCall.CallServerScript("TaskSelectPetRide", myData.bType, mCurSelCard + 1);
        Close();
    }

    void EquipClothesCallBack1(UIWingSystemFastEquipData _data)
    {
        // For outfits the server is notified before the item is equipped in wardrobe 0.
        Networking.RemoteProcedureCall.CallServerScript("TaskSelectPetRide", myData.bType, mCurSelCard + 1);
        Player.me.mWardrobe.ApplyEquip(0, (uint)_data.id);
        Close();
    }
}

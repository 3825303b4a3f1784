/*
 * Fills one card of a lottery result: Init sets the card's tween path, turns on an effect and
 * shows either a pet or an item, keeping the pet's data in mPetData. While enabled the card
 * listens for pet-data messages; a message for its own pet shows the name and model background,
 * and a null message resets the card through Close. loadModel is a coroutine that waits for a pet
 * skeleton and then aims the mesh camera at its focus child.
 */
using System.Collections;
using UnityEngine;

public class PetsItemTemplate : MonoBehaviour
{
    public UISprite CoverBackground;
    public UIPropItem PropItem;
    public GameObject Effect1;
    public GameObject Effect2;
    public UILabel Count;
    public RotateObj RotateGO;
    public GameObject Background;
    public UILabel PetName;
    public TweenPosition TweenPos;
    public GameObject ShowPetModelBakground;
    public GameObject SurnBtn;
    PetsSetting.PetsData mPetData;

    void OnEnable()
    {
        GameMessage<PetsSetting.PetsData>.msgHandlers += ShowPetModel;
    }

    void OnDisable()
    {
        GameMessage<PetsSetting.PetsData>.msgHandlers -= ShowPetModel;
    }

    public void Init(PetsSetting.LotteryPoolData rData, int rIndex, bool rIsOne)
    {
        // rIsOne picks the single-result path; otherwise rIndex must be valid in both mFromPos and
        // mToPos.
        if (rIsOne)
        {
            TweenPos.from = rData.mOneFromPos;
            TweenPos.to = rData.mOneToPos;
        }
        else
        {
            TweenPos.from = rData.mFromPos[rIndex];
            TweenPos.to = rData.mToPos[rIndex];
        }

        // Restarts the tween from the start position just set, so a reused card plays its new
        // path.
        TweenPos.ResetToBeginning();

        // mEffect 1 or 2 turns on the matching effect; any other value leaves both effects as they
        // are.
        if (rData.mEffect == 1)
        {
            Effect1.SetActive(true);
        }
        else if (rData.mEffect == 2)
        {
            Effect2.SetActive(true);
        }

        // Only this branch sets mPetData, which ShowPetModel needs before it reacts to a message.
        if (rData.mIsPet)
        {
            PetsSetting.PetsData petData = PetsSetting.GetDicPetBaseDataById((uint)rData.mPetID);
            mPetData = petData;
            if (rData.mIsShow)
            {
                SurnBtn.SetActive(false);
            }
            UIPropItem.setIconBg(PropItem.mQltBg, petData.qlt, true, null);
            DynamicAtlasMgr.Instance.SetUISprite(PropItem.mIcon, petData.iconName, null);
            Count.gameObject.SetActive(false);
        }
        else
        {
            Item petItem = ItemSetting.CreateItem(rData.mItemGDPL);
            PropItem.Init(petItem, 0, int.MaxValue);
            Count.text = rData.mCount.ToString();
            PropItem.FastSetClickDefault(PropItem.gameObject);
        }
    }

    public void ShowPetModel(PetsSetting.PetsData rPetItem)
    {
        // Matches by nId, so only the card holding that pet reacts; a null message resets every
        // enabled card.
        if (mPetData != null && rPetItem != null && rPetItem.nId == mPetData.nId)
             {
                PetName.text = ItemManager.GetColorStr(rPetItem.petName, rPetItem.qlt);
                ShowPetModelBakground.SetActive(true);
                Background.transform.localPosition = PetsSetting.GetLotteryDataByPetId(rPetItem.nId).mBackgroundPos;
                ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4009);
             }
        else if (rPetItem == null)
        {
            Close();
        }
    }

    IEnumerator loadModel(AvatarMesh role)
    {
        while (!role.IsReady()) yield return null;
        //取出position
        GameObject model = role.GetSkeleton();

        if (model != null)
        {
            Transform focusPos = model.transform.Find("focus");
            Vector3 position = Vector3.zero;
            Vector3 rotation = Vector3.zero;
            if (focusPos != null)
            {
                position = focusPos.localPosition;
                rotation = focusPos.localEulerAngles;
            }
            else
            {
                Debug.LogError("Pls check your pet model,it must have a child named <focus>!!");
            }

            Camera cam = UIManager.Instance.meshcamera;
            if (cam)
            {
                // A zero position or rotation, whether from a missing focus child or a real zero
                // value, leaves that part of the camera unchanged.
                if (position != Vector3.zero)
                {
                    cam.transform.localPosition = position;
                }

                if (rotation != Vector3.zero)
                {
                    cam.transform.localEulerAngles = rotation;
                }
            }
        }
    }

    public void Close()
    {
        // Hides the model background and shows SurnBtn again, the reverse of what Init and
        // ShowPetModel set.
        ShowPetModelBakground.SetActive(false);
        SurnBtn.gameObject.SetActive(true);
    }

    public void ShowNext()
    {

    }
}

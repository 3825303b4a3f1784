/*
 * Represents one material type in the list: its title, its lock state or remaining entries, a
 * background texture and a 3D model, with its dungeon panel opened through mFb. Init stores the
 * type and loads the resources, which are released on reload and on destroy. Task-value messages
 * refresh the info text. BuyTimes fills the buy-entries dialog and sends the purchase to the
 * server once it is confirmed.
 */
using UnityEngine;
using ProtoBuf;
using UnityEngine.Events;

public class MaterialFBType : MonoBehaviour
{
	public UISprite mFbName;
	public MaterialFB mFb;
	public UIButton mAddCountBtn;
	public UILabel mInfo;
	public GameObject mLock;
	public UITexture mBgTex;
	public UITexture mModelTex;

	public UIAddModelWithEffect mModelLoader;
	
	public bool IsActive { get; set; }

	private int mType;
	public int CurType
	{
		get{return mType;}
	}

	private UITextureContext mTexContext;

	void Awake()
	{
		// The listener is removed again in OnDestroy.
		Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);

		IsActive = false;
	}

	void OnDestroy()
	{
		Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);

		ReleaseRes();
	}

	public void Open()
	{
		mFb.Open();
	}

	private void OnTaskValueChange(int groupId, int taskId)
	{
		// Task changes from any other group are ignored.
		if(groupId != 4425)
		{
			return;
		}

		InitInfo(mType);
	}
	
	void InitInfo(int nType)
	{
		MaterialType type;
		if(UIMaterialInfo.Instance.TryGetMaterialType(nType, out type))
		{
			mFbName.spriteName = string.Format("title_{0}", type.type);

			mFbName.MakePixelPerfect();

			// Below the type's level, the unlock level and the lock replace the remaining-entries
			// text and the add-count button.
			if(Player.me.GetLevel() < type.needLevel)
			{
				mInfo.text = string.Format("[ff0000]{0}級開啟[-]", type.needLevel);

				mAddCountBtn.gameObject.SetActive(false);

				mLock.gameObject.SetActive(true);
			}
			else
			{
				mInfo.text = string.Format("剩餘次數：{0}", UIMaterialInfo.Instance.GetEnterCount(nType));

				mAddCountBtn.gameObject.SetActive(true);

				mLock.gameObject.SetActive(false);
			}
		}
	}

	public void Init(int nType)
	{
		mType = nType;

		InitInfo(mType);

		LoadRes();
	}

	void LoadRes()
	{
		// Releases the previous texture and model first, so repeated Init calls do not stack
		// resources.
		ReleaseRes();

		mTexContext = UIHelper.LoadTex("textures/materialdungeon", string.Format ("materialtex_{0}", mType), mBgTex);
        MaterialType type;
        if (UIMaterialInfo.Instance.TryGetMaterialType(mType, out type))
        {
			UIAddModelWithEffect.ModelWithEffectData data = new UIAddModelWithEffect.ModelWithEffectData();

			data.ModelTex = mModelTex;

			data.ModelAbName = type.modelAbName;

			data.ModelResName = type.modelResName;

			data.Pos = UIAddModelWithEffect.eModelDisplayPos.materialdungeon;

			mModelLoader.LoadModelAndEffect(data);

			// Lifts the model root 150 units per type after the first; type 3, for example, rises
			// by 300.
			mModelLoader.CurModelArgs.rootNode.transform.localPosition += (mType - 1)  * 150 * Vector3.up;
        }
	}

    void ReleaseRes()
    {
		if(mTexContext != null)
		{
			mTexContext.Release();
		}
		mTexContext = null;

		mModelLoader.ReleaseModelAndEffect();
    }

	public void BuyTimes()
	{
		MaterialVip data;
		if(UIMaterialInfo.Instance.TryGetMaterialVip(mType, out data))
		{
            int nTotalEC = Player.me.GetMyECNum(data.type);

            // Without enough currency of the cost type, the direct-exchange window opens instead.
            if(nTotalEC<data.cost)
            {
                UIManager.Instance.ShowDirectExchange(data.type, data.cost);

                return;
            }

            UIBuyTimesData uidata = new UIBuyTimesData();

            uidata.current = new BuyTimesData();

            uidata.current.cost = data.cost;

            uidata.current.costType = data.type;

            // Remaining purchases are the allowed count minus those bought: 5 allowed and 2 bought
            // give 3.
            uidata.current.times = UIMaterialInfo.Instance.GetCanBuyCount(mType) - UIMaterialInfo.Instance.GetBuyCount(mType);

            uidata.self = new BuyVipData();

            uidata.self.count = UIMaterialInfo.Instance.GetCanBuyCount(mType);

            uidata.self.vipLevel = Player.me.vipLevel;

            uidata.next = new BuyVipData();

            MaterialVip next;

            if(UIMaterialInfo.Instance.GetNextVipData(mType, out next))
            {
                uidata.next.count = next.times;

                uidata.next.vipLevel = next.vipLevel;
            }
            else
            {
                // -1 marks that no next VIP tier was found.
                uidata.next.vipLevel = -1;
            }

            uidata.onClickSureBtn = OnCliceNumberend;

            UIManager.Instance.OpenUI("UIBuyTimes" ,uidata);
        }
		else
		{
			// Shown when there is no VIP purchase data for this type.
			UIManager.Instance.PushScreenTip("今日購買次數不足，不能購買");
		}
	}

    private void OnCliceNumberend()
    {
        Networking.RemoteProcedureCall.CallServerScript("RequestMaterialCmd", "ApplyBuyTimes", mType);
    }
}

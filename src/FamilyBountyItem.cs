using UnityEngine;

/// <summary>
/// A task of the family bounty window (UIFamilyBounty): its name, progress, the item it asks
/// for with how many the player holds, and buttons to hand the items in, ask the family for help
/// or go where the task is done. Once the bounty's reward is posted it shows as finished.
/// </summary>
public class FamilyBountyItem : MonoBehaviour
{
    public UILabel nameLab;
    public UILabel processLab;
    public UIPropItem propItem;
    public UILabel haveCountLab;
    public GameObject payBtn;
    public GameObject seekBtn;
    public GameObject goBtn;
    public GameObject finishObj;

    public Item item_;
    private FamilyBountyTaskData data_;
    private FamilyBountyTask task_;

    void Awake()
    {
        if (payBtn != null) UIEventListener.Get(payBtn).onClick = OnClickPay;
        if (seekBtn != null) UIEventListener.Get(seekBtn).onClick = OnClickSeek;
        if (goBtn != null) UIEventListener.Get(goBtn).onClick = OnClickGo;
    }

    public void RefreshUI(FamilyBountyTaskData data)
    {
        data_ = data;
        task_ = FamilyBountySetting.Instance.GetTask(data.id);
        processLab.text = string.Format("{0}/{1}", data.curValue, data.maxValue);
        if (task_ != null)
        {
            nameLab.text = task_.taskName;
        }
        item_ = ShowTaskItem(task_, propItem);
        int have = item_ != null ? ItemManager.instance.GetItemNumInBag(item_.index) : 0;
        if (haveCountLab != null)
        {
            haveCountLab.text = item_ != null ? have.ToString() : "";
        }
        bool finished = data.curValue >= data.maxValue;
        if (payBtn != null) payBtn.SetActive(!finished && item_ != null && have > 0);
        if (seekBtn != null) seekBtn.SetActive(!finished && item_ != null);
        if (goBtn != null) goBtn.SetActive(!finished && task_ != null && !string.IsNullOrEmpty(task_.openUI));
        if (finishObj != null) finishObj.SetActive(finished);
        if (FamilyBountyManager.Instance.IsPosted())
        {
            UpdateGetRewardState();
        }
    }

    /// <summary>
    /// Shows the item a task asks for in the cell (hidden when it asks for none) and returns it.
    /// </summary>
    public static Item ShowTaskItem(FamilyBountyTask task, UIPropItem propItem)
    {
        Item item = null;
        if (task != null)
        {
            ItemIndex index = ItemIndex.CreateNew(task.genre, task.detailType, task.particular, task.level);
            if (!index.IsEmpty())
            {
                item = Item.CreateItem(index);
            }
        }
        if (propItem != null)
        {
            propItem.gameObject.SetActive(item != null);
            if (item != null)
            {
                propItem.Init(item);
                propItem.FastSetClickDefault();
            }
        }
        return item;
    }

    /// <summary>The reward is posted: nothing more can be done with the task.</summary>
    public void UpdateGetRewardState()
    {
        if (payBtn != null) payBtn.SetActive(false);
        if (seekBtn != null) seekBtn.SetActive(false);
        if (goBtn != null) goBtn.SetActive(false);
        if (finishObj != null) finishObj.SetActive(true);
    }

    /// <summary>
    /// Tells the family channel that the player asks help for this task: a link with the
    /// player's member id, the item and how many are still missing.
    /// </summary>
    public void SendSeekInfoToFamily()
    {
        if (item_ == null || data_ == null)
        {
            return;
        }
        ChatManager.instance.SendFamilyHelpInfo(ChannelType.Family, item_, FendeDex.FamilyManager.Instance.FamilyMemberId, data_.maxValue - data_.curValue);
    }

    void OnClickPay(GameObject go)
    {
        FamilyBountyManager.Instance.PayItem(data_.id);
    }

    void OnClickSeek(GameObject go)
    {
        FamilyBountyManager.Instance.SeekHelp(data_.id);
    }

    void OnClickGo(GameObject go)
    {
        UIManager.Instance.OpenUI(task_.openUI);
    }
}

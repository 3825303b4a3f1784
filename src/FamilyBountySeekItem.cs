using UnityEngine;

/// <summary>
/// A task another family member asked help for (UIFamilyBountySeekHelp): its name, the item it
/// asks for with how many the player holds, and a button to help that member with it.
/// </summary>
public class FamilyBountySeekItem : MonoBehaviour
{
    public UILabel nameLab;
    public UIPropItem propItem;
    public UILabel haveCountLab;
    public GameObject helpBtn;

    public Item item_;
    private int memberId_;
    private int taskId_;

    void Awake()
    {
        if (helpBtn != null) UIEventListener.Get(helpBtn).onClick = OnClickHelp;
    }

    public void RefreshUI(int memberId, int taskId)
    {
        memberId_ = memberId;
        taskId_ = taskId;
        FamilyBountyTask task = FamilyBountySetting.Instance.GetTask(taskId);
        int need = 0;
        if (task != null)
        {
            nameLab.text = task.taskName;
            need = task.needItemCount;
        }
        item_ = FamilyBountyItem.ShowTaskItem(task, propItem);
        int have = item_ != null ? ItemManager.instance.GetItemNumInBag(item_.index) : 0;
        if (haveCountLab != null)
        {
            haveCountLab.text = string.Format("{0}/{1}", have, need);
        }
        if (helpBtn != null)
        {
            helpBtn.SetActive(item_ != null && have >= need);
        }
    }

    void OnClickHelp(GameObject go)
    {
        FamilyBountyManager.Instance.ForHelp(memberId_, taskId_);
    }
}

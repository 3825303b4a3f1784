using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The camp page of the pet window: the battle lineup's slots (each with the pet in it, or locked
/// until the VIP level it needs), the lineup's battle point, and the pet chosen in the list. A click
/// on a slot puts the chosen pet there; a click on the chosen pet's own slot takes it out.
/// </summary>
public class UIPetCampPanel : MonoBehaviour
{
    public UIPropItem[] mQueueSlots;
    public UILabel mBattlePointLabel;
    public UIPropItem mSelectPetItem;
    public UILabel mSelectPetName;

    /// <summary>The VIP level each slot needs (as the pet window's camp tip counts them).</summary>
    static readonly int[] SlotVipLevels = { 0, 1, 4 };

    int mSelectPetId = -1;

    void OnEnable()
    {
        Messenger.AddListener("Key_GetPetBattleQueue", RefreshQueue);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("Key_GetPetBattleQueue", RefreshQueue);
    }

    /// <summary>Shows the pet chosen in the list on the right and the lineup.</summary>
    public void InitRight(int petId)
    {
        mSelectPetId = petId;
        PetItem pet = Player.me.mPets.GetPetItemData(petId);
        ShowPet(mSelectPetItem, pet);
        if (mSelectPetName != null)
        {
            PetsSetting.PetsData data = pet == null ? null : PetsSetting.GetDicPetBaseDataById(pet.petID);
            mSelectPetName.text = data == null ? string.Empty : data.petName;
        }
        RefreshQueue();
    }

    static int SlotVipLevel(int slot)
    {
        return slot < SlotVipLevels.Length ? SlotVipLevels[slot] : 0;
    }

    void RefreshQueue()
    {
        List<int> queue = Player.me.mPets.GetListBattleQueue();
        for (int i = 0; i < mQueueSlots.Length; i++)
        {
            UIPropItem slot = mQueueSlots[i];
            slot.name = string.Format("campSlot_{0}", i);
            ShowPet(slot, i < queue.Count ? Player.me.mPets.GetPetItemData(queue[i]) : null);
            if (slot.mSuoObj != null)
            {
                slot.mSuoObj.SetActive(Player.me.curVipLevel < SlotVipLevel(i));
            }
            slot.FastSetClickEvent(this, "OnClickSlot");
        }
        if (mBattlePointLabel != null)
        {
            mBattlePointLabel.text = Player.me.mPets.GetBattleQueueBattlePoint().ToString();
        }
    }

    static void ShowPet(UIPropItem item, PetItem pet)
    {
        if (item == null)
        {
            return;
        }
        item.ResetUI();
        PetsSetting.PetsData data = pet == null ? null : PetsSetting.GetDicPetBaseDataById(pet.petID);
        if (data == null)
        {
            return;
        }
        UIPropItem.setIconBg(item.mQltBg, data.qlt);
        DynamicAtlasMgr.Instance.SetUISprite(item.mIcon, data.iconName);
        item.mNumLabel.text = pet.level.ToString() + StringsMgr.GetString("G_STR_LEVEL");
        item.showCountBg(true);
    }

    public void OnClickSlot(GameObject obj)
    {
        int slot;
        string[] parts = obj.name.Split('_');
        if (parts.Length < 2 || !int.TryParse(parts[1], out slot))
        {
            return;
        }
        int vip = SlotVipLevel(slot);
        if (Player.me.curVipLevel < vip)
        {
            UIManager.Instance.PushScreenTip(string.Format("VIP{0}開放", vip));
            return;
        }
        List<int> queue = Player.me.mPets.GetListBattleQueue();
        if (slot < queue.Count && queue[slot] == mSelectPetId)
        {
            Player.me.mPets.RemovePetFromBattleQueue(slot);
        }
        else if (mSelectPetId >= 0)
        {
            Player.me.mPets.PutPetInBattleQueue(slot, mSelectPetId);
        }
    }
}

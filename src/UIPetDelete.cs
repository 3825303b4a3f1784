using UnityEngine;

/// <summary>
/// The pet delete window that UIPets opens with UIPetDeleteData for the chosen pet (one outside the
/// battle queue): names the pet; okBtn asks the server to delete it (PetCmd DeletePet), any other
/// button closes the window.
/// </summary>
public class UIPetDelete : UIBase
{
    public UILabel mPetName;
    private int mPetId;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        mPetId = (info.mUIData as UIPetDeleteData).nPetId;
        PetItem pet = Player.me.mPets.GetPetItemData(mPetId);
        mPetName.text = ItemManager.GetColorStr(pet.petName, pet.petData.qlt);
    }

    public override void OnClickEvent(GameObject obj)
    {
        if (obj.name == "okBtn")
        {
            Player.me.mPets.DeletePet(mPetId);
        }
        Close();
    }
}

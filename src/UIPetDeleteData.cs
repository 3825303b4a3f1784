/// <summary>
/// The data the pet delete window is opened with: the pet to delete.
/// </summary>
public class UIPetDeleteData : UIData
{
    public int nPetId;

    public UIPetDeleteData(int petId)
    {
        nPetId = petId;
    }
}

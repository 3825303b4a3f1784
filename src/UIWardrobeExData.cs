/// <summary>
/// Carries the function type to open; the constructor replaces the Skin default.
/// </summary>
public class UIWardrobeExData:UIData {
    public eFunctionType mOpenType = eFunctionType.Skin;

    public UIWardrobeExData(eFunctionType eType) {
        mOpenType = eType;
    }
}

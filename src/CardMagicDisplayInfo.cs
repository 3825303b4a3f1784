/// <summary>
/// The labels UICardInfo shows a card's attributes at one level in (the current or the next): its
/// battle point bonus, its attributes, or the text for no data.
/// </summary>
[System.Serializable]
public class CardMagicDisplayInfo
{
    public UILabel battlePointLabel;
    public UILabel magicLabel;
    public UILabel noDisplayLabel;
}

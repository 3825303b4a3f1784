/// <summary>
/// The body of a mail, fetched when it is opened (MAIL_S2C_PROTO_FETCHMAIL): its text and the money
/// and items attached; taking the attachment empties them.
/// </summary>
public class MailDetail
{
    public int id;
    public int pictureId;
    public string content;
    public int dwCurrencyType;      // eCurrencyType
    public uint dwCurrencyCount;
    public int itemCount;
    public VIEWITEMINFO[] arryItem;
}

/// <summary>
/// The head of a mail in the mail box (MAIL_PROTO_INFO): who sent it, its title, when, whether it
/// was read (state 0 unread, 1 read) and whether something is attached. type 0 is a system mail,
/// 1 a player's.
/// </summary>
public class MailSimple
{
    public int id;
    public int type;
    public int state;
    public string sender;
    public string receiver;
    public string caption;
    public int time;            // 发送时间
    public int Level;           // 发件人等级
    public int Faction;         // 发件人门派
    public int AbTitle;         // 发件人称号
    public int IsItem;          // 有附件时大于0
    public int leftDay;         // 几天后过期
}

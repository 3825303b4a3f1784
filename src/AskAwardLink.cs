/// <summary>
/// Parses a "taskId,referId" link and, on click, sends an award request for that task and sub-task,
/// passing 0 as the third argument.
/// </summary>
public class AskAwardLink
{
    public static AskAwardLinkInfo ParseLink(string link)
    {
        string[] arrLinks = link.Split(',');
        return new AskAwardLinkInfo
        {
            taskId = System.Convert.ToInt32(arrLinks[0]),//任务Id
            referId = System.Convert.ToInt32(arrLinks[1]), //当前小任务Id
        };
    }
    public static void OnClick(string link)
    {
        AskAwardLinkInfo info = ParseLink(link);
        TaskManager.SendAward(info.taskId, info.referId, 0);
    }
}

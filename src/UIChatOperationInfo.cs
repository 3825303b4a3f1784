/// <summary>
/// One tab button of the chat's operation panel and the tab it opens.
/// </summary>
[System.Serializable]
public class UIChatOperationInfo
{
    public eChatOperateType type;
    public UIButton button;
}

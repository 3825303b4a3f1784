/// <summary>
/// Carries one-shot parameters for opening the team window: a tab page request, a target id and an
/// open-target flag. TargetId returns the stored id and resets it to the int.MaxValue sentinel, so
/// a second read yields int.MaxValue. OpenTarget likewise returns true once after being set, and
/// false after that.
/// </summary>
public class UITeamData : UIData
{
    private int mTargetId = int.MaxValue;

    private bool bOpenTarget;

    public UITeamInfo.eTeamInfoFun mTablePage;

    public int TargetId
    {
        get
        {
            int result = this.mTargetId;
            if (this.mTargetId != int.MaxValue)
            {
                this.mTargetId = int.MaxValue;
            }
            return result;
        }
    }

    public bool OpenTarget
    {
        get
        {
            if (this.bOpenTarget)
            {
                this.bOpenTarget = false;
                return !this.bOpenTarget;
            }
            return this.bOpenTarget;
        }
    }

    public UITeamData(UITeamInfo.eTeamInfoFun tablePage)
    {
        this.mTablePage = tablePage;
    }

    public UITeamData(int targetId)
    {
        this.mTargetId = targetId;
    }

    public UITeamData(bool openTarget, int targetId)
    {
        this.bOpenTarget = openTarget;
        this.mTargetId = targetId;
    }
}

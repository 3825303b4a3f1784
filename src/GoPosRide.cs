/*
 * Task target for travelling to a position, optionally by flying. Register may show the touch-move
 * tips panel and, when forced pathing is on, hands the target MapPos to AutoForcePath; UnRegister
 * undoes both. Load registers or unregisters from the saved task value, Start resets and
 * registers, and Close only unregisters. The target comes from the dynamic description when one is
 * set, otherwise from the configured area and coordinates.
 */
using UnityEngine;

public class GoPosRide : TaskTarget
{
    protected string szMapArea;
    protected int mPosX;
    protected int mPosY;
    protected int mR;
    protected string mStaticDesc;
    protected int mFlyMode;
    protected int mSkillId;
    protected bool mForcePath;
    protected string mDynamicDesc;
    protected bool mDone;

    public override string GetTargetName()
    {
        return "GoPosRide";
    }

    public override void Init(params object[] values)
    {
        szMapArea = (string)values[0];
        mPosX = System.Convert.ToInt32((string)values[1]);
        mPosY = System.Convert.ToInt32((string)values[2]);
        mR = System.Convert.ToInt32((string)values[3]);
        mStaticDesc = (string)values[4];
        mFlyMode = System.Convert.ToInt32((string)values[5]);
        mSkillId = System.Convert.ToInt32((string)values[6]);
        // Values 7 and 9 are optional, and index 8 is never read. Convert.ToBoolean accepts only
        // "True" or "False" in any letter case and throws on other text.
        if (values.Length >= 8)
        {
            mForcePath = System.Convert.ToBoolean((string)values[7]);
        }
        if (values.Length >= 10)
        {
            mDynamicDesc = (string)values[9];
        }
    }

    public override int Load(int groupId, int startTaskId)
    {
        Player.me.GetCampMap(szMapArea);
        mDone = Player.me.GetTaskValue(groupId, startTaskId) > 0;
        if (!IsDone())
        {
            Register();
        }
        else
        {
            UnRegister();
        }
        return 1;
    }

    public override void Close(string reason)
    {
        UnRegister();
    }

    public override void Start()
    {
        Player.me.GetCampMap(szMapArea);
        mDone = false;
        Register();
    }

    public override bool IsDone()
    {
        return mDone;
    }

    public override string GetDesc()
    {
        if (!string.IsNullOrEmpty(mDynamicDesc)) {
            return mDynamicDesc;
        }
        else
        { 
            return string.Format("[posride= ,{0},{1},{2},{3}]", szMapArea, mPosX, mPosY, mFlyMode);    
        }
    }

    public override string GetStaticDesc()
    {
        return mStaticDesc;
    }

    public override void Register()
    {
        // The tips panel appears only when the configured skill id equals ConstDefineMgr's
        // mTipsTouchMove and the main UI exists.
        if (mSkillId == ConstDefineMgr.Instance.mTipsTouchMove && UIManager.Instance.mUIMain != null)
        {
            UIManager.Instance.mUIMain.mTipsTouch.SetActive(true);
        }

        if (mForcePath)
        {
            AutoForcePath.instance.AddTask(GetMapPos(), this);
        }
    }

    public override void UnRegister()
    {
        // Hiding does not check the skill id, so unregistering any ride target hides the tips
        // panel.
        if (UIManager.Instance.mUIMain != null)
        {
            UIManager.Instance.mUIMain.mTipsTouch.SetActive(false);
        }

        if (mForcePath)
        {
            AutoForcePath.instance.RemoveTask(this);
        }
    }

    private MapPos GetMapPos()
    {
        // The dynamic description must be a [flag=info] link whose info has PosRideLink's five
        // fields, for example "[posride= ,area,10,20,1]". The explicit fields are then ignored.
        if (!string.IsNullOrEmpty(mDynamicDesc))
        {
            LinkInfo linkInfo = LinkManager.Instance.GetLinkInfo(mDynamicDesc);
            PosRideInfo posInfo = PosRideLink.ParseLink(linkInfo.szInfo);

            int mapTempId = AutoPath.GetCampMapId(posInfo.varMap);
            Vector3 posTo = GameUtils.EditToUnityPosition(mapTempId, posInfo.posX, posInfo.posY);

            // A fly mode above 0 picks area mask 8, otherwise 1: fly mode 2 gives 8 and 0 gives 1.
            int areaMask = posInfo.mFlyMode > 0 ? 8 : 1;
            MapPos toPos = new MapPos();
            toPos.mapId = mapTempId;
            toPos.posX = posTo.x;
            toPos.posY = posTo.z;
            toPos.areaMask = areaMask;
            return toPos;
        }
        else
        {
            int mapTempId = AutoPath.GetCampMapId(szMapArea);
            Vector3 posTo = GameUtils.EditToUnityPosition(mapTempId, mPosX, mPosY);
            int areaMask = mFlyMode > 0 ? 8 : 1;
            MapPos toPos = new MapPos();
            toPos.mapId = mapTempId;
            toPos.posX = posTo.x;
            toPos.posY = posTo.z;
            toPos.areaMask = areaMask;
            return toPos;
        }
    }
}

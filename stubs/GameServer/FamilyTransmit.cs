// Stands in for the game server's family power transmitting (传功; not rebuilt, its server side is a
// script): the FamilyCmd requests that FamilySquad.cs leaves, answered with script calls to the client's
// FamilyTransmitPower.Instance.
// - CallRequestTrans (the target's level, its role id), the player menu's 請求傳功 / 對其傳功 and the
//   member page's: the higher of the two roles gives, the lower receives. Refused with ShowErrorInfo
//   when the target is not in the world, not of the asker's family, or of the same level; else the
//   target is asked TagetTransmitPowToMe(1 when the asker gives, 2 when it asks, asker's name,
//   TransmitAnswerSeconds).
// - ReplyTransmitPower (that type, the asker's name, 1 or 0): 0 tells the asker; 1 has both
//   BeginTransmitPower(TransmitSeconds), then FinishTransmitPowerCallBack(0, tip) on both, and the
//   receiver gains 10 × its level × the level gap in exp (Combat.cs's AwardExp, levels included).
using System;
using System.Threading.Tasks;

partial class Role
{
    // The role that asked this one about a transmit, until this one answers.
    public Role TransmitAsker;
}

partial class Game
{
    const int TransmitAnswerSeconds = 10, TransmitSeconds = 3;

    /// <summary>The transmit's requests; false for the others.</summary>
    bool FamilyTransmitCmd(object[] args)
    {
        switch (args[0] as string)
        {
            case "CallRequestTrans":
                uint id = Convert.ToUInt32(args[2]);
                Game target = mWorld.Online.Find(g => g.Role.Id == id);
                string error = target == null ? "對方不在線" : target.Role.Family == null || target.Role.Family != mRole.Family ? "對方不是本家族成員"
                    : target.Role.Level == mRole.Level ? "等級相同，無法傳功" : null;
                Console.WriteLine("[game] '{0}' asks '{1}' about a transmit: {2}", mRole.Name, target?.Role.Name ?? id.ToString(), error ?? "asked");
                if (error != null)
                    SendScript("FamilyTransmitPower.Instance.ShowErrorInfo", error);
                else
                {
                    target.Role.TransmitAsker = mRole;
                    target.SendScript("FamilyTransmitPower.Instance.TagetTransmitPowToMe", mRole.Level > target.Role.Level ? 1 : 2, mRole.Name, TransmitAnswerSeconds);
                }
                return true;
            case "ReplyTransmitPower":
                Role asker = mRole.TransmitAsker;
                Game other = asker == null || asker.Name != args[2] as string ? null : mWorld.FindOnline(asker.Name);
                mRole.TransmitAsker = null;
                Console.WriteLine("[game] '{0}' answers '{1}' about a transmit: {2}", mRole.Name, args[2], other == null ? "no such question" : Convert.ToInt32(args[3]) == 1 ? "agreed" : "refused");
                if (other == null)
                    return true;
                if (Convert.ToInt32(args[3]) != 1)
                {
                    other.SendScript("FamilyTransmitPower.Instance.ShowErrorInfo", mRole.Name + "拒絕了傳功");
                    return true;
                }
                Game giver = asker.Level > mRole.Level ? other : this, receiver = giver == this ? other : this;
                int exp = 10 * receiver.Role.Level * (giver.Role.Level - receiver.Role.Level);
                giver.SendScript("FamilyTransmitPower.Instance.BeginTransmitPower", TransmitSeconds);
                receiver.SendScript("FamilyTransmitPower.Instance.BeginTransmitPower", TransmitSeconds);
                Task.Delay(TransmitSeconds * 1000).ContinueWith(_ =>
                {
                    lock (mWorld.Lock)
                    {
                        receiver.AwardExp(exp);
                        giver.SendScript("FamilyTransmitPower.Instance.FinishTransmitPowerCallBack", 0, "你向" + receiver.Role.Name + "傳功，對方獲得經驗" + exp);
                        receiver.SendScript("FamilyTransmitPower.Instance.FinishTransmitPowerCallBack", 0, giver.Role.Name + "向你傳功，獲得經驗" + exp);
                    }
                });
                return true;
        }
        return false;
    }
}

/*
 * Owns a fixed list of subsystem managers and passes each lifecycle event to all of them, in the
 * order they were added: initialization, teardown, login finished, logout, server switch start and
 * end, and the per-tick update. Server-switch events arrive through the messenger. Their listeners
 * are registered only after every manager has initialized successfully, and they are removed in
 * UnInit.
 */
using System.Collections.Generic;
using Networking;
using UnityEngine;

public class GameManagers
{
    public GameManagers()
    {
        // Every loop below walks this list in order, so managers added earlier are initialized,
        // notified and updated before later ones.
        this.mManagerList.Add(new PlayerManager());
        this.mManagerList.Add(new CarnivalManager());
        this.mManagerList.Add(new PushMsgManager());
        this.mManagerList.Add(new FightSkillShortCut());
        this.mManagerList.Add(new OpenSystemManager());
        this.mManagerList.Add(new OpenSysTipsManager());
        this.mManagerList.Add(new VipManager());
        this.mManagerList.Add(new CoupleManager());
        this.mManagerList.Add(new AdventureManager());
        this.mManagerList.Add(new GhostSoulManager());
        this.mManagerList.Add(new LittleDemonManager());
        this.mManagerList.Add(new SkillEnhantManager());
        this.mManagerList.Add(new MailManager());
        this.mManagerList.Add(new FamilyBountyManager());
        this.mManagerList.Add(new TaskManager());
    }

    public bool Init()
    {
        // Trading market data is set up before any manager is initialized, and it is released
        // before any manager in UnInit.
        ITrading.UITradingMarketData.Instance.Init();
        foreach (IManager manager in this.mManagerList)
        {
            // Init stops at the first manager that fails. Managers before it stay initialized,
            // later ones are skipped, and the server-switch listeners are not added.
            if (!manager.Init())
            {
                Debug.LogErrorFormat("{0} Init Failed!!", new object[]
                {
                    manager.GetName()
                });
                return false;
            }
        }
        Messenger.AddListener("Key_ExchangeServer", new Callback(this.OnSwitchServer));
        Messenger.AddListener("Key_ExchangeServerOver", new Callback(this.OnSwitchServerOver));
        return true;
    }

    public void UnInit()
    {
        ITrading.UITradingMarketData.Instance.Release();
        foreach (IManager manager in this.mManagerList)
        {
            // Every manager's UnInit runs, including any that a failed Init skipped.
            manager.UnInit();
        }
        Messenger.RemoveListener("Key_ExchangeServer", new Callback(this.OnSwitchServer));
        Messenger.RemoveListener("Key_ExchangeServerOver", new Callback(this.OnSwitchServerOver));
    }

    public void LoginOver()
    {
        foreach (IManager manager in this.mManagerList)
        {
            manager.OnLoginOver();
        }
    }

    public void Logout()
    {
        foreach (IManager manager in this.mManagerList)
        {
            manager.OnLogout();
        }
    }

    private void OnSwitchServer()
    {
        foreach (IManager manager in this.mManagerList)
        {
            manager.OnSwitchServer();
        }
    }

    private void OnSwitchServerOver()
    {
        foreach (IManager manager in this.mManagerList)
        {
            manager.OnSwitchServerOver();
        }
    }

    public void FixedUpdate()
    {
        foreach (IManager manager in this.mManagerList)
        {
            manager.Update();
        }
    }

    public void ProtocolProcess(byte[] packet, int startIndex)
    {
    }

    private List<IManager> mManagerList = new List<IManager>();
}

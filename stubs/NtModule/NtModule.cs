// Stands in for NtModule, the channel's sign-in and payment SDK (a sign-in and billing service is not
// rebuilt). Sign-in answers with the account typed in; a purchase answers unpaid. Like the SDK, it
// answers on a later frame (Update), as a component on the game's object.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class NtModule : MonoBehaviour
{
    public delegate void PLogin(string sessionID);
    public delegate void PLogout(string reason);
    public delegate void PLoginCancel(string reason);
    public delegate void PBuyProduct(string result);
    public delegate void PAccountChanged(string account);
    public delegate void PApplicationLoaded(string options);

    public event PLogin OnLogin;
    public event PLogout OnLogout;
    public event PLoginCancel OnLoginCancel;
    public event PBuyProduct OnBuyProduct;
    public event PAccountChanged OnAccountChanged;
    public event PApplicationLoaded OnApplicationLoaded;

    /// <summary>"account|token|channel" after a sign-in, null when signed out.</summary>
    public static string SessionID;

    private readonly Queue<Action> answers = new Queue<Action>();
    private readonly HashSet<string> products = new HashSet<string>();
    private string channelLab = "";

    /// <summary>Reads the app options (ChannelLab names the channel) and reports the module loaded.</summary>
    public void startup(string appOptions)
    {
        JObject options = JObject.Parse(appOptions);
        channelLab = (string)options["ChannelLab"] ?? "";
        Answer(delegate { if (OnApplicationLoaded != null) OnApplicationLoaded(options.ToString(Newtonsoft.Json.Formatting.None)); });
    }

    /// <summary>Signs in the account typed in, or reports the sign-in cancelled when none was.</summary>
    public void login(string account)
    {
        if (string.IsNullOrEmpty(account))
        {
            Answer(delegate { if (OnLoginCancel != null) OnLoginCancel("no account"); });
            return;
        }
        string session = string.Format("{0}|{1}|{2}", account, Guid.NewGuid().ToString("N"), channelLab);
        Answer(delegate
        {
            SessionID = session;
            if (OnLogin != null) OnLogin(session);
        });
    }

    /// <summary>"logout" signs out; binding or relating an account is the channel's own screen, which is not here.</summary>
    public void switchAccount(string action)
    {
        if (action != "logout")
            return;
        Answer(delegate
        {
            SessionID = null;
            if (OnLogout != null) OnLogout(action);
        });
    }

    public void InitProductList(string productIds)
    {
        InitProductList(productIds, null);
    }

    /// <summary>Keeps the '|'-separated product ids that buyProduct may sell.</summary>
    public void InitProductList(string productIds, string store)
    {
        products.Clear();
        foreach (string id in productIds.Split('|'))
            if (id.Length > 0)
                products.Add(id);
    }

    /// <summary>Takes the order (JSON with ProductId and Order) and answers it later: unpaid, or failed for an unknown product.</summary>
    public bool buyProduct(string order)
    {
        JObject request = JObject.Parse(order);
        string productId = (string)request["ProductId"] ?? "";
        JObject result = new JObject();
        result["ProductId"] = productId;
        result["Order"] = request["Order"];
        result["Result"] = !products.Contains(productId) ? "failed" : "cancelled";
        Answer(delegate { if (OnBuyProduct != null) OnBuyProduct(result.ToString(Newtonsoft.Json.Formatting.None)); });
        return true;
    }

    public bool canMakePayments()
    {
        return false;
    }

    /// <summary>The role data for the channel's records; there are none here.</summary>
    public void handleExtraData(string data)
    {
    }

    /// <summary>No exit dialog here: leaving is what confirming it does.</summary>
    public void showExitDialog()
    {
        Application.Quit();
    }

    /// <summary>The machine's battery charge from 0 to 1; a machine without a battery counts as full.</summary>
    public float GetCurBatteryLevel()
    {
        foreach (string dir in Directory.Exists("/sys/class/power_supply") ? Directory.GetDirectories("/sys/class/power_supply") : new string[0])
        {
            string capacity = Path.Combine(dir, "capacity");
            int percent;
            if (File.Exists(capacity) && int.TryParse(File.ReadAllText(capacity).Trim(), out percent))
                return percent / 100f;
        }
        return 1f;
    }

    /// <summary>No radio here: a connection, wired or not, counts as full strength.</summary>
    public float GetCurSignalLevel(bool wifi)
    {
        return 1f;
    }

    public bool canSavePhoto()
    {
        return true;
    }

    /// <summary>The photo already lies at path; there is no photo album to add it to.</summary>
    public void SavePhoto(string path)
    {
    }

    /// <summary>There is no clipboard here.</summary>
    public void DoCopy(string content)
    {
    }

    private void Answer(Action answer)
    {
        answers.Enqueue(answer);
    }

    private void Update()
    {
        while (answers.Count > 0)
            answers.Dequeue()();
    }
}

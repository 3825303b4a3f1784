// Stands in for the game server's web side, which is not rebuilt: what the client fetches with WWW.
//   /serverlist/...  the server list as ServerLstMgr.SetServerLst reads it: tab-separated rows
//                    after a header row (ServerInfo: id, group, name, ip, port, access server,
//                    state, merged into, recommended, lowest version); the list has this server
//                    and the one after it (World.Next).
//   /api/notice      the notices as UIUpdateNotice reads them: {"Notice":[{type,title,status,content}]}
//   /strengthen/...  recharge products and orders (Recharge.cs)
//   /rank/lists/     a rank list as RankSystem reads it (Rank.cs)
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

partial class Http
{
    // eServerState.Server_State_Good.
    const int StateGood = 1;

    readonly World mWorld;
    readonly HttpListener mListener = new HttpListener();

    public Http(World world)
    {
        mWorld = world;
        mListener.Prefixes.Add(string.Format("http://{0}:{1}/", world.Host, world.HttpPort));
    }

    public void Start()
    {
        mListener.Start();
        new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext context = mListener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }) { IsBackground = true }.Start();
    }

    void Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        string body = null;
        string type = "text/plain; charset=utf-8";
        if (path.StartsWith("/serverlist/"))
            body = ServerList();
        else if (path == "/api/notice")
        {
            body = Notices();
            type = "application/json; charset=utf-8";
        }
        else if (path.StartsWith("/strengthen/commodities/"))
            body = Commodities();
        else if (path.StartsWith("/strengthen/orders/"))
            body = Order(context.Request.QueryString["productId"]);
        else if (path.StartsWith("/rank/lists/"))
        {
            body = RankList(context.Request.QueryString["t"], context.Request.QueryString["k"]);
            type = "application/json; charset=utf-8";
        }
        Console.WriteLine("[http] {0} {1}", body != null ? 200 : 404, context.Request.Url.PathAndQuery);

        HttpListenerResponse response = context.Response;
        response.StatusCode = body != null ? 200 : 404;
        byte[] bytes = Encoding.UTF8.GetBytes(body ?? "not found");
        response.ContentType = type;
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.Close();
    }

    string ServerList()
    {
        var sb = new StringBuilder("id\tgroup\tname\tip\tport\taccess\tstate\tmerged\trecommend\tversion\n");
        for (World w = mWorld; w != null; w = w.Next)
            sb.AppendFormat("{0}\t1\t{1}\t{2}\t{3}\t{2}\t{4}\t0\t1\t\n", w.ServerId, w.ServerName, w.Host, w.GatewayPort, StateGood);
        return sb.ToString();
    }

    string Notices()
    {
        var notices = new List<object>();
        foreach (KeyValuePair<string, string> n in mWorld.Notices)
            notices.Add(new Dictionary<string, object> { { "type", 1 }, { "title", n.Key }, { "status", 1 }, { "content", n.Value } });
        return JsonSerializer.Serialize(new Dictionary<string, object> { { "Notice", notices } });
    }
}

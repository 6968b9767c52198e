// Stands in for the game's PHP server: answers TEPHPClient's form posts from players kept in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web;
using command;
using ProtoBuf;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

// Request: a form post with "action" and its fields (see TEPHPClient). Reply: 4-byte little-endian retCode
// (1 = ok, 0 = refused) followed by the protobuf message the caller reads.
public static class GameServer
{
	class Player
	{
		public udata data;
		public Dictionary<uint, int> weekOf = new Dictionary<uint, int>(); // mapid -> week of maxweekscore
	}

	class Order
	{
		public uint uid;
		public int payId;
		public bool done;
	}

	public static Action<string> Log;
	static HttpListener listener;
	static readonly object sync = new object();
	static Dictionary<string, Player> byDevice = new Dictionary<string, Player>();
	static Dictionary<uint, Player> byUid = new Dictionary<uint, Player>();
	static Dictionary<string, Order> orders = new Dictionary<string, Order>();
	static uint nextUid = 1;
	static int nextOrder = 1;

	public static void Main(string[] args)
	{
		Log = Console.WriteLine;
		string prefix = args.Length > 0 ? args[0] : GlobalSettings.getSerIpAddr();
		Start(prefix);
		Console.WriteLine("game server on " + prefix + " (Ctrl-C to stop)");
		Thread.Sleep(Timeout.Infinite);
	}

	// Starts with no players.
	public static void Start(string prefix)
	{
		lock (sync)
		{
			byDevice.Clear(); byUid.Clear(); orders.Clear();
			nextUid = 1; nextOrder = 1;
		}
		HttpListener l = new HttpListener();
		l.Prefixes.Add(prefix.EndsWith("/") ? prefix : prefix + "/");
		l.Start();
		listener = l;
		Thread t = new Thread(() =>
		{
			while (l.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = l.GetContext(); } catch (Exception) { return; }
				Serve(ctx);
			}
		});
		t.IsBackground = true;
		t.Start();
	}

	// The players' records, for tests to check results.
	internal static List<udata> Players() { lock (sync) return byUid.Values.Select(p => p.data).ToList(); }

	public static void Stop()
	{
		if (listener != null) listener.Close();
		listener = null;
	}

	static void Serve(HttpListenerContext ctx)
	{
		string body;
		using (StreamReader r = new StreamReader(ctx.Request.InputStream)) body = r.ReadToEnd();
		NameValueCollection f = HttpUtility.ParseQueryString(body);
		int code;
		object msg;
		lock (sync) code = Handle(f, out msg);
		if (Log != null) Log(HttpUtility.UrlDecode(body) + " -> " + code);
		MemoryStream ms = new MemoryStream();
		ms.Write(BitConverter.GetBytes(code), 0, 4);
		if (code == 1 && msg != null) Serializer.NonGeneric.Serialize(ms, msg);
		byte[] bytes = ms.ToArray();
		ctx.Response.ContentType = "application/octet-stream";
		ctx.Response.ContentLength64 = bytes.Length;
		ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
		ctx.Response.Close();
	}

	static int Handle(NameValueCollection f, out object msg)
	{
		msg = null;
		string action = f["action"];
		if (action == "login") return Login(f["deviceid"], f["name"], out msg);
		if (action == "payfinish") return PayFinish(f["orderid"], out msg);
		Player p;
		if (!byUid.TryGetValue(Num(f["uid"]), out p)) return 0;
		udata u = p.data;
		switch (action)
		{
			case "watchad":
				return 1;
			case "revive":
				if (u.golds < MapConfig.NeedRecoverNum) return 0;
				u.golds -= (uint)MapConfig.NeedRecoverNum;
				msg = new ReviveRsp { udata = Data(p) };
				return 1;
			case "switchskin":
				if (!u.items.Contains(Num(f["skinid"]))) return 0;
				u.equipid = Num(f["skinid"]);
				return 1;
			case "gameend":
				u.golds += Num(f["coins"]);
				mapscore s = Score(p, Num(f["mapid"]));
				uint floors = Num(f["floors"]);
				s.maxscore = Math.Max(s.maxscore, floors);
				s.maxweekscore = Math.Max(s.maxweekscore, floors);
				msg = new GameResultRsp { udata = Data(p) };
				return 1;
			case "ranklist":
				msg = Ranking(p, Num(f["mapid"]));
				return 1;
			case "changename":
				if (string.IsNullOrEmpty(f["name"])) return 0;
				u.name = f["name"];
				msg = new ModifyNameRsp { udata = Data(p) };
				return 1;
			case "buyskin":
			{
				// The client selects a skin it buys, so the server equips it too.
				RolesInfo.InitRolesInfo();
				RoleItem role = RolesInfo.getRoleInfo((int)Num(f["roleid"]));
				if (role.id == 0 || u.items.Contains((uint)role.id) || u.golds < role.price) return 0;
				u.golds -= (uint)role.price;
				u.items.Add((uint)role.id);
				u.equipid = (uint)role.id;
				return 1;
			}
			case "achievement":
			{
				// The client has unlocked the achievement's index2 role.
				AchievementInfo.InitAchievementInfo();
				RolesInfo.InitRolesInfo();
				AchievementInfo ach;
				if (!AchievementInfo.allAchievementData.TryGetValue((int)Num(f["achid"]), out ach)) return 0;
				if (RolesInfo.getRoleInfo(ach.index2).id == 0) return 0;
				if (!u.items.Contains((uint)ach.index2)) u.items.Add((uint)ach.index2);
				return 1;
			}
			case "payorder":
			{
				if (PackCoins((int)Num(f["payid"])) == 0) return 0;
				string id = "S" + DateTime.Now.ToString("yyyyMMddHHmmss") + (nextOrder++).ToString("D4");
				orders[id] = new Order { uid = u.uid, payId = (int)Num(f["payid"]) };
				msg = new OrderRsp { transid = id };
				return 1;
			}
		}
		return 0;
	}

	static int Login(string deviceId, string name, out object msg)
	{
		msg = null;
		if (string.IsNullOrEmpty(deviceId)) return 0;
		Player p;
		if (!byDevice.TryGetValue(deviceId, out p))
		{
			p = new Player { data = new udata { uid = nextUid++, name = name, equipid = 20001 } };
			p.data.items.Add(20001);
			byDevice[deviceId] = p;
			byUid[p.data.uid] = p;
		}
		MapInfo.InitAllMapInfo();
		foreach (MapInfo m in MapInfo.GetOpenMapInfos()) Score(p, (uint)m.id);
		msg = new LoginRsp { udata = Data(p), openpay = 1 };
		return 1;
	}

	static int PayFinish(string orderId, out object msg)
	{
		msg = null;
		Order o;
		if (orderId == null || !orders.TryGetValue(orderId, out o) || o.done) return 0;
		o.done = true;
		Player p = byUid[o.uid];
		p.data.golds += (uint)PackCoins(o.payId);
		msg = new OrderResultRsp { udata = Data(p) };
		return 1;
	}

	static int PackCoins(int payId)
	{
		for (int i = 0; i + 2 < MapConfig.PurchaseList.Count; i += 3)
			if (MapConfig.PurchaseList[i] == payId) return MapConfig.PurchaseList[i + 2];
		return 0;
	}

	// Weeks start on Monday; a week score from an earlier week counts as 0.
	static int Week()
	{
		return (int)(DateTime.Now.Date - new DateTime(2001, 1, 1)).TotalDays / 7;
	}

	static mapscore Score(Player p, uint mapid)
	{
		mapscore s = p.data.scores.Find(x => x.mapid == mapid);
		if (s == null)
		{
			s = new mapscore { mapid = mapid };
			p.data.scores.Add(s);
		}
		int week;
		if (!p.weekOf.TryGetValue(mapid, out week) || week != Week()) s.maxweekscore = 0;
		p.weekOf[mapid] = Week();
		return s;
	}

	// The player's data with the week scores brought up to date.
	static udata Data(Player p)
	{
		foreach (mapscore s in p.data.scores.ToArray()) Score(p, s.mapid);
		return p.data;
	}

	static uint WeekScore(Player p, uint mapid)
	{
		mapscore s = p.data.scores.Find(x => x.mapid == mapid);
		int week;
		return s != null && p.weekOf.TryGetValue(mapid, out week) && week == Week() ? s.maxweekscore : 0;
	}

	// Players with a score on the map this week, best first (earlier uid first on a tie), and the caller's rank.
	static MaxRankingListRsp Ranking(Player me, uint mapid)
	{
		List<Player> list = byUid.Values.Where(p => WeekScore(p, mapid) > 0)
			.OrderByDescending(p => WeekScore(p, mapid)).ThenBy(p => p.data.uid).ToList();
		MaxRankingListRsp rsp = new MaxRankingListRsp { rank = list.IndexOf(me) + 1 };
		for (int i = 0; i < list.Count && i < 100; i++)
			rsp.nodes.Add(new RankingNode { uid = list[i].data.uid, name = list[i].data.name, score = WeekScore(list[i], mapid) });
		return rsp;
	}

	static uint Num(string s)
	{
		uint n;
		return uint.TryParse(s, out n) ? n : 0;
	}
}

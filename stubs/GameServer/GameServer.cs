// Stand-in for the game's server and the Lanmeza sign-in service: one loopback HTTP server answering every path QuavilixClient and MALog call, from its own memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class GameServer
{
	public class User
	{
		public string Id, Lanmeza, SeenData, Data = "", PayKey;
		public JToken Scores = new JObject ();
		public List<string> Friends = new List<string> ();
	}

	readonly HttpListener listener = new HttpListener ();
	public readonly List<User> Users = new List<User> ();
	readonly Dictionary<string, User> devices = new Dictionary<string, User> (); // device -> the user it plays as
	readonly Dictionary<string, string> tokens = new Dictionary<string, string> (); // Lanmeza token -> Lanmeza id
	readonly Dictionary<string, JObject> timedEvents = new Dictionary<string, JObject> ();
	readonly Dictionary<string, int> campaigns = new Dictionary<string, int> ();
	readonly HashSet<string> campaignsTaken = new HashSet<string> ();
	int next;

	public string Url { get; private set; }
	public JObject GameData; // the game data file: profile, settings, rules, products, screenProducts, levels
	public Dictionary<string, string> Files = new Dictionary<string, string> (); // the level files by path
	public HashSet<string> FailPaths = new HashSet<string> (); // paths answered with 500
	public List<string> Requests = new List<string> (); // paths asked, in order
	public List<JObject> Awards = new List<JObject> (), Purchases = new List<JObject> (), Invites = new List<JObject> ();
	public List<JObject> Messages = new List<JObject> (); // the friends' messages waiting
	public List<string> ClientErrors = new List<string> (), Tracked = new List<string> (); // Tracked: each analytics request's data

	public GameServer (int port = 0)
	{
		if (port == 0) {
			var probe = new TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop ();
		}
		Url = "http://127.0.0.1:" + port;
		listener.Prefixes.Add (Url + "/");
		GameData = JObject.Parse (@"{'profile':'default','settings':{'minimal_log_level':'Exception','max_lives':5,'gems_for_invite':10},
			'rules':[{'name':'offer_wall_on_map','event':'app_start','conditions':[{'descriptor':'UserData.Gems','operator':'>=','value':'0'}],'action':'custom_action','parameters':{'actionName':'enableOfferWallButtonMap'}}],
			'products':{'gems_100':{'name':'100 Gems','rewards':[{'type':'Gems','amonut':100},{'type':'FreeGems','amonut':20}]}},
			'screenProducts':{'gems_500':{'name':'500 Gems','gems':500}},
			'levels':[{'url':'/data/quavilix-wonderland/levels/level_1.json','fileName':'level_1.json','version':1},
				{'url':'/data/quavilix-wonderland/levels/level_2.json','fileName':'level_2.json','version':1}]}");
		foreach (JToken level in GameData ["levels"])
			Files [(string)level ["url"]] = new JObject { ["level"] = level ["fileName"], ["version"] = level ["version"] }.ToString (Formatting.None);
	}

	public void Start ()
	{
		listener.Start ();
		new Thread (() => {
			while (listener.IsListening) {
				try {
					HttpListenerContext c = listener.GetContext ();
					lock (this)
						Handle (c);
				} catch (Exception) {
				}
			}
		}) { IsBackground = true }.Start ();
	}

	public void Stop ()
	{
		listener.Close ();
	}

	public string AddUser (string device, string scoresJson = "{}")
	{
		var u = new User { Id = (++next).ToString (), Scores = JToken.Parse (scoresJson) };
		Users.Add (u);
		devices [device] = u;
		return u.Id;
	}

	public void MakeFriends (string userId, string otherId)
	{
		Users.Find (u => u.Id == userId).Friends.Add (otherId);
		Users.Find (u => u.Id == otherId).Friends.Add (userId);
	}

	public void AddAward (string userId, string device, string source, int amount, string product = null, string status = null)
	{
		Awards.Add (new JObject { ["id"] = "a" + ++next, ["user"] = userId, ["device"] = device, ["source"] = source, ["amount"] = amount,
			["product"] = product, ["status"] = status, ["consumed"] = "false" });
	}

	public void AddCampaign (string campaignId, int gems)
	{
		campaigns [campaignId] = gems;
	}

	void Handle (HttpListenerContext c)
	{
		string path = c.Request.Url.AbsolutePath;
		NameValueCollection f = HttpUtility.ParseQueryString (new StreamReader (c.Request.InputStream).ReadToEnd ());
		f.Add (c.Request.QueryString);
		Requests.Add (path);
		object answer = null;
		if (FailPaths.Contains (path))
			c.Response.StatusCode = 500;
		else {
			try {
				answer = Answer (path, path.Trim ('/').Split ('/'), f, c.Response);
			} catch (Exception) {
			}
			if (answer == null)
				c.Response.StatusCode = 404;
		}
		answer = answer ?? new JObject { ["code"] = c.Response.StatusCode };
		byte[] body = answer as byte[] ?? Encoding.UTF8.GetBytes (answer is JToken ? ((JToken)answer).ToString (Formatting.None) : answer.ToString ());
		if ((c.Request.Headers ["Accept-Encoding"] ?? "").Contains ("gzip")) {
			var zipped = new MemoryStream ();
			using (var gz = new GZipStream (zipped, CompressionMode.Compress))
				gz.Write (body, 0, body.Length);
			body = zipped.ToArray ();
			c.Response.AddHeader ("Content-Encoding", "gzip");
		}
		c.Response.ContentLength64 = body.Length;
		c.Response.OutputStream.Write (body, 0, body.Length);
		c.Response.Close ();
	}

	static JObject Ok (JToken data)
	{
		return new JObject { ["code"] = 200, ["data"] = data };
	}

	static JObject Form (NameValueCollection f)
	{
		var o = new JObject ();
		foreach (string key in f)
			o [key] = f [key];
		return o;
	}

	object Answer (string path, string[] p, NameValueCollection f, HttpListenerResponse res)
	{
		string udid = f ["Device[udid]"], last = p [p.Length - 1];
		User me = Users.Find (u => p.Length > 4 && p [2] == "users" && u.Id == p [3] || u.Id == f ["User[id]"]);
		if (path == "/api/v1/users/login") {
			if (!devices.ContainsKey (udid))
				AddUser (udid);
			User u = devices [udid];
			string seen = u.SeenData;
			u.SeenData = GameData.ToString (Formatting.None);
			return Ok (new JObject { ["user_id"] = u.Id, ["profile"] = GameData ["profile"], ["update_game_data"] = seen != u.SeenData });
		}
		if (path.StartsWith ("/data/quavilix-wonderland/production-"))
			return path == "/data/quavilix-wonderland/production-" + GameData ["profile"] + "-all.json" ? GameData : null;
		if (Files.ContainsKey (path))
			return Files [path];
		if (path == "/app/track") {
			Tracked.Add (f ["data"]);
			return new JObject { ["code"] = "200" };
		}
		if (p [0] == "lanmeza") {
			if (last != "login")
				return Png (last);
			string token = Guid.NewGuid ().ToString ("N");
			tokens [token] = "L" + ++next;
			res.Redirect (f ["redirect_uri"] + "?token=" + token + "&user_id=" + tokens [token]);
			return "";
		}
		if (p [1] == "offer_wall") {
			var mine = Awards.Where (a => (string)a ["user"] == last).ToList ();
			if (p [2] == "check_for_award")
				return new JObject { ["data"] = new JArray (mine.Where (a => f ["is_consumed"] != "0" || (string)a ["consumed"] == "false")) };
			foreach (JObject a in mine.Where (a => f [(string)a ["id"]] == "1"))
				a ["consumed"] = "true";
			return Ok (null);
		}
		if (p [2] == "engage")
			return Ok (new JObject { ["gems"] = campaigns.ContainsKey (p [4]) && campaignsTaken.Add (p [4] + "/" + p [5]) ? campaigns [p [4]] : 0 });
		switch (last) {
		case "reset":
			devices.Remove (p [3]);
			return Ok (null);
		case "client_error":
			ClientErrors.Add (f ["Error"]);
			return Ok (null);
		case "update_resources":
			me.Scores = JToken.Parse (f ["User[score]"]);
			return Ok (null);
		case "friends":
			return Ok (new JObject { ["friends"] = new JArray (Users.Where (u => me.Friends.Contains (u.Id)).Select (u => new JObject {
					["id"] = u.Id, ["lanmeza_id"] = u.Lanmeza, ["name"] = "Player " + u.Id, ["scores"] = u.Scores })), ["non_players"] = new JArray () });
		case "purchase":
			if (p [2] == "canvas") {
				User payer = Users.Find (u => u.Id == f ["User[user_id]"]);
				return Ok (new JObject { ["key"] = payer.PayKey ?? (payer.PayKey = Guid.NewGuid ().ToString ("N")) });
			}
			JObject purchase = Form (f);
			purchase ["user"] = me.Id;
			Purchases.Add (purchase);
			return Ok (new JObject { ["item_code"] = f ["Purchase[item_code]"], ["verified"] = false }); // no app store here to verify with
		case "update_fb_data":
			string lanmeza;
			if (!tokens.TryGetValue (f ["User[fb_token]"] ?? "", out lanmeza)) {
				res.StatusCode = 401;
				return new JObject { ["code"] = 401 };
			}
			// a Lanmeza id already known keeps its user (the device joins it); an unknown one joins the device's user unless that has another
			User owner = Users.Find (u => u.Lanmeza == lanmeza);
			if (owner == null && me.Lanmeza != null)
				AddUser (udid);
			owner = owner ?? devices [udid];
			owner.Lanmeza = lanmeza;
			devices [udid] = owner;
			return Ok (new JObject { ["user_id"] = owner.Id, ["lanmeza_id"] = lanmeza });
		case "timed_event":
			string key = (udid ?? me.Id) + "/" + f ["Event"];
			double now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds () / 1000.0;
			if (!timedEvents.ContainsKey (key) || f ["Reset"] == "true")
				timedEvents [key] = new JObject { ["first"] = now, ["complete"] = false };
			if (f ["Complete"] == "true")
				timedEvents [key] ["complete"] = true;
			return Ok (new JObject (timedEvents [key]) { ["now"] = now });
		case "set_data":
			me.Data = f ["value"];
			return Ok (null);
		case "get_data":
			return Ok (me.Data);
		case "invite_user":
			Invites.Add (Form (f));
			return Ok (null);
		case "send_message":
			foreach (string receiver in f ["receivers"].Split (',')) {
				JObject m = Form (f);
				m ["id"] = "m" + ++next;
				m ["receiver"] = receiver;
				Messages.Add (m);
			}
			return Ok (null);
		case "get_messages":
			return Ok (new JArray (Messages.Where (m => (string)m ["receiver"] == me.Lanmeza)));
		case "del_message":
			Messages.RemoveAll (m => (string)m ["id"] == f ["msg_id"] && (string)m ["receiver"] == me.Lanmeza);
			return Ok (null);
		case "short":
			return Ok (new JObject { ["url"] = Url + "/i/" + (++next).ToString ("x") });
		}
		return null;
	}

	// A Lanmeza profile picture: an 8x8 PNG in a colour of the id's own.
	static byte[] Png (string id)
	{
		int h = id.Aggregate (17, (a, ch) => a * 31 + ch);
		var raw = new MemoryStream ();
		for (int y = 0; y < 8; y++) {
			raw.WriteByte (0);
			for (int x = 0; x < 8; x++)
				raw.Write (new[] { (byte)h, (byte)(h >> 8), (byte)(h >> 16) }, 0, 3);
		}
		var z = new MemoryStream ();
		using (var zs = new ZLibStream (z, CompressionLevel.Optimal))
			raw.WriteTo (zs);
		var png = new MemoryStream ();
		png.Write (new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		Chunk (png, "IHDR", new byte[] { 0, 0, 0, 8, 0, 0, 0, 8, 8, 2, 0, 0, 0 });
		Chunk (png, "IDAT", z.ToArray ());
		Chunk (png, "IEND", new byte[0]);
		return png.ToArray ();
	}

	static void Chunk (Stream s, string type, byte[] data)
	{
		byte[] t = Encoding.ASCII.GetBytes (type).Concat (data).ToArray ();
		uint crc = 0xFFFFFFFF;
		foreach (byte b in t) {
			crc ^= b;
			for (int k = 0; k < 8; k++)
				crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
		}
		s.Write (BitConverter.GetBytes (IPAddress.HostToNetworkOrder (data.Length)));
		s.Write (t);
		s.Write (BitConverter.GetBytes (IPAddress.HostToNetworkOrder ((int)~crc)));
	}
}

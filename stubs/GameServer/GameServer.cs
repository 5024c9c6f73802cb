// Plain stand-in of the game's server (a game's server is not rebuilt here). It answers the /v1/
// endpoints that the client's WebViewInterface calls, over HTTP on 127.0.0.1, from in-memory state
// and the small data file data/server.json. Replies are JSON objects whose keys come in the order
// the client's parser needs, written by hand (no escapes) so that the token stays the plain base64
// text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// Keeps player records, a request list and a note log, all guarded by one lock, and serves
	/// each HTTP request on a background thread. Handle reads the body and records the method and
	/// path. A path ending in .png gets the placeholder image; any other path is passed to Answer,
	/// and the reply is a 404 when Answer returns none. Answer identifies the caller from a token
	/// header and decodes a URL-encoded form body, taking its texts, prices and lists from the data
	/// file. Url holds port 0 until Start has chosen a free port.
	/// </summary>
	public class Transfer
	{
		public string Type;      // "PAYTM" (method11) or "PAYPAL" (method11v1)
		public string To;        // mobile number or email
		public double Amount;
		public string CreatedAt;
	}

	public class Player
	{
		public string FbId, Name, Token, InviteCode, UsedInvite, OneSignalId;
		public int Coins, Points, CountryId;
		public double Wallet;
		public bool AdsDisabled, LoggedIn;
		public DateTime LastClaim = DateTime.MinValue;
		public List<int> ClaimedDays = new List<int>();
		public Dictionary<string, string> LoginForm = new Dictionary<string, string>();
		public List<Transfer> Transfers = new List<Transfer>();
		public List<string> Feedback = new List<string>();   // "email: text"
		public List<string> AdEvents = new List<string>();   // "TYPE INTERACTION", e.g. "BANNER SHOWN"
	}

	public class Server
	{
		// Written into a reply as is (a nested object or array).
		class Raw { public string Text; }

		readonly JsonElement data;
		readonly byte[] png;
		readonly object gate = new object();
		readonly List<Player> players = new List<Player>();
		readonly List<string> requests = new List<string>();
		readonly List<string> log = new List<string>();
		readonly Random random = new Random();
		HttpListener listener;
		int port, nextGameId = 1000;

		public int NotificationFlag;
		public string NotificationTitle, NotificationMsg, StoreUrl;

		public Server(string dataDir = null)
		{
			dataDir = dataDir ?? Path.Combine(AppContext.BaseDirectory, "data");
			data = JsonDocument.Parse(File.ReadAllText(Path.Combine(dataDir, "server.json"))).RootElement;
			png = File.ReadAllBytes(Path.Combine(dataDir, "placeholder.png"));
			JsonElement n = data.GetProperty("notification");
			NotificationFlag = n.GetProperty("flag").GetInt32();
			NotificationTitle = n.GetProperty("title").GetString();
			NotificationMsg = n.GetProperty("msg").GetString();
			StoreUrl = n.GetProperty("store_url").GetString();
			foreach (JsonElement p in data.GetProperty("players").EnumerateArray())
				players.Add(new Player {
					Name = p.GetProperty("name").GetString(), FbId = p.GetProperty("fb_id").GetString(),
					Points = p.GetProperty("points").GetInt32(), Coins = p.GetProperty("coins").GetInt32(),
					Wallet = p.GetProperty("wallet").GetDouble(), InviteCode = p.GetProperty("invite_code").GetString(),
					Token = NewToken() });
		}

		// ---- the host's API ----

		public string Url => "http://127.0.0.1:" + port;

		public void Start()
		{
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			HttpListener l = new HttpListener();
			l.Prefixes.Add(Url + "/");
			l.Start();
			listener = l;
			new Thread(() => Loop(l)) { IsBackground = true, Name = "GameServer" }.Start();
		}

		public void Stop()
		{
			if (listener != null) listener.Close();
			listener = null;
		}

		public void SetCoins(string fbId, int coins)
		{
			lock (gate) (Find(fbId) ?? NewPlayer(fbId, "")).Coins = coins;
		}

		public Player GetPlayer(string fbId)
		{
			lock (gate) return Find(fbId);
		}

		public List<string> Requests { get { lock (gate) return new List<string>(requests); } }   // "POST /v1/login"
		public List<string> Log { get { lock (gate) return new List<string>(log); } }

		// ---- HTTP ----

		void Loop(HttpListener l)
		{
			while (true)
			{
				HttpListenerContext c;
				try { c = l.GetContext(); }
				catch (Exception) { return; }
				try { Handle(c); }
				catch (Exception e) { Note("error: " + e.Message); try { c.Response.Abort(); } catch (Exception) { } }
			}
		}

		void Handle(HttpListenerContext c)
		{
			HttpListenerRequest req = c.Request;
			string path = req.Url.AbsolutePath, body = "";
			if (req.HasEntityBody)
				using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
			int code = 200;
			byte[] bytes;
			string type = "application/json";
			lock (gate)
			{
				requests.Add(req.HttpMethod + " " + path);
				if (path.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
				{
					bytes = png;
					type = "image/png";
				}
				else
				{
					string text = Answer(path, req, body);
					if (text == null)
					{
						Note("unknown request: " + req.HttpMethod + " " + req.Url.PathAndQuery);
						code = 404;
						type = "text/plain";
						text = "Not Found";
					}
					bytes = Encoding.UTF8.GetBytes(text);
				}
			}
			c.Response.StatusCode = code;
			c.Response.ContentType = type;
			c.Response.ContentLength64 = bytes.Length;
			c.Response.OutputStream.Write(bytes, 0, bytes.Length);
			c.Response.Close();
		}

		void Note(string line)
		{
			lock (gate) log.Add(line);
			Console.WriteLine("[GameServer] " + line);
		}

		// ---- the endpoints: the reply's text, or null for an unknown path ----

		string Answer(string path, HttpListenerRequest req, string body)
		{
			Dictionary<string, string> form = Form(body);
			Player p = Caller(req);
			string fail = Obj("msg", T("no_player"), "status", 401).Text;
			switch (path)
			{
				case "/v1/method25":
					return Obj("status", 200, "msg", T("ok")).Text;

				case "/v1/login":
					return Login(form);

				case "/v1/notification":
					return Obj("status", 200, "flag", NotificationFlag, "msg", NotificationMsg, "store_url", StoreUrl,
						"title", NotificationTitle).Text;

				case "/v1/daily_bonus":
					return Obj("msg", T("bonus_msg"), "bonus_coins", N("bonus_coins"), "spinner_coins", Value(data.GetProperty("spinner_coins")),
						"status", 200).Text;

				case "/v1/country_list":
					return Obj("status", 200, "message", T("ok"), "success", true, "country",
						Arr(data.GetProperty("countries").EnumerateArray().Select(x => Obj("id", Value(x.GetProperty("id")),
							"name", x.GetProperty("name").GetString(), "symbol", x.GetProperty("symbol").GetString())))).Text;

				case "/v1/update_country":
				{
					if (p == null) return fail;
					string invite = req.Headers["INVITE"] ?? "";
					int.TryParse(req.Headers["COUNTRY-ID"], out int id);
					bool ok = data.GetProperty("countries").EnumerateArray().Any(x => x.GetProperty("id").GetInt32() == id)
						&& (invite == "" || players.Any(o => o != p && o.InviteCode == invite));
					if (ok)
					{
						p.CountryId = id;
						if (invite != "") p.UsedInvite = invite;
					}
					return Obj("msg", ok ? T("country_ok") : T("country_401"), "succ_message", T("succ_message"),
						"currency_text", T("currency_text"), "total_prize", Prize("total"), "top_prize", Prize("top"),
						"status", ok ? 200 : 401).Text;
				}

				case "/v1/method46":
				{
					if (p == null) return fail;
					int.TryParse(Get(form, "bonus_id"), out int id);
					JsonElement[] days = Days().Where(d => d.GetProperty("id").GetInt32() == id).ToArray();
					int status = days.Length == 0 ? 404 : p.ClaimedDays.Contains(id) ? 409 : 200;
					if (status == 200)
					{
						p.Coins += days[0].GetProperty("val").GetInt32();
						p.ClaimedDays.Add(id);
						p.LastClaim = DateTime.Now;
					}
					return Obj("msg", status == 200 ? T("bonus_ok") : status == 409 ? T("bonus_again") : T("bonus_unknown"),
						"status", status).Text;
				}

				case "/v1/method50":
					if (p != null) p.AdEvents.Add(Get(form, "key1") + " " + Get(form, "key2"));
					return Obj("status", 200).Text;

				case "/v1/disurl":
					return Obj("link", T("link")).Text;

				case "/v1/disable_ad":
				{
					if (p == null) return fail;
					bool ok = Pay(p, N("disable_coins"));
					if (ok) p.AdsDisabled = true;
					return Obj("total_coins", p.Coins, "msg", ok ? T("disable_ok") : T("no_coins"), "status", ok ? 200 : 402).Text;
				}

				case "/v1/method30":
					return p == null ? fail : Method30(p, body);

				case "/v1/method44":
				{
					if (p == null) return fail;
					bool ok = Pay(p, N("live_cost"));
					return Obj("total_coins", p.Coins, "live_cost", N("live_cost"), "msg", ok ? T("revive_ok") : T("no_coins"),
						"status", ok ? 200 : 402).Text;
				}

				case "/v1/update_dbonus":
				case "/v1/update_sbonus":
				{
					if (p == null) return fail;
					if (int.TryParse(req.Headers["BONUS-COINS"], out int coins) && coins > 0) p.Coins += coins;
					return Obj("total_coins", p.Coins, "status", 200).Text;
				}

				case "/v1/u_onesignal":
					if (p == null) return fail;
					p.OneSignalId = req.Headers["ONESIGNAL-ID"];
					return Obj("status", 200).Text;

				case "/v1/method51":
				{
					string id = req.QueryString["key1"] ?? "";
					if (!data.GetProperty("deals").TryGetProperty(id, out JsonElement d))
						return Obj("status", 404, "msg", T("deal_404")).Text;
					return Obj("status", 200, "product_id", d.GetProperty("product_id").GetString(), "image", Url + data.GetProperty("image").GetString(),
						"amount", Value(d.GetProperty("amount")), "org_coins", Value(d.GetProperty("org_coins")),
						"off_coins", Value(d.GetProperty("off_coins")), "ofr_id", Value(d.GetProperty("ofr_id")),
						"timer", d.GetProperty("timer").GetString()).Text;
				}

				case "/v1/spin_coins":
				{
					if (p == null) return fail;
					bool ok = Pay(p, N("spend_coins"));
					return Obj("msg", ok ? T("spin_ok") : T("no_coins"), "spend_coins", N("spend_coins"), "whirl_coins", N("whirl_coins"),
						"total_coins", p.Coins, "status", ok ? 200 : 402).Text;
				}

				case "/v1/method29":
				{
					if (p == null) return fail;
					List<object> sources = data.GetProperty("products").EnumerateArray().Select(x => (object)Obj("source_type", 7,
						"title", x.GetProperty("title").GetString(), "coins", Value(x.GetProperty("coins")), "amount", Value(x.GetProperty("amount")),
						"product_id", x.GetProperty("product_id").GetString(), "booster", x.GetProperty("booster").GetString())).ToList();
					JsonElement install = data.GetProperty("install_offer"), watch = data.GetProperty("watch_offer");
					sources.Add(Obj("source_type", 1, "title", install.GetProperty("title").GetString(), "coins", Value(install.GetProperty("coins"))));
					sources.Add(Obj("source_type", 6, "title", watch.GetProperty("title").GetString(), "coins", Value(watch.GetProperty("coins")),
						"teaser", watch.GetProperty("teaser").GetString()));
					return Obj("status", 200, "total_coins", p.Coins, "smart_link", T("smart_link"), "teaser", T("teaser"),
						"lowest_inapp", T("lowest_inapp"), "coins_sources", sources).Text;
				}

				case "/v1/method3":
					if (p == null) return fail;
					return Obj("points", p.Points, "wallet", p.Wallet, "rank", 1 + players.Count(o => o.Points > p.Points),
						"total_coins", p.Coins, "nr_coins", p.Coins, "r_coins", 0, "booster", Booster(), "msg", T("ok"), "status", 200).Text;

				case "/v1/method9":
					if (p == null) return fail;
					return Obj("wallet", p.Wallet, "status", 200).Text;

				case "/v1/method4":
				{
					if (p == null) return fail;
					int.TryParse(Get(form, "key2"), out int points);
					p.Points += Math.Max(0, points);
					return Obj("msg", T("points_ok"), "status", 200).Text;
				}

				case "/v1/method5":
				{
					List<Player> ranked = players.Where(o => o.Points > 0).OrderByDescending(o => o.Points).ToList();
					List<object> rows = ranked.Select((o, i) => (object)Obj("name", o.Name, "points", o.Points, "amount", RankPrize(i))).ToList();
					if (p == null) return Obj("status", 200, "leaderboard", rows).Text;
					return Obj("status", 200, "leaderboard", rows,
						"current_user", Obj("name", p.Name, "points", p.Points, "amount", RankPrize(ranked.IndexOf(p)))).Text;
				}

				case "/v1/method12":
				{
					JsonElement y = data.GetProperty("yesterday");
					return Obj("status", 200, "track_date", y.GetProperty("track_date").GetString(),
						"winners", Arr(y.GetProperty("winners").EnumerateArray().Select(w => Obj("rank", Value(w.GetProperty("rank")),
							"name", w.GetProperty("name").GetString(), "points", Value(w.GetProperty("points")),
							"reward_amount", Value(w.GetProperty("reward_amount")))))).Text;
				}

				case "/v1/method6":
					if (p == null) return fail;
					return Obj("message", "Success", "history", Arr(p.Transfers.Select(t => Obj("status", "SUCCESS",
						"transaction_type", t.Type, "msg", T("transfer_done"), "amount", t.Amount, "created_at", t.CreatedAt)))).Text;

				case "/v1/method11":
				case "/v1/method11v1":
				{
					if (p == null) return fail;
					bool paypal = path.EndsWith("v1");
					bool ok = double.TryParse(Get(form, "amount"), NumberStyles.Float, CultureInfo.InvariantCulture, out double amount)
						&& amount > 0 && amount <= p.Wallet;
					if (ok)
					{
						p.Wallet -= amount;
						p.Transfers.Add(new Transfer { Type = paypal ? "PAYPAL" : "PAYTM", To = Get(form, paypal ? "email" : "mobile_no"),
							Amount = amount, CreatedAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) });
					}
					return Obj("msg", ok ? T("transfer_ok") : T("transfer_402"), "status", ok ? 200 : 402).Text;
				}

				case "/v1/method13":
				{
					JsonElement m = data.GetProperty("method13");
					return Obj("reward_amount", m.GetProperty("reward_amount").GetString(), "title", m.GetProperty("title").GetString(),
						"message", m.GetProperty("message").GetString(), "status", 200, "reward", Value(m.GetProperty("reward")),
						"flag", Value(m.GetProperty("flag"))).Text;
				}

				case "/v1/method16":
					if (p == null) return fail;
					p.Feedback.Add(Get(form, "key1") + ": " + Get(form, "key2"));
					return Obj("msg", T("feedback_ok"), "status", 200).Text;

				case "/v1/method17":
					if (p == null) return fail;
					return Obj("status", 200, "game_id", ++nextGameId, "flag", 1, "total_coins", p.Coins, "live_cost", N("live_cost"),
						"message", T("game_message"), "booster", Booster(), "title", T("game_title")).Text;

				case "/v1/method18":
					return Obj("msg", T("game_over"), "booster", Booster(), "status", 200).Text;

				case "/v1/method19":
				{
					JsonElement m = data.GetProperty("method19");
					return Obj("status", 200, "flag", Value(m.GetProperty("flag")), "msg", m.GetProperty("msg").GetString(),
						"play_msg", m.GetProperty("play_msg").GetString(), "session", m.GetProperty("session").GetString(),
						"end_stmt", m.GetProperty("end_stmt").GetString(), "points", Value(m.GetProperty("points")),
						"games_played", Value(m.GetProperty("games_played")), "games_won", Value(m.GetProperty("games_won")),
						"winners", Arr(m.GetProperty("winners").EnumerateArray().Select(w => Obj("name", w.GetProperty("name").GetString(),
							"points", w.GetProperty("points").GetString(), "time_track", w.GetProperty("time_track").GetString(),
							"amount", Value(w.GetProperty("amount")))))).Text;
				}

				case "/v1/method20":
				{
					string code = Get(form, "key1");
					bool ok = code != "" && players.Any(o => o.InviteCode == code);
					return Obj("status", ok ? 200 : 401, "msg", ok ? T("referral_ok") : T("referral_401")).Text;
				}

				case "/v1/method21":
					return Obj("msg", T("ban_msg"), "status", 200).Text;

				case "/json_offerwall":
					return Obj("smart_link", T("smart_link"), "teaser", T("teaser")).Text;

				case "/v1/method22":
				{
					JsonElement m = data.GetProperty("method22");
					return Obj("install_msg", m.GetProperty("install_msg").GetString(), "video_msg", m.GetProperty("video_msg").GetString(),
						"invite_msg", m.GetProperty("invite_msg").GetString(), "screens", m.GetProperty("screens").GetString(),
						"flag", Value(m.GetProperty("flag")), "status", 200, "message", m.GetProperty("message").GetString()).Text;
				}

				case "/v1/method24":
					return Obj("status", 200).Text;

				case "/v1/method27":
				{
					JsonElement m = data.GetProperty("method27");
					return Obj("status", 200, "title", m.GetProperty("title").GetString(), "msg", m.GetProperty("msg").GetString(),
						"credits", Value(m.GetProperty("credits"))).Text;
				}
			}
			return null;
		}

		string Login(Dictionary<string, string> form)
		{
			if (Get(form, "key20") == "True")
				return Obj("msg", T("rooted_msg"), "status", 402).Text;
			string fbId = Get(form, "key1"), name = Get(form, "key3");
			Player p = Find(fbId) ?? NewPlayer(fbId, name);
			bool newUser = !p.LoggedIn;
			p.LoggedIn = true;
			if (name != "") p.Name = name;
			foreach (KeyValuePair<string, string> kv in form) p.LoginForm[kv.Key] = kv.Value;

			string ms = ((long)(DateTime.Now.TimeOfDay.TotalMilliseconds * 1000)).ToString(CultureInfo.InvariantCulture);
			string token = SampleScript.Encrypt(ms + "," + p.Token + "," + random.Next(100000, 999999) + ",1");
			JsonElement[] days = Days().ToArray();
			int current = Array.FindIndex(days, d => !p.ClaimedDays.Contains(d.GetProperty("id").GetInt32()));
			if (current < 0) current = days.Length - 1;
			bool claimedToday = p.LastClaim.Date == DateTime.Today;
			return Obj("token", token, "msg", T("msg"), "disabled_msg", T("disabled_msg"), "install_msg", T("install_msg"),
				"daily_bonus", claimedToday ? 0 : days[current].GetProperty("val").GetInt32(), "disable_ads", p.AdsDisabled,
				"flag", NotificationFlag, "new_user", newUser, "disable_coins", N("disable_coins"), "spend_wcoins", N("spend_coins"),
				"invite_code", p.InviteCode, "invite_text", T("invite_text"), "top_prize", Prize("top"), "total_prize", Prize("total"),
				"day_bonus", Arr(days.Select((d, i) => Obj("day", d.GetProperty("day").GetString(), "id", d.GetProperty("id").GetInt32(),
					"val", d.GetProperty("val").GetInt32(), "current", i == current ? 1 : 0))),
				"day_bonus_claimed", claimedToday ? 1 : 0,
				"min_inapp", data.GetProperty("products").EnumerateArray().Min(x => x.GetProperty("amount").GetInt32()),
				"booster", Booster(), "country_updated", p.CountryId != 0, "currency_text", T("currency_text"),
				"help_1", T("help_1"), "help_2", T("help_2"), "help_3", T("help_3"), "help_4", T("help_4"),
				"free_coins_txt_1", T("free_coins_txt_1"), "free_coins_txt_2", T("free_coins_txt_2"), "free_coins_txt_3", T("free_coins_txt_3"),
				"game_start_txt", T("game_start_txt"), "status", 200).Text;
		}

		string Method30(Player p, string body)
		{
			JsonElement pay;
			try { pay = JsonDocument.Parse(body).RootElement.GetProperty("payload"); }
			catch (Exception) { return Obj("msg", "Bad payload", "status", 400).Text; }
			string category = Str(pay, "category");
			if (category == "disable_ads")
			{
				p.AdsDisabled = true;
				return Obj("total_coins", p.Coins, "disable_ads", true).Text;
			}
			if (category == "earned_coins" || category == "interstitial_coins")
			{
				p.Coins += data.GetProperty("watch_offer").GetProperty("coins").GetInt32();
				return Obj("total_coins", p.Coins, "msg", T("watch_ok"), "status", 200).Text;
			}
			if (category == "purchased_coins")
			{
				string[] f = null;
				try { f = SampleScript.Decrypt(Str(pay, "data")).Split(','); }
				catch (Exception) { }
				string productId = Str(pay, "product_id");
				int coins = data.GetProperty("products").EnumerateArray().Where(x => x.GetProperty("product_id").GetString() == productId)
					.Select(x => x.GetProperty("coins").GetInt32()).FirstOrDefault();
				foreach (JsonProperty d in data.GetProperty("deals").EnumerateObject())
					if (d.Value.GetProperty("product_id").GetString() == productId) coins = d.Value.GetProperty("off_coins").GetInt32();
				bool ok = f != null && f.Length > 3 && f[1] == p.Token && f[3] == Str(pay, "orderId") && coins > 0;
				if (ok) p.Coins += coins;
				return Obj("total_coins", p.Coins, "msg", ok ? T("purchase_ok") : T("purchase_bad"), "status", ok ? 200 : 401).Text;
			}
			return Obj("total_coins", p.Coins, "msg", "Unknown category", "status", 400).Text;
		}

		// ---- state helpers ----

		Player Find(string fbId) => players.FirstOrDefault(o => o.FbId == fbId);

		Player NewPlayer(string fbId, string name)
		{
			JsonElement n = data.GetProperty("new_player");
			Player p = new Player { FbId = fbId, Name = name, Token = NewToken(), InviteCode = "INV" + (1001 + players.Count),
				Coins = n.GetProperty("coins").GetInt32(), Points = n.GetProperty("points").GetInt32(), Wallet = n.GetProperty("wallet").GetDouble() };
			players.Add(p);
			return p;
		}

		static string NewToken() => Guid.NewGuid().ToString("N").Substring(0, 16);

		// The player whose token is field 1 of APP-KEY / BOD-KEY (AES) or TEST-1Q (plain).
		Player Caller(HttpListenerRequest req)
		{
			string plain = req.Headers["TEST-1Q"], secret = req.Headers["APP-KEY"] ?? req.Headers["BOD-KEY"];
			if (plain == null && secret != null)
				try { plain = SampleScript.Decrypt(secret); } catch (Exception) { }
			string[] f = plain == null ? new string[0] : plain.Split(',');
			return f.Length > 1 ? players.FirstOrDefault(o => o.Token == f[1]) : null;
		}

		static bool Pay(Player p, int cost)
		{
			if (p.Coins < cost) return false;
			p.Coins -= cost;
			return true;
		}

		IEnumerable<JsonElement> Days() => data.GetProperty("day_bonus").EnumerateArray();
		string T(string key) => data.GetProperty("texts").GetProperty(key).GetString();
		int N(string key) => data.GetProperty(key).GetInt32();
		string Booster() => data.GetProperty("booster").GetString();
		int Prize(string key) => data.GetProperty("prizes").GetProperty(key).GetInt32();

		int RankPrize(int index)
		{
			JsonElement a = data.GetProperty("prizes").GetProperty("amount");
			return index >= 0 && index < a.GetArrayLength() ? a[index].GetInt32() : 0;
		}

		static string Str(JsonElement o, string key) =>
			o.ValueKind == JsonValueKind.Object && o.TryGetProperty(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";

		static string Get(Dictionary<string, string> form, string key) => form.TryGetValue(key, out string v) ? v ?? "" : "";

		static Dictionary<string, string> Form(string body)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			if (body.TrimStart().StartsWith("{")) return form;
			foreach (string part in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int i = part.IndexOf('=');
				form[WebUtility.UrlDecode(i < 0 ? part : part.Substring(0, i))] = i < 0 ? "" : WebUtility.UrlDecode(part.Substring(i + 1));
			}
			return form;
		}

		// ---- a tiny ordered JSON writer: strings go in as written (only " is escaped) ----

		static Raw Obj(params object[] kv)
		{
			StringBuilder sb = new StringBuilder("{");
			for (int i = 0; i < kv.Length; i += 2)
			{
				if (i > 0) sb.Append(',');
				sb.Append('"').Append(kv[i]).Append("\":");
				Write(sb, kv[i + 1]);
			}
			return new Raw { Text = sb.Append('}').ToString() };
		}

		static Raw Arr(IEnumerable<Raw> items) => new Raw { Text = "[" + string.Join(",", items.Select(r => r.Text)) + "]" };

		static void Write(StringBuilder sb, object v)
		{
			switch (v)
			{
				case null: sb.Append("null"); break;
				case Raw r: sb.Append(r.Text); break;
				case string s: sb.Append('"').Append(s.Replace("\"", "\\\"")).Append('"'); break;
				case bool b: sb.Append(b ? "true" : "false"); break;
				case double d: sb.Append(d.ToString("R", CultureInfo.InvariantCulture)); break;
				case IFormattable n: sb.Append(n.ToString(null, CultureInfo.InvariantCulture)); break;
				case IEnumerable list:
					sb.Append('[');
					bool first = true;
					foreach (object o in list)
					{
						if (!first) sb.Append(',');
						first = false;
						Write(sb, o);
					}
					sb.Append(']');
					break;
			}
		}

		// A value of the data file, to be written again.
		static object Value(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Array: return e.EnumerateArray().Select(Value).ToList();
				default: return null;
			}
		}
	}
}

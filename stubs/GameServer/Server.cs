// Stand-in for the game's web back end (the *.php pages under VelnodexCloudAPI.URL and
// OwnershipManager.DB_url), written for this project: a small HTTP server on 127.0.0.1 that keeps
// everything in memory and answers each page in the format its caller in src/ parses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
	/// <summary>A mail that Mail/Send.php (or the password recovery) was asked to send; kept, not sent.</summary>
	public class Mail
	{
		public string FromName, From, To, Subject, Body;
	}

	public class Server
	{
		class Unit { public string Id, Tag, Name, Motto, Desc, Notice = "", Email, WebLink = "", Created; public int Score, MemberCount = 1, MemberMax; }
		class Invitation { public string RoomId, Terrain, Creator, Version, Mode, Connection, PlayerCount, Side; }
		class GameEvent { public string Version, RoomId, Text; }
		class Account { public string Email, Password, Token, DataInt, DataFloat, DataString; }
		class Device { public string Callsign, Email, Password; }

		/// <summary>Members a new unit may hold (Unit/Get.php field 9, Unit/Listn.php field 3).</summary>
		public int UnitMemberMax = 50;
		public int Port { get; private set; }
		public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

		readonly object gate = new object();
		readonly Dictionary<string, Func<Dictionary<string, string>, string>> pages;
		HttpListener listener;

		readonly Dictionary<string, Device> devices = new Dictionary<string, Device>();           // DeviceRegister.php
		readonly Dictionary<string, string> callsigns = new Dictionary<string, string>();         // lower case -> as registered
		readonly Dictionary<string, Dictionary<string, string>> ownership = new Dictionary<string, Dictionary<string, string>>(); // RegisterDevice.php
		readonly Dictionary<string, string> generalInfo = new Dictionary<string, string>();
		readonly Dictionary<string, string> promoCodes = new Dictionary<string, string>();
		readonly Dictionary<string, string> keyValues = new Dictionary<string, string>();
		readonly List<Dictionary<string, string>> transactions = new List<Dictionary<string, string>>();
		readonly List<Dictionary<string, string>> fraudReports = new List<Dictionary<string, string>>();
		readonly HashSet<string> vips = new HashSet<string>();
		readonly List<Unit> units = new List<Unit>();
		readonly List<Invitation> invitations = new List<Invitation>();
		readonly List<GameEvent> gameEvents = new List<GameEvent>();
		readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();        // lower-case email -> account
		readonly List<Mail> mails = new List<Mail>();

		// ---- what the host and the tests use ----

		/// <summary>Starts serving on 127.0.0.1:port (0 = a free port).</summary>
		public static Server Start(int port)
		{
			var s = new Server();
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			s.Port = port;
			s.listener = new HttpListener();
			s.listener.Prefixes.Add(s.Url);
			s.listener.Start();
			Task.Run(s.Loop);
			return s;
		}

		public void Stop()
		{
			listener.Stop();
			listener.Close();
		}

		public List<Mail> Mails { get { lock (gate) return mails.ToList(); } }
		/// <summary>Every SaveTransactionDataPost/Short request, its fields as sent.</summary>
		public List<Dictionary<string, string>> Transactions { get { lock (gate) return transactions.Select(t => new Dictionary<string, string>(t)).ToList(); } }
		/// <summary>Devices registered with the ownership server (RegisterDevice.php), by deviceID.</summary>
		public Dictionary<string, Dictionary<string, string>> OwnedDevices { get { lock (gate) return ownership.ToDictionary(p => p.Key, p => new Dictionary<string, string>(p.Value)); } }

		// The operator's side of the back end: what the game only reads.
		public void AddPromoCode(string code, string reward) { lock (gate) promoCodes[code] = reward; }
		public void SetGeneralInfo(string key, string value) { lock (gate) generalInfo[key] = value; }
		public void AddVip(string id) { lock (gate) vips.Add(id); }
		/// <summary>A game event open in a room, listed to the game version (title_version_region) it was made for.</summary>
		public void AddGameEvent(string version, string roomId, string text) { lock (gate) gameEvents.Add(new GameEvent { Version = version, RoomId = roomId, Text = text }); }

		static void Main(string[] args)
		{
			var s = Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
			Console.WriteLine("Game server stand-in listening on " + s.Url);
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		}

		// ---- HTTP ----

		async Task Loop()
		{
			while (true)
			{
				HttpListenerContext ctx;
				try { ctx = await listener.GetContextAsync(); }
				catch (Exception) { return; }   // stopped
				_ = Task.Run(() => Handle(ctx));
			}
		}

		void Handle(HttpListenerContext ctx)
		{
			string raw = ctx.Request.RawUrl;
			int q = raw.IndexOf('?');
			string page = Uri.UnescapeDataString((q < 0 ? raw : raw.Substring(0, q)).TrimStart('/'));
			var fields = new Dictionary<string, string>();
			if (q >= 0) ParseUrlEncoded(raw.Substring(q + 1), fields);
			if (ctx.Request.HasEntityBody)
			{
				ParseUrlEncoded(new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd(), fields);   // a WWWForm
			}

			Func<Dictionary<string, string>, string> handler;
			string reply = null;
			var res = ctx.Response;
			if (!pages.TryGetValue(page, out handler)) { res.StatusCode = 404; reply = "Not Found"; }
			else
				try { lock (gate) reply = handler(fields); }
				catch (Exception e) { res.StatusCode = 500; reply = e.Message; }
			byte[] bytes = Encoding.UTF8.GetBytes(reply);
			res.ContentType = "text/plain; charset=utf-8";
			res.ContentLength64 = bytes.Length;
			try { res.OutputStream.Write(bytes, 0, bytes.Length); res.Close(); }
			catch (Exception) { }   // the client went away
		}

		// As PHP fills $_GET/$_POST: pairs split on '&', '+' is a space, %XX decoded, the last duplicate wins.
		static void ParseUrlEncoded(string s, Dictionary<string, string> into)
		{
			foreach (string pair in s.Split('&'))
			{
				if (pair.Length == 0) continue;
				int i = pair.IndexOf('=');
				into[Decode(i < 0 ? pair : pair.Substring(0, i))] = i < 0 ? "" : Decode(pair.Substring(i + 1));
			}
		}

		static string Decode(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

		// ---- the pages ----

		static string F(Dictionary<string, string> f, string key) { string v; return f.TryGetValue(key, out v) ? v : ""; }
		static int N(Dictionary<string, string> f, string key) { int v; int.TryParse(F(f, key), out v); return v; }
		static string Sha256(string s) { return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(s))); }

		Server()
		{
			pages = new Dictionary<string, Func<Dictionary<string, string>, string>>
			{
				// devices and callsigns
				["DeviceRegister.php"] = f =>
				{
					devices[F(f, "deviceID")] = new Device { Callsign = F(f, "callsign"), Email = F(f, "email"), Password = F(f, "password") };
					return F(f, "callsign");
				},
				["RegisterDevice.php"] = f =>   // OwnershipManager, at DB_url
				{
					ownership[F(f, "deviceID")] = new Dictionary<string, string>(f);
					return F(f, "deviceID");
				},
				["DeviceCallsignCheck.php"] = f => callsigns.TryGetValue(F(f, "callsign").ToLower(), out var c) ? c : "",
				["RegisterCallsign.php"] = f =>
				{
					string c = F(f, "callsign"), key = c.ToLower();
					if (c.Trim().Length == 0) return "";
					if (!callsigns.ContainsKey(key)) callsigns[key] = c;
					return callsigns[key];
				},
				// "" = the new callsign belongs to someone else; the new callsign = changed; any other text is shown.
				["ChangeCallsign.php"] = f =>
				{
					string oldC = F(f, "old_callsign"), newC = F(f, "new_callsign");
					if (newC.Trim().Length == 0) return "The new callsign is empty.";
					if (callsigns.ContainsKey(newC.ToLower()) && newC.ToLower() != oldC.ToLower()) return "";
					callsigns.Remove(oldC.ToLower());
					callsigns[newC.ToLower()] = newC;
					foreach (var d in devices.Values.Where(d => d.Callsign.ToLower() == oldC.ToLower())) d.Callsign = newC;
					return newC;
				},
				// saved game data "ints~floats~strings" of the latest SaveTransactionDataPost from that device or player
				["RestorePlayerAccountData1.php"] = f => SavedData("deviceid", F(f, "restore_code")),
				["RestorePlayerAccountData.php"] = f => SavedData("deviceid", F(f, "device_id")),
				["RestorePlayerAccountDataPlayerID.php"] = f => SavedData("playerID", F(f, "player_id")),

				// time, promo codes, general info, key-values
				["Time.php"] = f => DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(),
				["PromoCodeClaim.php"] = f =>   // a code gives its reward once
				{
					string reward;
					if (!promoCodes.TryGetValue(F(f, "code"), out reward)) return "";
					promoCodes.Remove(F(f, "code"));
					return reward;
				},
				["GetGeneralInfo.php"] = f => generalInfo.TryGetValue(F(f, "key"), out var v) ? v : "",
				["KeyValueSet.php"] = f => keyValues[F(f, "id")] = F(f, "value"),
				["KeyValueGet.php"] = f => keyValues.TryGetValue(F(f, "id"), out var v) ? v : "",

				// transactions, fraud and VIP
				["SaveTransactionDataPost.php"] = f => { transactions.Add(f); return transactions.Count.ToString(); },
				["SaveTransactionDataShort.php"] = f => { transactions.Add(f); return transactions.Count.ToString(); },
				["FraudReport.php"] = f => { fraudReports.Add(f); return fraudReports.Count.ToString(); },
				// the id back = flagged: a device that was reported, or a player seen on such a device
				["FraudCheck.php"] = f =>
				{
					string id = F(f, "deviceid");
					var flagged = new HashSet<string>(fraudReports.Select(r => F(r, "deviceid")));
					bool hit = flagged.Contains(id) || transactions.Any(t => F(t, "playerID") == id && flagged.Contains(F(t, "deviceid")));
					return id.Length > 0 && hit ? id : "";
				},
				["VIPCheck.php"] = f => vips.Contains(F(f, "deviceid")) ? F(f, "deviceid") : "",

				// military units
				["Unit/Create.php"] = f =>
				{
					string id = F(f, "id");
					if (id.Length == 0 || units.Any(u => u.Id == id)) return "";
					units.Add(new Unit
					{
						Id = id, Tag = F(f, "tag"), Name = F(f, "name"), Desc = F(f, "desc"), Motto = F(f, "motto"), Email = F(f, "email"),
						MemberMax = UnitMemberMax, Created = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss")
					});
					return id;
				},
				// "id;name;members;max~" per unit, best total score first
				["Unit/Listn.php"] = f => string.Concat(units.OrderByDescending(u => u.Score).Skip(Math.Max(0, N(f, "offset"))).Take(Math.Max(0, N(f, "limit")))
					.Select(u => u.Id + ";" + u.Name + ";" + u.MemberCount + ";" + u.MemberMax + "~")),
				// id;tag;name;motto;desc;notice;score;email;members;max;created;weblink
				["Unit/Get.php"] = f =>
				{
					var u = units.FirstOrDefault(x => x.Id == F(f, "id"));
					return u == null ? "" : string.Join(";", u.Id, u.Tag, u.Name, u.Motto, u.Desc, u.Notice, u.Score, u.Email, u.MemberCount, u.MemberMax, u.Created, u.WebLink);
				},
				["Unit/Update2.php"] = f =>
				{
					var u = units.FirstOrDefault(x => x.Id == F(f, "id"));
					if (u == null) return "";
					u.Motto = F(f, "motto"); u.Desc = F(f, "desc"); u.Notice = F(f, "notice"); u.Email = F(f, "email"); u.WebLink = F(f, "weblink");
					return u.Id;
				},
				["Unit/Delete.php"] = f => units.RemoveAll(x => x.Id == F(f, "id")) > 0 ? F(f, "id") : "",
				["Unit/MemberCountUpdate.php"] = f =>
				{
					var u = units.FirstOrDefault(x => x.Id == F(f, "id"));
					if (u == null) return "";
					u.MemberCount = N(f, "count");
					return u.MemberCount.ToString();
				},
				["Unit/TotalScoreAdd.php"] = f =>
				{
					var u = units.FirstOrDefault(x => x.Id == F(f, "id"));
					if (u == null) return "";
					u.Score += N(f, "score");
					return u.Score.ToString();
				},

				// unit game invitations: one per room, re-posting updates it
				["UnitGameInvitation/Create.php"] = f =>
				{
					invitations.RemoveAll(i => i.RoomId == F(f, "roomid"));
					invitations.Add(new Invitation
					{
						RoomId = F(f, "roomid"), Terrain = F(f, "terrain"), Creator = F(f, "creator"), Version = F(f, "version"), Mode = F(f, "mode"),
						Connection = F(f, "connection"), PlayerCount = F(f, "playercount"), Side = F(f, "inviteSide")
					});
					return F(f, "roomid");
				},
				// "room|terrain|creator||mode|players|terrain@mission|version|side+" per invitation of that version
				["UnitGameInvitation/List.php"] = f => string.Concat(invitations.Where(i => i.Version == F(f, "version"))
					.Select(i => string.Join("|", i.RoomId, i.Terrain, i.Creator, "", i.Mode, i.PlayerCount, i.Connection, i.Version, i.Side) + "+")),
				["UnitGameInvitation/Remove.php"] = f => invitations.RemoveAll(i => i.RoomId == F(f, "roomid")) > 0 ? F(f, "roomid") : "",

				// game events: the texts of that version's events, one a line; removed with their room
				["GameEvent/List.php"] = f => string.Concat(gameEvents.Where(e => e.Version == F(f, "version")).Select(e => e.Text + "\n")),
				["GameEvent/Remove.php"] = f => gameEvents.RemoveAll(e => e.RoomId == F(f, "roomid")) > 0 ? F(f, "roomid") : "",

				// mail: kept, not sent
				["Mail/Send.php"] = f =>
				{
					mails.Add(new Mail { FromName = F(f, "fromName"), From = F(f, "from"), To = F(f, "address"), Subject = F(f, "subject"), Body = F(f, "body") });
					return F(f, "address");
				},

				// web accounts (SOLMENIXAccountWWW); passwords arrive already hashed by the game
				["Account/EmailCheck.php"] = EmailCheck,
				["AccountEmailCheck.php"] = EmailCheck,   // VelnodexCloudAPI.AccountEmailCheck
				["Account/SignUp.php"] = f =>
				{
					string email = F(f, "email");
					if (email.Length == 0 || accounts.ContainsKey(email.ToLower())) return "";
					accounts[email.ToLower()] = new Account { Email = email, Password = F(f, "password") };
					return email;
				},
				// an access token, new at each sign-in (the previous one stops working); "" = wrong email or password
				["Account/SignIn.php"] = f =>
				{
					Account a;
					if (!accounts.TryGetValue(F(f, "email").ToLower(), out a) || a.Password != F(f, "password")) return "";
					a.Token = Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(16));
					return a.Token;
				},
				// a temporary password is set and mailed; the email back = done, "" = no such account
				["Account/ForgotPassword.php"] = f =>
				{
					Account a;
					if (!accounts.TryGetValue(F(f, "email").ToLower(), out a)) return "";
					string temp = Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(4));
					a.Password = Sha256(temp);
					mails.Add(new Mail { FromName = "Game account", From = "no-reply@127.0.0.1", To = a.Email, Subject = "Your temporary password",
						Body = "Your password has been reset. Your temporary password is: " + temp });
					return F(f, "email");
				},
				// the token back = saved; "" = not signed in
				["Account/SaveData.php"] = f =>
				{
					var a = ByToken(F(f, "token"));
					if (a == null) return "";
					a.DataInt = F(f, "data_int"); a.DataFloat = F(f, "data_float"); a.DataString = F(f, "data_string");
					return a.Token;
				},
				["Account/LoadData.php"] = f =>
				{
					var a = ByToken(F(f, "token"));
					return a == null || a.DataInt == null ? "" : a.DataInt + "~" + a.DataFloat + "~" + a.DataString;
				},
			};
		}

		string EmailCheck(Dictionary<string, string> f)
		{
			Account a;
			return accounts.TryGetValue(F(f, "email").ToLower(), out a) ? a.Email : "";
		}

		Account ByToken(string token)
		{
			return token.Length == 0 ? null : accounts.Values.FirstOrDefault(a => a.Token == token);
		}

		string SavedData(string field, string id)
		{
			var t = transactions.LastOrDefault(x => id.Length > 0 && F(x, field) == id && x.ContainsKey("data_int"));
			return t == null ? "" : F(t, "data_int") + "~" + F(t, "data_float") + "~" + F(t, "data_string");
		}
	}
}

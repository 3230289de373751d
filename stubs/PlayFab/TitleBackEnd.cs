// Stand-in for the PlayFab title back end (PlayFab's servers behind the Unity SDK), kept in memory, written for this project.
// Requests are answered on a later frame: each call is queued and carried out through Engine.Later.
using System;
using System.Collections.Generic;
using UnityEngine;
using PlayFab.ClientModels;
using PlayFab.EntityModels;
using PlayFab.SharedModels;

namespace PlayFab
{
	internal class PlayFabFailure : Exception
	{
		public PlayFabErrorCode Code;
		public Dictionary<string, List<string>> Details;
		public PlayFabFailure(PlayFabErrorCode code, string message, string field = null) : base(message)
		{
			Code = code;
			if (field != null) Details = new Dictionary<string, List<string>> { { field, new List<string> { message } } };
		}
	}

	internal class Account
	{
		public string PlayFabId, EntityId, Email, Password, Username, DisplayName;
		public Dictionary<string, UserDataRecord> Data = new Dictionary<string, UserDataRecord>();
		public List<ItemInstance> Inventory = new List<ItemInstance>();
		public Dictionary<string, int> Currency = new Dictionary<string, int>();

		public EntityKey Key() { return new EntityKey { Id = EntityId, Type = EntityTypes.title_player_account, TypeString = "title_player_account" }; }
		public EntityWithLineage WithLineage()
		{
			var master = new EntityKey { Id = PlayFabId, Type = EntityTypes.master_player_account, TypeString = "master_player_account" };
			return new EntityWithLineage { Key = Key(), Lineage = new Dictionary<string, EntityKey> { { "master_player_account", master } } };
		}
	}

	internal class Role { public string Id, Name; public List<Account> Members = new List<Account>(); }

	internal class Group
	{
		public string Id, Name;
		public List<Role> Roles = new List<Role>();
		public List<Account> Applications = new List<Account>();
		public Dictionary<Account, string> Invitations = new Dictionary<Account, string>();   // invited entity -> role id
		public HashSet<Account> Blocked = new HashSet<Account>();

		public EntityKey Key() { return new EntityKey { Id = Id, Type = EntityTypes.group, TypeString = "group" }; }
		public Role FindRole(string id) { return Roles.Find(r => r.Id == id); }
		public bool IsMember(Account a) { return Roles.Exists(r => r.Members.Contains(a)); }
		public void RemoveMember(Account a) { foreach (var r in Roles) r.Members.Remove(a); }
	}

	internal static class Title
	{
		public const string AdminRole = "admins", MemberRole = "members";
		public static List<Account> Accounts = new List<Account>();
		public static Dictionary<string, Account> CustomIds = new Dictionary<string, Account>();
		public static Dictionary<string, Account> AndroidIds = new Dictionary<string, Account>();
		public static List<Group> Groups = new List<Group>();
		public static Dictionary<string, KeyValuePair<string, int>> Catalog = new Dictionary<string, KeyValuePair<string, int>>();  // item -> (currency, price)
		/// <summary>
		/// One login serves the whole process: each call runs as the account the last LogIn set,
		/// while the SDK can also carry separate players through PlayFabAuthenticationContext
		/// instances.
		/// </summary>
		public static Account Session;
		static ulong idSeq;

		static Title()   // on first use
		{
			Engine.Resetting += Clear;
		}

		static void Clear()
		{
			Accounts.Clear(); CustomIds.Clear(); AndroidIds.Clear(); Groups.Clear(); Catalog.Clear();
			Session = null; idSeq = 0;
		}

		// Sends a call: it is carried out on a later frame with the session that was current when it was sent.
		public static void Call<TResult>(string api, PlayFabRequestCommon request, Action<TResult> resultCallback, Action<PlayFabError> errorCallback,
			object customData, bool needsLogin, Func<Account, TResult> work) where TResult : PlayFabResultCommon
		{
			var session = Session;
			Engine.Later(() => {
				TResult result = null;
				PlayFabError error = null;
				try
				{
					if (needsLogin && session == null) throw new PlayFabFailure(PlayFabErrorCode.NotAuthenticated, "This API method does not allow anonymous callers.");
					result = work(session);
					result.Request = request;
					result.CustomData = customData;
				}
				catch (PlayFabFailure f)
				{
					bool auth = f.Code == PlayFabErrorCode.NotAuthenticated;
					error = new PlayFabError { ApiEndpoint = api, HttpCode = auth ? 401 : 400, HttpStatus = auth ? "Unauthorized" : "BadRequest",
						Error = f.Code, ErrorMessage = f.Message, ErrorDetails = f.Details, CustomData = customData };
				}
				if (error == null) { if (resultCallback != null) resultCallback(result); }
				else if (errorCallback != null) errorCallback(error);
			});
		}

		public static string NewId() { idSeq++; return (idSeq * 0x9E3779B97F4A7C15UL).ToString("X16"); }

		public static Account NewAccount()
		{
			var a = new Account { PlayFabId = NewId(), EntityId = NewId() };
			Accounts.Add(a);
			return a;
		}

		public static LoginResult LogIn(Account a, bool created)
		{
			Session = a;
			return new LoginResult { PlayFabId = a.PlayFabId, NewlyCreated = created, EntityToken = new EntityTokenResponse { Entity = a.Key() } };
		}

		public static Account ByEmail(string email)
		{
			return email == null ? null : Accounts.Find(a => a.Email != null && string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase));
		}

		public static Account ByPlayFabId(string id, Account session)
		{
			if (string.IsNullOrEmpty(id)) return session;
			var a = Accounts.Find(x => x.PlayFabId == id);
			if (a == null) throw new PlayFabFailure(PlayFabErrorCode.AccountNotFound, "User not found");
			return a;
		}

		// The player entity a group call names; none means the caller.
		public static Account Player(EntityKey key, Account session)
		{
			if (key == null) return session;
			var a = Accounts.Find(x => x.EntityId == key.Id);
			if (a == null) throw new PlayFabFailure(PlayFabErrorCode.InvalidEntityId, "The entity " + key.Id + " does not exist", "Entity");
			return a;
		}

		public static Group FindGroup(EntityKey key)
		{
			if (key == null) throw new PlayFabFailure(PlayFabErrorCode.InvalidParams, "The Group field is required.", "Group");
			var g = Groups.Find(x => x.Id == key.Id);
			if (g == null) throw new PlayFabFailure(PlayFabErrorCode.InvalidEntityId, "The group " + key.Id + " does not exist", "Group");
			return g;
		}

		public static bool IsEmail(string s)
		{
			if (string.IsNullOrEmpty(s)) return false;
			int at = s.IndexOf('@');
			return at > 0 && at == s.LastIndexOf('@') && s.IndexOf('.', at) > at + 1 && !s.EndsWith(".") && s.IndexOf(' ') < 0;
		}
	}
}

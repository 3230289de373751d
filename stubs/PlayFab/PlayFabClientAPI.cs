// Stand-in for the PlayFab Unity SDK's PlayFabClientAPI, answered by the in-memory title back end, written for this project.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;

namespace PlayFab
{
	/// <summary>
	/// Answers the client calls from the title's in-memory accounts, catalog and session instead of
	/// sending web requests: each call passes Title.Call a handler that checks the request, throws
	/// PlayFabFailure with an error code on a bad one and returns the result. Logins need no title
	/// id here, whereas the SDK's login methods require one to be set.
	/// </summary>
	public static class PlayFabClientAPI
	{
		public static bool IsClientLoggedIn() { return Title.Session != null; }

		public static void ForgetAllCredentials() { Title.Session = null; }

		/// <summary>
		/// Every call in this stub ignores extraHeaders; the SDK sends them as headers with the
		/// request.
		/// </summary>
		public static void LoginWithEmailAddress(LoginWithEmailAddressRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Client/LoginWithEmailAddress", request, resultCallback, errorCallback, customData, false, s => {
				if (string.IsNullOrEmpty(request.Email)) throw new PlayFabFailure(PlayFabErrorCode.InvalidParams, "The Email field is required.", "Email");
				if (string.IsNullOrEmpty(request.Password)) throw new PlayFabFailure(PlayFabErrorCode.InvalidParams, "The Password field is required.", "Password");
				var a = Title.ByEmail(request.Email);
				if (a == null) throw new PlayFabFailure(PlayFabErrorCode.AccountNotFound, "User not found");
				if (a.Password != request.Password) throw new PlayFabFailure(PlayFabErrorCode.InvalidEmailOrPassword, "Invalid email address or password");
				return Title.LogIn(a, false);
			});
		}

		public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Client/LoginWithCustomID", request, resultCallback, errorCallback, customData, false,
				s => LoginWithId(Title.CustomIds, request.CustomId, "CustomId", request.CreateAccount == true));
		}

		public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Client/LoginWithAndroidDeviceID", request, resultCallback, errorCallback, customData, false,
				s => LoginWithId(Title.AndroidIds, request.AndroidDeviceId, "AndroidDeviceId", request.CreateAccount == true));
		}

		static LoginResult LoginWithId(Dictionary<string, Account> links, string id, string field, bool create)
		{
			if (string.IsNullOrEmpty(id)) throw new PlayFabFailure(PlayFabErrorCode.InvalidParams, "The " + field + " field is required.", field);
			Account a;
			if (links.TryGetValue(id, out a)) return Title.LogIn(a, false);
			if (!create) throw new PlayFabFailure(PlayFabErrorCode.AccountNotFound, "User not found");
			a = Title.NewAccount();
			links[id] = a;
			return Title.LogIn(a, true);
		}

		/// <summary>
		/// No mail goes out here: the call only checks the address's format and that an account has
		/// it, whereas the service emails the player a recovery link.
		/// </summary>
		public static void SendAccountRecoveryEmail(SendAccountRecoveryEmailRequest request, Action<SendAccountRecoveryEmailResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Client/SendAccountRecoveryEmail", request, resultCallback, errorCallback, customData, false, s => {
				if (!Title.IsEmail(request.Email)) throw new PlayFabFailure(PlayFabErrorCode.InvalidEmailAddress, "Invalid email address", "Email");
				if (Title.ByEmail(request.Email) == null) throw new PlayFabFailure(PlayFabErrorCode.AccountNotFound, "User not found");
				return new SendAccountRecoveryEmailResult();
			});
		}

		// Links an email login to the signed-in player, with PlayFab's checks: email format, password 6-100 characters,
		// username 3-20 letters and digits, one login per account, and email and username not taken by another player.
		public static void AddUsernamePassword(AddUsernamePasswordRequest request, Action<AddUsernamePasswordResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Client/AddUsernamePassword", request, resultCallback, errorCallback, customData, true, s => {
				if (!Title.IsEmail(request.Email)) throw new PlayFabFailure(PlayFabErrorCode.InvalidEmailAddress, "Invalid email address", "Email");
				if (request.Password == null || request.Password.Length < 6 || request.Password.Length > 100)
					throw new PlayFabFailure(PlayFabErrorCode.InvalidPassword, "Password must be between 6 and 100 characters.", "Password");
				if (request.Username == null || request.Username.Length < 3 || request.Username.Length > 20 || !request.Username.All(char.IsLetterOrDigit))
					throw new PlayFabFailure(PlayFabErrorCode.InvalidUsername, "Username must be between 3 and 20 letters or digits.", "Username");
				if (s.Email != null) throw new PlayFabFailure(PlayFabErrorCode.AccountAlreadyLinked, "This account already has an email address and password");
				if (Title.ByEmail(request.Email) != null) throw new PlayFabFailure(PlayFabErrorCode.EmailAddressNotAvailable, "Email address not available", "Email");
				if (Title.Accounts.Exists(a => string.Equals(a.Username, request.Username, StringComparison.OrdinalIgnoreCase)))
					throw new PlayFabFailure(PlayFabErrorCode.UsernameNotAvailable, "Username not available", "Username");
				s.Email = request.Email; s.Password = request.Password; s.Username = request.Username;
				return new AddUsernamePasswordResult { Username = s.Username };
			});
		}

		public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Client/UpdateUserTitleDisplayName", request, resultCallback, errorCallback, customData, true, s => {
				var name = request.DisplayName;
				if (name == null || name.Length < 3 || name.Length > 25)
					throw new PlayFabFailure(PlayFabErrorCode.InvalidParams, "DisplayName must be between 3 and 25 characters.", "DisplayName");
				if (Title.Accounts.Exists(a => a != s && a.DisplayName == name)) throw new PlayFabFailure(PlayFabErrorCode.NameNotAvailable, "Name not available");
				s.DisplayName = name;
				return new UpdateUserTitleDisplayNameResult { DisplayName = name };
			});
		}

		public static void GetPlayerProfile(GetPlayerProfileRequest request, Action<GetPlayerProfileResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Client/GetPlayerProfile", request, resultCallback, errorCallback, customData, true, s => {
				var a = Title.ByPlayFabId(request.PlayFabId, s);
				bool showName = request.ProfileConstraints == null || request.ProfileConstraints.ShowDisplayName;
				return new GetPlayerProfileResult { PlayerProfile = new PlayerProfileModel { PlayerId = a.PlayFabId, DisplayName = showName ? a.DisplayName : null } };
			});
		}

		public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Client/GetUserData", request, resultCallback, errorCallback, customData, true, s => {
				var a = Title.ByPlayFabId(request.PlayFabId, s);
				var data = new Dictionary<string, UserDataRecord>();
				foreach (var pair in a.Data)
					if (request.Keys == null || request.Keys.Contains(pair.Key))
						data[pair.Key] = new UserDataRecord { Value = pair.Value.Value, LastUpdated = pair.Value.LastUpdated };
				return new GetUserDataResult { Data = data };
			});
		}

		public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Client/UpdateUserData", request, resultCallback, errorCallback, customData, true, s => {
				if (request.Data != null)
					foreach (var pair in request.Data)
						s.Data[pair.Key] = new UserDataRecord { Value = pair.Value, LastUpdated = DateTime.UtcNow };
				return new UpdateUserDataResult();
			});
		}

		public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Client/GetUserInventory", request, resultCallback, errorCallback, customData, true,
				s => new GetUserInventoryResult { Inventory = s.Inventory.Select(i => new ItemInstance { ItemId = i.ItemId, ItemInstanceId = i.ItemInstanceId }).ToList() });
		}

		// Buys a catalog item with virtual currency: the price must match the catalog's and is paid from the player's balance.
		public static void PurchaseItem(PurchaseItemRequest request, Action<PurchaseItemResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Title.Call("/Client/PurchaseItem", request, resultCallback, errorCallback, customData, true, s => {
				KeyValuePair<string, int> price;
				// One catalog with no versions or stores prices every item here, whereas the
				// service looks the item up in the catalog version and store that the request
				// names.
				if (request.ItemId == null || !Title.Catalog.TryGetValue(request.ItemId, out price)) throw new PlayFabFailure(PlayFabErrorCode.ItemNotFound, "Item not found");
				if (request.VirtualCurrency != price.Key) throw new PlayFabFailure(PlayFabErrorCode.WrongVirtualCurrency, "Wrong virtual currency");
				if (request.Price != price.Value) throw new PlayFabFailure(PlayFabErrorCode.WrongPrice, "Wrong price");
				int balance;
				s.Currency.TryGetValue(price.Key, out balance);
				if (balance < price.Value) throw new PlayFabFailure(PlayFabErrorCode.InsufficientFunds, "Insufficient funds");
				s.Currency[price.Key] = balance - price.Value;
				var item = new ItemInstance { ItemId = request.ItemId, ItemInstanceId = Title.NewId() };
				s.Inventory.Add(item);
				return new PurchaseItemResult { Items = new List<ItemInstance> { new ItemInstance { ItemId = item.ItemId, ItemInstanceId = item.ItemInstanceId } } };
			});
		}

		// ---- Driving members for the host and the tests (not part of the SDK) ----

		// An account that can log in with this email and password; returns its PlayFab id.
		public static string CreateAccountForTest(string email, string password)
		{
			var a = Title.NewAccount();
			a.Email = email; a.Password = password;
			return a.PlayFabId;
		}

		// Puts an item in the title's catalog at a price in a virtual currency.
		public static void SetCatalogItem(string itemId, string virtualCurrency, int price)
		{
			Title.Catalog[itemId] = new KeyValuePair<string, int>(virtualCurrency, price);
		}

		// Adds (or with a negative amount takes) virtual currency to a player's balance; returns the new balance.
		public static int AddVirtualCurrency(string playFabId, string code, int amount)
		{
			var a = Title.Accounts.Find(x => x.PlayFabId == playFabId);
			if (a == null) throw new ArgumentException("No player " + playFabId);
			int balance;
			a.Currency.TryGetValue(code, out balance);
			a.Currency[code] = balance + amount;
			return balance + amount;
		}
	}
}

// Stand-in for the PlayFab Unity SDK's PlayFab.ClientModels (the models of the calls the game makes), written for this project.
using System;
using System.Collections.Generic;
using PlayFab.SharedModels;

namespace PlayFab.ClientModels
{
	/// <summary>
	/// Plain request and result models for the client calls the game makes, holding only the fields
	/// those calls read or set; the SDK's models carry more, such as the session ticket in
	/// LoginResult and the TitleId on login requests.
	/// </summary>
	public class LoginWithEmailAddressRequest : PlayFabRequestCommon { public string Email; public string Password; }
	public class LoginWithCustomIDRequest : PlayFabRequestCommon { public string CustomId; public bool? CreateAccount; }
	public class LoginWithAndroidDeviceIDRequest : PlayFabRequestCommon { public string AndroidDeviceId; public bool? CreateAccount; }
	public class EntityTokenResponse { public PlayFab.EntityModels.EntityKey Entity; }
	public class LoginResult : PlayFabResultCommon { public string PlayFabId; public bool NewlyCreated; public EntityTokenResponse EntityToken; }

	public class SendAccountRecoveryEmailRequest : PlayFabRequestCommon { public string Email; }
	public class SendAccountRecoveryEmailResult : PlayFabResultCommon { }

	public class AddUsernamePasswordRequest : PlayFabRequestCommon { public string Email; public string Password; public string Username; }
	public class AddUsernamePasswordResult : PlayFabResultCommon { public string Username; }

	public class UpdateUserTitleDisplayNameRequest : PlayFabRequestCommon { public string DisplayName; }
	public class UpdateUserTitleDisplayNameResult : PlayFabResultCommon { public string DisplayName; }

	public class PlayerProfileViewConstraints { public bool ShowDisplayName; }
	public class PlayerProfileModel { public string PlayerId; public string DisplayName; }
	public class GetPlayerProfileRequest : PlayFabRequestCommon { public string PlayFabId; public PlayerProfileViewConstraints ProfileConstraints; }
	public class GetPlayerProfileResult : PlayFabResultCommon { public PlayerProfileModel PlayerProfile; }

	public class UserDataRecord { public string Value; public DateTime LastUpdated; }
	public class GetUserDataRequest : PlayFabRequestCommon { public string PlayFabId; public List<string> Keys; }
	public class GetUserDataResult : PlayFabResultCommon { public Dictionary<string, UserDataRecord> Data; }
	public class UpdateUserDataRequest : PlayFabRequestCommon { public Dictionary<string, string> Data; }
	public class UpdateUserDataResult : PlayFabResultCommon { }

	public class ItemInstance { public string ItemId; public string ItemInstanceId; }
	public class GetUserInventoryRequest : PlayFabRequestCommon { }
	public class GetUserInventoryResult : PlayFabResultCommon { public List<ItemInstance> Inventory; }
	public class PurchaseItemRequest : PlayFabRequestCommon { public string ItemId; public int Price; public string VirtualCurrency; }
	public class PurchaseItemResult : PlayFabResultCommon { public List<ItemInstance> Items; }
}

// Stand-in for the PlayFab Unity SDK's PlayFabError and PlayFabErrorCode, written for this project.
using System.Collections.Generic;
using System.Text;

namespace PlayFab
{
	// The codes the title back end stand-in answers with; values as the PlayFab SDK numbers them.
	public enum PlayFabErrorCode
	{
		Success = 0,
		InvalidParams = 1000,
		AccountNotFound = 1001,
		InvalidTitleId = 1004,
		InvalidEmailAddress = 1005,
		EmailAddressNotAvailable = 1006,
		InvalidUsername = 1007,
		InvalidPassword = 1008,
		UsernameNotAvailable = 1009,
		AccountAlreadyLinked = 1011,
		ItemNotFound = 1047,
		WrongVirtualCurrency = 1052,
		WrongPrice = 1053,
		NameNotAvailable = 1058,
		InsufficientFunds = 1059,
		NotAuthenticated = 1074,
		InvalidEmailOrPassword = 1142,
		InvalidEntityId = 1307,
		EntityBlockedByGroup = 1357,
		RoleDoesNotExist = 1358,
		EntityIsAlreadyMember = 1359,
		DuplicateRoleId = 1360,
		GroupInvitationNotFound = 1361,
		GroupApplicationNotFound = 1362,
		RoleNameNotAvailable = 1367,
		GroupNameNotAvailable = 1368,
	}

	public class PlayFabError
	{
		public string ApiEndpoint;
		public int HttpCode;
		public string HttpStatus;
		public PlayFabErrorCode Error;
		public string ErrorMessage;
		public Dictionary<string, List<string>> ErrorDetails;
		public object CustomData;

		public string GenerateErrorReport()
		{
			var sb = new StringBuilder();
			sb.Append(ApiEndpoint).Append(": ").Append(ErrorMessage);
			// Each field's messages share one line here, joined by commas, while the SDK writes
			// each message on its own line.
			if (ErrorDetails != null)
				foreach (var pair in ErrorDetails)
					sb.Append('\n').Append(pair.Key).Append(": ").Append(string.Join(", ", pair.Value));
			return sb.ToString();
		}

		public override string ToString() { return GenerateErrorReport(); }
	}
}

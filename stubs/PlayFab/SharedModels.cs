// Stand-in for the PlayFab Unity SDK's PlayFab.SharedModels base classes, written for this project.
namespace PlayFab.SharedModels
{
	public class PlayFabRequestCommon { }

	public class PlayFabResultCommon
	{
		public PlayFabRequestCommon Request;   // the request this result answers, as the SDK returns it
		public object CustomData;
	}
}

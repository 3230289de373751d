// Stand-in for Prime31's Play Game Services plug-in (Android): sign-in, the local player and the authentication events, written for this project.
// authenticate() answers on a later frame: signed out unless a test signed a Google player in with SignInForTest.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GPGPlayerInfo
	{
		public string name;
		public string playerId;
	}

	public static class GPGManager
	{
		static GPGManager() { PlayGameServices.Hook(); }   // so a Reset drops handlers of a finished test

		public static event Action<string> authenticationSucceededEvent;   // the signed-in player's id
		public static event Action<string> authenticationFailedEvent;      // the error

		internal static void RaiseSucceeded(string playerId) { if (authenticationSucceededEvent != null) authenticationSucceededEvent(playerId); }
		internal static void RaiseFailed(string error) { if (authenticationFailedEvent != null) authenticationFailedEvent(error); }
		internal static void ClearHandlers() { authenticationSucceededEvent = null; authenticationFailedEvent = null; }
	}

	public static class PlayGameServices
	{
		static GPGPlayerInfo devicePlayer;   // the Google player who accepts sign-in on this device (set by a test)
		static GPGPlayerInfo signedIn;
		static bool hooked;

		public static bool isSignedIn() { return signedIn != null; }

		public static GPGPlayerInfo getLocalPlayerInfo()
		{
			return signedIn == null ? null : new GPGPlayerInfo { name = signedIn.name, playerId = signedIn.playerId };
		}

		public static void authenticate()
		{
			Engine.Later(() => {
				if (devicePlayer == null) { GPGManager.RaiseFailed("Sign-in failed: no Google Play Games account signed in"); return; }
				signedIn = devicePlayer;
				GPGManager.RaiseSucceeded(signedIn.playerId);
			});
		}

		// Driving member (not part of the plug-in): a Google player that the next authenticate() signs in.
		public static void SignInForTest(string name, string playerId)
		{
			devicePlayer = new GPGPlayerInfo { name = name, playerId = playerId };
		}

		static PlayGameServices() { Hook(); }

		internal static void Hook()   // subscribes once, on first use of either class
		{
			if (hooked) return;
			hooked = true;
			Engine.Resetting += Clear;
		}

		static void Clear()
		{
			devicePlayer = null; signedIn = null;
			GPGManager.ClearHandlers();
		}
	}
}

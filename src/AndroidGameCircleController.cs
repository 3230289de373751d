/*
 * Signs the player into Google Play Games through the Prime31 plugin, then starts a PlayFab login,
 * but only on the GOO distribution. Start subscribes to the authentication events and, three
 * seconds later, authenticates if the player is not already signed in. On success the code saves
 * the player ID, replaces a guest callsign with the Google name, and logs into PlayFab with that
 * ID. On failure it falls back to an anonymous PlayFab login.
 */
using UnityEngine;

public class AndroidGameCircleController : MonoBehaviour 
{
	public PlayfabLogin playfabLogin;
	
	void Awake() {
		// On any other distribution the whole game object is destroyed.
		if( GlobalDist.platDist != GlobalDist.PlatformDistribution.GOO ) {
			Destroy( this.gameObject );
			return;
		}
	}
	
	// Use this for initialization
	void Start()
	{
		Prime31.GPGManager.authenticationSucceededEvent += (playerId) => _authenticationSucceededEvent();
		Prime31.GPGManager.authenticationFailedEvent += (error) => _authenticationFailedEvent();

		Invoke( "SlowStart", 3.0f );
		
		InvokeRepeating( "SlowUpdate", 1.0f, 1.0f );
	}
	
	void SlowStart() {
		if( !Prime31.PlayGameServices.isSignedIn() ) {
			_signIn();
		}
	}

	void _authenticationSucceededEvent()
	{
	    Debug.Log( "****************************  GGPLAY SIGNED IN ********************************" );
		
		Prime31.GPGPlayerInfo my_player_data = Prime31.PlayGameServices.getLocalPlayerInfo();
		
		GameCenterController.SavePlayerID( my_player_data.playerId );
		if( GlobalPilotProfile.profileCallsign.ToLower() == "guest" ) {
			GlobalPilotProfile.profileCallsign = my_player_data.name;
			GlobalPilotProfile.SaveSettings( true );
		}
		
		// After googgle authenticates, THEN we log into playfab
		playfabLogin.BroadcastMessage("LoginWithGameCenterAccount", my_player_data.playerId);
	}
	
	void _authenticationFailedEvent() {
		
			// We have no Google ID to use, so login anonymously.  
			playfabLogin.BroadcastMessage("LoginPlayfab");
	}
	
	void SlowUpdate() {
	}
	
	void _showLeaderboards()
	{
	}
	
	void _showAchievements()
	{
	}
	
	void _signIn()
	{
		Prime31.PlayGameServices.authenticate();
	}
	
	void _signOut()
	{
	}
	
	void MsgBoxYesButton_clicked() {
		
	}
}

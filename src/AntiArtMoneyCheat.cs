/*
 * Every frame, replaces the in-memory gold and silver medal counts and gold conversion limit with
 * absolute values read from VelnodexCloud, so memory edits last one frame.
 */
using UnityEngine;

public class AntiArtMoneyCheat : MonoBehaviour {

    public bool testCheat;



    // Update is called once per frame
    void Update () 
    {
      
     
		GlobalPilotProfile.player_goldMedal_amount = Mathf.Abs(VelnodexCloud.GetInt("player_goldMedal_amount"));

        
        GlobalPilotProfile.player_silverMedal_amount = Mathf.Abs(VelnodexCloud.GetInt("player_silverMedal_amount"));

        
        GlobalPilotProfile.player_gold_conversion_limit = Mathf.Abs(VelnodexCloud.GetInt("player_gold_conversion_limit"));
      
        // Test values set here are overwritten by the next frame's reload.
        if (testCheat)
        {
            testCheat = false;
            GlobalPilotProfile.player_goldMedal_amount = 100000;
            GlobalPilotProfile.player_silverMedal_amount = 10000;
        }
     
    }
}

/*
 * Lowers the outdoor sound group by 7.5 dB while the canopy is closed and the main camera is on
 * layer 10, and restores 0 dB otherwise; AI aircraft remove this component.
 */
using UnityEngine;

public class CanopyOpenCloseSFX : MonoBehaviour {

	public SimAutoCanopy simAutoCanopy;
    public UnityEngine.Audio.AudioMixerGroup SFX_outdoor_mixer;

	public bool isAI = false;
	
		
		
	void SetAIAircraft(){
		isAI = true;
	}

	void Update () {

		if (isAI) {
			Destroy (GetComponent<CanopyOpenCloseSFX> ());
			return;
		}
		    
		
		if (simAutoCanopy != null && Camera.main.gameObject.layer == 10) {

			if (!simAutoCanopy.isCanopyOpen)
            {
                SFX_outdoor_mixer.audioMixer.SetFloat("SFX_outdoor_vol", -7.5f);
				
			}else{
                SFX_outdoor_mixer.audioMixer.SetFloat("SFX_outdoor_vol", 0f);
				
			}
            
		}else{
            SFX_outdoor_mixer.audioMixer.SetFloat("SFX_outdoor_vol", 0f);
		}
	}

	/// <summary>
	/// Resets the volume so the muffling does not outlast this component.
	/// </summary>
	void OnDestroy(){
		if (isAI)  return;
            SFX_outdoor_mixer.audioMixer.SetFloat("SFX_outdoor_vol", 0f);
	}
}

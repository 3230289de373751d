/*
 * In Arcade mode, cuts the referenced bomb's damage to 62.5%, so 10000 becomes 6250.
 */
using UnityEngine;

public class SimBombReduceDamageArcadeMode : MonoBehaviour {
	
	public SimBomb simBomb;

	// Use this for initialization
	void Start () {
		if(GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Arcade) {
			simBomb.damage = simBomb.damage*0.625f;
		}
	}

}

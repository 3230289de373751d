using UnityEngine;

public class Chronometer : MonoBehaviour {

	public TextMesh textLCD;

	public int maximumTimeInSecond = 14400; // 14400 = 4 h
	public float updatePeriod = 1;

	private int min, sec ;
	private int time;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame counts as one second, so the display advances per frame rather than per
		// updatePeriod.
		min = time / 60 ;
		sec = time - min * 60;
		textLCD.text =string.Format( "{0:00}:{1:00}", min, sec );

		time ++;

		// The clock wraps to 00:00 only after showing maximumTimeInSecond itself.
		if(time > maximumTimeInSecond) time= 0;

	}
}

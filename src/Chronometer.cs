using UnityEngine;

public class Chronometer : MonoBehaviour {

	public TextMesh textLCD;

	public int maximumTimeInSecond = 14400; // 14400 = 4 h
	public float updatePeriod = 1;

	private int min, sec ;
	private float time;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		min = (int)time / 60 ;
		sec = (int)time - min * 60;
		textLCD.text =string.Format( "{0:00}:{1:00}", min, sec );

		time += Time.deltaTime;

		// The clock wraps to 00:00 only after showing maximumTimeInSecond itself.
		if(time > maximumTimeInSecond) time= 0;

	}
}

/*
 * Plays a flip-book animation by toggling child objects. Every 0.1667 seconds it shows either the
 * stand or the sit object, or in Run mode it steps through runnings, hiding the previous frame.
 */
using UnityEngine;

public class FastAnimation : MonoBehaviour 
{
	public enum AniMode{
		Sit,
		Stand,
		Run
	}

	public AniMode aniMode=AniMode.Stand;

	public GameObject stand;
	public GameObject sit;
	public GameObject[] runnings;
	
	Renderer[] seq;
	private int counter=0;

	
	void Start () 
	{
		InvokeRepeating("SlowUpdate", 0f, 0.1667f);			
	}
	
	void SlowUpdate()
	{
		switch(aniMode)
		{
		case AniMode.Run:
		
			stand.SetActive(false);
			sit.SetActive(false);
		
			// At index 0 it hides the last entry, which closes the loop; with 3 frames the order
			// is 0, 1, 2, 0.
			if(counter-1>=0)
				runnings[counter-1].SetActive(false);
			else
				runnings[runnings.Length-1].SetActive(false);
		
			runnings[counter].SetActive(true);
			counter++;
			if(counter>=runnings.Length)
				counter = 0;
			
			break;
		case AniMode.Sit:
		
			turnOffAllRuns();
			sit.SetActive(true);
			stand.SetActive(false);
		
			break;
		case AniMode.Stand:
		
			turnOffAllRuns();
			sit.SetActive(false);
			stand.SetActive(true);
		
			break;
		}
	}
	
	void turnOffAllRuns()
	{
		foreach(GameObject go in runnings)
		{
			go.SetActive(false);
		}
	}
	
}

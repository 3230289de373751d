/*
 * Each frame, keeps the sight on the bombardier computer's aim spot. It is hidden within 20 units
 * of the player; otherwise it is scaled with distance and turned toward the player.
 */
using UnityEngine;

public class BritishBombSightController : MonoBehaviour {

	public PlayerBombardierComputer bombardierComputer;
	
	public Transform tPlayer;
	private Transform t;
	private Transform tAimSpot;
	
	private float scale;
	private float distance;
	private float gunsightScale = 150f;
	
	public Renderer render;
	
	void Start()
	{
		t = transform;
		tAimSpot = bombardierComputer.tAimSpot;
		
		render.enabled = false;
	}
	
	void Update()
	{
		t.position = tAimSpot.position;
		
		distance = Vector3.Distance(t.position,tPlayer.position);
		
		if (distance < 20f)
		{
			render.enabled = false;
			return;
		}
		
		render.enabled = true;
		
		// The scale grows linearly with distance: at 1000 units it is 1000/500*150 = 300.
		scale = (distance / 500f) * gunsightScale;
		
		t.localScale = new Vector3(scale,scale,scale);
		t.LookAt(tPlayer);
	}
}

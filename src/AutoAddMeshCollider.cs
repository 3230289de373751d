/*
 * Adds a MeshCollider to one child of parentTransform every 0.05 seconds, in child order, and
 * skips children that already have a collider. It reports progress on a TextMesh found by the
 * CounterText tag. After the last child it hides that text, stops repeating and sends LoadMission
 * upward.
 */
using UnityEngine;

public class AutoAddMeshCollider : MonoBehaviour {
	
	public Transform parentTransform;
	
	public TextMesh counterText;
	
	public bool countProgress = true;
	
	int counter;
	
	// Use this for initialization
	void Start () {
		InvokeRepeating("AddMesh",0f,0.05f);
		GameObject go = GameObject.FindGameObjectWithTag("CounterText");
		if (go)
		{
			counterText = go.GetComponent<TextMesh>();
		}
	}
	
	void AddMesh()
	{
		if (countProgress && counterText != null)
		{
			// Progress is computed before the current child is handled, so with 4 children it
			// shows 0%, 25%, 50% and 75%, and never 100%.
			counterText.text = Mathf.Round(((float)counter/(float)parentTransform.childCount)*100f).ToString()+"%";
		}
		
		Transform t = parentTransform.GetChild(counter);
		
		if (t.GetComponent<Collider>() == null)
		{
		    t.gameObject.AddComponent<MeshCollider>();
			if (t.GetComponent<Renderer>())
			{
				t.GetComponent<Renderer>().castShadows = false;
			}
			if (t.GetComponent<Renderer>())
			{
				t.GetComponent<Renderer>().receiveShadows = true;
			}
		}
		
		counter++;
		if (counter >= parentTransform.childCount)
		{
			if (countProgress && counterText != null)
			{
				counterText.gameObject.SetActive(false);
			}
			CancelInvoke("AddMesh");
			
			SendMessageUpwards("LoadMission",SendMessageOptions.DontRequireReceiver);
		}
	}
}

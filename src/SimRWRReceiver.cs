/*
 * Shows radar-warning indications. Each RWR_Vector message carries an emitter position relative to
 * the sea-level object. A hidden child looker is turned toward that position, and a copy of the
 * matching indicator prefab is spawned on this object, rotated to that bearing and removed after
 * five blip delays. A lock warning starts a looping tone that SlowUpdate stops after five
 * one-second ticks, unless another lock resets the count first. Launch and search warnings each
 * play a single sound.
 */
using UnityEngine;

public class SimRWRReceiver : MonoBehaviour {

	public enum RWRType{LOCK,LAUNCH,SEARCH}

	public GameObject vector_LOCK_prefab;
	public GameObject vector_LAUNCH_prefab;
	public GameObject vector_SEARCH_prefab;
	public AudioClip aud_LOCK;
	public AudioClip aud_LAUNCH;
	public AudioClip aud_SEARCH;
	public float blipDelay=1f;
	public float volume=0.75f;
	Transform t;
	Transform tLooker;
	Transform tSeaLevel;
	/// <summary>
	/// Seconds left on the lock loop; zero means no loop is running.
	/// </summary>
	int timer;

	// Use this for initialization
	void Start () {
		tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
		GetComponent<AudioSource>().volume = volume;
		InvokeRepeating("SlowUpdate",1,1);
		if(vector_LOCK_prefab)vector_LOCK_prefab.SetActive(false);
		if(vector_LAUNCH_prefab)vector_LAUNCH_prefab.SetActive(false);
		if(vector_SEARCH_prefab)vector_SEARCH_prefab.SetActive(false);
		t = transform;
		tLooker = new GameObject().transform; 
		tLooker.parent = t;
		tLooker.localPosition = Vector3.zero;
	}
	
	void SlowUpdate () {
		if(timer>0){
			timer--;
			if(timer==0){
				GetComponent<AudioSource>().Stop();
				GetComponent<AudioSource>().loop = false;
			}
		}
	}

	void PlayLoop(AudioClip sound){
		GetComponent<AudioSource>().clip = sound;
		GetComponent<AudioSource>().loop = true;
		GetComponent<AudioSource>().Play();
		timer = 5;
	}

	//lock,launch,search 信号的方向，是相对假地平面的方向，不是相对飞机朝向的=本角度 - 假地平面角度
	void RWR_Vector_LOCK(Vector3 relPos){
		// Adding the sea-level position back restores the emitter's world position, undoing the
		// sender's subtraction.
		Vector3 absPos  = relPos + tSeaLevel.position;
		tLooker.LookAt(absPos);
		if(vector_LOCK_prefab)DrawVector(vector_LOCK_prefab,blipDelay*5);
		PlayLoop(aud_LOCK);
	}

	void RWR_Vector_LAUNCH(Vector3 relPos){
		Vector3 absPos  = relPos + tSeaLevel.position;
		tLooker.LookAt(absPos);
		if(vector_LAUNCH_prefab)DrawVector(vector_LAUNCH_prefab,blipDelay*5);

		GetComponent<AudioSource>().PlayOneShot(aud_LAUNCH);
	}

	void RWR_Vector_SEARCH(Vector3 relPos){
		Vector3 absPos  = relPos + tSeaLevel.position;
		tLooker.LookAt(absPos);
		if(vector_SEARCH_prefab)DrawVector(vector_SEARCH_prefab,blipDelay*5);

		GetComponent<AudioSource>().PlayOneShot(aud_SEARCH);
	}

	void DrawVector(GameObject vector_prefab,float _blipDelay){
		GameObject goLock = Instantiate(vector_prefab) as GameObject; 
		goLock.SetActive(true);
		goLock.transform.parent = t;
		goLock.transform.localPosition = Vector3.zero; 
		// The blip is rolled by the negative local yaw; for example, an emitter 90 degrees to the
		// right gives a z angle of -90.
		goLock.transform.localEulerAngles = new Vector3(0,0,-tLooker.localEulerAngles.y);
		
		AutoDestroySharp AD=goLock.AddComponent<AutoDestroySharp>();
		// With the default blipDelay of 1 each blip lasts 5 s.
		AD.time = _blipDelay;
	}

	void PilotEjected(){
		Destroy(gameObject);
	}
}

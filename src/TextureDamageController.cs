using UnityEngine;

/********************************************
 * to be attached to child object: "Components"  
 * ******************************************/
public class TextureDamageController : MonoBehaviour {
	private PartialDamageController damageController;
	public Renderer[] targetRenderers;
	public Texture damage1,damage2,damage3,damage4;
	[HideInInspector]public Rigidbody mainRigid=null;
	[HideInInspector]public StateSyncNET stateSync;
	
	Texture[] orgTextures;
	bool isExplode;

	// Use this for initialization
	void Start () {
		damageController = GetComponent<PartialDamageController>();
		// One original decal texture per renderer, kept index-aligned with targetRenderers so
		// RePair can restore each one.
		orgTextures = new Texture[targetRenderers.Length];
		for(int i=0;i<targetRenderers.Length;i++){
			orgTextures[i] = targetRenderers[i].material.GetTexture("_DecalTex");
		}
	} // Start()
	
	/// <summary>
	/// Called by message with the plane's root rigidbody; stateSync is taken from that body, so
	/// ApplyDamageTexture needs this to have run first.
	/// </summary>
	void SetRigidbodyRef(Rigidbody rig){
		mainRigid = rig;
		stateSync = mainRigid.GetComponent<StateSyncNET>();
	} // SetRigidbodyRef()
	
	// invoked remotley by [PartialDamageController.cs]
	// located at each plane's component, before the destrsction of [PartialDamageController.cs]
	void Damage(Vector2 vDamage){
		ApplyDamageTexture();
	} // Damage()
	
	// invoked locally (non-exploding ver component)
	public void ApplyDamageTexture(){
		if(damageController.simDamage==null)
			return;
		// Health bands pick the decal: 95 to under 100 gives damage1, 85 to under 95 damage2, 75
		// to under 85 damage3. Below 75 or at 100 nothing changes; damage4 only comes from
		// Explode.
		float percent = damageController.myHealthPercentage;
		if(percent>=95 && percent<100){
			// Each band is sent to remote copies first, tagged with this part's name, then applied
			// locally.
			stateSync.ApplyDamageTexture1(transform.name);
			ApplyDamageTexture1();
		}else
		if(percent>=85 && percent<95){
			stateSync.ApplyDamageTexture2(transform.name);
			ApplyDamageTexture2();
		}else
		if(percent>=75 && percent<85){
			stateSync.ApplyDamageTexture3(transform.name);
			ApplyDamageTexture3();
		}
	} // ApplyDamageTexture()

	// invoked by ApplyDamageTexture()
	// invoked remotely by stateSync
	void ApplyDamageTexture1(){
		foreach(Renderer rend in targetRenderers){
			rend.material.SetTexture("_DecalTex",damage1);
		}
	} // ApplyDamageTexture1()
	
	// invoked by ApplyDamageTexture()
	// invoked remotely by stateSync
	void ApplyDamageTexture2(){
		foreach(Renderer rend in targetRenderers){
			rend.material.SetTexture("_DecalTex",damage2);
		}
	} // ApplyDamageTexture2()
	
	// invoked by ApplyDamageTexture()
	// invoked remotely by stateSync
	void ApplyDamageTexture3(){
		foreach(Renderer rend in targetRenderers){
			rend.material.SetTexture("_DecalTex",damage3);
		}
	} // ApplyDamageTexture3()
	
	// invoked by ApplyDamageTexture()
	// invoked remotely by stateSync
	void ApplyDamageTexture4(){
		foreach(Renderer rend in targetRenderers){
			rend.material.SetTexture("_DecalTex",damage4);
		}
	} // ApplyDamageTexture4()

	// invoked remotely by StateSync
	void REMOTE_ApplyDamageTexture1(string partName){
		// Remote calls reach every part, so each compares the part name with its own and ignores
		// the rest.
		if(partName==transform.name)
			ApplyDamageTexture1();
	}
	void REMOTE_ApplyDamageTexture2(string partName){
		if(partName==transform.name)
			ApplyDamageTexture2();
	}
	void REMOTE_ApplyDamageTexture3(string partName){
		if(partName==transform.name)
			ApplyDamageTexture3();
	}
	void REMOTE_ApplyDamageTexture4(string partName){
		if(partName==transform.name)
			ApplyDamageTexture4();
	}
	
	void Explode(){
		// Set before the texture swap so a later RePair leaves the wreck decal in place.
		isExplode = true;
		// Explode may run before SetRigidbodyRef, so the remote send is skipped when stateSync is
		// unset, while the local swap still happens.
		if(stateSync){
			stateSync.ApplyDamageTexture4(transform.name);
		}
		ApplyDamageTexture4();
	} // Explode()

	void RePair(){
		// An exploded part keeps its damage4 decal for good.
		if(isExplode)
			return;
		for(int i=0;i<targetRenderers.Length;i++){
			targetRenderers[i].material.SetTexture("_DecalTex",orgTextures[i]);
		}
	}
} // class

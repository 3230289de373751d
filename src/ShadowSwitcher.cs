/*
 * At start, sets wingFold_Shadow as shadowMaterial's _ShadowTex; Update does nothing.
 */
using UnityEngine;

public class ShadowSwitcher : MonoBehaviour {
	public Material shadowMaterial;
	public SimAutoCanopy autoCanopy;
	public Texture wingOpen_Shadow;
	public Texture wingFold_Shadow;


	void Start ()
	{
		shadowMaterial.SetTexture("_ShadowTex", wingFold_Shadow);
	}
	
	void Update () {
	}
}

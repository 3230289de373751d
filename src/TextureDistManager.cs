/*
 * At start, puts applyTexture on targetMaterial's _MainTex only when the running distribution
 * equals gameDistribution.
 */
using UnityEngine;

public class TextureDistManager : MonoBehaviour {

	public GlobalDist.GameDistribution gameDistribution;
	public Material targetMaterial;
	public Texture applyTexture;

	// Use this for initialization
	void Start ()
	{
		if (GlobalDist.gameDist == gameDistribution)
		{
			targetMaterial.SetTexture("_MainTex", applyTexture);
		}
	}
}

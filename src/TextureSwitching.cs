/*
 * Every frame, sets the next texture on this renderer's material, wrapping back to the first after
 * the last.
 */
using UnityEngine;

public class TextureSwitching : MonoBehaviour {
	public Texture2D[] textures;
	public string shaderTextureID = "_MainTex";

	private int i;

	void Update ()
	{
		GetComponent<Renderer>().material.SetTexture(shaderTextureID, textures[i]);
		++i;

		if (i >= textures.Length)
		{
			i = 0;
		}
	}
}

using UnityEngine;

public class RandomTexture : MonoBehaviour {

	// List of textures to choose from
	public Texture[]	textures;

	/// <summary>
	/// Int Range excludes textures.Length, so the index always stays in bounds.
	/// </summary>
	void Start () {

		// Randomly select an index
		int	indexRandomValue = UnityEngine.Random.Range (0, textures.Length);

		// Assign selected texture to the material
		GetComponent<Renderer>().material.SetTexture("_MainTex", textures[indexRandomValue]);
	}
}

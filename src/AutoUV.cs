/*
 * Holds a flag and a texture folder path; runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoUV : MonoBehaviour
{
	public bool ApplyUV = false;
	public string texturePath = "Models/Terrains/Santiago/Textures/256/";
}

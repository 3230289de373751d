using UnityEngine;
using System.Collections;

/// <summary>
/// For those objects that have multiple rendering materials.
/// </summary>
public class MultipleMaterialQualityController : MonoBehaviour {
	public Material[] complexMaterials;

	void Start() {
		if (GlobalGraphics.simplifyGraphic == 0) {
			change_material_recursively(gameObject);
		}
	}

	void change_material_recursively(GameObject go) {
		// Returns when the object has already been destroyed.
		if (go) {	//Don't remove, someone might destroy the object just created.
			MeshRenderer meshRenderer = go.GetComponent<MeshRenderer>();
			if (meshRenderer) {
				ArrayList listMaterialsTobeUsed = new ArrayList();

				for (int i = 0; i < meshRenderer.materials.Length; i++) {
					for (int j = 0; j < complexMaterials.Length; j++) {
						try {
							// A material is matched when its name contains the complex material's
							// name. A renderer's materials property returns instance copies, so
							// matching by substring is what links them.
							if (meshRenderer.materials[i].name.Contains(complexMaterials[j].name)) {
								listMaterialsTobeUsed.Add(complexMaterials[j]);
							}
						}
						catch(System.Exception e) { Debug.LogWarning(e.Message);}
					}
				}

				//Only apply material change if does not already introduce eye candy
				if (listMaterialsTobeUsed.Count == meshRenderer.materials.Length) {
					Material[] materialsArray = new Material[listMaterialsTobeUsed.Count];
					listMaterialsTobeUsed.CopyTo(materialsArray);
					meshRenderer.materials = materialsArray;
				}
			}

			for (int i = 0; i < go.transform.childCount; i++) {
				change_material_recursively(go.transform.GetChild(i).gameObject);
			}
		}
	}
}

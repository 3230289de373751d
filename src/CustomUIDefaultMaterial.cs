/*
 * Assigns one material to every Image and Text on this object and on all its descendants, once at
 * start, in edit mode too.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CustomUIDefaultMaterial : MonoBehaviour
{
    public Material defaultUIMaterial;

    void Start()
    {
        apply_recursively(this.gameObject);
    }

    void apply_recursively(GameObject go)
    {
        // Null objects are skipped; children are visited depth-first, each child's whole subtree
        // before the next sibling.
        if (go)
        {
            Image img = go.GetComponent<Image>();
            if (img)
                img.material = defaultUIMaterial;

            Text txt = go.GetComponent<Text>();
            if (txt)
                txt.material = defaultUIMaterial;            

            // charge par enfants
            for (int i = 0; i < go.transform.childCount; i++)
            {
                apply_recursively(go.transform.GetChild(i).gameObject);
            }
        }
    }
}

/*
 * Empty component that also runs in edit mode and holds no fields or methods.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Convert_PLAYER_to_AI : MonoBehaviour
{
}

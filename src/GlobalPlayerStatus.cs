/*
 * Empty MonoBehaviour with no fields or methods, holding no state.
 */
using UnityEngine;

public class GlobalPlayerStatus : MonoBehaviour {

}

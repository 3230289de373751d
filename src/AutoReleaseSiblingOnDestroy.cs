/*
 * Provides an OnDestroy handler whose body takes no action.
 */
using UnityEngine;

public class AutoReleaseSiblingOnDestroy : MonoBehaviour {

	void OnDestroy () {

	}
}

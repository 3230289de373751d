using UnityEngine;

/// <summary>
/// The engine upgrade chosen for the next spawn.
/// </summary>
public class UpgradableEngine : MonoBehaviour {

	public static int _upgradeIndex;
}

/*
 * Holds only a Rigidbody reference for other components to read.
 */
using UnityEngine;

public class RigidCrossRef : MonoBehaviour {
	public Rigidbody targetRigid;
}

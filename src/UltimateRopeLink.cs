/*
 * Holds only the public ExtensibleKinematic flag, with no behaviour.
 */
using UnityEngine;

public class UltimateRopeLink : MonoBehaviour {
	public bool ExtensibleKinematic;

}

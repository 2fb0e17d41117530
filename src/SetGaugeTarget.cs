using UnityEngine;

/// <summary>
/// Has no behaviour yet; adding it does nothing.
/// </summary>
public class SetGaugeTarget : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
}

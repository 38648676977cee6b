/*
 * Relays ShowBloodSpatters to ShowBloodSpatter on components of this same GameObject.
 */
using UnityEngine;

public class OppBloodSpatterManager : MonoBehaviour {

	void ShowBloodSpatters() {
		gameObject.SendMessage("ShowBloodSpatter");
	}
}

/*
 * Back clicks close the opponent detail while its mask is set, and otherwise load PreSaloonScene.
 */
using UnityEngine;

public class BackButtonScript : MonoBehaviour {
	
	void OnClick() {
    	if (GangHideoutScene.instance.oppDetailMask) {
      		GangHideoutScene.instance.StartCoroutine(GangHideoutScene.instance.CloseOpponentDetail());
    	} else {
 			HNSceneManager.instance.LoadLevel("PreSaloonScene");
		}
	}
	
}

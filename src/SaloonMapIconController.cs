/*
 * Wobbles a saloon map icon briefly, then opens the store screen looked up by the icon's name.
 */
using UnityEngine;
using System.Collections;

using Debug = UnityEngine.Debug;

public class SaloonMapIconController : HNViewController
{
	// Instance methods

	public IEnumerator Pressed ()
	{
        // The icon swings between +10 and −10 degrees about z for 0.25 s before the store path is
        // looked up.
        StartRotating ();
        yield return new WaitForSeconds (0.25f);
        string path = SaloonScene.instance.GetStorePath (gameObject.name);
        // "wampum" opens PurchaseScene; any other path opens StoreScene only when no DuelContext
        // instance exists.
        switch (path) {
            case "wampum":
                PurchaseScene.Open (false);
                break;
            default:
                if (DuelContext.instance == null) {
                    StoreScene.Open (path);
                }
                break;
        }
        StopRotating ();
	}

    private void StartRotating ()
    {
        // Returns early when a TweenRotation is already attached, so repeated presses do not add
        // another.
        if (gameObject.GetComponent <TweenRotation> ()) {
            return;
        }
        TweenRotation tweenRotation = TweenRotation.Begin (gameObject, 0.1f, Quaternion.identity);

        tweenRotation.style = UITweener.Style.PingPong;
        tweenRotation.from = new Vector3 (0, 0, 10f);
        tweenRotation.to = new Vector3 (0, 0, -10f);
        tweenRotation.enabled = true;
    }

    private void StopRotating ()
    {
        Destroy (gameObject.GetComponent <TweenRotation> ());
        // Resets the rotation after removing the tween, so the icon is left upright.
        gameObject.transform.localRotation = Quaternion.identity;
    }
}

public enum EDITED_FIELD
{
	NONE,
	PLAYER_NAME,
	PLAYER_LEVEL,
	PLAYER_REWARD,
	PLAYER_WAMPUM,
	PLAYER_GOLD,
	BENCHMARK_RUNTIME,
	BENCHMARK_CAMERA_SPEED,
}

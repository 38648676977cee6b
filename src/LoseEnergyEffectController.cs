using UnityEngine;

/// <summary>
/// The "energy spent" effect shown over a button; when it has played, callbackMethod is sent to
/// callbackTarget and the effect removes itself.
/// </summary>
public class LoseEnergyEffectController : MonoBehaviour
{
	private const string PREFAB_PATH = "NGUI/LoseEnergyEffect";

	public float duration = 1f;

	private GameObject callbackTarget;
	private string callbackMethod;

	public static void Show(GameObject parent, Vector3 localPosition, GameObject callbackTarget = null, string callbackMethod = null)
	{
		GameObject go = Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		go.transform.localScale = Vector3.one;

		LoseEnergyEffectController effect = go.GetComponent<LoseEnergyEffectController>();
		effect.callbackTarget = callbackTarget;
		effect.callbackMethod = callbackMethod;
	}

	public void Start()
	{
		Invoke("Finish", duration);
	}

	private void Finish()
	{
		if (callbackTarget != null && !string.IsNullOrEmpty(callbackMethod))
		{
			callbackTarget.SendMessage(callbackMethod);
		}
		Destroy(gameObject);
	}
}

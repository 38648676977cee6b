/*
 * Fight button of the challenge screen: a loader sprite filled by the countdown, and a press
 * animation that shrinks the button and then sends GoToFight to uiRoot. isPressed makes the press
 * happen once and freezes the loader.
 */
using UnityEngine;

public class FightButton : MonoBehaviour
{
	public UIFilledSprite filledSprite;
	public GameObject frontFaceBGObject;
	public GameObject frontfaceLoaderObject;
	public GameObject backfaceObject;
	public GameObject labelObject;
	public GameObject uiRoot;
	private bool isPressed = false;

	public void Start()
	{
		// Integer arithmetic places the button by aspect ratio: at 1280 by 720, 320*720/1280 is
		// 180, so y is -115.
		transform.localPosition = new Vector3(0f, 65-320*Screen.height/Screen.width, 0f);
        if (TutorialUtils.IsWildcat) {
            filledSprite.fillAmount = 1.0f;
            Hide();
        }
	}
	
	public void Animate()
	{
		if (!isPressed)
        {
			isPressed = true;
			ScaleDown();
		}
	}
	
	private void ScaleDown()
	{
		TweenScale tw = TweenScale.Begin(gameObject, 0.2f, Vector3.zero);
		tw.eventReceiver = uiRoot;
		// GoToFight is sent by name when the 0.2 second shrink ends.
		Invoke("WillGoToFight", tw.duration);
	}
	
	private void WillGoToFight()
	{
		uiRoot.SendMessage("GoToFight");
	}
	
	public void Hide()
	{
		collider.enabled = false;
		Misc.SetActiveRecursively(frontFaceBGObject, false);
		Misc.SetActiveRecursively(frontfaceLoaderObject, false);
	}
	
	public void Show()
	{
        collider.enabled = true;
        Misc.SetActiveRecursively(frontFaceBGObject, true);
        Misc.SetActiveRecursively(frontfaceLoaderObject, true);
	}
	
	public void UpdateLoader(float amountLoaded)
	{
		if (isPressed)
        {
			return;
		}
		filledSprite.fillAmount = amountLoaded;
	}
}

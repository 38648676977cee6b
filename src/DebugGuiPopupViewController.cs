/*
 * Slides the debug scroll panel and the edit popup together by positionChange local units over one
 * second with iTween, moving them out on ShowPopup and back on HidePopup. While either slide runs,
 * mainViewController.eventIsBlocked is true. The scroll panel tween's completion calls
 * UnblockClick, which clears the block.
 */
using UnityEngine;

public class DebugGuiPopupViewController : HNViewController
{
  public UIPanel popup;
  public UILabel popupVarName;
  public UIInput popupInput;
  public UIDraggablePanel scrollPanelDrag;  
  public UIPanel scrollPanel;

  [HideInInspector]
  public float initialScrollX;
  [HideInInspector]
  public float initialPopupX;

  [HideInInspector]
  public float positionChange = 1000f;
  // HACK to avoid blocking
  private bool isShowing = false;
  
  public DebugGuiMainViewController mainViewController;

  /// <summary>
  /// Home x positions are captured once so HidePopup can slide back to them; with initialScrollX at
  /// 0, the show slide ends at -1000.
  /// </summary>
  public override void Awake()
  {
    initialScrollX = scrollPanel.gameObject.transform.localPosition.x;
    initialPopupX = popup.gameObject.transform.localPosition.x;
  }

  public void ShowPopup(string varName, string currentValue)
  {
    // HACK
    isShowing = true;
    
    mainViewController.eventIsBlocked = true;
    scrollPanelDrag.DisableSpring();
    scrollPanelDrag.enabled = false;
    popupVarName.text = varName;
    popupInput.label.text = currentValue;
    popupInput.defaultText = currentValue;

    iTween.MoveTo(scrollPanel.gameObject, iTween.Hash(
      "x", initialScrollX - positionChange,
      "time", 1.0f,
      "islocal", true,
      "oncomplete","UnblockClick",
      "oncompletetarget",gameObject
    ));

    iTween.MoveTo(popup.gameObject, iTween.Hash(
      "x", initialPopupX - positionChange,
      "time", 1.0f,
      "islocal", true
    ));
  }

  public void HidePopup()
  {
    // HACK    
    isShowing = false;
    
    mainViewController.eventIsBlocked = true;    
    scrollPanelDrag.enabled = false;

    iTween.MoveTo(scrollPanel.gameObject, iTween.Hash(
      "x", initialScrollX,
      "time", 1.0f,
      "islocal", true,
      "oncomplete","UnblockClick",
      "oncompletetarget",gameObject
    ));

    iTween.MoveTo(popup.gameObject, iTween.Hash(
      "x", initialPopupX,
      "time", 1.0f,
      "islocal", true
    ));
  }

  public void UnblockClick()
  {
    mainViewController.eventIsBlocked = false;

    // HACK
    if(!isShowing)
    {
      scrollPanelDrag.enabled = true;
    }
  }
}

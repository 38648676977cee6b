/*
 * Thin HUD wrapper: cancel and confirm both just hide the popup, and latestValue reads the popup's
 * current input text.
 */
using UnityEngine;

public class DebugGuiPopup : HNNGUIiHud {

  DebugGuiPopupViewController popupController;

  public override void Awake()
  {
    // popupController stays null if the view controller on this object is of another type.
    viewController = base.gameObject.GetComponent<HNViewController>();  
    popupController = viewController as DebugGuiPopupViewController;
  }

  public void OnCancelPopup()
  {
    popupController.HidePopup();
  }

  public void OnConfirmPopup()
  {
    popupController.HidePopup();
  }

  public void ShowPopup(string varName, string currentValue) 
  {
    popupController.ShowPopup(varName, currentValue);
  }

  public string latestValue 
  {
    get {
      return popupController.popupInput.text;
    }
  }
}

/*
 * Confirmation dialog for buying one new mission or, when the board uses
 * EmptyMissionBoardController, a batch of them. InitUILayout picks the mode and shows the price. A
 * click checks the player's wampum and either shows a not-enough dialog or disables the UI and
 * sends the matching buy message. The response handlers refresh the mission list and close the
 * dialog on success.
 */
using UnityEngine;

public class MissionBuyDialog : MissionPopUpDialog {

	[SerializeField]
	protected GameObject buyButton;

	[SerializeField]
	protected bool isBatchBuy;

	[SerializeField]
	protected UILabel wampumNum;

	[SerializeField]
	protected UILabel singleBuyLabel;

	[SerializeField]
	protected UILabel batchBuyLabel;

	void Start()
	{
	}

	protected override void InitUILayout()
	{
		// Set from the board's controller type at layout time, so it replaces any value set in the
		// inspector.
		isBatchBuy = boardScript.viewController is EmptyMissionBoardController;
		
		if(isBatchBuy)
		{
			// The batch price is commonPrice times the daily mission maximum, e.g. 10 × 5 = 50.
			int totalCost = Mission.commonPrice * MissionManager.Max_daily_finished_mission_num;
			wampumNum.text = totalCost.ToString ();
			batchBuyLabel.gameObject.SetActive(true);
			singleBuyLabel.gameObject.SetActive(false);
		}
		else
		{
			wampumNum.text = mission.MissionPrice.ToString();
			batchBuyLabel.gameObject.SetActive(false);
			singleBuyLabel.gameObject.SetActive(true);
		}
	}
	
	protected override void InitUIEvent()
	{
		base.InitUIEvent();

		// Paired with the removal in EndUIEvent, so each InitUIEvent/EndUIEvent cycle leaves at
		// most one handler attached.
		UIEventListener.Get(buyButton).onClick += BuyButtonClick;
	}
	
	protected override void EndUIEvent()
	{
		base.EndUIEvent();

		UIEventListener.Get(buyButton).onClick -= BuyButtonClick;
	}

	void BuyButtonClick(GameObject button)
	{
		int totalCost = 0;

		if(isBatchBuy)
		{
			totalCost = Mission.commonPrice * MissionManager.Max_daily_finished_mission_num;
		}
		else
		{
			totalCost = Mission.commonPrice;
		}
		
		TDialog alert = new TDialog ();
		if(UserContext.instance.me.Wampum < totalCost)
		{
			// 錢不夠時, 顯示彈窗並導去商城頁面.
			alert.Button_layout = TDIALOG_STYLE.LEFT_RIGHT_SWAP;
			alert.Desc = HNStrings.Get("NO_ENOUGH_WAMPUM_MSG");
			alert.Yes_btn = HNStrings.Get("NO_ENOUGH_WAMPUM_YES_BTN");
			alert.No_btn = HNStrings.Get("NO_ENOUGH_WAMPUM_NO_BTN");

			// 指定回調函數.
			alert.Yes_action = HNStrings.Get("NO_ENOUGH_WAMPUM_YES_ACTION");
			alert.Yes_slug = HNStrings.Get("NO_ENOUGH_WAMPUM_YES_SLUG");
			alert.No_slug = HNStrings.Get("NO_ENOUGH_WAMPUM_NO_SLUG");
			AlertDialogModule.Alert(alert);
		}
		else
		{
			// The UI stays disabled until a response arrives; success closes the dialog, and a
			// failure only logs an error.
			EnableUI(false);
	
			if (isBatchBuy)
			{
				BuyAllNewMissionMessage msg = new BuyAllNewMissionMessage();
				SocketsManager.instance.Send(msg);
			}
			else
			{
				BuyNewMissionMessage msg = new BuyNewMissionMessage();
				msg.NewMissionID = mission.MissionGUID;
				SocketsManager.instance.Send(msg);
			}
		}
		
	}
	
	public void OnBuyNewMissionResponseMessage(BuyNewMissionResponseMessage msg)
	{
		if (msg == null) {
			HNDebug.Log ("Got null mission info list");
		} else {
			if(msg.Success_code)
			{
				ClearMissionBoss();
				UserContext.instance.missionManager.SendGetMissionInfoListMessage();
				UserContext.instance.needsUpdate=true;
				Close(true);
			}
			else
			{
				HNDebug.LogError("should pop up wampum not enough dialog");
			}
		}
	}

	public void OnBuyAllNewMissionResponseMessage(BuyAllNewMissionResponseMessage msg)
	{
		if (msg == null) {
			HNDebug.Log ("Got null mission info list");
		} else {
			if(msg.Success_code)
			{
				ClearMissionBoss();
				UserContext.instance.missionManager.SendGetMissionInfoListMessage();
				UserContext.instance.needsUpdate=true;
				Close(true);
			}
			else
			{
				HNDebug.LogError("should pop up wampum not enough dialog");
			}
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The queue of alert dialogs. One AlertDialogController shows them in turn: it reads the head with
/// GetNext and drops it with RemoveData as the dialog pops off, and destroys itself when the queue
/// is empty. Delayed alerts wait until PopupDelayedDialogs.
/// </summary>
public class AlertDialogModule
{
	/// <summary>
	/// buttonIdentifier is the pressed button's title.
	/// </summary>
	public delegate void ClickButtonDelegate(string buttonIdentifier, string inputText, object context);

	public delegate void DialogPopOffCallback();

	public const string BUY_SILVER_ITEM_USING_WAMPUM_SLUG = "buy-silver-item-using-wampum";
	public const string DUPLICATE_LOGIN_SLUG = "duplicate-login";
	private const string EXHAUSTED_SLUG_PART = "exhausted";

	private static readonly List<AlertDialogData> queue = new List<AlertDialogData>();
	private static readonly List<AlertDialogData> delayedQueue = new List<AlertDialogData>();
	private static AlertDialogController dialog;

	public static AlertDialogController CurrentDialog
	{
		get { return dialog; }
	}

	/// <summary>
	/// True while a dialog is up or waiting to be shown.
	/// </summary>
	public static bool Alerting
	{
		get { return queue.Count > 0 || dialog != null; }
	}

	public static bool CurrentAlerting
	{
		get { return dialog != null && dialog.state == AlertDialogController.Status.ALERTING; }
	}

	public static bool CurrentPopping
	{
		get { return dialog != null && (dialog.state == AlertDialogController.Status.POPPING_OUT || dialog.state == AlertDialogController.Status.POPPING_OFF); }
	}

	/// <summary>
	/// Queues the dialog unless an equal one is already queued, and makes the dialog that shows it.
	/// </summary>
	public static void Alert(AlertDialogData data)
	{
		if (data == null || queue.Contains(data))
		{
			return;
		}
		queue.Add(data);
		if (dialog == null)
		{
			GameObject go = Object.Instantiate(Resources.Load(AlertDialogConstants.DIALOG_PREFAB_PATH)) as GameObject;
			Object.DontDestroyOnLoad(go);
			dialog = go.GetComponent<AlertDialogController>();
		}
	}

	public static void Alert(TDialog layout)
	{
		if (layout != null)
		{
			Alert(new AlertDialogData(layout, layout, DefaultCallback));
		}
	}

	public static void Alert(TDialog layout, object context, ClickButtonDelegate callback, bool showTutorialGuy)
	{
		Alert(new AlertDialogData(layout, context, callback, showTutorialGuy));
	}

	/// <summary>
	/// A dialog with a cancel and a confirm button; a missing or empty title leaves that button
	/// out.
	/// </summary>
	public static void Alert(string title, string message, string cancelButtonTitle, string confirmButtonTitle = null,
		ClickButtonDelegate callback = null, object context = null, DialogPopOffCallback dialogPopOffCallback = null)
	{
		AlertDialogData data = new AlertDialogData(context, callback);
		data.title = title;
		data.message = message;
		data.cancelButtonTitle = cancelButtonTitle;
		data.confirmButtonTitle = confirmButtonTitle;
		data.dialogPopOffCallback = dialogPopOffCallback;
		Alert(data);
	}

	/// <summary>
	/// Keeps the dialog until PopupDelayedDialogs, for a scene where it cannot show now.
	/// </summary>
	public static void AlertDelay(AlertDialogData data)
	{
		if (data != null && !delayedQueue.Contains(data))
		{
			delayedQueue.Add(data);
		}
	}

	public static void PopupDelayedDialogs()
	{
		List<AlertDialogData> delayed = new List<AlertDialogData>(delayedQueue);
		delayedQueue.Clear();
		foreach (AlertDialogData data in delayed)
		{
			Alert(data);
		}
	}

	/// <summary>
	/// Outside the get-wampum screen and the saloon the notice waits for the saloon.
	/// </summary>
	public static void AlertForSuccessfulWampumPurchase(int deltaWampum, bool isInGetWampumScene)
	{
		AlertDialogData data = new AlertDialogData(null, DefaultCallback);
		data.title = HNStrings.Get(HNString.SUCCESS);
		data.message = string.Format(HNStrings.Get("WAMPUM_PURCHASE_SUCCESS_FORMAT"), deltaWampum);
		data.cancelButtonTitle = HNStrings.Get(HNString.OK);
		if (isInGetWampumScene)
		{
			Alert(data);
		}
		else
		{
			AlertDelay(data);
		}
	}

	/// <summary>
	/// The head of the queue: the dialog showing now, or the next one.
	/// </summary>
	public static AlertDialogData GetNext()
	{
		return queue.Count > 0 ? queue[0] : null;
	}

	public static void RemoveData()
	{
		if (queue.Count > 0)
		{
			queue.RemoveAt(0);
		}
	}

	public static void ClearAllData()
	{
		queue.Clear();
		delayedQueue.Clear();
	}

	/// <summary>
	/// Presses the showing dialog's cancel button, if it takes clicks.
	/// </summary>
	public static void OnCancelButton()
	{
		if (dialog != null)
		{
			dialog.OnCancelButton();
		}
	}

	public static bool IsExhaustedMessage(string slug)
	{
		return !string.IsNullOrEmpty(slug) && slug.Contains(EXHAUSTED_SLUG_PART);
	}

	/// <summary>
	/// The pressed button's action, as its dialog (the context) names it: a link that the game's URL
	/// handler opens as an alert's.
	/// </summary>
	public static void DefaultCallback(string buttonIdentifier, string inputText, object context)
	{
		TDialog layout = context as TDialog;
		if (layout != null)
		{
			GenericUrlHandler.HandleUrl(buttonIdentifier == layout.Yes_btn ? layout.Yes_action : buttonIdentifier == layout.No_btn ? layout.No_action : null, "CustomAlertView");
		}
	}
}

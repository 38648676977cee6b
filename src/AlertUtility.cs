/// <summary>
/// Error alerts for a failed account request: the server's message under the error title, with an
/// OK button.
/// </summary>
public static class AlertUtility
{
	public static void ShowErrorDelayAlert(StatusInfo status)
	{
		AlertDialogModule.AlertDelay(ErrorData(status));
	}

	public static void ShowErrorImmediateAlert(StatusInfo status)
	{
		AlertDialogModule.Alert(ErrorData(status));
	}

	private static AlertDialogData ErrorData(StatusInfo status)
	{
		AlertDialogData data = new AlertDialogData(null, AlertDialogModule.DefaultCallback);
		data.title = HNStrings.Get(HNString.ALERT_ERROR_TITLE);
		data.message = status.message;
		data.cancelButtonTitle = HNStrings.Get(HNString.OK);
		return data;
	}
}

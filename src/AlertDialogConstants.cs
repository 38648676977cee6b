/*
 * Fixed values for an alert dialog: prefab paths, pixel widths and paddings for layout, a layer
 * name, a pop animation length and two event names.
 */
using UnityEngine;

public class AlertDialogConstants {

	public const string ROOT_PATH = "NGUI/AlertDialog/";
	/// <summary>
	/// These five paths start with ROOT_PATH but write it out in full rather than joining onto it.
	/// </summary>
	public const string DIALOG_PREFAB_PATH = "NGUI/AlertDialog/DialogPrefab";
	public const string TITLE_PREFAB_PATH = "NGUI/AlertDialog/TitlePrefab";
	public const string MESSAGE_PREFAB_PATH = "NGUI/AlertDialog/MessagePrefab";
	public const string TUTORIAL_GUY_MESSAGE_PREFAB_PATH = "NGUI/AlertDialog/TutorialGuyMessagePrefab";
	public const string INPUT_PREFAB_PATH = "NGUI/AlertDialog/InputPrefab";
	/// <summary>
	/// The two button paths sit one folder up, outside ROOT_PATH.
	/// </summary>
	public const string BUTTON_PREFAB_PATH = "NGUI/StandardButtonPrefab";
	public const string WAMPUM_BUTTON_PREFAB_PATH = "NGUI/WampumButtonPrefab";
	public const int FIRST_ELEMENT_PADDING_TOP = 35;
	public const int LAST_ELEMENT_PADDING_BOTTOM = 42;
	/// <summary>
	/// Outer width exceeds inner width by 56 (548 - 492).
	/// </summary>
	public const int DIALOG_FIXED_WIDTH_OUTER = 548;
	public const int DIALOG_FIXED_WIDTH_INNER = 492;
	public const int SEGMENT_VERTICAL_PADDING = 30;
	public const int ELEMENT_VERTICAL_DEFAULT_PADDING = 30;

	public const string ALERT_DIALOG_LAYER_NAME = "AlertDialog";
	public const float POP_ANIMATION_DURATION = 0.3f;
	public const string SHOW_EVENT = "AlertDialogPopOutStart";
	public const string HIDE_EVENT = "AlertDialogPopOffEnd";

}

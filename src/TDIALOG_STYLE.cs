public enum TDIALOG_STYLE
{
	AUTO = 0,
	ONE_BUTTON = 1,
	TWO_BUTTONS = 2,
	LONG_BUTTONS = 3,
	NO_BUTTONS = 4,
	NEWS = 5,
	// LEFT_RIGHT_SWAP (a Yes/No pair with the sides swapped) and RIGHT match no other layout:
	// layouts of their own. AlertDialogController has no case for RIGHT.
	LEFT_RIGHT_SWAP = 6,
	SINGLE = ONE_BUTTON,
	DOUBLE = TWO_BUTTONS,
	RIGHT = 9,
	TOW_BUTTONS = TWO_BUTTONS,
	TDS_2_BUTTON = TWO_BUTTONS,
	TDIALOG_BUTTON_OK_CANCEL = TWO_BUTTONS,
	TDIALOG_LARGE_BUTTONS = LONG_BUTTONS
}

/*
 * Shows a gang brief in the settings UI: a block mask covers the controls for plain members, and
 * the checkbox matching the gang type is checked.
 */
using UnityEngine;

public class GangSettingsSceneViewController : HNViewController
{
	public UICheckbox closedButton;
	public UICheckbox openButton;
	public UICheckbox selectiveButton;
	public GameObject blockMask;

    public void UpdateUICheckButton(TPlayerGangBrief gangInfo)
	{
		if (gangInfo.Gang_role == GANG_ROLE.MEMBER)
		{
			blockMask.SetActive(true);
		}
		else
		{
			blockMask.SetActive(false);
		}

		switch (gangInfo.Gang_type)
		{
		case GANG_TYPE.OPEN:
			openButton.isChecked = true;
			break;
		case GANG_TYPE.CLOSED:
			closedButton.isChecked = true;
			break;
		case GANG_TYPE.SELECTIVE:
			selectiveButton.isChecked = true;
			break;
		// An unlisted type leaves every checkbox as it was.
		default:
			break;
		}
	}


}

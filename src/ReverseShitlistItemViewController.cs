/*
 * A list row that checks its checkbox when the row's player id is in the "shitlistSet" set. The
 * checkbox is renamed per player, for example "42-ShitlistCheckbox".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReverseShitlistItemViewController : ShitlistItemBaseViewController {
    public UICheckbox shitlistCheckbox;

    private static readonly string CHECKBOX_NAME_FORMAT = "{0}-ShitlistCheckbox";

    override public void LoadData(Hashtable data) {
        base.LoadData(data);

        TPlayerInfo playerInfo = data["oppInfo"] as TPlayerInfo;
        HashSet<long> shitlistSet = data["shitlistSet"] as HashSet<long>;

        shitlistCheckbox.isChecked = shitlistSet.Contains(playerInfo.Id);

        shitlistCheckbox.gameObject.name = string.Format(CHECKBOX_NAME_FORMAT, playerInfo.Id);
    }

    public void SetShitlistChecked(bool check)
    {
        shitlistCheckbox.isChecked = check;
    }

    /// <summary>
    /// Flips the current state locally; the player set passed to LoadData is not updated.
    /// </summary>
    public void ToggleShitlistChecked()
    {
        shitlistCheckbox.isChecked = !shitlistCheckbox.isChecked;
    }
}

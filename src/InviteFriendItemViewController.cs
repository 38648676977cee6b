/*
 * A list row that shows its remove button only when the row's player id is in the set passed as
 * "shitlistSet". The button gets a per-player name such as "42-Remove" for player 42.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InviteFriendItemViewController : ShitlistItemBaseViewController {
    public CustomUIButton removeButton;

    private static readonly string REMOVE_BUTTON_NAME_FORMAT = "{0}-Remove";

    /// <summary>
    /// Expects data to hold a TPlayerInfo under "oppInfo" and a HashSet&lt;long&gt; under
    /// "shitlistSet", besides whatever the base class reads.
    /// </summary>
    override public void LoadData(Hashtable data) {
        base.LoadData(data);

        TPlayerInfo playerInfo = data["oppInfo"] as TPlayerInfo;
        HashSet<long> shitlistSet = data["shitlistSet"] as HashSet<long>;

        removeButton.gameObject.name = string.Format(REMOVE_BUTTON_NAME_FORMAT, playerInfo.Id);
        NGUITools.SetActive(removeButton.gameObject, shitlistSet.Contains(playerInfo.Id));
    }

    public void DestroyRemoveButton() {
        // Destroy the button so user can't press it
        UnityEngine.Object.Destroy(removeButton.gameObject);
    }
}

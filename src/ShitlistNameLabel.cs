/*
 * Refreshes the player name, passing the gang tag as well when the player has gang info.
 */
using System;

[System.Serializable]
public class ShitlistNameLabel : BasePlayerNameInfo {

    public ShitlistNameLabel() {
    }

    public void UpdatePlayerName(TPlayerInfo player) {
        if (player.Gang_info != null) {
            Refresh(player.Name, player.Gang_info.Tag);
        } else {
            Refresh(player.Name);
        }
    }
}

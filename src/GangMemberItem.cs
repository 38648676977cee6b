/*
 * One row of a gang member list: UpdateContent stores the player id, which is publicly readable
 * but set only here, and fills the name, role and reward labels and the background sprite in a
 * single call.
 */
using UnityEngine;

public class GangMemberItem : MonoBehaviour 
{
    public long playerId
    {
        get;
        private set;
    }

    [SerializeField]
    private UILabel playerNameLabel;
    [SerializeField]
    private UILabel roleLabel;
    [SerializeField]
    private UILabel rewardLabel;
    [SerializeField]
    private UISprite bgSprite;

    public void UpdateContent(long playerId, string playerName, string roleName, int reward, string bgSpriteName)
    {
        this.playerId = playerId;
        HNLocalizationUtils.SetUILabelText(playerNameLabel, playerName);
        HNLocalizationUtils.SetUILabelText(roleLabel, roleName);
        HNLocalizationUtils.SetUILabelText(rewardLabel, reward.ToString());
        bgSprite.spriteName = bgSpriteName;
    }
}

using UnityEngine;
using System.Collections.Generic; 

public class BadgeInfoItem : MonoBehaviour 
{

	[SerializeField] private UISprite bgSprite;
	[SerializeField] private UILabel rankLabel;
	[SerializeField] private UILabel countLabel;

    private static Dictionary<COMPETITION_LEAGUE, string> leagueToSpriteNameMap = new Dictionary<COMPETITION_LEAGUE, string>
    {
        { COMPETITION_LEAGUE.GOLD, "gold" },
        { COMPETITION_LEAGUE.SILVER, "silver" },
        { COMPETITION_LEAGUE.BRONZE, "bronze"},
        { COMPETITION_LEAGUE.IRON, "iron"}
    };
    
    private static Dictionary<COMPETITION_LEAGUE, Color> leagueToLabelColorMap = new Dictionary<COMPETITION_LEAGUE, Color>
    {
        {COMPETITION_LEAGUE.GOLD, new Color32(160, 114, 11, 255) },
        {COMPETITION_LEAGUE.SILVER, new Color32(70, 96, 91, 255) },
        {COMPETITION_LEAGUE.BRONZE, new Color32(122, 63, 0, 255) },
        {COMPETITION_LEAGUE.IRON, new Color32(77, 69, 54, 255) }
    };

    /// <summary>
    /// Gets the width of the item.
    /// </summary>
    public float itemWidth {
        get {
            // Positive items' coordinate and the sprite have the same anchor
            return (bgSprite.transform.localPosition.x + 50);        // half of the bg width
        } 
    }

    /// <summary>
    /// Show the badge with the specified league, rank and count.
    /// </summary>
    /// <param name="league">the team's league</param>
    /// <param name="rank">the team's rank in league</param>
    /// <param name="count">how many this type of badge a team own.</param>
    public void Show(COMPETITION_LEAGUE league, int rank, int count) {
        gameObject.SetActive(true);
        
        if (leagueToSpriteNameMap.ContainsKey(league)) {
            var spriteName = leagueToSpriteNameMap[league];
            
            // Rank 1 uses the plain league sprite, and any higher rank uses the prefixed one, e.g.
            // silver rank 3 gives "universal_silver".
            if (rank > 1) {
                spriteName = "universal_" + spriteName;
            }
            
            bgSprite.spriteName = spriteName;
        } else {
            // An unmapped league keeps whatever sprite was set before.
            HNDebug.LogError("No badge sprite name is setup for league: " + league);
        }
        
        if (leagueToLabelColorMap.ContainsKey(league)) {
            rankLabel.color = leagueToLabelColorMap[league];
        } else {
            HNDebug.LogError("No label color is setup for league: " + league);
        }

        // Runs after the sprite name is set, so the size matches the new sprite.
        bgSprite.MakePixelPerfect();
        rankLabel.text = "#" + rank;
        
        // Counts of 0 or 1 hide the count label.
        if (count > 1) {
            countLabel.enabled = true;
            countLabel.text = "x" + count;
        } else {
            countLabel.enabled = false;
        }
    }

    /// <summary>
    /// Hide the badge.
    /// </summary>
    public void Hide() {
        gameObject.SetActive(false);
    }
}

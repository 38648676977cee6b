/// <summary>
/// The stats shown on a player's detail screen.
/// </summary>
public class PlayerAttributesData
{
	public string weaponName;
	public int weaponGrade;
	public int life;
	public float speed;
	public int winCount;
	public float winRate;
}

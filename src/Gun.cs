/// <summary>
/// The description of a gun as the tutorial mocks it.
/// </summary>
public class Gun
{
	public WEAPON_TYPE Weapon_type { get; set; }
	public string Slug { get; set; }
	public string Default_slug { get; set; }
	public int Bullet_count { get; set; }
	public int Bullets_per_shoot { get; set; }
	public int Pellets_per_bullet { get; set; }
	public int Pellet_spread_radius { get; set; }
	public int Damage_shoot { get; set; }
	public int Damage_head_shoot { get; set; }
	public float Shoot_interval { get; set; }
	public byte[] Effects { get; set; }
}

/// <summary>
/// Three weapon kinds numbered from 1, so default(WEAPON_TYPE), which is 0, names none of them.
/// </summary>
public enum WEAPON_TYPE
{
	REVOLVER = 1,
	SHOTGUN = 2,
	SNIPER = 3
}

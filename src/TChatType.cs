/// <summary>
/// Two chat kinds numbered from 1, so the default value 0 has no name.
/// </summary>
public enum TChatType
{
	personal = 1,
	gang = 2
}

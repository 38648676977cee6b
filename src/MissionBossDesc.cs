/*
 * Holds one mission boss's avatar type, weapon, dressing, name and ids, filled from a server
 * TMissionBossDesc by ParseInfo. If the dressing data cannot be read, ParseInfo falls back to a
 * default male avatar with a revolver.
 */
using System.Linq;
using System.Text;
using System.Collections;

public class MissionBossDesc {
	private string		avatarType;
	private string		weaponSlug;
	private string		name;
	private int 		mGUID = -1;
	private Hashtable 	dressing = new Hashtable();
	private long 		bossID = -1;

	public			MissionBossDesc() {

	}

	public int		MissionGUID {
		get { return mGUID; }
		set { mGUID = value; } 
	}

	public string	AvatarType {
		get { return avatarType; }
	}

	public string	WeaponSlug {
		get { return weaponSlug; }
	}

	public Hashtable	Dressing {
		get { return dressing; }
		private set	{ dressing = value; }
	}

	public string	Name {
		get { return name; }
		set { name = value; }
	}

	public long BossID {
		get { return bossID; }
		set { bossID = value; }
	}

	public void		ParseInfo(TMissionBossDesc tBossDesc) {
		if (tBossDesc == null)
			return;

		ResetBossDescInfo();
		if (!GameUtils.RetrieveAvatarInfo(tBossDesc.Boss_dress_desc, out avatarType, out weaponSlug,
		                                  out dressing)) {
			HNDebug.LogWarning("Cannot retrieve boss avatar dressing and weapon");
			SetDefaultBossAvatar();
		}

		// These fields are copied whether or not the fallback ran, so the default name "Boss" is
		// always replaced by tBossDesc.Name.
		this.MissionGUID = tBossDesc.Mission_id;
		this.name = tBossDesc.Name;
		this.BossID = tBossDesc.Boss_id;
	}

	private void	ResetBossDescInfo() {
		avatarType = null;
		weaponSlug = null;
		dressing = null;
		name = null;
	}

	private void	SetDefaultBossAvatar() {
		avatarType = "male";
		weaponSlug = "rusty-revolver";
		dressing = GameUtils.GetDefaultDressing();
		name = "Boss";
	}

	/// <summary>
	/// The copy keeps the mission id, the name and a shallow copy of the dressing table. The
	/// private Dressing setter can be used in this initializer because the initializer runs inside
	/// the class.
	/// </summary>
	public MissionBossDesc	Clone() {
		return new MissionBossDesc {
			MissionGUID =			this.MissionGUID,
			name =					this.Name,
			Dressing =				this.Dressing.Clone() as Hashtable
		};
	}

	public override string 	ToString() {
		StringBuilder sb = new StringBuilder();
		sb.Append("Boss:\n");
		sb.Append("ID: " + MissionGUID + "\n");
		sb.Append("AvatarType: " + (AvatarType != null ? AvatarType : string.Empty) + "\n");
		sb.Append("WeaponSlug: " + (WeaponSlug != null ? WeaponSlug : string.Empty) + "\n");
		sb.Append("Dressing: {");
		// Dressing must be non-null here, because foreach over a null table throws.
		foreach (DictionaryEntry entry in Dressing) {
			sb.Append(entry.Key + ":" + entry.Value + ",");
		}
		sb.Append("}\n");
		sb.Append("Name: " + (Name != null ? Name : string.Empty) + "\n");

		return sb.ToString();
	}
}

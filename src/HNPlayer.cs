/*
 * Player model extending TPlayer with derived flags, dressing lookup and partial attribute
 * updates.
 */
using System;
using System.Collections;

[Serializable]
public class HNPlayer : TPlayer
{
	public HNPlayer()
	{
	}

	public HNPlayer(TPlayer player)
	{
		// Fills this instance from the given Thrift player, so an HNPlayer can be built from a
		// received TPlayer.
		ThriftUtils.CopyThriftObjectToObject(player, this);
	}

	public bool IsInAGang
	{
		get
		{
			// Both a missing gang record and a gang id of 0 or less count as not in a gang.
			return Gang_info != null && Gang_info.Id > 0;
		}
	}

	public bool IsRealPlayer
	{
		get
		{
			// Ids of 0 or less, and ids at or above TutorialUtils.MIN_NPC_ID, are not real
			// players.
			return Id > 0 && Id < TutorialUtils.MIN_NPC_ID;
		}
	}

	public Hashtable DressDict
	{
		get
		{
			// Dressing is decoded again on every access, and a null or non-table result becomes an
			// empty Hashtable, so callers never get null.
			Hashtable dict = Dressing == null ? null : MiniJSON.JsonDecodeFromBinary(Dressing) as Hashtable;
			return dict == null ? new Hashtable() : dict;
		}
	}

	public string HoldingWeaponSlug
	{
		get
		{
			// Returns null when there is no "weapon" entry or the value is not a string.
			return DressDict["weapon"] as string;
		}
	}

	public void UpdatePlayerAttributes(TPlayerAttribute attributes)
	{
		if (attributes == null)
		{
			return;
		}
		// Only attributes flagged in __isset are copied, so a partial update leaves all other
		// values unchanged. A null argument changes nothing.
		if (attributes.__isset.max_energy)
		{
			Max_energy = attributes.Max_energy;
		}
		if (attributes.__isset.energy)
		{
			Energy = attributes.Energy;
		}
		if (attributes.__isset.life)
		{
			Life = attributes.Life;
		}
		if (attributes.__isset.dodge_ratio)
		{
			Dodge_ratio = attributes.Dodge_ratio;
		}
	}
}

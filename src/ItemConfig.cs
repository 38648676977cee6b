/*
 * Holds the client's item catalogue as eight slug-keyed dictionaries, one per item category, plus
 * shared settings and a version. The constructor leaves every dictionary empty and the version at
 * -1, so the first data merged in with a version of zero or more counts as newer.
 */
using System.Collections.Generic;

using UnityEngine;

public class ItemConfig
{
	public int version;
	public ItemSettings itemSettings;
	public Dictionary<string, TEnergyRefillItem> energy_refill_items;
	public Dictionary<string, TChangeAttributeItem> change_attribute_items;
	public Dictionary<string, TDressItem> dress_items;
	public Dictionary<string, TSafeItem> safe_items;
	public Dictionary<string, TSecondaryItem> secondary_items;
	public Dictionary<string, TIndianItem> indian_items;
	public Dictionary<string, TWeaponItem> weapon_items;
	public Dictionary<string, TDummyItem> dummy_items;
	
	public ItemConfig()
	{
		HNDebug.Log("[ItemConfigManager] Construct ItemConfig instance.");
		energy_refill_items = new Dictionary<string, TEnergyRefillItem>();
		change_attribute_items = new Dictionary<string, TChangeAttributeItem>();
		dress_items = new Dictionary<string, TDressItem>();
		safe_items = new Dictionary<string, TSafeItem>();
		secondary_items = new Dictionary<string, TSecondaryItem>();
		indian_items = new Dictionary<string, TIndianItem>();
		weapon_items = new Dictionary<string, TWeaponItem>();
		dummy_items = new Dictionary<string, TDummyItem>();
		
		itemSettings = new ItemSettings();
		itemSettings.Wampum_per_mastery_point = 0;
		itemSettings.Money_per_mastery_point = 0;
		// The -1 sentinel is below any real version, so ItemConfigManager.UpdateItemConfig accepts
		// the first snapshot it is given, and RefreshVersion's check against a local version of 0
		// triggers a load from disk.
		version = -1;
	}
}

/*
 * Maps item slugs to prefab names, loads the prefabs from the DuelItem resource folder through a
 * static cache, then instantiates and places them. Create hands loading to WWWResourceManager
 * together with the weapon slug of the owner or of the opponent. CreateItemObject runs the local
 * path: GetPrefabName builds the name, GetPrefab loads or reuses the asset, and PostProcessPrefab
 * instantiates it and attaches it either to the opponent or to a new ItemAttach holder.
 */
using System;
using System.Collections;
using UnityEngine;

public class ItemUtils
{
    /// <summary>
    /// Maps prefab name to loaded asset; being static, it is shared by all callers and kept for the
    /// life of the process.
    /// </summary>
    private static Hashtable itemPrefabDatabase = new Hashtable();

    /// <summary>
    /// create item from description
    /// </summary>
    public static void Create(ItemDescription description, bool owner, DuelItemLoader.OnDuelItemLoaded callback)
    {
        // A null description returns without ever invoking the callback.
        if (description == null)
        {
            return;
        }

        // owner picks the local player's weapon slug, otherwise the opponent's; the matching
        // player data must already be loaded.
        string weaponSlug = owner ? DuelContext.instance.myData.Duel_weapon_item.Slug : DuelContext.instance.opponentData.Duel_weapon_item.Slug;
        WWWResourceManager.Instance().LoadDuelItem(description.Slug, weaponSlug, owner, callback);
    }

    public static string GetPrefabName(string slug, string weaponSlug, bool owner)
    {
        // Branches are tested in order, so a lasso, dynamite, teeth or armor slug never reaches
        // the bullets test.
        string prefabName = slug; // general

        // lasso
        if (slug.StartsWith("lasso"))
        {
            // lasso_1 becomes lasso_1_prefab for the owner and lasso_1_playerPrefab otherwise.
            prefabName += owner ? "_prefab" : "_playerPrefab";
        }
        // dynamite
        else if (slug.StartsWith("dynamite"))
        {
            if (owner)
            {
                prefabName += "_prefab";
            }
            else
            {
                // Non-owners get this single prefab whatever the dynamite slug is.
                prefabName = "dynamite_1_prefab";
            }
        }
        // false teeth, armor
        else if (slug.StartsWith("teeth") || slug.StartsWith("armor"))
        {
            prefabName += owner ? "_prefab" : "_oppPrefab";
        }
        // bullets
        else if (GameUtils.IsBulletsItem(slug))
        {
            // Bullet prefabs depend on the weapon, not on the item slug: the weapon's prefix is
            // put in front of bullets_prefab.
            prefabName = WeaponUtils.BulletsItemPrefix(weaponSlug) + "bullets_prefab";
        }
        // general
        else
        {
            // Any other slug s becomes s_prefab.
            prefabName += "_prefab";
        }

        HNDebug.Log("[ItemUtils GetPrefabName] prefabName=" + prefabName);

        return prefabName;
    }

    private static UnityEngine.Object GetPrefab(string prefabName)
    {
        if (itemPrefabDatabase.ContainsKey(prefabName))
        {
            return itemPrefabDatabase[prefabName] as UnityEngine.Object;
        }
        else
        {
            UnityEngine.Object obj = Resources.Load("DuelItem/" + prefabName);
            // Failed loads are not cached, so a missing prefab is looked up again on every call.
            if (obj != null)
            {
                itemPrefabDatabase.Add(prefabName, obj);

                return obj;
            }
        }

        return null;
    }

    /// <summary>
    /// post process prefab: hide armor holes, attach opponent's false teeth and armor to the opponent, otherwise wrap the item in an "ItemAttach" gameobject
    /// </summary>
    public static GameObject PostProcessPrefab(UnityEngine.Object prefab, string slug, bool owner)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;

        // hide bullet from the false teeth
        if (slug == "armor_2" || slug == "armor_3" || slug == "armor_4")
        {
            // For these armor slugs, each child of sub whose name starts with Hole has its
            // renderer switched off.
            foreach (Transform trans in go.transform.Find("sub"))
            {
                if (trans.name.StartsWith("Hole"))
                {
                    trans.renderer.enabled = false;
                }
            }
        }

        // The opponent's teeth and armor are parented to the opponent, using the fixed local
        // position, rotation and scale of the item class.
        if (slug.StartsWith("teeth") && !owner)
        {
            go.transform.parent = DuelManager.duelScene.opponent.TransformRef;
            go.transform.localPosition = FalseTeethItem.POSITION;
            go.transform.localEulerAngles = FalseTeethItem.EULER_ANGLES;
            go.transform.localScale = FalseTeethItem.SCALE;
        }
        else if (slug.StartsWith("armor") && !owner)
        {
            go.transform.parent = DuelManager.duelScene.opponent.TransformRef;
            go.transform.localPosition = ArmorItem.POSITION;
            go.transform.localEulerAngles = ArmorItem.EULER_ANGLES;
            go.transform.localScale = ArmorItem.SCALE;
        }
        else
        {
            // Everything else, including the owner's teeth and armor, goes under a new holder
            // placed at the instance's world position, so the instance sits at zero local offset
            // inside it.
            GameObject attach = new GameObject("ItemAttach");
            attach.transform.position = go.transform.position;
            go.transform.parent = attach.transform;
        }

        return go;
    }

    /// <summary>
    /// create an item prefab and post process it
    /// </summary>
    public static GameObject CreateItemObject(string slug, string weaponSlug, bool owner)
    {
        HNDebug.Log("CreateItemObject: slug=" + slug + ", weaponSlug=" + weaponSlug + ", owner=" + owner);

        string prefabName = GetPrefabName(slug, weaponSlug, owner);
        UnityEngine.Object prefab = GetPrefab(prefabName);

        if (prefab != null)
        {
            return PostProcessPrefab(prefab, slug, owner);
        }
        else
        {
            // When no prefab is found, the failure is only logged and null is returned.
            HNDebug.Log("Prefab not found according to item prefix: " + prefabName);
        }

        return null;
    }
}

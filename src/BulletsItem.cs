/*
 * Loads a 3D texture for a bullet item that matches both the item and the owner's weapon, then
 * applies it to every renderer beneath the item. The load is asynchronous. BindTexture can first
 * record each renderer's enabled state and hide the item, and On3DBulletTextureLoaded restores
 * those states when the texture arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BulletsItem : BaseDuelItem
{
    /// <summary>
    /// Record the origin visible state if we have set it to invisible.
    /// </summary>
    private Dictionary<int, bool> saveRenderState = null;
    /// <summary>
    /// Set by the latest BindTexture call; tells the load callback whether saved renderer states
    /// must be restored.
    /// </summary>
    private bool needRestoreState;

    public override void Initialize(ItemDescription _desc, bool _owner)
    {
        base.Initialize(_desc, _owner);

        // The weapon comes from the item owner's duel data, so each side's bullets match its own
        // weapon. No hiding is requested here.
        BindTexture(description.Slug, owner ? DuelContext.instance.myData.Duel_weapon_item.Slug : DuelContext.instance.opponentData.Duel_weapon_item.Slug, false);
    }

    public override void ApplyToOpponent()
    {
        // Only offline does applying the item remove it at once.
        if (!Settings.needConnectToServer)
        {
            parent.parent = null;
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    public void On3DBulletTextureLoaded(Texture texture)
    {
        // States are restored even if the load returned no texture, so the item does not stay
        // hidden.
        if (needRestoreState && saveRenderState != null)
        {
            foreach (Renderer renderer in transform.GetComponentsInChildren<Renderer>())
            {
                if (saveRenderState.ContainsKey(renderer.GetInstanceID()))
                {
                    renderer.enabled = saveRenderState[renderer.GetInstanceID()];
                }
            }
        }

        if (texture)
        {
            BindTexture(texture, transform);
        }
    }

    public void BindTexture(string itemSlug, string weaponSlug, bool needRestore = false)
    {
        needRestoreState = needRestore;

        if (needRestoreState)
        {
            // Renderer states are keyed by instance ID, so each renderer's own enabled flag
            // returns, including ones that were already off.
            saveRenderState = new Dictionary<int, bool>();
            foreach (Renderer renderer in transform.GetComponentsInChildren<Renderer>())
            {
                saveRenderState[renderer.GetInstanceID()] = renderer.enabled;
            }

            SetGameObjectVisible(false);
        }

        string bulletName = WeaponUtils.BulletsItemName(itemSlug, weaponSlug);

        // The result arrives through On3DBulletTextureLoaded; until then a hidden item stays
        // hidden.
        WWWResourceManager.Instance().LoadWeaponTexture(bulletName, WWWResourceManager.TextureType.WeaponItem3DTexture, On3DBulletTextureLoaded);
    }

    private void BindTexture(Texture mainTexture, Transform root)
    {
        if (root == null)
        {
            return;
        }

        // Recursion applies the texture to every descendant, but not to root's own renderer.
        // Accessing .material gives each renderer its own material instance.
        foreach (Transform childTransform in root)
        {
            if (childTransform.renderer != null)
            {
                childTransform.renderer.material.mainTexture = mainTexture;
            }

            BindTexture(mainTexture, childTransform);
        }
    }

    private Texture GetTexture(string slug, string weaponSlug)
    {
        return Resources.Load(WeaponUtils.DUEL_WEAPON_TEXTURE_FLODER + WeaponUtils.BulletsItemName(slug, weaponSlug), typeof(Texture)) as Texture;
    }
}

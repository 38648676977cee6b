/*
 * Hideout avatar built from a gang member's brief. CreateCharacter turns the brief's dressing data
 * into avatar components, wraps them in a new GameObject and initialises it; UpdateCharacter later
 * swaps in a fresh brief. The overridden properties read gender, state and scale from the stored
 * brief, with defaults while it is null. Offline members get a shared cubemap on their dressing
 * and weapon, while online members have it cleared.
 */
using UnityEngine;
using System.Collections;

public class HideoutCharacter : PlayerCharacter
{
    private TGangPlayerBrief playerData;

    protected override bool isFemale { get { return playerData != null ? playerData.Is_female : false; } }

    protected override PLAYER_STATE playerState { get { return playerData != null ? playerData.State : 0; } }

    protected override Vector3 avatarLocalScale
    { get { return playerData != null ? CharacterBaseController.CalculateScale(playerData.Is_female) : AVATAR_DEFAULT_SCALE; } }

    protected override bool isScrollingFast
    { get { return HideoutScene.instance != null ? HideoutScene.instance.IsScrollingFast() : false; } }

    public static HideoutCharacter CreateCharacter(TGangPlayerBrief playerInfo, int index,
            CharacterPhysicalCondition physicalCondition)
    {
        string gender;
        string weaponName;
        Hashtable dressing;
        if (!GameUtils.RetrieveAvatarInfo(playerInfo.Dressing, out gender, out weaponName, out dressing))
        {
            // Basically it's because the data is not in HN2 format
            // Currently use default avatar info with random dressing instead
            HNDebug.Log("HideoutCharacter.CreateCharacter >> RetrieveAvatarInfo failed. Basically it's because the data is not in HN2 format. " +
                "Currently use default avatar info with random dressing instead.");
            gender = playerInfo.Is_female ? "female" : "male";
            dressing = GameUtils.GetDefaultDressing(playerInfo.Is_female);
            weaponName = "rusty-revolver";
        }
        // If the parsed gender disagrees with the brief's Is_female, the brief wins: gender is
        // rebuilt from it and a default dressing is used, keeping the parsed weapon in its
        // "weapon" slot.
        if (playerInfo.Is_female && gender == "male" || (!playerInfo.Is_female && gender == "female"))
        {
            gender = playerInfo.Is_female ? "female" : "male";
            dressing = GameUtils.GetDefaultDressing(playerInfo.Is_female);
            dressing["weapon"] = weaponName;
        }

        AvatarComponents avatarComps = AvatarAssetManager.Instance.CreateAvatar(
            playerInfo.Id, gender, weaponName, dressing,
            GameUtils.SALOON_AVATAR_SHADOW_PARAMS, Color.gray, new string[] { "Shared", "Saloon" });

        // The local player's object is named "Me"; every other member's object is named
        // "Opponent_" plus their id.
        string stateObjName = (playerInfo.Id == UserContext.instance.me.Id) ? "Me" : "Opponent_" + playerInfo.Id;
        GameObject characterObject = new GameObject(stateObjName);
        HideoutCharacter stateBoard = characterObject.AddComponent<HideoutCharacter>();
        // Init runs first with the avatar components. playerData is then assigned, so isFemale,
        // playerState and avatarLocalScale return brief values rather than defaults for any read
        // after this point.
        stateBoard.Init(playerInfo.Id, avatarComps);
        stateBoard.playerData = playerInfo;
        stateBoard.UpdateOnlineOfflineStatus(playerInfo.State == PLAYER_STATE.OFFLINE);
        stateBoard.physicalCondition = physicalCondition;
        stateBoard.DecideAnimations();
        stateBoard.AddBricks(playerInfo.Badge_info, playerInfo.Is_female);
        return stateBoard;
    }

    private static Cubemap sharedCubemap = null;
    private Cubemap offlineCubeMap
    {
        get
        {
            // Loaded from Resources on first use, then shared by every HideoutCharacter through
            // the static field.
            if (sharedCubemap == null)
            {
                sharedCubemap =
                        Resources.Load(WildcatCharacter.WILDCAT_CUBMAP_PATH, typeof(Cubemap)) as Cubemap;
            }
            return sharedCubemap;
        }
    }

    private void UpdateOnlineOfflineStatus(bool isOffline)
    {
        if (isOffline)
        {
            avatarDressing.Reset(null, Color.gray /* GRAY */, offlineCubeMap);
            // offlineCubeMap was read on the line above, so sharedCubemap is already loaded here.
            avatarMisc.ModifyWeaponToonMap(sharedCubemap);
        }
        else
        {
            avatarDressing.Reset(null, Color.gray /* GRAY */, null);
            avatarMisc.ModifyWeaponToonMap(null);
        }
    }

    public void UpdateCharacter(TGangPlayerBrief playerData)
    {
        this.playerData = playerData;
        UpdateOnlineOfflineStatus(playerData.State == PLAYER_STATE.OFFLINE);
    }

    protected override bool IsCharacterVisible()
    {
        // A character with no parent, or one shown in the detail scene, counts as visible without
        // the base check.
        if (transform.parent == null)
        {
            return true;
        }
        if (isInDetailScene)
        {
            return true;
        }
        return base.IsCharacterVisible();
    }
}

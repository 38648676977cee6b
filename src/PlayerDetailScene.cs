/*
 * Shows a player's 3D avatar through a dedicated avatar camera alongside the detail UI, and
 * manages that avatar through the scene lifecycle. Start finds or creates the camera and builds a
 * character if none was assigned. Update waits until the character reports INITIALIZED, then marks
 * the scene ready and moves the avatar to the OppDetail layer. Unless the page was opened from the
 * saloon or hideout, Update also plays the open animation. fromSaloonOrHideout decides whether the
 * avatar is handed back to rootTransform and the default layer on close or destroyed.
 * PlayerAttributesData is also derived from playerInfo for subclasses.
 */
#region
using System;
using UnityEngine;
#endregion

/// <summary>
/// For opponent detail scene or character detail scene
/// </summary>
public class PlayerDetailScene : HNNGUIScene
{    
    public PlayerCharacter character;

    /// <summary>
    /// The parent the avatar is moved back to when a saloon or hideout detail view is left. It may
    /// be unset, in which case the parent is not changed.
    /// </summary>
    [HideInInspector]
    public Transform rootTransform;

    public HNPlayer playerInfo;    
    /// <summary>
    /// Set by SceneWillClose so that SceneWillDisappear keeps the avatar and camera active while a
    /// saloon or hideout detail view is closing.
    /// </summary>
    public bool willClose;
    /// <summary>
    /// Ensures OnOpenDetail runs only once.
    /// </summary>
    private bool characterAnimStarted;    

    public SafeBoxController safeBoxController;

    /// <summary>
    /// False until the first SceneDidAppear. Each later appearance plays OnBackDetail.
    /// </summary>
    protected bool sceneDidAppearEverInvoked = false;

    /// <summary>
    /// Cached by GetAvatarCamera. Assigning it beforehand skips the lookup.
    /// </summary>
    public Camera avatarCamera;

    public bool fromSaloonOrHideout
    {
        get;
        set;
    }

    protected virtual void Start()
    {
        UpdatePlayerInfo();
        Camera avatarCamera = GetAvatarCamera();
        // The camera starts enabled only for saloon and hideout entries, and SceneDidAppear later
        // enables it in every case.
        avatarCamera.enabled = fromSaloonOrHideout;        
        
        CreateCharacter();
        if (character != null) {
            character.OnShowDetail(true);
        }

        if (fromSaloonOrHideout)
        {
            StateBoardManager.Instance.ActiveCamera();
        }
    }

    protected virtual void UpdatePlayerInfo() 
    {
        safeBoxController.playerInfo = playerInfo;
    }

    private void CreateCharacter()
    {
        // A character assigned beforehand is reused as is.
        if(character)
        {
            return;
        }

        character = SaloonCharacter.CreateCharacter(playerInfo, 0, -1, CharacterPhysicalCondition.NORMAL);

        // The avatar is parented to the avatar camera, so this needs the camera lookup to succeed.
        character.transform.parent = GetAvatarCamera().transform;
        // The position relative to the camera depends on the player's female flag.
        character.transform.localPosition = GameUtils.GetAvatarLocalPositionToAvatarCamera(playerInfo.Is_female);
        character.transform.rotation = Quaternion.identity;
    }

    public override void Update()
    {
        // Until a character exists, base.Update is not called either.
        if (character == null)
            return;

        InitCharacter();
        StartCharacterAnim();

        base.Update();
    }

    private void InitCharacter()
    {
        // This runs every frame once the character is initialized, and the layer check below stops
        // the layer change from repeating.
        if (character.status != CharacterBaseController.Status.INITIALIZED)
            return;

        this.isReadyToShow = true;

        // Set avatar's avatar to OppDetail layer to make it specilly rendered.
        int detailLayer = LayerMask.NameToLayer("OppDetail");
        if (character.gameObject.layer == detailLayer)
            return;

        character.SetAvatarLayer(detailLayer);
        // State board updates stay off while the avatar sits on the detail layer, and
        // SceneDidAppear turns them back on.
        character.shouldUpdateStateBoard = false;
    }

    private void StartCharacterAnim()
    {
        // Saloon and hideout avatars skip the open animation.
        if (fromSaloonOrHideout || characterAnimStarted)
            return;
        
        if (character.status != CharacterBaseController.Status.INITIALIZED)
            return;

        character.OnOpenDetail();
        characterAnimStarted = true;
    }

    public void OnBack(GameObject go)
    {
        Enable = false;
        HNSceneManager.instance.PopScene(this);

        // For a saloon or hideout avatar, the avatar is reparented to rootTransform if it is set,
        // and then plays its close animation.
        if (fromSaloonOrHideout)
        {
            if (rootTransform)
            {
                character.transform.parent = rootTransform;
            }
            character.OnCloseDetail(true);            
        }
    }    

    /// <summary>
    /// Lookup order: the cached field comes first. Otherwise the camera transform of the current
    /// level (saloon controller or hideout) becomes the root. With no root, the object tagged
    /// CustomAvatarCamera is reused, or a new one is built around a fresh AvatarCamera prefab. With
    /// a root, the tagged AvatarCamera objects are used: one is created under the root if none
    /// exist, and if several exist the one under the root is kept and the rest are destroyed.
    /// </summary>
    Camera GetAvatarCamera()
    {
        if (avatarCamera != null)
        {
            return avatarCamera;
        }

        Transform rootCamera = null;

        if (AppController.instance.currentLevel == Scenes.SaloonScene.ToString())
        {
            SaloonScene controller = SaloonSceneManager.GetSaloonSceneController();
            if (controller != null)
                rootCamera = controller.cameraTransform;
            else
                rootCamera = null;
        }
        else if (AppController.instance.currentLevel == Scenes.HideoutScene.ToString())
        {
            rootCamera = HideoutScene.instance.cameraTransform;
        }

        GameObject cameraGo = null;

        if (rootCamera == null)
        {
            GameObject customCamera = GameObject.FindWithTag("CustomAvatarCamera");
            if (customCamera != null)
            {
                avatarCamera = customCamera.GetComponentInChildren<Camera>();
                return avatarCamera;
            }

            customCamera = new GameObject();
            customCamera.tag = "CustomAvatarCamera";
            customCamera.transform.rotation = Quaternion.Euler(7.944107f, 180, 00);
            customCamera.transform.position = Vector3.zero;

            cameraGo = Instantiate(Resources.Load("Camera/AvatarCamera")) as GameObject;
            cameraGo.transform.parent = customCamera.transform;
            cameraGo.transform.localPosition = Vector3.zero;
            cameraGo.transform.localRotation = Quaternion.identity;

            Misc.StandarizeCameraWithConstantHorFOV(cameraGo.camera);

            avatarCamera = cameraGo.camera;
            return avatarCamera;
        }

        GameObject[] cameras = GameObject.FindGameObjectsWithTag("AvatarCamera");
        if (cameras.Length == 0)
        {
            cameraGo = Instantiate(Resources.Load("Camera/AvatarCamera")) as GameObject;
            cameraGo.transform.parent = rootCamera;
            cameraGo.transform.localPosition = Vector3.zero;
            cameraGo.transform.localRotation = Quaternion.identity;
            Misc.StandarizeCameraWithConstantHorFOV(cameraGo.camera);
        }
        else if (cameras.Length > 1)
        {
            // 开场时 HNScene::SceneDidAppear 会在 PlayerDetailScene::GetAvatarCamera 之前调用
            // 此时多个 AvatarCamera 尚未销毁，先挑选其中一个使用，剩下的自行销毁
            foreach(var camera in cameras)
            {
                if(camera.transform.parent == rootCamera)
                    cameraGo = camera;
                else
                    Destroy(camera);
            }
        }
        else
        {
            cameraGo = cameras[0];
        }
        avatarCamera = cameraGo.camera;
        return avatarCamera;
    }

    public override void SceneDidAppear()
    {
        base.SceneDidAppear();

        // Re-activates the avatar that SceneWillDisappear hid.
        if (!character.gameObject.activeSelf)
        {
            character.gameObject.SetActive(true);
        }

        GetAvatarCamera().enabled = true;
        character.shouldUpdateStateBoard = true;

        // The first appearance is only recorded. Any later appearance means the scene is showing
        // again, so the avatar plays OnBackDetail.
        if (!sceneDidAppearEverInvoked)
        {
            sceneDidAppearEverInvoked = true;
        }
        else
        {
            character.OnBackDetail();
        }        

        StateBoardManager.Instance.ActiveCamera();
    }

    public override void SceneWillDisappear()
    {
        base.SceneWillDisappear();

        // The avatar and camera are hidden unless this is a saloon or hideout detail view that is
        // closing. In that case they stay for SceneDidClose to hand back, which needs
        // SceneWillClose to have set willClose first.
        if (!fromSaloonOrHideout || !willClose)
        {
            if (character.gameObject.activeSelf)
            {
                character.gameObject.SetActive(false);
            }

            GetAvatarCamera().enabled = false;
        }
    }

    public override void SceneWillClose()
    {
        this.willClose = true;
    }

    public override void SceneDidDisappear()
    {
        StateBoardManager.Instance.DisableCamera();

        base.SceneDidDisappear();
    }

    public override void SceneDidClose()
    {
        // An avatar built for this scene is destroyed. A saloon or hideout avatar goes back to
        // layer 0, leaves detail mode, has its shadow reset and is reparented, and then the avatar
        // camera is switched off.
        if (!fromSaloonOrHideout)
        {
            character.DestroyCharacter();        
        }
        else
        {
            character.SetAvatarLayer(0);
            character.isInDetailScene = false;
            character.ManuallyResetAvatarShadowPosition();
            if (rootTransform)
            {
                character.transform.parent = rootTransform;
            }            
            GetAvatarCamera().enabled = false;
        }
        base.SceneDidClose();
    }

    protected virtual void OnDestroy()
    {
        this.character.isInDetailScene = false;
    }

    protected PlayerAttributesData GetPlayerAttributesData()
    {
        PlayerAttributesData attr = new PlayerAttributesData();
        // With no player, the error is logged and a default data object is returned.
        if (playerInfo == null)
        {
            HNDebug.LogError(GetType() + " No Player Info found!");
            return attr;
        }

        attr.life = playerInfo.Life;
        attr.speed = (float)playerInfo.Dodge_ratio;
        attr.winCount = playerInfo.Win_count;
        int total = playerInfo.Win_count + playerInfo.Lose_count;
        // For example, 3 wins and 1 loss give 0.75. With no games played the rate is 0 rather than
        // a division by zero.
        attr.winRate = total > 0 ? (float)playerInfo.Win_count / total : 0;

        TPlayerItem playerWeapon = playerInfo.Current_weapon;
        if (playerWeapon != null)
        {
            // Without store info, the weapon name is empty.
            if (UserContext.storeInfo != null)
            {
                attr.weaponName = UserContext.storeInfo.GetItemTitleBySlug(playerWeapon.Slug);
            }
            else
            {
                attr.weaponName = string.Empty;
            }

            var wpnLevelInfo = ItemConfigManager.GetWeaponLevelConfig(playerWeapon.Slug, playerWeapon.Level);
            if (wpnLevelInfo != null)
            {
                attr.weaponGrade = wpnLevelInfo.Grade;
            }
            else
            {
                // The grade falls back to 1 when no level config exists for the weapon.
                attr.weaponGrade = 1;
            }            
        }
        else
        {
            if (UserContext.storeInfo != null)
            {
                // A player with no current weapon is described as the rusty-revolver item at grade
                // 1.
                attr.weaponName = UserContext.storeInfo.GetItemTitleBySlug("rusty-revolver");
            }
            else
            {
                attr.weaponName = String.Empty;
            }
            attr.weaponGrade = 1;
        }
        return attr;
    }
}

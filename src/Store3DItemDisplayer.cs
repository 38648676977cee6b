/*
 * Shows a spinning 3D preview of one store item through its own camera, which stays off until
 * there is something to show. The object comes from a prefab loaded by slug when no storeCharacter
 * is set, from the avatar (a copy of the renderer for the dressing category, or a hair stand when
 * the slug holds the no-mesh keyword), or from a weapon sent with TOGGLE_WEAPON_COMPLETE_EVENT.
 * One bit-flag int tracks popup completion, transform setup and added asset references.
 * ConfigTransform does nothing until OnPopupShowComplete sets its flag, and Update spins the
 * object only after ConfigTransform has found a rotation center.
 */
using UnityEngine;
using System.Collections;
using P31RestKit;

public partial class Store3DItemDisplayer : MonoBehaviour 
{
	private const float ANGULAR_SPEED = 60.0f;
	private const string DOUBLE_SIDED_SHADER_NAME = "Toon/Double Sided";
	private const string PREFAB_PATH = "Store/WeaponsAndGeneralItems/";
	private const string PREFAB_NAME_PREFIX = "store_";
	
	/// <summary>
	/// Flags are the distinct bits 1, 2 and 4, so they combine in one int with |=, and START (0)
	/// means no flag is set.
	/// </summary>
	private static int START = 0;
	private static int GAMEOBJECT_COPIED = 1;
	private static int POPUP_SHOW_COMPLETE = 2;
	private static int TRANSFORM_CONFIGURED = 4;
	/// <summary>
	/// Each helper tests one bit; for example, status 6 (2|4) makes PopupShowComplete and
	/// TransformConfigured true but GameObjectCopied false.
	/// </summary>
	public static bool GameObjectCopied(int status)
	{
		return (status & GAMEOBJECT_COPIED) > 0;
	}
	public static bool PopupShowComplete(int status)
	{
		return (status & POPUP_SHOW_COMPLETE) > 0;
	}
	public static bool TransformConfigured(int status)
	{
		return (status & TRANSFORM_CONFIGURED) > 0;
	}
	/// <summary>
	/// Bits are only ever set with |= and never cleared.
	/// </summary>
	private int status = START;
	
	public Transform pivot;
	public StoreCharacter storeCharacter;
	public string slug;
	public string dressingCategory;
	public float modelScaleFactor;
	public bool needHairStand;
	public bool isFemale;
	public bool needDoubleSidedShader;
	public Camera cameraRef;
	[HideInInspector]
	public StorePopupController popupController;
	
	/// <summary>
	/// The one instance being shown; DisplayWeapon replaces it with a new copy on each event.
	/// </summary>
	private GameObject gameObjectToShow;
	private bool hidden;
	/// <summary>
	/// Stays null until ConfigTransform computes it, so Update cannot rotate before the transform
	/// is set up.
	/// </summary>
	private Vector3? rotateCenter = null;
	
	public void OnEnable()
	{
		Messenger.MarkAsPermanent(MessengerEventType.TOGGLE_WEAPON_COMPLETE_EVENT);
		// The listener is added on enable and removed on disable, so a disabled displayer gets no
		// weapon events.
		Messenger.AddListener<GameObject>(MessengerEventType.TOGGLE_WEAPON_COMPLETE_EVENT, DisplayWeapon);
	}
	public void OnDisable()
	{
		Messenger.RemoveListener<GameObject>(MessengerEventType.TOGGLE_WEAPON_COMPLETE_EVENT, DisplayWeapon);
	}
	public void Start()
	{
		// Update turns the camera on later, once an object exists and the popup-complete bit is
		// set.
		cameraRef.enabled = false;
		if(storeCharacter == null) 
		{
			// Use prefab
			InitGameObjectToDisplayFromPrefab();
		} 
		else 
		{
			// Use avatar component
			InitGameObjectToDisplayFromAvatar();
		}
	}
	
	private void InitGameObjectToDisplayFromPrefab()
	{
		// A slug containing any default weapon slug loads nothing here; gameObjectToShow stays
		// null until a weapon event supplies one.
		foreach( string str in GameUtils.DEFAULT_WEAPON_SLUGS)
		{
			if(slug.Contains(str))
			{
				return;
			}
		}
		// The loaded prefab comes back through OnDuelItemInStoreLoaded; for slug "axe_01" the name
		// asked for is "store_axe_01".
		WWWResourceManager.Instance().LoadDuelItemInStoreView(PREFAB_NAME_PREFIX+slug,OnDuelItemInStoreLoaded);
	}

	public void OnDuelItemInStoreLoaded(GameObject prefab)
	{
		if(!prefab){
			HNDebug.LogError("[Store3DItemDisplayer InitGameObjectToDisplayFromPrefab] Nothing to instantiate. slug = " + slug);
			return;
		}
		
		gameObjectToShow = Instantiate(prefab) as GameObject;
		// If the popup has not finished showing, this call returns at once and OnPopupShowComplete
		// configures the object later.
		ConfigTransform(gameObjectToShow.transform);
	}
	
	private void DisplayWeapon(GameObject weapon)
	{
		// Each weapon event instantiates a new copy; the previous gameObjectToShow is
		// destroyed here.
		if(gameObjectToShow)
		{
			Destroy(gameObjectToShow);
		}
		gameObjectToShow = Instantiate(weapon) as GameObject;
		
		// Moves the unparented copy to 1000 on each axis; ConfigTransform reparents and recenters
		// it only once the popup has completed.
		gameObjectToShow.transform.localPosition = new Vector3(1000f,1000f,1000f);
		
		ConfigTransform(gameObjectToShow.transform);
		UpdateWeaponEffectStatus();		
	}
	public void UpdateWeaponEffectStatus()
	{
		// The effect is chosen from this displayer's own slug, not from the weapon object passed
		// in; an unowned slug turns the effect off.
		if(UserContext.myWeapons.ContainsKey(slug))
		{
			var showWeaponEffect = ItemConfigManager.ShowWeaponEffect(UserContext.myWeapons[slug]);
			SetWeaponEffectStatus(showWeaponEffect, gameObjectToShow);
		}
		else
		{
			SetWeaponEffectStatus(null, gameObjectToShow);
		}
	}
	/// <summary>
	/// Only direct children named "EffectLightning" are switched, and any non-null hashtable turns
	/// them on whatever it holds.
	/// </summary>
	private void SetWeaponEffectStatus(Hashtable showWeaponEffect, GameObject go)
	{
		if(showWeaponEffect!=null)
		{
			foreach(Transform trans in go.transform)
			{
				if(trans.gameObject.name == "EffectLightning")
				{
					trans.gameObject.SetActive(true);
				}
			}
		}
		else
		{
			foreach(Transform trans in go.transform)
			{
				if(trans.gameObject.name == "EffectLightning")
				{
					trans.gameObject.SetActive(false);
				}
			}
		}
	}
	/// <summary>
	/// Picks one of three cases. With no renderer for the category and a no-mesh slug, it shows a
	/// hair stand. If the renderer's main texture is named after the slug, the item is already worn
	/// and is copied now. Otherwise it waits for onCategoryGenerated to copy the item once
	/// generated.
	/// </summary>
	private void InitGameObjectToDisplayFromAvatar()
	{
		Transform t = null;
		if(storeCharacter.avatarDressing.categoryRenderers.ContainsKey(dressingCategory))
		{
			t = storeCharacter.avatarDressing.categoryRenderers[dressingCategory].transform;
		}
		if(!t && slug.Contains(UserContext.instance.KEY_WORD_NO_MESH))
		{
			NoCopyGameObject();
		}
		else if(t && t.renderer.material.mainTexture.name == slug)
		{
			CopyGameObject(t);
		}
		else if(storeCharacter.avatarDressing)
		{
			storeCharacter.avatarDressing.onCategoryGenerated += OnCategoryGenerated;
		}
	}
	
	public void OnDestroy()
	{
		pivot = null;
		storeCharacter = null;
		gameObjectToShow = null;
		
		// Releases the two references CopyGameObject added, and only when it set the copied bit.
		// The mesh key is the slug up to its last underscore, so "hair_long_03" gives "hair_long".
		// The slug needs an underscore, since LastIndexOf returns -1 without one and Substring
		// then throws.
		if(GameObjectCopied(status))
		{
			AvatarAssetManager.Instance.ReduceAssetReference(BaseAsset.Type.mesh, slug.Substring(0, slug.LastIndexOf('_')));
			AvatarAssetManager.Instance.ReduceAssetReference(BaseAsset.Type.texture, slug);
		}
	}
	
	public void Update()
	{
		if(gameObjectToShow && PopupShowComplete(status))
		{
			// The hidden flag stops Update from turning the camera back on and stops rotation.
			// Show clears it.
			if(!cameraRef.enabled && !hidden)
			{
				cameraRef.enabled = true;
			}
			if(rotateCenter!=null && !hidden)
			{
				// Turns 60 degrees per second about world up through rotateCenter; at 30 fps that
				// is 2 degrees a frame.
				gameObjectToShow.transform.RotateAround(rotateCenter.Value, Vector3.up, ANGULAR_SPEED*Time.deltaTime);
			}
		}
	}
	
	public void Hide()
	{
		hidden = true;
		cameraRef.enabled = false;
	}
	public void Show()
	{
		hidden = false;
		cameraRef.enabled = true;
	}
	
	private void NoCopyGameObject()
	{
		gameObjectToShow = CreateHairStand();
		ConfigTransform(gameObjectToShow.transform);
		
		// The hair stand path adds no asset references, so it leaves the copied flag unset and
		// OnDestroy reduces nothing for it.
	}
	
	private void CopyGameObject(Transform t)
	{
		gameObjectToShow = InstantiateCopiedGameObject(t.gameObject);
		// An early return here adds no asset references and leaves the copied bit clear, so
		// OnDestroy releases nothing.
		if(gameObjectToShow == null || cameraRef == null)
		{
			return;
		}
		// Starts the copy at the camera's position; ConfigTransform later parents it to pivot and
		// recenters it.
		gameObjectToShow.transform.position=cameraRef.transform.position;
		ConfigRendererAndMaterial(gameObjectToShow);
		ConfigHairStand(gameObjectToShow);
		
		ConfigTransform(gameObjectToShow.transform);
		if(slug == null)
		{
			return;
		}
		AvatarAssetManager.Instance.AddAssetReference(BaseAsset.Type.mesh, slug.Substring(0, slug.LastIndexOf('_')));
		AvatarAssetManager.Instance.AddAssetReference(BaseAsset.Type.texture, slug);
		// The bit is set only after both references are added, which pairs it with the two
		// reductions in OnDestroy.
		status |= GAMEOBJECT_COPIED;
	}
	
	private GameObject InstantiateCopiedGameObject(GameObject go)
	{
		GameObject copied = Instantiate(go) as GameObject;
		// Keeps the source name without Unity's "(Clone)" suffix, because GetDressingCategory
		// reads the name on the next line.
		copied.name = go.name;
		if(GameUtils.GetDressingCategory(go.name) == "hair")
		{
			// For hair that uses a cut mesh, this returns the object of the renderer that
			// SwitchRealMesh gives back and destroys the plain copy.
			if(AvatarDressingController.HairIsUsingCutMesh(copied.renderer))
			{
				GameObject gameObjectUsingCutMesh = copied.renderer.gameObject;
				GameObject gameObjectUsingRealMesh = storeCharacter.avatarDressing.SwitchRealMesh(copied.renderer, false).gameObject;
				Destroy(gameObjectUsingCutMesh);
				return gameObjectUsingRealMesh;
			}
		}
		return copied;
	}
	
	private void ConfigRendererAndMaterial(GameObject gameObjectToShow)
	{
		// A skinned renderer is replaced by a MeshFilter and MeshRenderer that show the same
		// shared mesh with a cloned material.
		if(gameObjectToShow.renderer is SkinnedMeshRenderer)
		{
			SkinnedMeshRenderer smr = gameObjectToShow.renderer as SkinnedMeshRenderer;

            Mesh curMesh = smr.sharedMesh; 
            Material cloneMaterial =Instantiate( smr.material ) as Material; 
            if(needDoubleSidedShader)
            cloneMaterial.shader = Shader.Find(DOUBLE_SIDED_SHADER_NAME);
            
            MeshFilter mf = gameObjectToShow.AddComponent<MeshFilter>(); 
            mf.mesh = curMesh; 
            gameObjectToShow.AddComponent<MeshRenderer>().material =cloneMaterial;
            Destroy(smr);
			
            
		}
		else
		{	
			// Reading .material gives this renderer its own material instance, so the shader
			// change does not touch the shared asset.
			Material material = gameObjectToShow.renderer.material;
            if(needDoubleSidedShader)
			material.shader = Shader.Find(DOUBLE_SIDED_SHADER_NAME);
		}
	}
	
	private void ConfigTransform(Transform gameObjectToShow)
	{
		// The parameter shadows the field name. Nothing happens until the popup has completed,
		// because the camera rect is only set at that point.
		if(!PopupShowComplete(status))
		{
			return;
		}
		gameObjectToShow.parent = pivot;
		gameObjectToShow.localEulerAngles = new Vector3(0, 0, 0);

        Vector3 posMin, posMax;
        if(!GetMeshPos(gameObjectToShow, out posMin, out posMax)) return;
        Vector3 min = cameraRef.WorldToScreenPoint(posMin);
        Vector3 max = cameraRef.WorldToScreenPoint(posMax);

        float width = max.x - min.x;
        float height = max.y - min.y;
        // The scale makes the projected extent fill 65% of the camera's pixel height or width,
        // using the smaller factor. For a 400x300 px camera and an extent 100 wide and 200 tall:
        // scale1 = 300*0.65/200 = 0.975 and scale2 = 400*0.65/100 = 2.6, so height limits the
        // scale to 0.975.
        float scale1 = cameraRef.pixelHeight * 0.65f / height;
        float scale2 = cameraRef.pixelWidth * 0.65f / width;
        float scale = scale2 < scale1 ? scale2 : scale1;
		
        gameObjectToShow.localScale *= scale;

		min = cameraRef.WorldToScreenPoint(posMin);
		max = cameraRef.WorldToScreenPoint(posMax);
        
		width = max.x - min.x;
		height = max.y - min.y;
		
		Rect camRect = cameraRef.rect;
		
		// This is the screen point at the middle of the camera's viewport rect, at a depth halfway
		// between the near and far planes. For rect x 0.5–1 and y 0–1 on an 800x600 screen, the
		// point is (600, 300, (near+far)/2).
		Vector3 camRectVec3 = new Vector3((camRect.xMin+camRect.xMax)/2*Screen.width, (camRect.yMin+camRect.yMax)/2*Screen.height, (cameraRef.nearClipPlane+cameraRef.farClipPlane)/2);
		
		rotateCenter = cameraRef.ScreenToWorldPoint(camRectVec3);

        Vector3 p;
        if(!GetMeshCenter(gameObjectToShow, out p)) return;
        // Translates by the difference between rotateCenter and the mesh center p that
        // GetMeshCenter reports.
        gameObjectToShow.transform.Translate(new Vector3(rotateCenter.Value.x-p.x, rotateCenter.Value.y-p.y, rotateCenter.Value.z-p.z));
		
		// The bit is reached only when no early return fired, so a later OnPopupShowComplete call
		// can try again.
		status |= TRANSFORM_CONFIGURED;
	}
	
	private GameObject CreateHairStand()
	{
		// The prefab path comes from gender; for example, isFemale true loads
		// "Store/HairStand/female_hairstand_prefab".
		GameObject gameObject = Instantiate(Resources.Load("Store/HairStand/"+(isFemale ? "female" : "male")+"_hairstand_prefab")) as GameObject;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localRotation = Quaternion.identity;
		return gameObject;
	}
	
	private void ConfigHairStand(GameObject gameObjectToShow)
	{
		if(needHairStand)
		{
			GameObject gameObject = CreateHairStand();
			// The stand becomes a child at zero local offset, so later scaling and rotation of the
			// copy carry it along.
			gameObject.transform.parent = gameObjectToShow.transform;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localRotation = Quaternion.identity;
		}
	}
	
	private void OnCategoryGenerated(string categoryName, string elementName, GameObject generatedGo)
	{
		if(generatedGo && generatedGo.transform)
		{
			// Events for other elements leave the subscription in place; after the first match it
			// is removed, so only one copy is made.
			if(elementName == slug)
			{
				HNDebug.Log("[Store3DItemDisplayer OnCategoryGenerated] The game object has been generated");
				CopyGameObject(generatedGo.transform);
				if(storeCharacter && storeCharacter.avatarDressing)
				{
					storeCharacter.avatarDressing.onCategoryGenerated -= OnCategoryGenerated;
				}
			}
		}
	}
	
	public void OnPopupShowComplete(Rect cameraRect)
	{
		status |= POPUP_SHOW_COMPLETE;
		// The rect is applied before ConfigTransform, which reads cameraRef's rect and pixel size.
		// If the object arrives later, its own path calls ConfigTransform instead.
		cameraRef.rect = cameraRect;
		if(!TransformConfigured(status) && gameObjectToShow)
		{
			ConfigTransform(gameObjectToShow.transform);
		}
	}
}

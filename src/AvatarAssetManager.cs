using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the avatar assets: the base (the toon cube maps and the male and female bodies), one
/// AvatarMesh per dressing mesh and one AvatarElement per dressing element, and makes avatars
/// from them. Avatars count the meshes and elements they wear; an asset a content update
/// replaced is dropped once no avatar wears it, so its new file is used from then on. The art
/// is blank here, so a registered mesh or element is ready at once unless its download failed.
/// </summary>
public class AvatarAssetManager : MonoBehaviour
{
	private const string DEFAULT_CUBEMAP_PATH = "Toon Shading/Sources/Textures/toony_lighting_skin";
	private const string SKIN_CUBEMAP_PATH = "Toon Shading/Sources/Textures/ToonmapWhite";
	private const string AVATAR_FOLDER = "Avatar/";
	private const string MESH_FOLDER = "Avatar/Meshes/";
	private const string ELEMENT_SHADER = "Toon/Basic";
	private const int MESH_POOL_CAPACITY = 64;
	private const int REDUCED_UPDATE_INTERVAL = 30;

	private static AvatarAssetManager instance;
	private static bool paused;

	public bool reduceUpdateFrequcy;

	private readonly Dictionary<string, AvatarMesh> meshes = new Dictionary<string, AvatarMesh>();
	private readonly Dictionary<string, AvatarElement> elements = new Dictionary<string, AvatarElement>();
	private readonly Dictionary<string, int> references = new Dictionary<string, int>();
	private readonly List<KeyValuePair<BaseAsset.Type, string>> unreferenced = new List<KeyValuePair<BaseAsset.Type, string>>();

	public static AvatarAssetManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("AvatarAssetManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<AvatarAssetManager>();
			}
			return instance;
		}
	}

	public bool basePrepared { get; private set; }
	public Cubemap defaultCubeMap { get; private set; }
	public Cubemap skinCubeMap { get; private set; }

	public static void Pause()
	{
		paused = true;
	}

	public static void Resume()
	{
		paused = false;
	}

	/// <summary>
	/// Loads the base assets; basePrepared tells when they are there.
	/// </summary>
	public void Begin()
	{
		if (basePrepared)
		{
			return;
		}
		defaultCubeMap = LoadCubemap(DEFAULT_CUBEMAP_PATH);
		skinCubeMap = LoadCubemap(SKIN_CUBEMAP_PATH);
		Resources.Load(AVATAR_FOLDER + "male", typeof(GameObject));
		Resources.Load(AVATAR_FOLDER + "female", typeof(GameObject));
		basePrepared = true;
	}

	private static Cubemap LoadCubemap(string path)
	{
		Cubemap cubemap = Resources.Load(path, typeof(Cubemap)) as Cubemap;
		if (cubemap == null)
		{
			cubemap = new Cubemap();
			cubemap.name = System.IO.Path.GetFileName(path);
		}
		return cubemap;
	}

	void Update()
	{
		if (paused || unreferenced.Count == 0)
		{
			return;
		}
		if (reduceUpdateFrequcy && Time.frameCount % REDUCED_UPDATE_INTERVAL != 0)
		{
			return;
		}
		foreach (KeyValuePair<BaseAsset.Type, string> asset in unreferenced.ToArray())
		{
			unreferenced.Remove(asset);
			if (RefCount(asset.Key, asset.Value) == 0 && BaseAsset.TakeReleaseFlag(asset.Value))
			{
				Release(asset.Key, asset.Value);
			}
		}
	}

	#region Avatars
	public AvatarComponents CreateAvatar(long id, string avatarType, string weaponSlug, Hashtable dressing, Vector3 shadowParams, Color mainColor, string[] animClipPkgNames)
	{
		AvatarComponents avatar = NewAvatar(avatarType);
		avatar.misc.Reset(weaponSlug, shadowParams);
		avatar.anim.Reset(weaponSlug, animClipPkgNames);
		avatar.dressing.Reset(dressing, mainColor);
		return avatar;
	}

	public AvatarComponents CreateAvatar(string avatarType, string weaponSlug, Hashtable dressing, Vector3 shadowParams, Color mainColor, string[] animClipPkgNames)
	{
		return CreateAvatar(-1L, avatarType, weaponSlug, dressing, shadowParams, mainColor, animClipPkgNames);
	}

	/// <summary>
	/// An avatar with clothes only: no weapon, shadow or clips.
	/// </summary>
	public AvatarComponents CreateAvatar(string avatarType, Hashtable dressing, Color mainColor)
	{
		AvatarComponents avatar = NewAvatar(avatarType);
		avatar.dressing.Reset(dressing, mainColor);
		return avatar;
	}

	private static readonly Dictionary<string, Vector3> BLANK_SKELETON = new Dictionary<string, Vector3>
	{
		{ "g_Root_M", new Vector3(0f, 0.95f, 0f) }, { "g_Waist", new Vector3(0f, 1.0f, 0f) },
		{ "g_Scapula_L", new Vector3(0.2f, 1.45f, 0f) }, { "g_Ankle_R", new Vector3(-0.15f, 0.1f, 0f) },
		{ "g_Head_collider", new Vector3(0f, 1.65f, 0f) }, { "g_Chest_collider", new Vector3(0f, 1.35f, 0f) },
		{ "g_Waist_collider", new Vector3(0f, 1.05f, 0f) }, { "g_Knee_L_collider", new Vector3(0.15f, 0.5f, 0f) },
		{ "g_Knee_R_collider", new Vector3(-0.15f, 0.5f, 0f) }, { "g_Ankle_L_collider", new Vector3(0.15f, 0.15f, 0f) },
		{ "g_Ankle_R_collider", new Vector3(-0.15f, 0.15f, 0f) },
	};

	/// <summary>
	/// A copy of the body, named after its type ("male" or "female") as the controllers expect.
	/// </summary>
	private AvatarComponents NewAvatar(string avatarType)
	{
		GameObject body = Resources.Load(AVATAR_FOLDER + avatarType, typeof(GameObject)) as GameObject;
		GameObject go = Instantiate(body) as GameObject;
		go.name = avatarType;
		// The skeleton is art: a blank body gets the head bone that the controllers look up by name,
		// and the tag and body collider that the saloon's taps look for.
		string headBone = AvatarDressingController.HEAD_BONE_NAMES[avatarType] as string;
		if (headBone != null && go.GetComponentsInChildren<Transform>(true).All(t => t.name != headBone))
		{
			new GameObject(headBone).transform.parent = go.transform;
			go.tag = "Avatar";
			BoxCollider bodyCollider = go.AddComponent<BoxCollider>();
			bodyCollider.center = GameUtils.AVATAR_LOCALBOUNDS_CENTER;
			bodyCollider.size = GameUtils.AVATAR_LOCALBOUNDS_SIZE;
			// and the other bones they look up, and the body parts that a duel's shots hit (off until a duel turns them on)
			foreach (KeyValuePair<string, Vector3> part in BLANK_SKELETON)
			{
				GameObject partObject = new GameObject(part.Key);
				partObject.transform.parent = go.transform;
				partObject.transform.localPosition = part.Value;
				if (part.Key.EndsWith("_collider"))
				{
					partObject.tag = "AvatarCollider";
					BoxCollider partCollider = partObject.AddComponent<BoxCollider>();
					partCollider.size = new Vector3(0.3f, 0.3f, 0.3f);
					partCollider.enabled = false;
				}
			}
		}
		if (go.GetComponent<AvatarMiscController>() == null)
		{
			go.AddComponent<AvatarMiscController>();
		}
		if (go.GetComponent<AvatarAnimController>() == null)
		{
			go.AddComponent<AvatarAnimController>();
		}
		if (go.GetComponent<AvatarDressingController>() == null)
		{
			go.AddComponent<AvatarDressingController>();
		}
		return new AvatarComponents(go);
	}
	#endregion

	#region Meshes and elements
	/// <summary>
	/// The element of that name, registered on first use with its mesh; null for a name that is
	/// no dressing element (dressing element names are "category_..._color", weapon slugs have no
	/// underscore).
	/// </summary>
	public AvatarElement RegisterElement(string elementName)
	{
		if (string.IsNullOrEmpty(elementName) || elementName.IndexOf('_') <= 0)
		{
			return null;
		}
		AvatarElement element;
		if (elements.TryGetValue(elementName, out element))
		{
			return element;
		}
		element = new AvatarElement(elementName);
		if (string.IsNullOrEmpty(element.categoryName))
		{
			return null;
		}
		element.material = new Material(Shader.Find(ELEMENT_SHADER));
		element.material.name = elementName;
		element.status = BaseAsset.IsDownloadFailed(elementName) ? BaseAsset.Status.WWW_FAILED : BaseAsset.Status.BUNDLE_LOADED;
		elements[elementName] = element;
		FetchAvatarMesh(element.meshName);
		return element;
	}

	/// <summary>
	/// The mesh of that name, registered on first use; its pool hands a copy of the mesh object to
	/// each avatar wearing it.
	/// </summary>
	public AvatarMesh FetchAvatarMesh(string meshName)
	{
		if (string.IsNullOrEmpty(meshName))
		{
			return null;
		}
		AvatarMesh mesh;
		if (meshes.TryGetValue(meshName, out mesh))
		{
			return mesh;
		}
		mesh = new AvatarMesh(meshName);
		mesh.BoneNames = new string[0];
		mesh.SecondaryBoneNames = new string[0];
		mesh.meshPool = GameObjectPool.Create(MeshPrefab(meshName), MESH_POOL_CAPACITY, false, null);
		mesh.meshPool.transform.parent = transform;
		mesh.status = BaseAsset.IsDownloadFailed(meshName) ? BaseAsset.Status.WWW_FAILED : BaseAsset.Status.BUNDLE_LOADED;
		meshes[meshName] = mesh;
		return mesh;
	}

	private static GameObject MeshPrefab(string meshName)
	{
		GameObject prefab = Resources.Load(MESH_FOLDER + meshName, typeof(GameObject)) as GameObject;
		MeshFilter filter = prefab.GetComponent<MeshFilter>();
		if (filter == null)
		{
			filter = prefab.AddComponent<MeshFilter>();
		}
		if (filter.sharedMesh == null)
		{
			filter.sharedMesh = new Mesh();
			filter.sharedMesh.name = meshName;
		}
		if (prefab.GetComponent<Renderer>() == null)
		{
			prefab.AddComponent<MeshRenderer>();
		}
		return prefab;
	}

	public void AddAssetReference(BaseAsset.Type type, string name)
	{
		references[Key(type, name)] = RefCount(type, name) + 1;
	}

	/// <summary>
	/// An asset no avatar wears any more is looked at in a later Update, unless the manager is
	/// paused.
	/// </summary>
	public void ReduceAssetReference(BaseAsset.Type type, string name)
	{
		int count = RefCount(type, name) - 1;
		if (count > 0)
		{
			references[Key(type, name)] = count;
			return;
		}
		references.Remove(Key(type, name));
		unreferenced.Add(new KeyValuePair<BaseAsset.Type, string>(type, name));
	}

	private int RefCount(BaseAsset.Type type, string name)
	{
		int count;
		return references.TryGetValue(Key(type, name), out count) ? count : 0;
	}

	private static string Key(BaseAsset.Type type, string name)
	{
		return (type == BaseAsset.Type.Mesh ? "mesh:" : "element:") + name;
	}

	private void Release(BaseAsset.Type type, string name)
	{
		if (type == BaseAsset.Type.Element)
		{
			elements.Remove(name);
			return;
		}
		AvatarMesh mesh;
		if (meshes.TryGetValue(name, out mesh))
		{
			meshes.Remove(name);
			mesh.meshPool.Clear();
			Destroy(mesh.meshPool.gameObject);
		}
	}
	#endregion
}

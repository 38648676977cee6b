/*
 * Dresses a character model from a table that maps each category to an element name, loading each
 * element's mesh and material asynchronously and attaching them to the avatar's skeleton. Reset or
 * ToggleElement queues registered elements in textureSet, and Update polls that queue each frame.
 * Once an element and its mesh report loaded, ApplyTexture places the mesh through ApplyMesh and
 * GenerateMesh, sets its material, color and cube map, and records it per category. A failed load
 * falls back to the category's default element. Each applied mesh and element holds a reference in
 * AvatarAssetManager that DestroyCategory, replacement and OnDestroy release; hat and hair are
 * coupled, so a hat needing cut hair swaps the hair renderer to its secondary mesh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using P31RestKit;

public class AvatarDressingController : HNBaseBehaviour
{
    /// <summary>
    /// Load state of an element and its mesh, as judged by CheckMesh and CheckTexture; READY and
    /// FAILED take the element out of the queue, while LOADING keeps it for the next frame.
    /// </summary>
    private enum ElementResult
    {
        READY,
        LOADING,
        FAILED
    }

    const string MALE_RIGHT_HAND_TRANSFORM_NAME = "g_Wrist_R";
    const string FEMALE_RIGHT_HAND_TRANSFORM_NAME = "g_Wrist_R";

    /// <summary>
    /// Categories whose renderers may carry a second material slot; ConfigCategoryMaterial fills
    /// that slot with the head's material, whichever of the two is applied last.
    /// </summary>
    public static readonly HashSet<string> SKIN_CATEGORIES = new HashSet<string>()
    {
        "top",
        "bottom",
        "boots",
        "dress"
    };

    /// <summary>
    /// Substring looked for in a glasses slug by CheckWearingMask.
    /// </summary>
    static readonly string MASK_TAG = "prizemask";

    private Cubemap cubeMap;
    public event Action<string, string, GameObject> onCategoryGenerated;

    /// <summary>
    /// The getter returns currentRenderers and the setter stores nothing, so categoryRenderers and
    /// currentRenderers always name the same dictionary.
    /// </summary>
    public Dictionary<string, Renderer> categoryRenderers
    {
        get { return currentRenderers; }
        private set {}
    }
    /// <summary>
    /// Child transforms of the avatar keyed by name, built by CacheReferences and used by
    /// GenerateMesh to bind skinned meshes.
    /// </summary>
    public Dictionary<string, Transform> bones
    {
        get;
        private set;
    }

    public static Hashtable HEAD_BONE_NAMES = new Hashtable()
    {
            {"male", "g_Head_M"},
            {"female", "g_Head"},
    };
    /// <summary>
    /// These two skeleton path tables are keyed by the avatar object's name ("male" or "female"),
    /// filled once by InitStaticData and shared by all instances; GenerateMesh parents static
    /// meshes under them.
    /// </summary>
    private static Dictionary<string, string> HeadTransformPaths;
    private static Dictionary<string, string> HairTransformPaths;
    private Color mainColor = Color.gray;
    /// <summary>
    /// Registered elements still waiting for their assets; there is at most one per category,
    /// because ToggleElement drops older entries of the same category.
    /// </summary>
    private AvatarHashSet<AvatarElement> textureSet = new AvatarHashSet<AvatarElement>();
    private Dictionary<string, Renderer> currentRenderers = new Dictionary<string, Renderer>();
    /// <summary>
    /// Applied element per category; each entry holds one Element reference in AvatarAssetManager.
    /// </summary>
    private Dictionary<string, AvatarElement> currentElements = new Dictionary<string, AvatarElement>();
    public bool isWearingMask = false;

    /// <summary>
    /// Applies a new dressing table, color and cube map. The table is modified in place: "bodybase"
    /// is removed and "head" may be added or rewritten. Elements are only queued here and appear on
    /// the model later through Update.
    /// </summary>
    public void Reset(Hashtable newDressing, Color newMainColor, Cubemap newCubeMap)
    {
        if (newDressing != null)
        {
            // 换装
            // 先考虑已经装上的装备(项链/眼镜/衣服等)
            // 现在先把不在新换装表格里的装备脱掉
            var oldDressing = new string[currentElements.Count];
            // Keys are copied first because DestroyCategory removes entries from currentElements,
            // which cannot change while it is being enumerated.
            currentElements.Keys.CopyTo(oldDressing, 0);
            foreach (var categoryString in oldDressing)
            {
                if (!newDressing.ContainsKey(categoryString))
                {
                    DestroyCategory(categoryString, true);
                }
            }
            if (newDressing.ContainsKey("bodybase"))
            {
                const string NARROW_HEAD_KEY = ("narrow");
                const int VALID_VALUE_COUNT = 4;

                // A bodybase value with four underscore parts yields a head slug from its first
                // and fourth parts, e.g. "a_b_c_d" becomes "a_head_narrow_d", replacing any head
                // in the table. Bodybase itself is then removed so it is never toggled as an
                // element.
                string[] BODY_KEY_BREAK_DOWN = ((string)newDressing["bodybase"]).Split('_');
                if (BODY_KEY_BREAK_DOWN.Length == VALID_VALUE_COUNT)
                {
                    if (newDressing.ContainsKey("head"))
                    {
                        newDressing["head"] = Misc.Join("_", new string[]
                        {
                            BODY_KEY_BREAK_DOWN[0],
                            "head",
                            NARROW_HEAD_KEY,
                            BODY_KEY_BREAK_DOWN[3],
                        });
                    }
                    else
                    {
                        newDressing.Add("head", Misc.Join("_", new string[]
                        {
                            BODY_KEY_BREAK_DOWN[0],
                            "head",
                            NARROW_HEAD_KEY,
                            BODY_KEY_BREAK_DOWN[3],
                        }));
                    }
                }
                newDressing.Remove("bodybase");
            }
            else if (newDressing.ContainsKey("head"))
            {
                // A head slug with fewer than four parts, or whose fourth part is "default", is
                // swapped for the category default, chosen by whether this object is named
                // "female".
                string[] headSlug = ((string)newDressing["head"]).Split('_');
                if( (headSlug.Length < 4 || headSlug[3] == "default"))
                {
                    newDressing["head"] = GameUtils.GetDefaultElementNameForCategory("head", name == "female");
                }
            }

            if (newDressing.ContainsKey("glasses"))
            {
                // Sets isWearingMask from the glasses slug; ToggleElement repeats this check when
                // it queues a glasses element.
                CheckWearingMask(newDressing["glasses"].ToString());
            }

            // Every value is queued, including ones already worn; ApplyMesh later skips rebuilding
            // a mesh whose name is already shown.
            foreach (string element in newDressing.Values)
            {
                ToggleElement(element);
            }
        }

        // A color change tints every current renderer's material immediately; materials applied
        // later take mainColor in ConfigCategoryMaterial.
        if (newMainColor != mainColor)
        {
            mainColor = newMainColor;
            if (categoryRenderers != null)
            {
                foreach (Renderer rd in categoryRenderers.Values)
                {
                    rd.material.color = mainColor;
                }
            }
        }

        // A cube map change re-sets "_ToonShade" on all current renderers; renderers added later
        // get it per category in ApplyTexture.
        if (newCubeMap != cubeMap)
        {
            cubeMap = newCubeMap;
            ModifyCubeMap();
        }
    }

    /// <summary>
    /// A null or empty slug means no mask; otherwise any slug containing MASK_TAG counts as a mask.
    /// </summary>
    private void CheckWearingMask(string slug)
    {
        if (string.IsNullOrEmpty(slug))
        {
            isWearingMask = false;
            return;
        }

        isWearingMask = (slug.Contains(MASK_TAG));
    }

    /// <summary>
    /// Same as the three-argument Reset with a null cube map; if one was set before, ModifyCubeMap
    /// then falls back to the manager's skin and default cube maps.
    /// </summary>
    public void Reset(Hashtable newDressing, Color newMainColor)
    {
        Reset(newDressing, newMainColor, null);
    }

    /// <summary>
    /// Tells the parent's CharacterBaseController, if there is one, that the avatar is gone. It
    /// then releases the Mesh and Element references held for each applied category and removes
    /// every non-null queued element so nothing is applied afterwards.
    /// </summary>
    public void OnDestroy()
    {
        if (this.TransformRef != null && this.TransformRef.parent != null && this.TransformRef.parent.gameObject != null)
        {
            CharacterBaseController controller = this.TransformRef.parent.gameObject.GetComponent<CharacterBaseController>();
            if (controller != null)
            {
                controller.OnAvatarDestroyed();
            }
        }

        foreach (Renderer rd in currentRenderers.Values)
        {
            if (rd != null)
            {
                AvatarAssetManager.Instance.ReduceAssetReference(BaseAsset.Type.Mesh, rd.name);
            }
        }

        foreach (AvatarElement texture in currentElements.Values)
        {
            if (texture != null)
            {
                AvatarAssetManager.Instance.ReduceAssetReference(BaseAsset.Type.Element, texture.name);
            }
        }

        if (textureSet.Count > 0)
        {
            foreach (var texture in textureSet.ToArray())
            {
                if (texture != null)
                {
                    textureSet.Remove(texture);
                }
            }
        }
    }

    public void Start()
    {
        // CacheReferences must run before any element is applied, because GenerateMesh reads
        // bones.
        CacheReferences();
        InitStaticData();

        categoryRenderers = new Dictionary<string, Renderer>();
    }

    /// <summary>
    /// Fills the static path tables only while they are null, so the first instance to start builds
    /// them for all.
    /// </summary>
    private void InitStaticData()
    {
        if (HairTransformPaths == null)
        {
            // FEMALE/MALE
            HairTransformPaths = new Dictionary<string, string>();
            HairTransformPaths["male"] = "gameskeleton/transform3/g_root/g_Root_M/g_BackA_M/g_Chest_M/g_Neck_M/g_Head_M/g_Hair_M";
            HairTransformPaths["female"] = "gameskeleton/g_Root/g_Waist/g_BackA/g_Chest/g_Neck/g_Head/g_Hair";
        }

        if (HeadTransformPaths == null)
        {
            HeadTransformPaths = new Dictionary<string, string>();
            HeadTransformPaths["male"] = "gameskeleton/transform3/g_root/g_Root_M/g_BackA_M/g_Chest_M/g_Neck_M/g_Head_M";
            HeadTransformPaths["female"] = "gameskeleton/g_Root/g_Waist/g_BackA/g_Chest/g_Neck/g_Head";
        }
    }

    /// <summary>
    /// Polls the pending queue each frame until it is empty; IsGenerating reports the same
    /// condition.
    /// </summary>
    public void Update()
    {
        if (this.textureSet.Count > 0)
        {
            handleTexture(this.textureSet);
        }
    }

    /// <summary>
    /// Iterates over a snapshot because entries are removed during the loop, and
    /// TryDefaultElementForCategory may add one. An element added this way is first checked on the
    /// next frame, and LOADING entries stay queued.
    /// </summary>
    private void handleTexture(AvatarHashSet<AvatarElement> textureSet)
    {
        AvatarElement[] textures = textureSet.ToArray();
        foreach (var texture in textures)
        {
            switch (CheckTexture(texture))
            {
                case ElementResult.READY:
                    textureSet.Remove(texture);
                    ApplyTexture(texture);
                    break;
                case ElementResult.FAILED:
                    var failedCategory = texture.categoryName;
                    textureSet.Remove(texture);
                    TryDefaultElementForCategory(failedCategory);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Queues the default element for a category whose element failed to load; nothing happens when
    /// the category or its default name is empty.
    /// </summary>
    private void TryDefaultElementForCategory(string categoryName)
    {
        if (string.IsNullOrEmpty(categoryName)) return;

        var defaultElementName = GameUtils.GetDefaultElementNameForCategory(categoryName, name == "female");
        if (string.IsNullOrEmpty(defaultElementName)) return;

        ToggleElement(defaultElementName);
    }

    /// <summary>
    /// Only BUNDLE_LOADED counts as ready and only WWW_FAILED as failed; any other status keeps
    /// waiting.
    /// </summary>
    private ElementResult CheckMesh(AvatarMesh mesh)
    {
        if (mesh == null)
        {
            HNDebug.LogError("Error : mesh is released in advance! Shouldn't happen!");
            return ElementResult.FAILED;
        }
        if (mesh.status == BaseAsset.Status.BUNDLE_LOADED)
        {
            return ElementResult.READY;
        }
        if (mesh.status == BaseAsset.Status.WWW_FAILED)
        {
            return ElementResult.FAILED;
        }
        return ElementResult.LOADING;
    }

    /// <summary>
    /// The mesh is checked first, so an element whose own bundle is loaded still waits while its
    /// mesh loads, and a failed mesh fails the element.
    /// </summary>
    private ElementResult CheckTexture(AvatarElement texture)
    {
        AvatarMesh mesh = AvatarAssetManager.Instance.FetchAvatarMesh(texture.meshName);

        ElementResult result = CheckMesh(mesh);
        if (result != ElementResult.READY) return result;

        if (texture == null)
        {
            return ElementResult.FAILED;
        }
        else if (texture.status == BaseAsset.Status.WWW_FAILED)
        {
            HNDebug.Log("Error: WWW failed for element: " + texture.name);
            return ElementResult.FAILED;
        }
        else if (texture.status == BaseAsset.Status.BUNDLE_LOADED)
        {
            return ElementResult.READY;
        }
        else
        {
            return ElementResult.LOADING;
        }
    }

    /// <summary>
    /// Places the mesh for its category and takes a Mesh reference for it; returning early when the
    /// same mesh name is already shown leaves its reference count unchanged.
    /// </summary>
    private void ApplyMesh(AvatarMesh mesh)
    {
        // skip apply mesh that has the same name as the current one.
        if (categoryRenderers.ContainsKey(mesh.categoryName) &&
            categoryRenderers[mesh.categoryName].name == mesh.name)
            return;

        Renderer rd = null;
        // Hair that arrives while a hat is worn uses its secondary mesh when the hat's name calls
        // for cut hair.
        if (mesh.categoryName == "hair" && categoryRenderers.ContainsKey("hat"))
        {
            if (HatElementNeedsCutHair(categoryRenderers["hat"].name))
            {
                rd = GenerateMesh(mesh, true);
            }
            else
            {
                rd = GenerateMesh(mesh, false);
            }
        }
        else
        {
            rd = GenerateMesh(mesh, false);
        }

        // hat special logic
        if (mesh.categoryName == "hat" && categoryRenderers.ContainsKey("hair"))
        {
            Renderer hairRd = categoryRenderers["hair"];
            bool needCutHair = HatElementNeedsCutHair(mesh.name);
            // The XOR is true only when the hair's current mesh does not match what the new hat
            // needs. For example, a "cut" hat over uncut hair switches the hair to its secondary
            // mesh, and a plain hat over cut hair switches it back.
            if (needCutHair ^ HairIsUsingCutMesh(hairRd))
            {
                SwitchHairMeshForAvatar(needCutHair);
            }
        }


        // destroy old category
        if (currentRenderers.ContainsKey(mesh.categoryName))
        {
            // switchHair is false so that removing the old hat does not undo the hair switch just
            // made; DestroyCategory also returns the old renderer to its pool and releases the old
            // element's reference.
            DestroyCategory(mesh.categoryName, false);
        }

        currentRenderers.Add(mesh.categoryName, rd);

        AvatarAssetManager.Instance.AddAssetReference(BaseAsset.Type.Mesh, rd.name);
    }

    private void ApplyTexture(AvatarElement texture)
    {
        AvatarMesh mesh = AvatarAssetManager.Instance.FetchAvatarMesh(texture.meshName);
        if (mesh != null)
        {
            ApplyMesh(mesh);
        }
        else
        {
            HNDebug.LogError(string.Format("[AvatarDressingController] ApplyTexture failed to get avatarmesh: {0}", texture.meshName));
        }

        string categoryStr = texture.categoryName;
        if (currentRenderers.ContainsKey(categoryStr))
        {
            Renderer rd = currentRenderers[categoryStr];
            ConfigCategoryMaterial(texture, rd);
        }
        else
        {
            HNDebug.LogError(string.Format("[AvatarDressingController ApplyTexture] cannot find the corresponding mesh : {0}", texture.name));
        }

        // When the mesh changed, DestroyCategory in ApplyMesh has already removed and released the
        // old element, so this branch runs only when the mesh was kept. Reapplying the same
        // element releases one reference and adds one back, leaving the count unchanged.
        if (currentElements.ContainsKey(categoryStr))
        {
            AvatarAssetManager.Instance.ReduceAssetReference(BaseAsset.Type.Element, currentElements[categoryStr].name);
            currentElements[categoryStr] = texture;
        }
        else
        {
            currentElements.Add(categoryStr, texture);
        }

        ModifyCubeMap(texture.categoryName);

        AvatarAssetManager.Instance.AddAssetReference(BaseAsset.Type.Element, texture.name);

        // Loads of top and bottom are announced through the messenger with the
        // STORE_3D_ITEM_LOADED event.
        if (texture.categoryName == "bottom" || texture.categoryName == "top")
        {
            Messenger.Broadcast<bool>(MessengerEventType.STORE_3D_ITEM_LOADED, true);
        }

        if (onCategoryGenerated != null && currentRenderers.ContainsKey(categoryStr))
        {
            onCategoryGenerated(categoryStr, texture.name, currentRenderers[categoryStr].gameObject);
        }
    }

    /// <summary>
    /// Sets the "_ToonShade" texture of every current renderer. Without a custom cube map, the head
    /// uses the manager's skin cube map and every other category the default one; with one, every
    /// category uses it.
    /// </summary>
    private void ModifyCubeMap()
    {
        if (categoryRenderers == null) return;

        if (cubeMap == null)
        {
            foreach (var item in categoryRenderers)
            {
                var key = item.Key;
                var value = item.Value;
                if (key == "head")
                {
                    value.material.SetTexture("_ToonShade", AvatarAssetManager.Instance.skinCubeMap);
                }
                else
                {
                    value.material.SetTexture("_ToonShade", AvatarAssetManager.Instance.defaultCubeMap);
                }
            }
        }
        else
        {
            foreach (var value in categoryRenderers.Values)
            {
                value.material.SetTexture("_ToonShade", cubeMap);
            }
        }
    }

    /// <summary>
    /// Same rule as ModifyCubeMap() for a single category; a category with no renderer is left
    /// alone.
    /// </summary>
    private void ModifyCubeMap(string categoryName)
    {
        if (currentRenderers == null) return;

        if (currentRenderers.ContainsKey(categoryName))
        {
            var value = currentRenderers[categoryName];

            if (null == cubeMap)
            {
                if (categoryName == "head")
                {
                    value.material.SetTexture("_ToonShade", AvatarAssetManager.Instance.skinCubeMap);
                }
                else
                {
                    value.material.SetTexture("_ToonShade", AvatarAssetManager.Instance.defaultCubeMap);
                }
            }
            else
            {
                value.material.SetTexture("_ToonShade", cubeMap);
            }
        }
    }

    private void ConfigCategoryMaterial(AvatarElement element, Renderer rd)
    {
        Material mat = element.material;
        rd.material = mat;
        rd.material.color = mainColor;

        // handles the body skin parts
        if (SKIN_CATEGORIES.Contains(element.categoryName))
        {
            if (categoryRenderers.ContainsKey("head"))
            {
                // A skin-category renderer with exactly two materials gets the head's material in
                // its second slot, so exposed skin matches the head; renderers with another
                // material count are left unchanged.
                Material[] mats = rd.materials;
                if (mats.Length == 2 && mats[1] != categoryRenderers["head"].material)
                {
                    mats[1] = categoryRenderers["head"].material;
                    rd.materials = mats;
                }
            }
        }
        else if (element.categoryName == "head")
        {
            // When the head itself changes, its material is pushed into the second slot of each
            // worn skin-category renderer that has two materials.
            foreach (var categoryKey in SKIN_CATEGORIES)
            {
                if (currentRenderers.ContainsKey(categoryKey))
                {
                    var categoryRd = categoryRenderers[categoryKey];
                    Material[] mats = categoryRd.materials;
                    if (mats.Length == 2 && mats[1] != rd.material)
                    {
                        mats[1] = rd.material;
                        categoryRd.materials = mats;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Generates and config (*position, *rotation, *scale, *bones) the parts in the mesh.
    /// </summary>
    private Renderer GenerateMesh(AvatarMesh mesh, bool needSecondary)
    {
        // The secondary renderer is used only when requested and the mesh has one; usedSecondary
        // then selects the matching bone name list.
        var usedSecondary = false;
        Renderer rd;

        if (needSecondary && mesh.hasSecondaryMesh)
        {
            rd = mesh.SecondaryRenderer;
            usedSecondary = true;
        }
        else
        {
            rd = mesh.Renderer;
        }


        // Naming the object after the mesh lets DestroyCategory and SwitchRealMesh look the asset
        // up again from rd.name.
        rd.gameObject.name = mesh.name;
        rd.gameObject.layer = objectRef.layer;

        var trans = rd.transform;
        if (rd.GetType() == typeof(SkinnedMeshRenderer))// skinned Mesh
        {
            trans.parent = TransformRef;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;

            // Bone names are resolved against the cached bones, and names not found are skipped,
            // so the bones array can be shorter than the name list.
            var boneList = new List<Transform>();
            foreach (var boneName in (usedSecondary ? mesh.SecondaryBoneNames : mesh.BoneNames))
            {
                if (bones.ContainsKey(boneName))
                {
                    boneList.Add(bones[boneName]);
                }
            }
            ((SkinnedMeshRenderer)rd).bones = boneList.ToArray();

            // Local bounds are replaced with the fixed avatar values from GameUtils.
            var bds = ((SkinnedMeshRenderer)rd).localBounds;
            bds.center = GameUtils.AVATAR_LOCALBOUNDS_CENTER;
            bds.size = GameUtils.AVATAR_LOCALBOUNDS_SIZE;
            ((SkinnedMeshRenderer)rd).localBounds = bds;

            // The object is deactivated and reactivated only on the first use of this mesh, after
            // its bones are assigned.
            if (!mesh.rendererInited)
            {
                mesh.rendererInited = true;
                rd.gameObject.SetActive(false);
                rd.gameObject.SetActive(true);
            }
        }
        else // static Mesh
        {
            // Local position, rotation and scale are saved because setting Transform.parent keeps
            // the world pose; restoring them keeps the mesh's own offset relative to its new
            // parent.
            Vector3 p = trans.localPosition;
            Quaternion q = trans.localRotation;
            Vector3 s = trans.localScale;

            // Names are tested in order, so a name containing both "hat" and "hair" goes under the
            // hair bone, and other static meshes keep their current parent. The bone path is
            // looked up by this object's name.
            if (mesh.name.Contains("hat") )
            {
                trans.parent = transformRef.Find(HairTransformPaths[base.name]);
            }
            else if (mesh.name.Contains("glasses") || mesh.name.Contains("hair"))
            {
                trans.parent = transformRef.Find(HeadTransformPaths[base.name]);
            }

            trans.localPosition = p;
            trans.localScale = s;
            trans.localRotation = q;
        }
        return rd;
    }


    /// <summary>
    /// Indexes every transform under the avatar, its own included, by name; when names repeat, the
    /// first one found is kept.
    /// </summary>
    protected override void CacheReferences()
    {
        base.CacheReferences();
        bones = new Dictionary<string, Transform>();
        foreach (var trans in objectRef.GetComponentsInChildren<Transform>())
        {
            if (!bones.ContainsKey(trans.name))
                bones.Add(trans.name, trans);
        }
    }

    /// <summary>
    /// Registers the element with the asset manager and queues it, dropping any older pending
    /// element of the same category so only the latest request is applied; a null registration
    /// result queues nothing.
    /// </summary>
    public void ToggleElement(string newElementName)
    {
        AvatarElement element = AvatarAssetManager.Instance.RegisterElement(newElementName);
        if (element != null)
        {
            DropQueuedElements(element.categoryName, element);
            textureSet.Add(element);
            if (newElementName.Contains("glasses"))
            {
                CheckWearingMask(newElementName);
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// Removes pending elements of the category except keep; with keep null, as DestroyCategory
    /// passes, all of them go.
    /// </summary>
    private void DropQueuedElements(string categoryName, AvatarElement keep)
    {
        foreach (var queued in textureSet.ToArray())
        {
            if (queued != null && queued != keep && queued.categoryName == categoryName)
            {
                textureSet.Remove(queued);
            }
        }
    }

    /// <summary>
    /// Clears a category's pending loads, renderer and applied element, releasing one Mesh
    /// reference and one Element reference when they exist.
    /// </summary>
    public void DestroyCategory(string categoryName, bool switchHair = true)
    {
        DropQueuedElements(categoryName, null);

        if (currentRenderers.ContainsKey(categoryName))
        {
            Renderer rd = currentRenderers[categoryName];
            string name = rd.name;
            currentRenderers.Remove(categoryName);
            AvatarMesh avatarMesh = AvatarAssetManager.Instance.FetchAvatarMesh(name);
            UnspawnAvatarMesh(avatarMesh, rd);
            AvatarAssetManager.Instance.ReduceAssetReference(BaseAsset.Type.Mesh, name);
        }

        if (currentElements.ContainsKey(categoryName))
        {
            string elementName = currentElements[categoryName].name;
            currentElements.Remove(categoryName);
            AvatarAssetManager.Instance.ReduceAssetReference(BaseAsset.Type.Element, elementName);
        }

        // hat special logic
        if (switchHair && categoryName == "hat" && categoryRenderers.ContainsKey("hair") && HairIsUsingCutMesh(categoryRenderers["hair"]))
        {
            // Removing a hat restores uncut hair unless the caller passes switchHair false.
            SwitchHairMeshForAvatar(false);
        }
    }

    /// <summary>
    /// The renderer goes back to the primary pool if that pool holds it, otherwise to the secondary
    /// pool; a null mesh does nothing.
    /// </summary>
    private static void UnspawnAvatarMesh(AvatarMesh avatarMesh, Renderer rd)
    {
        if (avatarMesh != null)
        {
            if (avatarMesh.meshPool.all.Contains(rd.gameObject))
            {
                avatarMesh.meshPool.Unspawn(rd.gameObject);
            }
            else
            {
                avatarMesh.secondaryMeshPool.Unspawn(rd.gameObject);
            }
        }
    }

    /// <summary>
    /// Replaces the hair renderer with its other mesh variant in place; the entry keeps the same
    /// mesh name, so its reference count is not touched.
    /// </summary>
    private void SwitchHairMeshForAvatar(bool toSecondary)
    {
        if (!categoryRenderers.ContainsKey("hair"))
        {
            return;
        }

        Renderer hairRd = categoryRenderers["hair"];
        Renderer replacer = SwitchRealMesh(hairRd, toSecondary);

        replacer.material.color = mainColor;

        categoryRenderers["hair"] = replacer;
    }

    /// <summary>
    /// Builds the replacement from the same AvatarMesh, looked up by rd.name, copies the material
    /// over and returns the old renderer to its pool.
    /// </summary>
    public Renderer SwitchRealMesh(Renderer rd, bool toSecondary)
    {
        AvatarMesh avatarMesh = AvatarAssetManager.Instance.FetchAvatarMesh(rd.name);
        Renderer replacer = GenerateMesh(avatarMesh, toSecondary);

        replacer.material = rd.material;

        UnspawnAvatarMesh(avatarMesh, rd);

        return replacer;
    }

    /// <summary>
    /// The cut state is read from the shared mesh's name ending in "_cut", taken from the skinned
    /// renderer or else from the MeshFilter.
    /// </summary>
    public static bool HairIsUsingCutMesh(Renderer hairRd)
    {
        Mesh mesh;
        if (hairRd is SkinnedMeshRenderer)
            mesh = (hairRd as SkinnedMeshRenderer).sharedMesh;
        else
            mesh = hairRd.gameObject.GetComponent<MeshFilter>().sharedMesh;

        return mesh.name.EndsWith("_cut");
    }

    /// <summary>
    /// Tests the third underscore part, so the example gives "cut1" and returns true; a name with
    /// fewer than three parts throws.
    /// </summary>
    private static bool HatElementNeedsCutHair(string meshName)
    {
        // hat_female_cut1_xmasknittedhat
        return meshName.Split('_')[2].StartsWith("cut");
    }

    /// <summary>
    /// True while any element is still queued for loading.
    /// </summary>
    public bool IsGenerating
    {
        get { return this.textureSet.Count > 0; }
    }

    /// <summary>
    /// Built from applied elements only; pending ones appear once they load.
    /// </summary>
    public Hashtable CurrentDressingTable()
    {
        Hashtable t = new Hashtable();
        foreach (KeyValuePair<string, AvatarElement> kvp in this.currentElements)
        {
            t.Add(kvp.Key, kvp.Value.name);
        }

        return t;
    }
}

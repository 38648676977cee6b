/*
 * Builds one avatar from an XML node and then changes its clothing meshes, textures and animations
 * on request. PushData creates the AvatarData and registers it with AvatarStageModel. SetUpAvatar
 * then instantiates the base model, indexes its bones by name, adds the clips listed in
 * StageScript.instance.animExtFileList and dresses one eligible item per clothing category.
 * AddMesh and UpdateTexture attach items and keep avatarData's smrInUse, meshInUse and itemInUse
 * maps in step. UpdateAvatar handles outfit changes, and the animation methods cross-fade clips,
 * with expressions placed on layer 2 and masked to the head.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

public class StageAvatarController : MonoBehaviour {
	/// <summary>
	/// This is set from the XML node name. It is the key into animExtFileList and the bone-path
	/// tables, which hold only "male" and "female".
	/// </summary>
	public string 		 avatarName;
    public GameObject avatarObject;
	/// <summary>
	/// Played alongside the avatar's clips when it is assigned and StageScript.additionalAnim is
	/// set.
	/// </summary>
	public Animation  additionalAnimation = null;
	private AvatarData avatarData;
	private AvatarStageModel mainModel;

	/// <summary>
	/// Bone paths inside the base model: hats are parented under the hair bone, hair and glasses
	/// under the head bone, and expressions are masked to the head bone.
	/// </summary>
	private static readonly Dictionary<string, string> HairTransformPaths = new Dictionary<string, string>() {
		{"male", "gameskeleton/transform3/g_root/g_Root_M/g_BackA_M/g_Chest_M/g_Neck_M/g_Head_M/g_Hair_M"},
		{"female", "gameskeleton/g_Root/g_Waist/g_BackA/g_Chest/g_Neck/g_Head/g_Hair"},
	};
	private static readonly Dictionary<string, string> HeadTransformPaths = new Dictionary<string, string>() {
		{"male", "gameskeleton/transform3/g_root/g_Root_M/g_BackA_M/g_Chest_M/g_Neck_M/g_Head_M"},
		{"female", "gameskeleton/g_Root/g_Waist/g_BackA/g_Chest/g_Neck/g_Head"},
	};

	private string currentScene;

    private Vector3 hatPosition;
	/// <summary>
	/// Captured from the hat or hair dressed in SetUpAvatar and reapplied to hats, glasses and hair
	/// added later through UpdateAvatar.
	/// </summary>
	private Quaternion exceptionRotation;
	private Vector3 exceptionScale;

	void Start () {
    }
	
	void Update () {
    }

	void SetUpAvatar(){
		if(avatarData == null){
		  return;
		}
        
        avatarObject = Instantiate(Resources.LoadAssetAtPath(avatarData.baseFBXPath, typeof(GameObject)) as GameObject) as GameObject;
        avatarObject.name = avatarName;
		// Auto-play is disabled and the default clip is cleared so nothing animates until a play
		// method is called.
		avatarObject.animation.playAutomatically = false;
        avatarObject.animation.clip = null;

        Transform[] bones = avatarObject.GetComponentsInChildren<Transform>();
		foreach(Transform boneTransform in bones){
                // AddMesh later looks up these bones by name to rebind skinned clothing to this
                // skeleton.
                avatarData.boneInUse.Add(boneTransform.name, boneTransform);
        }

        foreach (string extanimName in StageScript.instance.animExtFileList[avatarName] ) {
            AnimationClip clip = Resources.LoadAssetAtPath(extanimName, typeof(AnimationClip)) as AnimationClip;
			// The state name is the text after the first '@', so a clip "male@Idle" becomes
			// "Idle"; a name with no '@' makes Split(...)[1] throw.
			avatarObject.animation.AddClip(clip, clip.name.Split('@')[1]);
        }

        avatarData.avatarObject = avatarObject;

		foreach(XmlNode subCategoryNode in avatarData.assetsData){
			if(subCategoryNode.HasChildNodes && subCategoryNode.Name != "animation"){
                
                // Each non-animation child is a category node whose category is the text after the
                // first '_', for example "sub_top" becomes "top".
                var categoryName = subCategoryNode.Name.Split('_')[1];
                
                foreach(XmlNode itemNode in subCategoryNode.ChildNodes){
                    // Only the first item node that has children and is not glasses or beard is
                    // dressed, because of the break below.
                    if (itemNode.HasChildNodes && !itemNode.Name.Contains("glasses") && !itemNode.Name.Contains("beard")) {

						// Top and bottom exclude dress, and dress excludes both. Whichever appears
						// first in the XML wins, and the break skips the rest of that category.
						if(categoryName == "top" || categoryName == "bottom"){
                                if(avatarData.itemInUse.ContainsKey("dress")){
                                    break;
						 	}
                        }else if(categoryName == "dress"){
							if(avatarData.itemInUse.ContainsKey("top") || avatarData.itemInUse.ContainsKey("bottom")){
							   break;
						 	}
						}

                    string meshName = itemNode.Name;
                    string textureName = itemNode.ChildNodes[0].Name;

                    GameObject newObj =  AddMesh(categoryName, meshName, textureName);
                    // The item name is fields 2 and 3 of the texture name, so "male_top_shirt_red"
                    // gives "shirt_red". UpdateAvatar later rebuilds the same mesh and texture
                    // names from it.
                    string itemName = textureName.Split('_')[2]+"_"+textureName.Split('_')[3];
                    avatarData.itemInUse.Add(categoryName, itemName);

					if(categoryName == "hat" || categoryName == "hair"){
								exceptionRotation = newObj.transform.localRotation;
								exceptionScale = newObj.transform.localScale;
					}

					break;
				  }
				}
			}
		}
		// Parenting under this controller lets SetAvatarWith place the avatar through this
		// object's transform.
		avatarObject.transform.parent = this.transform;
	}

	/// <summary>
	/// Instantiates the item prefab, removes its Animation component, rebinds or re-parents its
	/// first renderer, and gives it a new toon material. The renderer is then recorded in smrInUse.
	/// Callers clear the category first, since meshInUse and smrInUse are filled with Add.
	/// </summary>
	GameObject AddMesh(string categoryName, string meshName, string textureName = "null"){
		string meshPath = avatarData.GetMeshPath(categoryName, meshName);
		GameObject newObj = Instantiate(Resources.LoadAssetAtPath(meshPath, typeof(GameObject)) as GameObject) as GameObject;
		if(newObj.animation != null) {
			Destroy(newObj.animation);
		}
		 
		// Removes the "(Clone)" suffix that Instantiate appends.
		newObj.name = newObj.name.Substring(0, newObj.name.IndexOf('('));
        avatarData.meshInUse.Add(categoryName, meshName);

		Renderer ren = newObj.GetComponentsInChildren<Renderer>()[0] ;
		if(ren is SkinnedMeshRenderer){
		    SkinnedMeshRenderer tempSkinMeshR = ren as SkinnedMeshRenderer;
			List<Transform> boneInUseForthisSKinmesh = new List<Transform>();
			// Each bone is replaced by the avatar's bone of the same name so the mesh deforms with
			// this skeleton; names not found are left out.
			foreach (Transform bone in tempSkinMeshR.bones) {
                if (avatarData.boneInUse.ContainsKey(bone.name))
				{
				  boneInUseForthisSKinmesh.Add(avatarData.boneInUse[bone.name]);	
				}
			}
			tempSkinMeshR.bones = boneInUseForthisSKinmesh.ToArray();
			ren = tempSkinMeshR;
		}


        string texturePath = avatarData.GetTexturePath(categoryName, meshName, textureName);
        Texture2D tex = Resources.LoadAssetAtPath(texturePath, typeof(Texture2D)) as Texture2D;
		string shaderName = "Toon/Basic";
		// Textures in these alpha-capable formats get the transparent toon shader.
		if (tex.format == TextureFormat.PVRTC_RGBA4 
            || tex.format == TextureFormat.PVRTC_RGBA2 
            || tex.format == TextureFormat.RGBA32
            || tex.format == TextureFormat.RGBA4444 ) {
			shaderName = "Toon/Basic Transparent";
		}
        Material newMaterial = new Material(Shader.Find(shaderName));

		newMaterial.SetTexture("_MainTex", tex);

		if(categoryName == "head"){
				newMaterial.SetTexture("_ToonShade", StageScript.instance.skinCubeMap);
		}else {
			    newMaterial.SetTexture("_ToonShade", StageScript.instance.defaultCubeMap);
		}

        ren.sharedMaterial = newMaterial;

		// A new head pushes its material into slot 1 of each skin-category renderer that has
		// exactly two materials. A skin item added after the head copies the head material into
		// its own slot 1, so exposed skin matches the head.
		if(categoryName == "head"){
				foreach(string key in avatarData.smrInUse.Keys){
						Renderer smr = avatarData.smrInUse[key] ;
						if(AvatarDressingController.SKIN_CATEGORIES.Contains(key) && smr.sharedMaterials.Length == 2) {
						Material[] mats = smr.sharedMaterials;
						mats[1] = ren.sharedMaterial;
						smr.sharedMaterials = mats; 
					}
				}
		}else if (avatarData.smrInUse.ContainsKey("head") && AvatarDressingController.SKIN_CATEGORIES.Contains(categoryName) && ren.sharedMaterials.Length == 2) {
			Material[] mats = ren.sharedMaterials;
			mats[1] = avatarData.smrInUse["head"].sharedMaterial;
			ren.sharedMaterials = mats; 
		}

		avatarData.smrInUse.Add(categoryName, ren);

		// A rigid mesh keeps its local offset while it is moved under the head or hair bone, so
		// pose values are saved before re-parenting and restored after. The prefab root is then
		// destroyed.
		if(ren is MeshRenderer){
			Vector3 pos = ren.transform.localPosition;
			Quaternion rot = ren.transform.localRotation;
			Vector3 scale = ren.transform.localScale;
            if(categoryName == "hair" || categoryName == "glasses"){
                  ren.transform.parent = avatarObject.transform.Find(HeadTransformPaths[avatarName]);
             }else if(categoryName == "hat"){
				  ren.transform.parent = avatarObject.transform.Find(HairTransformPaths[avatarName]);
			 }

			ren.transform.localPosition = pos;
			ren.transform.localRotation = rot;
			ren.transform.localScale = scale;

			Destroy(newObj);
		}else {
			// Skinned meshes sit at the avatar root with zero offset. The renderer's own
			// GameObject is returned because the prefab root is destroyed.
			ren.transform.parent = avatarObject.transform;
			ren.transform.localPosition = new Vector3(0,0,0);
			Destroy(newObj);
			newObj = ren.gameObject;
		}  
        return newObj;
	}

	/// <summary>
	/// Swaps only the material on the existing renderer for a category; here only PVRTC_RGBA4
	/// selects the transparent shader.
	/// </summary>
	void UpdateTexture(string categoryName, string meshName, string textureName){
		Renderer ren = avatarData.smrInUse[categoryName];
		string texturePath = avatarData.GetTexturePath(categoryName, meshName, textureName);
        Texture2D tex = Resources.LoadAssetAtPath(texturePath, typeof(Texture2D)) as Texture2D;
		string shaderName = "Toon/Basic";
		if (tex.format == TextureFormat.PVRTC_RGBA4) {
			shaderName = "Toon/Basic Transparent";
		}
		Material newMaterial = new Material(Shader.Find(shaderName));
		newMaterial.SetTexture("_MainTex", tex);
		if(categoryName == "head"){
			    newMaterial.SetTexture("_ToonShade", StageScript.instance.skinCubeMap);
			}else {
			    newMaterial.SetTexture("_ToonShade", StageScript.instance.defaultCubeMap);
			}

		ren.sharedMaterial = newMaterial;

		if(categoryName == "head"){
				foreach(string key in avatarData.smrInUse.Keys){
						Renderer smr = avatarData.smrInUse[key] ;
						if(AvatarDressingController.SKIN_CATEGORIES.Contains(key) && smr.sharedMaterials.Length == 2) {
						Material[] mats = smr.sharedMaterials;
						mats[1] = ren.sharedMaterial;
						smr.sharedMaterials = mats; 
					}
				}
		}

		AddSMRInUse(categoryName, ren);
	}

	/// <summary>
	/// The order matters: the name is needed by SetUpAvatar, the data is registered before the
	/// build, and the finished avatar stays inactive until activated elsewhere.
	/// </summary>
	public void PushData(XmlNode node){
		avatarName = node.Name;
		  this.gameObject.name = avatarName+"Controller";
		  avatarData = new AvatarData(node);
          mainModel = AvatarStageModel.Instance();
          mainModel.AddAvatar(avatarData.avatarName, avatarData);
          SetUpAvatar();
          this.gameObject.SetActive(false);
	}

	void AddSMRInUse(string categoryName, Renderer smr){
		if (avatarData.smrInUse.ContainsKey(categoryName)) {
				avatarData.smrInUse[categoryName] = smr;
		}else{
				avatarData.smrInUse.Add(categoryName, smr);			
		}
	} 

	/// <summary>
	/// Destroys the category's renderer object and forgets its mesh; itemInUse is left for the
	/// caller to update.
	/// </summary>
	void RemoveMeshOfCategory(string categoryName){
	    if (avatarData.smrInUse.ContainsKey(categoryName)) {
				Destroy(avatarData.smrInUse[categoryName].gameObject);
				avatarData.smrInUse.Remove(categoryName);
				if (avatarData.meshInUse.ContainsKey(categoryName)) {
					avatarData.meshInUse.Remove(categoryName);
				}
			}
	}

	public string[] GetCatArr(){
		return avatarData.categories;
	}

	public List<string> GetItemArr(string category){
        return avatarData.GetItemArr(category);
	}

    public List<string> GetAnimCategory(){
        return avatarData.GetAnimCategory();
    }

    public List<string> GetAnimArr(string category){
		return avatarData.GetAnimArr(category);
	}

    public int GetAnimationIndex(string animationName){
        return avatarData.animations.IndexOf(animationName);
    }

    public string GetCurrentItemIn(string category){
	    if(avatarData.itemInUse.ContainsKey(category)){
         return avatarData.itemInUse[category];
		}else {
			// "None" matches the list entry that UpdateAvatar treats as removal.
			return "None";
		}
    }
	
	/// <summary>
	/// Does nothing if the item is already worn. "None" removes the mesh; the same mesh only swaps
	/// its texture; a different mesh is rebuilt. A top removes any dress, and a dress removes top
	/// and bottom. The chosen item is then recorded.
	/// </summary>
	public void UpdateAvatar(string categoryName, string itemName){
        if (currentScene == null) {
            currentScene = "SaloonScene";
        }

		if(avatarData.itemInUse.ContainsKey(categoryName)){
			if(itemName == avatarData.itemInUse[categoryName]){
			  return;
			}
		}
		
		if(itemName == "None") {
                  RemoveMeshOfCategory(categoryName);
        }else {
		        // For the male avatar, category top and item "shirt_red" give mesh
		        // "male_top_shirt" and texture "male_top_shirt_red".
		        string meshName = avatarName + "_" + categoryName + "_" + itemName.Split('_')[0];
                string textureName = avatarName + "_" + categoryName + "_" + itemName;
                if( avatarData.meshInUse.ContainsKey(categoryName) && avatarData.meshInUse[categoryName] == meshName){
                      UpdateTexture(categoryName, meshName, textureName);
				}else {
                    RemoveMeshOfCategory(categoryName);
                    GameObject newObj = AddMesh(categoryName, meshName, textureName);
					if(categoryName == "hat" || categoryName == "glasses" || categoryName == "hair"){
								newObj.transform.localScale = exceptionScale;
								newObj.transform.localRotation = exceptionRotation;
					}

				}

				if(categoryName == "top"){
                    RemoveMeshOfCategory("dress");
                    avatarData.itemInUse.Remove("dress");
                }else if (categoryName == "dress") {
                    RemoveMeshOfCategory("top");
                    RemoveMeshOfCategory("bottom");
                    avatarData.itemInUse.Remove("top");
                    avatarData.itemInUse.Remove("bottom");
                }
        }
        avatarData.itemInUse[categoryName] = itemName;
	}

	public void PlayAnimation(int animIndex){
        if (avatarObject.animation.enabled == false) {
            avatarObject.animation.enabled = true;
        }

			// The index refers to avatarData.animations; the clip cross-fades from whatever is
			// playing.
			avatarObject.animation.CrossFade(avatarData.animations[animIndex]);
					if (StageScript.additionalAnim) {
						if (additionalAnimation != null) {
                            if (StageScript.additionalAnim) {
							    additionalAnimation.Play();
                            }
						}
					}

	}

    public void PlayExpressionAnimation(string animName){
        StopAnimationsInLoop();
        DoPlayExpressionAnimation(animName);
	}

    public void DoPlayExpressionAnimation(string animName){
        if (avatarObject.animation.enabled == false) {
            avatarObject.animation.enabled = true;
        }

		// The first time an expression plays, it moves to layer 2 and is masked to the head. This
		// lets it blend over body animation on lower layers, and the layer check keeps the mixing
		// transform from being added again.
		if (avatarObject.animation[animName].layer != 2) {
            Transform mixTransform = avatarObject.transform.Find(HeadTransformPaths[avatarName]);
            avatarObject.animation[animName].layer = 2;
            avatarObject.animation[animName].AddMixingTransform(mixTransform);
		}

        avatarObject.animation.CrossFade(animName);
  			    if (StageScript.additionalAnim) {
					if (additionalAnimation != null) {
                        if (StageScript.additionalAnim) {
						    additionalAnimation.Play();
                        }
					}
				}
	}

    const string AvatarUseExpressionDefault = "Shared_AvatarUseExpressionDefault";
    public void PlayAnimationsInLoop(string animName){
           StopAnimationsInLoop();
           // The coroutine is started by name so StopCoroutine with that name can end it.
           StartCoroutine("DoPlayAnimationsInLoop", animName);
    }

    public void StopAnimationsInLoop(){
           StopCoroutine("DoPlayAnimationsInLoop");
    }

    /// <summary>
    /// Plays the default expression and the chosen one in turn, each once. It waits each clip's
    /// length plus 0.2 s, so a 1.5 s clip waits 1.7 s, and it repeats until StopAnimationsInLoop.
    /// </summary>
    public IEnumerator DoPlayAnimationsInLoop(string animName){
        avatarObject.animation[AvatarUseExpressionDefault].wrapMode = WrapMode.Once;
        avatarObject.animation[animName].wrapMode = WrapMode.Once;
        while (true) {
            DoPlayExpressionAnimation(AvatarUseExpressionDefault);
            AnimationState state = avatarObject.animation[AvatarUseExpressionDefault];
            yield return new WaitForSeconds(state.length + 0.2f);
            DoPlayExpressionAnimation(animName);
            AnimationState state2 = avatarObject.animation[animName];
            yield return new WaitForSeconds(state2.length + 0.2f);
        }
    }

	public void SetAnimLoop(bool loop){
            if(loop){
				avatarObject.animation.wrapMode = WrapMode.Loop;
            }else {
			avatarObject.animation.wrapMode = WrapMode.Default;
            }
	}

    /// <summary>
    /// setting needs at least seven values: [0..2] set the parent's position, [3..5] its Euler
    /// angles, and [6] the avatar's uniform scale.
    /// </summary>
    public void SetAvatarWith(float[] setting){
        avatarObject.transform.parent.position = new Vector3(setting[0], setting[1], setting[2]);
        avatarObject.transform.parent.eulerAngles = new Vector3(setting[3], setting[4], setting[5]);
        avatarObject.transform.localScale = new Vector3(setting[6], setting[6], setting[6]);
    }

}

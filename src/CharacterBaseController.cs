/*
 * Base behaviour for a character that wraps an avatar. Init parents the avatar under this object
 * and resets its local transform, and the longer overload also resets weapon, shadow, animation
 * and dressing through the avatar's controllers. While the behaviour phase is RUNNING, Update
 * drives a small state machine: INITING waits until clips are configured and dressing has finished
 * generating, then switches to NORMAL, which subclasses extend. OnAvatarDestroyed drops the avatar
 * and marks AVATAR_FREED so DestroyCharacter does not unspawn it again. Other methods add props,
 * highlights, layers, pose blending and gold-brick piles for badges.
 */
using System.Collections;
using System.Collections.Generic;
using HNUnity;
using UnityEngine;
using Rethinking.AssetBundles;

public class CharacterBaseController : HNBaseBehaviour
{
    protected Vector3 FAR_POSITION = new Vector3(2000f, 2000f, 2000f);
    protected readonly Vector3 AVATAR_DEFAULT_SCALE = Vector3.one;
    /// <summary>
    /// CalculateScale uses only the maximum, times 1.045 for female avatars, so a female avatar
    /// gets 6.1 × 1.045 ≈ 6.37 on every axis.
    /// </summary>
    protected const float AVATAR_MAX_SCALE = 6.1f;
    protected const float AVATAR_MIN_SCALE = 5.55f;
    protected const float FEMALE_AVATAR_SCALE_RATIO = 1.045f;
    
    protected AvatarComponents avatarComponents;
    /// <summary>
    /// These accessors return null once avatarComponents is cleared, which is why the methods below
    /// test them before use.
    /// </summary>
    public AvatarAnimController avatarAnim       { get { return avatarComponents != null ? avatarComponents.anim : null; } }
    public AvatarMiscController avatarMisc       { get { return avatarComponents != null ? avatarComponents.misc : null; } }
    public AvatarDressingController avatarDressing { get { return avatarComponents != null ? avatarComponents.dressing : null; } }   
    
    public GameObject avatarObject
    {
        get
        {
            return avatarComponents != null ? avatarComponents.AvatarObject : null;
        }
    }
    
    public long id { get; protected set; }
    private Vector3 originalEulerAngles = new Vector3();

    /// <summary>
    /// Every alias after AVATAR_FREED has the value of NORMAL, so the switch in Update and
    /// ReadyToShow treat IDLE, PLAYING, Running and the rest as one state.
    /// </summary>
    public enum Status { INITING, NORMAL, AVATAR_FREED, IDLE = NORMAL, INITIALIZED = NORMAL, Normal = NORMAL, PLAYING = NORMAL, PREPARED = NORMAL, Play = NORMAL, Running = NORMAL };
    public Status status { get; protected set; }
    public bool ReadyToShow { get { return status == Status.NORMAL; } }
    
    /// <summary>
    /// Set after ConfigAnimClips has run so the INITING state configures clips only once.
    /// </summary>
    protected bool animConfiged { get; set; }
    
    protected bool highlighted = false;
	public bool RichGolden = false;
	
    private Transform sparks = null;
    
    public static Vector3 CalculateScale(bool isFemale)
    {
        return Vector3.one * AVATAR_MAX_SCALE * AvatarScaleRatioForGender(isFemale);
    }
    
    public static float AvatarScaleRatioForGender(bool isFemale)
    {
        return isFemale ? FEMALE_AVATAR_SCALE_RATIO : 1f;
    }
    
    public void Init(long _id, AvatarComponents _avatarComponents)
    {
        id = _id;
        
        avatarComponents = _avatarComponents;
        // Reparenting comes first so the values SetAvatarTransform writes are relative to this
        // character.
        avatarComponents.AvatarTransform.parent = TransformRef;
        SetAvatarTransform();
    }
    
    public void Init(long _id, 
                     AvatarComponents _avatarComponents, 
                     string weaponSlug,
                     Hashtable dressing,
                     Vector3 shadowParams,
                     Color mainColor,
                     params string[] animClipPkgNames)
    {
        // The avatar controllers are read through avatarComponents, so the short Init must run
        // first or the following calls would reach null controllers.
        Init(_id, _avatarComponents);
        
        avatarMisc.Reset(weaponSlug, shadowParams);
        avatarAnim.Reset(weaponSlug, animClipPkgNames);
        avatarDressing.Reset(dressing, mainColor);
    }
    
    /// <summary>
    /// Subclasses can override this placement; the base puts the avatar at the character's origin,
    /// unrotated and at unit scale.
    /// </summary>
    protected virtual void SetAvatarTransform()
    {
        avatarComponents.AvatarTransform.localPosition = Vector3.zero;
        avatarComponents.AvatarTransform.localRotation = Quaternion.identity;
        avatarComponents.AvatarTransform.localScale = Vector3.one;
    }
    
    public virtual void Start()
    {
        CacheReferences();
        
        Begin();
    }
    
    public void Update()
    {
        // Nothing runs before the phase is RUNNING, and AVATAR_FREED has no case, so a freed
        // character does no per-frame work.
        if (phase == BehaviourPhase.RUNNING)
        {
            switch (status)
            {
                case Status.INITING:
                    InitStateUpdate();
                    break;
                case Status.NORMAL:
                    NormalStateUpdate();
                    break;
            }
        }
    }
    
    protected virtual void ConfigAnimClips() {}
    
    protected virtual void InitStateUpdate()
    {
        // Clip setup waits until the animation controller reports it can play.
        if (avatarAnim != null && avatarAnim.CanPlay && !animConfiged)
        {
            ConfigAnimClips();
            
            animConfiged = true;
        }
        
        // Only when clips are configured and dressing is no longer generating does the status
        // become NORMAL and ReadyToShow turn true.
        if (animConfiged && avatarDressing != null && !avatarDressing.IsGenerating)
        {
            status = Status.NORMAL;
        }
    }
    
    protected virtual void NormalStateUpdate() {}
    
    /// <summary>
    /// After this call every avatar accessor returns null, and DestroyCharacter skips unspawning
    /// the avatar.
    /// </summary>
    public void OnAvatarDestroyed()
    {
        avatarComponents = null;
        status = Status.AVATAR_FREED;
    }
    
    public float AvatarAnimationLength(string animClipNameKey)
    {
        // A missing controller or clip gives a length of zero instead of throwing.
        if (avatarAnim == null || avatarAnim[animClipNameKey] == null)
        {
            return 0;
        }
        return avatarAnim[animClipNameKey].length;
    }
    
    public void ToggleDressingElement(string elementName)
    {
        if (avatarDressing == null)
        {
            return;
        }
        avatarDressing.ToggleElement(elementName);
    }
    
    public void TakeOffDressingElement(string categoryName)
    {
        if (avatarDressing == null)
        {
            return;
        }
        avatarDressing.DestroyCategory(categoryName, true);
    }
    
    public virtual void ToggleWeapon(string newWeaponSlug)
    {
        if (avatarMisc == null || avatarAnim == null)
        {
            return;
        }
        // Both controllers are required, so the prop and the animation set switch to the new
        // weapon together or not at all.
        avatarMisc.ToggleWeapon(newWeaponSlug);
        avatarAnim.ToggleWeapon(newWeaponSlug);
    }
    
    public bool AnimateShadow(float targetAlpha, float targetOffsetX, float targetOffsetY, float targetOffsetZ, float delay, float duration)
    {
        if (avatarMisc == null)
        {
            return false;
        }
        return avatarMisc.AnimateShadow(targetAlpha, targetOffsetX, targetOffsetY, targetOffsetZ, delay, duration);
    }
    
    public void SetAvatarLayer(int layer)
    {
        if (this.avatarDressing == null)
        {
            return;
        }
        
        // The root and every dressing transform, inactive ones included, move to the layer; the
        // mesh renderer and particle searches below omit includeInactive, so inactive children
        // among those are left on their old layer.
        transform.gameObject.layer = layer;
        
        Transform[] trans = this.avatarDressing.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in trans)
        {
            t.gameObject.layer = layer;
        }
        
        MeshRenderer[] renders = this.GetComponentsInChildren<MeshRenderer>();
        foreach(MeshRenderer r in renders)
        {
            r.gameObject.layer = layer;
        }

        ParticleSystem[] particles = this.GetComponentsInChildren<ParticleSystem>();
        foreach(ParticleSystem p in particles)
        {
            p.gameObject.layer = layer;
        }
    }
    
    public void Highlight(List<Transform> excludedTransform)
    {
        highlighted = true;
        // Settings come back keyed by part name; when the result is null, only the highlighted
        // flag stays set.
        Dictionary<string, HighlightUtils> highlightSettings = HighlightManager.HighlightObject(avatarObject,excludedTransform);
        if(highlightSettings == null)
        {
            return;
        }
        foreach (string key in highlightSettings.Keys)
        {
            HighlightUtils setting = highlightSettings[key];
            
            // Hats get their own outline offsets, 0.024 to 0.042 with a step of 0.00036, before
            // the outline is reset; beards, and heads while the wildcat tutorial is running, have
            // their outline reverted.
            if (key.Contains("_hat_"))
            {
                setting.maxOffset = 0.042f;
                setting.minOffset = 0.024f;
                setting.deltaOffset = 0.00036f;
                setting.ResetOutline();
            }
            else if (key.Contains("_beard_"))
            {
                setting.RevertOutline();
            }
            else if (key.Contains("_head_") && TutorialUtils.IsWildcat)
            {
                setting.RevertOutline();
            }
        }
        
    }
    
    public void Unhighlight()
    {
        HighlightManager.UnhighlightObject(avatarObject);
        highlighted = false;
    }
    
    public void DestroyCharacter()
    {
        // The avatar goes back to AppController only while this character still holds it; this
        // object is destroyed in either case.
        if (status != Status.AVATAR_FREED && avatarObject != null)
        {
            AppController.instance.UnspawnAvatar(avatarObject);
        }
        
        Object.Destroy(this.gameObject);
    }
    
    public GameObject AddDynamite()
    {
        Object dynamite = Resources.Load("AvatarItem/Dynamite_1_Prefab");
        
        if (dynamite != null)
        {
            GameObject dynamiteObj = Object.Instantiate(dynamite) as GameObject;
            // The head bone is looked up through HEAD_BONE_NAMES by the avatar transform's name,
            // so that name must be a key in the table.
            dynamiteObj.transform.parent = avatarDressing.bones[(string)AvatarDressingController.HEAD_BONE_NAMES[avatarComponents.AvatarTransform.name]];
            dynamiteObj.transform.localPosition = new Vector3(-0.001568627f, 0.006112018f, 0.0001666778f);
            dynamiteObj.transform.localRotation = Quaternion.Euler(new Vector3(80.67511f, 357.9021f, 275.8071f));
            dynamiteObj.transform.localScale = Vector3.one;
            
            // Dictionary.Add throws on an existing key, so a second call on the same avatar fails
            // here, after the new instance has already been created.
            avatarMisc.itemOnBodyDict.Add("Dynamite", dynamiteObj);
            return dynamiteObj;
        }
        return null;
    }
    
    public GameObject AddLasso()
    {
        Object lasso = Resources.Load("AvatarItem/LassoOnShoulder_Prefab");
        
        if (lasso != null)
        {
            GameObject lassoOnShoulderObj = Object.Instantiate(lasso) as GameObject;
            lassoOnShoulderObj.transform.parent = avatarDressing.bones["g_Scapula_L"];
            lassoOnShoulderObj.transform.localPosition = new Vector3(0.004909125f, 0.007411855f, -0.001748683f);
            lassoOnShoulderObj.transform.localRotation = Quaternion.Euler(new Vector3(353.2845f, 0.3567815f, 169.7907f));
            lassoOnShoulderObj.transform.localScale = Vector3.one * 0.053f;
            
            // The same Add rule applies: a second lasso under the same key throws after
            // instantiation.
            avatarMisc.itemOnBodyDict.Add("Lasso", lassoOnShoulderObj);
            return lassoOnShoulderObj;
        }
        return null;
    }
    
    /// <summary>
    /// Recurses depth-first, matching children by name; a child with no namesake in the other
    /// hierarchy keeps its whole subtree's pose. Each node is blended after its children, with a
    /// weight of 0 keeping this pose and 1 copying the other exactly.
    /// </summary>
    private void CopyFromAnotherTransform(Transform transSelf, Transform transOther, float interWeight)
    {
        for (int childIndex = 0; childIndex < transSelf.childCount; childIndex++)
        {
            Transform transSelfChild = transSelf.GetChild(childIndex);
            Transform transOtherChild = transOther.FindChild(transSelfChild.name);
            if (transOtherChild != null)
            {
                CopyFromAnotherTransform(transSelf.GetChild(childIndex), transOtherChild, interWeight);
            }
        }
        
        transSelf.localPosition = Vector3.Lerp(transSelf.localPosition, transOther.localPosition, interWeight);
        transSelf.localRotation = Quaternion.Slerp(transSelf.localRotation, transOther.localRotation, interWeight);
        transSelf.localScale = Vector3.Lerp(transSelf.localScale, transOther.localScale, interWeight);
    }

    public void CopyFromAnotherCharacter(CharacterBaseController chareaterBase, float interWeight)
    {
        if (null == chareaterBase)
        {
            return;
        }
        
        if (transform.childCount > 0 && chareaterBase.transform.childCount > 0)
        {
            // Both characters must have a first child that contains a bone root named
            // gameskeleton.
            CopyFromAnotherTransform(transform.GetChild(0).FindChild("gameskeleton"), chareaterBase.transform.GetChild(0).FindChild("gameskeleton"), interWeight);
        }
    }

    public void AddBricks(TBadgeInfo badge, bool isFemale) {        
        StartCoroutine(AddBricksCo(badge, isFemale));
    }
    
    IEnumerator AddBricksCo(TBadgeInfo badge, bool isFemale) {
        if (badge == null) {
            yield break;
        }
        
        // Bars per pile come from config, with 150 as the default.
        int PILE = AppController.instance.GetIntConfig("goldbars_per_pile", 150);
        
        // RichGolden is set before the league and rank checks, so it still holds when no bricks
        // are built.
        RichGolden = badge.Count > PILE;

        // Bricks are built only for league 4 with a highest rank of 1 and a non-zero count.
        if (badge.League != COMPETITION_LEAGUE.LEAGUE_4) {
            yield break;
        }

        if (badge.Highest_rank != 1) {
            yield break;
        }
        
        int count = badge.Count;
        if (count == 0) {
            yield break;
        }
        
        Object brickAsset = Resources.Load("Saloon/goldbrick");
        
        // Yielding here and after each pile spreads the instantiation over several frames.
        yield return null;
        
        float h = 0;
        // Ceiling division: 320 bars with 150 per pile gives 2 + 1 = 3 piles.
        int max_pile = count / PILE + ((count % PILE == 0) ? 0 : 1);
        for (int i = 0; i < max_pile; i++) {
            // The first pile takes the remainder and the others are full; for 320 bars, pile 0
            // gets 320 − 2 × 150 = 20, and piles 1 and 2 get 150 each.
            int total = (i == 0) ? (count - (max_pile - 1) * PILE) : PILE;
            // h ends as the tallest pile's top-row height, which sizes and places the sparks.
            h = Mathf.Max(h, addGoldBrickPile(total, i, brickAsset));
            yield return null;
        }
        
        // The spark size and offset below depend on at most one pile's worth of bars.
        int _count = Mathf.Min(count, PILE);

        GameObject go = GameObject.Instantiate(Resources.Load("Saloon/SparksWhite")) as GameObject;
        ParticleSystem ps = go.GetComponentInChildren<ParticleSystem>();
        // The particle system's parent is reparented under this character and placed at its
        // origin.
        ps.transform.parent.parent = this.transform;
        ps.transform.parent.localPosition = Vector3.zero;
        // Fewer than 5 bars pushes the sparks right by 0.4 per missing bar: 2 bars gives 0.1 + 3 ×
        // 0.4 = 1.3, and rich badges add another 0.7.
        float psx = 0.1f + ( _count>=5 ?0:(5 - _count)) * 0.4f;
        if( this.RichGolden )
            psx += 0.7f;
        ps.transform.localPosition = new Vector3(psx, h / 2.0f, -0.9f);
        // The width grows with the bar count up to 5 bars, and the height follows the pile height.
        ps.transform.localScale = new Vector3(0.85f * (_count >= 5 ? 1f : (((float)_count) / 5f)), h / 10f, 1);
        // The rate moves from 0.5 toward the prefab's own rate by a factor of count / 100, so at
        // 150 bars the factor is 1.5 and the rate ends above the prefab value.
        ps.emissionRate = 0.5f + (((float)_count / (float)5) / (float)20) * (ps.emissionRate - 0.5f);
       
        // Stopping the system and toggling its object across two frames means Play starts from a
        // stopped, freshly enabled system.
        ps.Stop();
        ps.gameObject.SetActive(false);
        yield return null;
        
        ps.gameObject.SetActive(true);
        yield return null;
        ps.Play();        
    }
    
    /// <summary>
    /// Only RichGolden characters react. Showing saves the angles, removes the x angle and turns 25
    /// degrees on y, moves the avatar +0.7 on x and the sparks −1 on x; hiding restores the angles
    /// and reverses both moves, so show and hide calls must alternate.
    /// </summary>
    public void OnShowDetail(bool show = true)
    {
        if( RichGolden )
        {
          if(show)
          {
            this.originalEulerAngles = this.transform.localEulerAngles;
            this.transform.localEulerAngles -= new Vector3(this.originalEulerAngles.x,25.0f,0.0f);
            if( null != avatarComponents ) 
                avatarComponents.AvatarTransform.localPosition -= Vector3.left * 0.7f;
            if( null !=this.sparks )
              this.sparks.localPosition -= Vector3.left * -1f;
          }else
          {
            this.transform.localEulerAngles = this.originalEulerAngles;
            if( null != avatarComponents )
                avatarComponents.AvatarTransform.localPosition += Vector3.left * 0.7f;
            if( null !=this.sparks )
              this.sparks.localPosition += Vector3.left * -1f;
            
          }
        }
    }
    
    /// <summary>
    /// Builds one pile of bricks in rows of five, merges their meshes into the first brick's mesh
    /// filter, removes the other brick objects and returns the height of the top row.
    /// </summary>
    private float addGoldBrickPile(int count, int pile, Object o) {
       
        MeshFilter[] fs = new MeshFilter[count];
   
        CombineInstance[] combine = new CombineInstance[count];

        float scale = 0.65f;
	
        float x0 = -3.5f * scale;
       
        int xp = 0;
        int sp = 0;
        
        float mh = 0;
        scale *= 0.85f;
        for (int i = 0; i < count; i++) {
		
            GameObject brick = GameObject.Instantiate(o) as GameObject;
			
            brick.transform.parent = this.transform;
            brick.transform.localScale = new Vector3(scale, 0.65f, scale * 0.5f);
			
            // Row sp sits at 0.5 + sp × 0.585, so the third row (sp = 2) is at 1.67.
            mh = 0.5f + sp * 0.65f*0.9f;
		
     		// With xp running 0 to 4, bricks are placed right to left, and each further pile sits
     		// 1.5 farther back on z.
     		brick.transform.localPosition = new Vector3(1.2f + x0 + 1.4f * scale * (4 - xp), mh, -1.8f - 1.5f * pile);
             fs[i] = brick.GetComponentInChildren<MeshFilter>();
             
            combine[i].mesh = fs[i].sharedMesh;
            // Combined vertices come out in world space; the first brick is then moved to the
            // world origin with zero rotation and unit scale so that they are not transformed a
            // second time.
            combine[i].transform = fs[i].transform.localToWorldMatrix;
            if (i > 0) {
                // Only the first brick stays active, because it carries the merged mesh.
                brick.SetActive(false);
            }

            xp++;
            // After every fifth brick the next row starts: width shrinks by 0.006 while above 0.1,
            // and the row shifts right by 0.0168.
            if (xp >= 5) {
                xp = 0;
                if (scale > 0.1f) {
                    scale -= 0.006f;
                }
                x0 += 0.0168f;
                sp++;
            }
        }
        
        int MAX_PILE = AppController.instance.GetIntConfig("goldbars_max_piles", 2);
		// A configured zero falls back to 2 so the division below stays finite.
		if( MAX_PILE == 0 )
			MAX_PILE =2;
        float fC = 1.0f/((float)MAX_PILE); 
        // The tint moves from white toward the gold color by pile / MAX_PILE; with 2 piles, pile 0
        // is white and pile 1 is halfway.
        Color p = Color.Lerp(Color.white, new Color(0xBA/255.0f, 0x80/255.0f, 0.0f), fC * pile);
        fs[0].mesh = new Mesh();
        fs[0].mesh.CombineMeshes(combine);
        fs[0].transform.parent.localScale = Vector3.one;
        fs[0].transform.localScale = Vector3.one;
        fs[0].transform.position = Vector3.zero;
        fs[0].transform.eulerAngles = Vector3.zero;
        
        
        fs[0].renderer.material.SetColor("_Color", p);
        for (int i = 1; i < count; i++) {
            
            
            // From brick 1 onward, each mesh filter's parent object is destroyed, because those
            // meshes now live in the combined mesh.
            Object.Destroy(fs[i].transform.parent.gameObject);
        }
        
        
	
        // mh holds the height of the last row placed, which is the top of the pile.
        return mh;
    }
}

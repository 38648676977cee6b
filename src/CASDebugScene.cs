/*
 * Test scene that builds one avatar under avatarParentObject and plays the animation chosen in the
 * inspector. Once the avatar base assets are ready, it creates the player from clothing JSON,
 * waits until the player can animate, and parents it. It then plays a sit animation, the idle
 * loop, or the idle loop plus a random pick from a fixed list every five seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CASDebugScene : MonoBehaviour {

	public Gender gender;
    public AvatarAnimState whatAnim;
    public DealerState isDealer;
    public Transform avatarParentObject;

    /// <summary>
    /// Added to this object in Start before PrepareAvatar is started, since that coroutine plays
    /// every animation through it.
    /// </summary>
    private CASAnimation animations;
    private List<CASAnimation.Type> anims;

    private CASPlayer avatar;

    #region Lifecycle

    void Start() {
        AppController controller = AppController.instance;
        AvatarAssetManager assetMgr = AvatarAssetManager.Instance;
        assetMgr.Begin();
        
        animations = gameObject.AddComponent<CASAnimation>();
        StartCoroutine("PrepareAvatar");

    }

    private IEnumerator PrepareAvatar() {
        // Polls once per frame, because the avatar cannot be created before the base assets are
        // prepared.
        while (!AvatarAssetManager.Instance.basePrepared) {
            yield return new WaitForEndOfFrame();
        }

        avatar = CASPlayer.CreatePlayer(GetAvatarClothes(), null, string.Empty);
        avatar.isDealer = isDealer == DealerState.Dealer;

        while (!avatar.canPlayAnimation) {
            yield return null;
        }

        avatar.transform.parent = avatarParentObject.transform;
        avatar.transform.localPosition = Vector3.zero;
        avatar.transform.localEulerAngles = Vector3.zero;
        avatar.transform.localScale = Vector3.one;

        

        if (whatAnim == AvatarAnimState.Sit) {
            animations.PlayAnimation(avatar, CASAnimation.Type.Sit, 1.0f, -1);
        } else if (whatAnim == AvatarAnimState.Idle) {
            avatar.RestartIdleLoop(animations);
        } else if (whatAnim == AvatarAnimState.Random) {
            avatar.RestartIdleLoop(animations);
            AddRandomAnims();
            StartCoroutine(PlayRandomAnimation());
        }
    }

    private void AddRandomAnims() {
        anims = new List<CASAnimation.Type>();
        anims.Add(CASAnimation.Type.Check);
        anims.Add(CASAnimation.Type.BigLoss);
        anims.Add(CASAnimation.Type.ToughLoss);
        anims.Add(CASAnimation.Type.CalledMyBustedHand);
        anims.Add(CASAnimation.Type.Thinking);
        anims.Add(CASAnimation.Type.Waiting);
        anims.Add(CASAnimation.Type.Hit);
        anims.Add(CASAnimation.Type.Stand);
    }
    
    IEnumerator PlayRandomAnimation() {
        while (true) {
            yield return new WaitForSeconds(5.0f);
            int randomIndex = Random.Range(0, anims.Count);
            CASAnimation.Type type = anims[randomIndex];
            // With a non-dealer setting, the avatar's dealer flag flips on each pick, so
            // successive animations alternate between both flag values. A dealer setting leaves
            // the flag true.
            if (isDealer == DealerState.NonDealer) {
                avatar.isDealer = !avatar.isDealer;
            }
            animations.PlayAnimation(avatar, type, 1.0f, -1);
        }
    }

    #endregion

    string GetAvatarClothes() { 
        if (gender == Gender.Male) {
            return CASSettings.GetNPCClothes();
        } else {
            // A fixed outfit, encoded as a JSON object mapping each slot to an item name, which is
            // the form CreatePlayer receives.
            Hashtable s = new Hashtable();
            s.Add("hair", "male_hair_001_darkengolden");
            s.Add("bottom", "male_bottom_straightjeans01_pantalones");
            s.Add("bodybase", "male_bodybase_001_004");
            s.Add("top", "male_top_turndown01_linenwhite");
            s.Add("boots", "male_boots_boots05_leatherbrown");
            s.Add("head", "male_head_normal");
            return MiniJSON.JsonEncode(s);
        }
    }
}

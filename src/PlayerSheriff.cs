/*
 * Plays a one-shot sheriff entrance. Start snaps the object to its start local position and tweens
 * only x to the shooting position in 0.1 s. When that tween completes, SheriffShoot runs: it
 * spawns the gun-fire effect beside the sheriff, plays the shot clip and schedules MoveOut two
 * seconds later. MoveOut tweens x back in 0.3 s and then destroys the object, so each instance
 * runs this cycle once.
 */
using UnityEngine;

public class PlayerSheriff : MonoBehaviour
{
    public AudioClip sheriffGunFire;
    private Vector3 INIT_LOCAL_POSITION = new Vector3(5f, -4.55f, 40f);
    private Vector3 SHOOT_LOCAL_POSITION = new Vector3(4.4f, -4.55f, 40f);
    /// <summary>
    /// Local position of the spawned effect, measured in the sheriff's parent space, because the
    /// effect is reparented there.
    /// </summary>
    private Vector3 gunFirePosition = new Vector3(-90f, 72f, -30f);
    public GameObject gunFirePrefab;

    // Use this for initialization
    public void Start ()
    {
        MoveIn();
    }

    public void SheriffShoot ()
    {
        GameObject gunFire = (GameObject)Instantiate(gunFirePrefab);
        // The parent is set before localPosition, so gunFirePosition is read in the parent's space
        // rather than in world space.
        gunFire.transform.parent = transform.parent;
        gunFire.transform.localPosition = gunFirePosition;

        AudioController.PlaySoundClip(sheriffGunFire, gameObject, false);
        // Invoke looks the method up by its string name, so renaming MoveOut silently breaks the
        // exit.
        Invoke("MoveOut", 2f);
    }

    public void DestroySheriff ()
    {
        Destroy(gameObject);
    }

    public void MoveIn ()
    {
        transform.localPosition = INIT_LOCAL_POSITION;
        // Only x is animated; y and z keep the values set on the line above.
        iTween.MoveTo(gameObject, iTween.Hash (
            "isLocal", true,
            "x", SHOOT_LOCAL_POSITION.x,
            "time" , 0.1f, 
            "oncomplete" , "SheriffShoot",
            "oncompletetarget" , gameObject,
            "transition" , "easeInOutSine"
        ));
    }

    public void MoveOut ()
    {
        iTween.MoveTo(gameObject, iTween.Hash (
            "isLocal", true,
            "x", INIT_LOCAL_POSITION.x,
            "time" , 0.3f, 
            "oncomplete" , "DestroySheriff",
            "oncompletetarget" , gameObject,
            "transition" , "easeInOutSine"
            ));
    }

}

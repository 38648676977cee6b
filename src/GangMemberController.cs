/*
 * Avatar controller for one hideout member, extending CharacterBaseController. Init records the
 * role and offline flag, attaches a role caption from the scene's memberRoleText prefab, and puts
 * a cube marker above the local player. InitStateUpdate finishes setup once avatar dressing has
 * been generated. StepForward and StepBack play the animations the detail view uses.
 */
using UnityEngine;

public class GangMemberController : CharacterBaseController
{
    public const int COMMON_MEMBER = 0;
    public const int TOP_SPENDER = 1;
    public const int TOP_KILLER = 2;
    public const int TOP_ROBBER = 3;
    /// <summary>
    /// FUNDER has no caption case in Init, and GangHideoutScene only passes roles 0 to 3.
    /// </summary>
    public const int FUNDER = 4;

    private int role;
    private bool offline;

    private string expressionClipKey;
	
	public void Init (long id, AvatarComponents avatarComponents, int role, bool offline)
	{
        base.Init (id, avatarComponents);

        //Role text
        this.role = role;
        this.offline = offline;
        if (role != COMMON_MEMBER) {
            // Needs GangHideoutScene.instance to be set already, which its Awake does before Start
            // creates members. Roles outside 1–3 still get the caption object, with the prefab's
            // text left unchanged.
            GameObject roleName = Instantiate (GangHideoutScene.instance.memberRoleText) as GameObject;
            roleName.transform.parent = transform;
            roleName.transform.localPosition = new Vector3 (1.242081f, 7.309964f, 0);
            roleName.transform.localScale = new Vector3 (0.4021995f, 0.5501718f, 1f);
            TextMesh textMesh = roleName.GetComponent<TextMesh> ();
            switch (role) {
            case TOP_SPENDER:
                textMesh.text = HNStrings.Get (HNString.TOP_SPENDER);
                break;
            case TOP_KILLER:
                textMesh.text = HNStrings.Get (HNString.TOP_KILLER);
                break;
            case TOP_ROBBER:
                textMesh.text = HNStrings.Get (HNString.TOP_ROBBER);
                break;
            default:
                break;
            }
        }

        // Only the local player's member gets this cube marker above the avatar.
        if (id == UserContext.instance.me.Id) {
            GameObject mark = GameObject.CreatePrimitive (PrimitiveType.Cube);
            mark.transform.parent = transform;
            mark.transform.localPosition = new Vector3 (0.2f, 13f, 0f);
        }
	}

	protected override void InitStateUpdate ()
	{
		// Setup waits until dressing generation has finished; until then this does nothing and the
		// status is left unchanged.
		if (!avatarDressing.IsGenerating)
		{
			avatarComponents.AvatarTransform.localScale = Vector3.one * 7.0f;

			//Add collider
            avatarMisc.AddBoxCollider ();

            // For offline (dead) members the generated bodybase is removed and a cube stands in
            // its place.
            if (offline) {
                avatarDressing.DestroyCategory ("bodybase");
                GameObject metonymyBody = GameObject.CreatePrimitive (PrimitiveType.Cube);
                metonymyBody.transform.parent = transformRef;
                metonymyBody.transform.localPosition = new Vector3 (0f, 5.097739f, 0.71945f);
                metonymyBody.transform.localScale = new Vector3 (2.312725f, 9.854224f, 1f);
            }
			
			status = Status.Play;
		} 
	}

    public void StepForward ()
    {
        avatarAnim.Play ("Saloon_OpponentChallengedBody");
    }

    public void StepBack ()
    {
        avatarAnim.Play ("Saloon_CancellationChallengeBody");
    }
}

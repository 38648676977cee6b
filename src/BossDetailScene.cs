/*
 * Shows a saloon mission boss's detail screen and turns the player's challenge tap into a server
 * request. Open instantiates the prefab, hands it the boss character and pushes it onto the scene
 * stack. Start then enables the challenge button and fills in the boss name from the mission
 * manager. OnChallenge disables the scene and sends the challenge. The server answers through
 * OnChallengedMessage, which starts a coroutine that closes the character's detail before
 * AppController prepares the duel, or through OnChallengeFailedMessage, which restores the scene.
 */
using UnityEngine;
using System.Collections;

public class BossDetailScene : PlayerDetailScene {
    public static BossDetailScene Open(SaloonMissionBossCharacter character, HNSceneManager.SCENE_TRANSITION transition, bool isBossScene = false) {
        GameObject prefab =
            (GameObject)GameObject.Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", "BossDetailScene"));
        BossDetailScene controller = prefab.GetComponent<BossDetailScene>();

        controller.character = character;
        controller.isReadyToShow = false;

        HNSceneManager.instance.PushScene(controller, transition);

        return controller;
    }

    /// <summary>
    /// Set by OnChallenge and cleared on failure; a ChallengedMessage counts as a duel this scene
    /// started only while it is true.
    /// </summary>
    private bool waitingChallenge = false;
    private SaloonMissionBossCharacter bossCharacter = null;


    protected override void Start() {
        base.Start();
        this.EnableChallenge(true);

        // Typed view of the inherited character, needed for MissionGUID and RetrieveDesc; the cast
        // gives null if the character is another type.
        this.bossCharacter = character as SaloonMissionBossCharacter;
        this.SetBossName();
    }

    /// <summary>
    /// Left empty so the inherited player-info refresh does nothing; this screen shows only the
    /// name set by SetBossName.
    /// </summary>
    protected override void UpdatePlayerInfo() {
    }

    protected void SetBossName() {
        string bossName = UserContext.instance.missionManager.GetBossDesc(this.bossCharacter.MissionGUID).Name;
        Hashtable data = new Hashtable() {
            {"name", bossName},
        };
        this.viewController.LoadData(data);
    }

    public void OnChallenge(GameObject go) {
        // Disabling the scene blocks further taps until the server replies;
        // OnChallengeFailedMessage turns it back on.
        this.Enable = false;
        this.waitingChallenge = true;
        this.SendChallengeBossMessage(this.bossCharacter.MissionGUID, this.bossCharacter.RetrieveDesc().BossID);
    }

    public bool OnChallengedMessage(ChallengedMessage msg) {

        // Only treat if in es scene
        if (!this.IsCurrentScene()) {
            // False leaves the message unhandled here when another scene is on top.
            return false;
        }

        if (msg.Item_config_update != null) {
            ItemConfigManager.OnGetItemConfigResponseMessage(msg.Item_config_update);
        }

        // Example: with waitingChallenge true and an opponent id of 1000000000 or more,
        // initiatedDuel is true; an id below that, or no pending challenge, gives false.
        bool initiatedDuel = waitingChallenge && !(msg.Opponent.Id < 1000000000L);

        // Returns true at once as handled, while the coroutine finishes the transition over later
        // frames.
        StartCoroutine(this.PrepareGoToChallengeCo(msg, initiatedDuel));
        return true;
    }

    public bool OnChallengeFailedMessage(ChallengeFailedMessage msg) {
        // Undoes OnChallenge: re-enables the scene and the button, clears the pending flag and
        // flags the state board for refresh. It returns false, so the message is not reported as
        // handled.
        this.Enable = true;
        this.character.shouldUpdateStateBoard = true;
        this.waitingChallenge = false;
        this.EnableChallenge(true);
        return false;
    }


    public void SendChallengeBossMessage(int missionID, long bossID) {
        ChallengeMissionBossMessage challenge = new ChallengeMissionBossMessage();
        challenge.Mission_id = missionID;
        challenge.Mission_boss_id = bossID;
        SocketsManager.instance.Send(challenge);
    }

    public IEnumerator PrepareGoToChallengeCo(ChallengedMessage msg, bool initiatedDuel) {
        if (this.character != null) {
            this.character.OnCloseDetail(false);
            // Waits out the named avatar animation so the detail closes visibly before the
            // challenge is prepared.
            yield return new WaitForSeconds(this.character.AvatarAnimationLength("Saloon_CancellationChallengeBody"));
        }

        AppController.instance.PrepareChallenge(msg, initiatedDuel, false);
    }

    public void EnableChallenge(bool enabled) {
        (this.viewController as BossDetailSceneViewController).EnableChallenge(enabled);
    }
}

using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// Keeps one avatar per listed gang member, in list order, and keeps the brief view in step with
/// them.
/// </summary>
public class HideoutCharacterManager : HNBaseBehaviour
{
    #region non-public data
    [SerializeField] private HideoutPlayersBriefView hideoutBriefView;
    private List<long> characterIds = new List<long>();
    private Dictionary<long, HideoutCharacter> idToCharacter = new Dictionary<long, HideoutCharacter>();
    #endregion

    /// <summary>
    /// Characters stand in a row along negative x, POSITION_INTERVAL apart and shifted left by
    /// POSITION_BASE.
    /// </summary>
    public static float DEFAULT_POSITION_INTERVAL = 5f;
    public static float POSITION_INTERVAL = DEFAULT_POSITION_INTERVAL;
    public static float POSITION_BASE = 0f;
    #region get set
    public int characterCount { get { return characterIds.Count; } }
    #endregion

    public bool shouldUpdateCharacters = true;

    #region Unity Callback Methods
    void Awake()
    {
    }

    void Start()
    {
        CacheReferences();
        hideoutBriefView.SetVisible(false);
        Begin();
    }

    /// <summary>
    /// Nothing is synced until avatar assets are ready and while the hideout is hidden.
    /// </summary>
    void Update()
    {
        if (!AvatarAssetManager.Instance.basePrepared)
        {
            return;
        }
        if (!shouldUpdateCharacters)
        {
            return;
        }
        foreach (HideoutCharacter c in this.idToCharacter.Values)
        {
            this.hideoutBriefView.SetPlayerBriefViewVisible(c.id, c.WasVisibleLastFrame);
        }
    }
    #endregion

    #region Interface Methods
    /**
     * Destroy extra characters and play enter animation for new arriving ones
     * Now this relies on the assumption that all instantiated characters are returning the same AvatarComponents,
     * but let's see whether it holds in the future
     */
    public void UpdateCharacters(ReadOnlyCollection<TGangPlayerBrief> gangPlayers)
    {
        // reset character ids
        this.characterIds.Clear();

        // queued found characters
        Dictionary<long, HideoutCharacter> keepingCharacters = new Dictionary<long, HideoutCharacter>();
        for (int i = 0; i < gangPlayers.Count; ++i)
        {
            TGangPlayerBrief player = gangPlayers[i];
            if (this.idToCharacter.ContainsKey(player.Id))
            {
                HideoutCharacter character = this.idToCharacter[player.Id];

                // update character visual status
                character.UpdateCharacter(player);

                // set position
                character.TransformRef.localPosition = CalculatePosition(i);

                // prepared for next update
                keepingCharacters[player.Id] = character;
                // Removing matched ids here is what keeps them out of the destruction loop below.
                this.idToCharacter.Remove(player.Id);
            }
            else
            {
                // should be a new player, create character for him
                HideoutCharacter character = HideoutCharacter.CreateCharacter(player, i, CharacterPhysicalCondition.NORMAL);

                // apply basic settings
                character.TransformRef.parent = this.transformRef;
                character.TransformRef.localPosition = CalculatePosition(i);

                // prepared for next update
                keepingCharacters[player.Id] = character;
            }

            // cache ids
            this.characterIds.Add(player.Id);
        }

        // Destroy extra character no longer in gang
        foreach (HideoutCharacter character in this.idToCharacter.Values)
        {
            character.DestroyCharacter();
        }

        // switch to current information
        this.idToCharacter = keepingCharacters;

        this.hideoutBriefView.UpdateBriefView(gangPlayers);
    }

    /// <summary>
    /// Index 2 with the default interval and base 0 gives (-10, 0, 0.65).
    /// </summary>
    private Vector3 CalculatePosition(int index)
    {
        return new Vector3(-POSITION_INTERVAL * index - POSITION_BASE, 0, 0.65f);
    }

    /**
     * called when the hideout scene show up
     */
    public void DidAppear()
    {
        // One destroyed character stops the loop, so later characters do not show their state
        // board.
        this.shouldUpdateCharacters = true;
        this.SetBriefViewVisible(true);
        foreach (var character in this.idToCharacter.Values)
        {
            if (!character)
            {
                // this happens on scene fading out
                return;
            }
            character.ShowStateBoard();
        }
    }

    /**
     * called when hideout scene hide
     */
    public void WillDisappear()
    {
        this.shouldUpdateCharacters = false;
        this.SetBriefViewVisible(false);
        foreach (var character in this.idToCharacter.Values)
        {
            // Characters in the detail scene keep their state board showing.
            if (!character || character.isInDetailScene)
            {
                continue;
            }
            character.HideStateBoard();
        }
    }

    public HideoutCharacter GetMyCharacter()
    {
        if (this.idToCharacter.ContainsKey(UserContext.instance.me.Id))
        {
            return this.idToCharacter[UserContext.instance.me.Id];
        }
        return null;
    }

    public HideoutCharacter GetCharacter(long id)
    {
        if (this.idToCharacter.ContainsKey(id))
        {
            return this.idToCharacter[id];
        }
        return null;
    }

    /**
     * Get the current list of characters, ordered from left to right
     * Should not modify list, as it's not guaranteed it won't be used anywhere else
     */
    public List<HideoutCharacter> GetAllCharacters()
    {
        var ret = new List<HideoutCharacter>();
        for (var i = 0; i < this.characterIds.Count; ++i)
        {
            if (this.idToCharacter.ContainsKey(this.characterIds[i]))
            {
                ret.Add(this.idToCharacter[this.characterIds[i]]);
            }
        }
        return ret;
    }

    public void SetBriefViewVisible(bool visible)
    {
        if (this.hideoutBriefView)
        {
            this.hideoutBriefView.SetVisible(visible);
        }
    }
    #endregion Interface Methods

}

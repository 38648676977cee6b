/*
 * Keeps the saloon's player avatars in step with the add, remove and update id queues held in
 * UserContext, and places boss characters in front of them. Start puts the own id first in the add
 * queue, and a repeating list-players request runs while this component exists. Update drives a
 * three-phase loop: HANDLING drains the queues and creates at most one queued character per frame,
 * FINISHED rebuilds the brief-view id array, and IDLE drains the queues again only after a message
 * was popped and analyzed. Characters stand along the negative x axis by indexInSaloon, removals
 * leave holes that the farthest character fills, and bosses push every index above 0 further out
 * through POSITION_BASE.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SaloonCharacterManager : HNBaseBehaviour, IMissionListListener
{
	public const float DEFAULT_POSITION_INTERVAL = 5;
	public const float DEFAULT_POSITION_BASE = 10.0f;
	/// <summary>
	/// Static and recomputed by UpdateBosses, so every instance shares the current boss-adjusted
	/// values; the DEFAULT_ constants above keep the starting values.
	/// </summary>
	public static float POSITION_INTERVAL = 5;
	public static float POSITION_BASE = 10.0f;
	protected SaloonPlayersBriefView saloonBriefView;
		
	[HideInInspector]
	public WildcatCharacter wildcatCharacter;
	
	private bool wildcatInited = false;
	private GameObject movieObj;
	
	/// <summary>
	/// Static target of HighlightCharacter and UnhighlightCharacter; both do nothing while it is
	/// null.
	/// </summary>
	public static SaloonCharacter  highlightedCharacter;

	/// <summary>
	/// Keyed by player id; each value carries its slot as indexInSaloon, and the own character sits
	/// at index 0 because its id is queued first.
	/// </summary>
	private Dictionary<long, SaloonCharacter> characters = new Dictionary<long, SaloonCharacter>(16);
	private SaloonCharacter me;
	private List<SaloonMissionBossCharacter> bossCharacters = new List<SaloonMissionBossCharacter>();

	private enum Phase
	{
		IDLE,
		HANDLING,
		FINISHED
	}
	
	private Phase handlePhase = Phase.HANDLING;
	
	/// <summary>
	/// Ids waiting for an avatar; UpdateInitQueue takes one per call, so creation is spread over
	/// frames.
	/// </summary>
	private List<long> initQueue = new List<long>();
	/// <summary>
	/// Indexes freed by RemoveCharacterFromSaloon, consumed by UpdateCharacterPositions.
	/// </summary>
	private List<int> positionHoles = new List<int>();
	
	public bool shouldUpdateCharacters = true;
	
	void Start()
	{
		CacheReferences();
		
		// add yourself
		if(!UserContext.instance.playersNeedAddInSaloon.Contains(UserContext.instance.me.Id))
		{
			// Inserting at position 0 makes the own character the first one created, so it gets
			// index 0 and the fixed front position.
			UserContext.instance.playersNeedAddInSaloon.Insert(0,UserContext.instance.me.Id);
		}
		
		// add other players
		if(UserContext.instance.onlinePlayers.Count > 0)
		{
			foreach(long id in UserContext.instance.onlinePlayers.Keys)
			{
				if(!UserContext.instance.playersNeedAddInSaloon.Contains(id))
				{
					UserContext.instance.playersNeedAddInSaloon.Add(id);
				}
			}
		}
		handlePhase = Phase.HANDLING;

		// List player should happen regardless of socket connected or not
		InvokeRepeating("SendListPlayersRequest",0,AppController.instance.GetIntConfig("listPlayersInterval", 5));
		if (!Settings.needConnectToServer)
		{
			// Without a server connection, three local players with ids one to three above the own
			// id are queued instead.
			MockPlayer(UserContext.instance.me.Id, 3);
		}

		Begin();
		if (saloonBriefView != null)
			saloonBriefView.InitViews();
	}
	
	public void RegisterToMissionManager()
	{
		HNDebug.Log("[SaloonCharacterManager] RegisterToMissionManager");
		UserContext.instance.missionManager.RegisterMissionListListener(this);
	}
	
	public void UnRegisterToMissionManager()
	{
		HNDebug.Log("[SaloonCharacterManager] UnRegisterToMissionManager");
		UserContext.instance.missionManager.UnRegisterMissionListListener(this);
	}
	
	//@impelement IMissionListListener
	public void NotifyGetMissionList()
	{
		HNDebug.Log ("NotifyGetMissionList");
		UpdateBosses();
		if (saloonBriefView != null)
	        saloonBriefView.CreateViewsForBosses();
    }

    /// <summary>
    /// Destroys the matching boss objects, but UpdateBosses then destroys the rest and rebuilds all
    /// bosses from the mission manager, so what remains depends on its current list.
    /// </summary>
    public void RemoveBoss(int MissionGUID)
    {
        for (int i = 0; i < bossCharacters.Count; i++)
        {
            if (bossCharacters[i].MissionGUID == MissionGUID)
                Destroy(bossCharacters[i].gameObject);
        }
        UpdateBosses();
    }

    /// <summary>
    /// Besides the bosses, resets the brief view and builds its views again.
    /// </summary>
    public void RemoveAllBosses()
    {
        for (int i = 0; i < bossCharacters.Count; i++)
        { 
            Destroy(bossCharacters[i].gameObject); 
        }
        UpdateBosses();
        saloonBriefView.ClearBossBriefView();
        saloonBriefView.ResetBriefViewsParent();
        saloonBriefView.InitViews();
    }

	void Update()
	{
		if(phase != BehaviourPhase.NORMAL)
		{
			return;
		}
		if(!AvatarAssetManager.Instance.basePrepared)
		{
			return;
		}
		if(!shouldUpdateCharacters)
		{
			return;
		}

		if(!wildcatInited)
		{
			AddWildcatCharacter();
		}
		if(!movieObj)
		{
			AddMovieObj();
		}

		switch(handlePhase)
		{
		case Phase.IDLE:
		{
			// Queues are only drained again when a message was popped and analyzed.
			if(HNMessageHandler.instance.PopMessageAndAnalyze())
			{
				UpdateCharacters();
			}
		}
			break;
		case Phase.HANDLING:
		{
			UpdateCharacters();
		}
			break;
		case Phase.FINISHED:
		{
			UpdateBriefView();
		}
			break;
		}

		//設定頭上文字
		foreach(SaloonCharacter character in characters.Values)
		{
			if (saloonBriefView!=null)
				saloonBriefView.SetPlayerBriefViewVisible(character.id, character.WasVisibleLastFrame);
		}
		
		if(wildcatCharacter != null && saloonBriefView != null)
		{
			saloonBriefView.SetWildCatBriefViewVisible(wildcatCharacter.IsVisible());
		}
		
		if(UserContext.instance.needsUpdate && me != null)
		{
			// The flag is left set: MyDetailTab clears it in LateUpdate once it has redrawn the
			// player's values.
			UserContext.instance.needsUpdate = true;

			// change the weapon effect
			Hashtable hashTable = ItemConfigManager.ShowWeaponEffect(UserContext.instance.me.Current_weapon);
			// Skipped until the own character exists.
			me.avatarMisc.SetWeaponEffectStatus(hashTable);
		}
		
	}

	private void OnDestroy()
	{
		CancelInvoke("SendListPlayersRequest");  
		UnRegisterToMissionManager();
		
		//解除製作的Avatar
		if(wildcatCharacter != null)
		{
			wildcatCharacter.UnspawnAvatar();
		}
	}
	
	/// <summary>
	/// Bosses use 1-based indexes; bossDescList must hold at least as many entries as the reported
	/// count. Example with the default interval 5 and base 10 and two bosses: the bosses stand at x
	/// -20 and -25, POSITION_BASE becomes 20, and character index 1 moves to -30, behind the last
	/// boss.
	/// </summary>
	private int UpdateBosses()
	{
		// The old boss objects go before the bosses are made again from the mission manager.
		foreach (SaloonMissionBossCharacter old in bossCharacters)
		{
			if (old) Destroy(old.gameObject);
		}
		bossCharacters.Clear();
		
		int amount=UserContext.instance.missionManager.GetCurrentBossesCount();
		
		List<MissionBossDesc> bossDescList = UserContext.instance.missionManager.GetCurrentBossesDesc();
		
		for (int i = 1; i <= amount; i++ )
		{
			SaloonMissionBossCharacter mbCharacter = SaloonMissionBossCharacter.CreateCharacter(bossDescList[(i-1)],transformRef,i);
			mbCharacter.transform.localPosition = CalculateBossPosition(i);
			bossCharacters.Add(mbCharacter);
		}
		POSITION_BASE = amount * POSITION_INTERVAL + DEFAULT_POSITION_BASE;
		RefreshCharacters();
		return amount;
	}

	/// <summary>
	/// Needed after POSITION_BASE changes, since positions are only computed when a character is
	/// placed or moved.
	/// </summary>
	private void RefreshCharacters()
	{
		foreach (SaloonCharacter c in characters.Values)
		{
			c.TransformRef.localPosition = CalculatePosition(c.indexInSaloon);
		}
	}
		
	/// <summary>
	/// Deletions run first, so an id removed and re-added in the same pass is seen as absent by
	/// CharacterExist and queued again; ids already present or queued are skipped. The shared
	/// UserContext lists are cleared after each pass.
	/// </summary>
	private void UpdateCharacters()
	{
		List<long> updateQueue = UserContext.instance.playersNeedUpdateInSaloon;
		List<long> deleteQueue = UserContext.instance.playersNeedRemoveInSaloon;
		List<long> newQueue = UserContext.instance.playersNeedAddInSaloon;

		// delete processing
		foreach(long id in deleteQueue)
		{
			RemoveCharacterFromSaloon(id);
		}
		deleteQueue.Clear();
		
		// create el valor new character
		foreach(long id in newQueue)
		{
			if(!CharacterExist(id))
			{
				initQueue.Add(id);
			}
		}
		newQueue.Clear();
		
		// update process
		foreach(long id in updateQueue)
		{
			// update where character not null
			if(characters.ContainsKey(id) && characters[id] != null)
			{
				characters[id].UpdatePlayerData();
			}
		}
		updateQueue.Clear();
		
		UpdateCharacterPositions();
		// The phase stays HANDLING while ids remain queued, so the next frame creates the next
		// one.
		handlePhase = UpdateInitQueue();
	}

	/// <summary>
	/// Example: characters at indexes 0, 1, 2 and 3, and index 1 is removed; the hole list is [1],
	/// the tail character at 3 moves to position 1, and index 3 is then free for the next created
	/// character, whose index is characters.Count, which is 3.
	/// </summary>
	private void UpdateCharacterPositions()
	{
		// sort holes from nearest to farthest
		positionHoles.Sort();
		
		// for each hole start with the nearest one, find the farthest character to fill it
		while(positionHoles.Count > 0)
		{
			// get the nearest hole
			int holeIndex = positionHoles[0];
			positionHoles.RemoveAt(0);
			
			// find the farthest character
			SaloonCharacter tailCharacter = FindTailCharacter();
			
			// compare the tail character's index with current hole
			if(tailCharacter == null || tailCharacter.indexInSaloon < holeIndex)
			{
				// The current hole is dropped, while the holes still in the list stay for a later
				// call.
				break;
			}
			
			// fill the hole with the tail character
			tailCharacter.TransformRef.localPosition = CalculatePosition(holeIndex);
			tailCharacter.indexInSaloon = holeIndex;
		}
	}
	
	/// <summary>
	/// The search starts at 0 with a strict comparison, so a character at index 0 is never
	/// returned, and null comes back when no character stands above 0.
	/// </summary>
	private SaloonCharacter FindTailCharacter()
	{
		int maxIndex = 0;
		SaloonCharacter tailCharacter = null;
		foreach(SaloonCharacter c in characters.Values)
		{
			if(c.indexInSaloon > maxIndex)
			{
				maxIndex = c.indexInSaloon;
				tailCharacter = c;
			}
		}
		
		return tailCharacter;
	}

	/// <summary>
	/// An unknown id that is neither created nor queued changes nothing.
	/// </summary>
	private void RemoveCharacterFromSaloon(long id)
	{
		int removeIndex = 0;
		
		if(characters.ContainsKey(id))
		{
			removeIndex = characters[id].indexInSaloon;
			characters[id].DestroyCharacter();
			characters.Remove(id);
			UserContext.instance.onlinePlayers.Remove(id);
			positionHoles.Add(removeIndex);
		}
		else // not exist yet, in the init queue
		{
			// Here removeIndex holds a list position in initQueue, not a saloon index.
			removeIndex  = initQueue.IndexOf(id);
			if(removeIndex >= 0)
			{
				initQueue.RemoveAt(removeIndex);
				UserContext.instance.onlinePlayers.Remove(id);
			}
		}
	}

	/// <summary>
	/// Builds one slot per other player, where slot k-1 holds the id at index k and 0 means empty.
	/// Example with three others at indexes 1, 2 and 5: slots 0 and 1 are filled, the id at index 5
	/// goes into free slot 2 and its indexInSaloon becomes 3; only the index changes, the transform
	/// is not moved here.
	/// </summary>
	private void UpdateBriefView()
	{ 
		if(saloonBriefView && characters.Count > 0)
		{
			long[] ids = new long[characters.Count-1];
			
			List<long> unallocated = new List<long>();
			
			foreach(KeyValuePair<long, SaloonCharacter> pair in characters)
			{
				if(pair.Key == UserContext.instance.me.Id)
				{
					continue;
				}
				else if(pair.Value.indexInSaloon <= ids.Length)
				{
					ids[pair.Value.indexInSaloon-1] = pair.Key;
				}
				else
				{
					unallocated.Add(pair.Key);
				}
			}
			
			// allocate a free position for unallocated characters
			int j = 0;
			for(int i = 0; i < unallocated.Count; ++i)
			{
				for(; j < ids.Length; ++j)
				{
					if(ids[j] == 0)
					{
						ids[j] = unallocated[i];
						// The pre-increment both stores the 1-based index and moves j past the
						// filled slot for the next unallocated id.
						characters[unallocated[i]].indexInSaloon = ++j;
						break;
					}
				}
			}
			unallocated.Clear();
			
			saloonBriefView.RefreshOpponentsBriefView(ids);
		}
		
		// Set even when no brief view exists, so the loop always moves on to IDLE.
		handlePhase = Phase.IDLE;
	}
	
	private Phase UpdateInitQueue()
	{
		if(initQueue.Count > 0)
		{
			long id = initQueue[0];
			initQueue.RemoveAt(0);
			
			if(!characters.ContainsKey(id))
			{
				// The new index and position both use the count before adding, so indexes grow 0,
				// 1, 2 as characters are created; if creation returns null the id is not queued
				// again.
				SaloonCharacter character = SaloonCharacter.CreateCharacter(id, characters.Count, -1, CharacterPhysicalCondition.HEALTHY);

				if(character != null)
				{
					character.TransformRef.parent = this.transformRef;
					character.TransformRef.localPosition = CalculatePosition(characters.Count);
					characters.Add(id, character);

					if(id == UserContext.instance.me.Id)
					{
						// I have created yet
						this.me = character;
					}
				}
			}
		}

		return initQueue.Count == 0 ? Phase.FINISHED : Phase.HANDLING;
	}

	/// <summary>
	/// The wildcat and every character with an index below count must be PREPARED, and the prepared
	/// number must reach min(count, characters.Count). Example: count 3, prepared characters at 0,
	/// 1 and 4 gives 2 below 3, so false.
	/// </summary>
	public bool IsAvatarsPrepared(int count)
	{
		if(!wildcatInited || wildcatCharacter.status != CharacterBaseController.Status.PREPARED)
		{
			return false;
		}

		float characterIsPrepared = 0;

		foreach(long id in characters.Keys)
		{
			if(characters[id].indexInSaloon < count)
			{
				if(characters[id].status == CharacterBaseController.Status.PREPARED)
				{
					++characterIsPrepared;
				}
				else
		        {
					return false;
		        }
			}
		}

		// not enough characters yet
		if(characterIsPrepared < Mathf.Min(count, characters.Count))
		{
			return false;
		}

		return true;
	}

	public bool CharacterExist(long id)
	{
		return characters.ContainsKey(id) || initQueue.IndexOf(id) >= 0;
	}

	public int CurrentCharacterCount()
	{
        // it doesn't count wildcard, because the wildcard will help to fill up.
		if (wildcatCharacter)
			return characters.Count;
		return characters.Count-1;
	}

	private void AddWildcatCharacter()
	{
		wildcatCharacter = WildcatCharacter.CreateCharacter(true,false);
		wildcatCharacter.TransformRef.parent=this.transformRef;
		wildcatInited = true;
	}
	private void AddMovieObj()
	{
		movieObj = Movies.Open();
		movieObj.transform.parent=this.transformRef;
	}

	private void SendListPlayersRequest() 
	{	
		ListPlayersMessage msg = new ListPlayersMessage();
		msg.Version = UserContext.instance.lastVersion;
	
		GetBoardPlayersBriefMessage boardMessage = new GetBoardPlayersBriefMessage();
		boardMessage.Version = UserContext.instance.boardVersion;
		boardMessage.Shitlist_players_info = new List<TPlayerStateInfo>();
		boardMessage.Fb_players_info = new List<TPlayerStateInfo>();
		msg.Board_message = boardMessage;

		SocketsManager.instance.Send(msg);
	}
	
	/// <summary>
	/// Index 0 uses the default base, so the own character stays at x -15 with the default values
	/// however many bosses exist; index 1 without bosses is at -20, index 2 at -25.
	/// </summary>
	private static Vector3 CalculatePosition(int index)
	{
		
		if(index == 0)
		{
			return new Vector3(-POSITION_INTERVAL - DEFAULT_POSITION_BASE, 0, 0.65f);
		}
		else
		{
			return new Vector3(-POSITION_INTERVAL * (index + 1) - POSITION_BASE, 0, 0.65f);
		}
	}

    private static Vector3 CalculateBossPosition(int index)
    {
        return new Vector3(-POSITION_INTERVAL * (index + 1) - DEFAULT_POSITION_BASE, 0, 0.65f);
    }
	/// <summary>
	/// Resetting to HANDLING makes the next Update drain any queued changes made while the saloon
	/// was hidden.
	/// </summary>
	public void DidAppear()
	{
		shouldUpdateCharacters = true;
		handlePhase = Phase.HANDLING;
		
		if(saloonBriefView == null)
		{
			saloonBriefView  = SaloonPlayersBriefView.CreateView();
		}
		saloonBriefView.SetVisible(true);

		foreach(SaloonCharacter character in characters.Values)
		{
			if(!character)
			{
				return;
			}
			character.ShowStateBoard();
		}
	}
	
	/// <summary>
	/// Characters shown in a detail scene keep their state board.
	/// </summary>
	public void WillDisappear()
	{
		shouldUpdateCharacters = false;
		
		if(saloonBriefView)
		{
			saloonBriefView.SetVisible(false);
		}

		foreach(SaloonCharacter character in characters.Values)
		{
			if(!character || character.isInDetailScene)
			{
				continue;
			}
			character.HideStateBoard();
		}
	}

	private void MockPlayer(long myId, int count)
	{
        System.Collections.Hashtable[] DressingData = GameUtils.MockDiffDressings(count);

		for (int i = 0; i < count; ++i)
		{
			var playerId = myId + i + 1;

			HNPlayer Player = new HNPlayer();
			// Each mock player gets its own dressing from the generated array, so count and array
			// length must match.
			Player.Dressing = MiniJSON.JsonEncodeToBinary(DressingData[i]);
			UserContext.instance.onlinePlayers.Add(playerId, Player);
			UserContext.instance.playersNeedAddInSaloon.Add(playerId);
		}
	}

	/// <summary>
	/// Hands out the live dictionary, so changes by callers change this manager's state.
	/// </summary>
	public Dictionary<long, SaloonCharacter> GetAllSaloonCharacters()
	{
		return this.characters;
	}
	
	public List<SaloonMissionBossCharacter> GetBossCharacters()
	{
		return this.bossCharacters;
	}
	
	public bool IsCharacterReadyToShow(long id)
	{
		if (characters.ContainsKey(id))
		{
			return characters[id].ReadyToShow;
		}
		return false;
	}
	
	/// <summary>
	/// Returns the first character found with that index, or false when none has it.
	/// </summary>
	public bool IsCharacterReadyToShow(int index)
	{
		SaloonCharacter character = null;
		foreach (SaloonCharacter c in characters.Values)
		{
			if (c.indexInSaloon == index)
			{
				character = c;
				break;
			}
		}
		if (character)
		{
			return character.ReadyToShow;
		}
		return false;
	}
	
	public static void HighlightCharacter()
	{
		if (highlightedCharacter != null)
		{
			highlightedCharacter.PrepareHighlight();
		}
	}
	
	public static void UnhighlightCharacter()
	{
		if (highlightedCharacter != null)
		{
			highlightedCharacter.Unhighlight();
		}
	}
	
	public void SetCharactersLayer(int layer)
	{
		foreach(SaloonCharacter c in characters.Values)
		{
			c.SetAvatarLayer(layer);
		}
		if (wildcatCharacter)
		{
			wildcatCharacter.SetAvatarLayer(layer);
		}
	}
	
	/// <summary>
	/// Looks the own id up again, so it returns null until that character is created.
	/// </summary>
	public SaloonCharacter GetMyCharacter()
	{
		SaloonCharacter c = null;
		characters.TryGetValue(UserContext.instance.me.Id, out c);
		return c;
	}
}

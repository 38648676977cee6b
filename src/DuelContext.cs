using System.Collections.Generic;
using Thrift.Protocol;

/// <summary>
/// State of the duel in progress, from the challenge to the result screen. Reset ends it, and
/// screens read a null instance as "no duel".
/// </summary>
public class DuelContext
{
	public enum DuelType
	{
		NORMAL,
		PRACTICE
	}

	public static DuelContext instance;

	public DuelType duelType = DuelType.NORMAL;

	/// <summary>
	/// A copy of the player taken when the duel begins, so the result screens can compare the
	/// values from before the duel with the ones the result brings.
	/// </summary>
	public HNPlayer me;
	public HNPlayer opponent;

	public TPlayerData myData;
	public TPlayerData opponentData;
	public ItemDescription mySecondaryItem;
	public ItemDescription opponentSecondaryItem;
	public int myGrantHp;
	public int opponentGrantHp;
	public ITEM_EFFECT_TYPE myHPLuckItem = ITEM_EFFECT_TYPE.INVALID;
	public ITEM_EFFECT_TYPE myDamageLuckItem = ITEM_EFFECT_TYPE.INVALID;

	public string challengeReason;
	/// <summary>
	/// Seconds the challenge screen waits before it fights by itself; 10 unless the server says
	/// otherwise.
	/// </summary>
	public double duelStartCountDown = 10;
	public bool initiatedByMe;
	public bool fromWildcat;
	public bool skipHolster;
	public bool runFromChallenge;

	public DuelResult2Message cachedDuelResultMessage;
	public int collectedMasteryPoint;

	private Queue<TBase> pendingDuelMsgs = new Queue<TBase>();

	public DuelContext()
	{
		if (UserContext.instance != null && UserContext.instance.me != null)
		{
			me = new HNPlayer(UserContext.instance.me);
		}
	}

	public static void Reset()
	{
		instance = null;
	}

	public bool HasPendingDuelMsgs
	{
		get
		{
			return pendingDuelMsgs.Count > 0;
		}
	}

	public void EnqueuePendingDuelMsg(TBase msg)
	{
		pendingDuelMsgs.Enqueue(msg);
	}

	public TBase DequeuePendingDuelMsg()
	{
		return pendingDuelMsgs.Dequeue();
	}

	/// <summary>
	/// Copies this player's side of the result and the items it changed into UserContext. Running
	/// it again changes nothing more.
	/// </summary>
	public void UpdateUserContext()
	{
		if (cachedDuelResultMessage == null || UserContext.instance == null || me == null)
		{
			return;
		}

		TPlayer mine = null;
		if (cachedDuelResultMessage.Winner != null && cachedDuelResultMessage.Winner.Id == me.Id)
		{
			mine = cachedDuelResultMessage.Winner;
		}
		else if (cachedDuelResultMessage.Loser != null && cachedDuelResultMessage.Loser.Id == me.Id)
		{
			mine = cachedDuelResultMessage.Loser;
		}
		if (mine != null)
		{
			ThriftUtils.CopyThriftObjectToObject(mine, UserContext.instance.me);
		}

		if (cachedDuelResultMessage.Updated_items != null)
		{
			foreach (TPlayerItem item in cachedDuelResultMessage.Updated_items)
			{
				UserContext.instance.UpdatePlayerItem(item);
			}
		}
	}
}

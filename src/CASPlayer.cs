using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// One seat at the casino table: the player's chips, bet and cards, and, for an opponent made by
/// CreatePlayer, the avatar that sits there (this component is on the avatar's root).
/// </summary>
public class CASPlayer : MonoBehaviour
{
	public delegate void ReceivedCardFunc(CASPlayer player, CASCard card);
	/// <summary>
	/// Fires for each card that UpdateCards adds beyond the cards already held, so that it can be
	/// dealt; cards placed beforehand with AddUnknownCard only get their value.
	/// </summary>
	public event ReceivedCardFunc ReceivedCardEvent;

	private const float CardSpacing = 0.3f;
	private const float CardThickness = 0.002f;
	private const string DeckPrefabName = "CASDeck";
	private const string FemaleAvatarType = "female";
	private const string MaleAvatarType = "male";

	public long id;
	public string playerName;
	/// <summary>
	/// Chips on the table in front of the player, bets not included.
	/// </summary>
	public long money;
	public long bet;
	/// <summary>
	/// All the player's chips, as the server counts them when a game ends.
	/// </summary>
	public long totalChips;
	public bool isDealer;
	public bool leftTable;
	public CASChipStack chipStackObject;
	/// <summary>
	/// The whole hand as revealed at the end of a hand; ShowDown turns the hidden cards with it.
	/// </summary>
	public List<CASCard> showDownCards;

	private List<CASCard> cards = new List<CASCard>();
	private AvatarComponents avatarComponents;
	private GameObject deck;

	public bool isFemale { get; private set; }
	public bool isDeckAnimating { get; private set; }

	public AvatarAnimController animController
	{
		get
		{
			return avatarComponents != null ? avatarComponents.anim : null;
		}
	}

	public bool canPlayAnimation
	{
		get
		{
			return animController != null && animController.CanPlay;
		}
	}

	/// <summary>
	/// Makes an avatar dressed in the clothes (a dressing table in JSON, as BJPlayerInfo.Clothes
	/// and CASSettings.GetNPCClothes give; a default man when they cannot be read) and seats a new
	/// player on it. The weapon is the one the avatar holds, none when null.
	/// </summary>
	public static CASPlayer CreatePlayer(string clothes, string weaponSlug, string playerName)
	{
		string avatarType;
		string storedWeaponSlug;
		Hashtable dressing;
		if (!GameUtils.RetrieveAvatarInfo(Encoding.UTF8.GetBytes(clothes), out avatarType, out storedWeaponSlug, out dressing))
		{
			avatarType = MaleAvatarType;
			dressing = GameUtils.GetDefaultDressing(false);
		}

		AvatarComponents avatar = AvatarAssetManager.Instance.CreateAvatar(avatarType, weaponSlug, dressing, Vector3.down, Color.gray, new string[] { "Casino" });
		CASPlayer player = avatar.AvatarObject.AddComponent<CASPlayer>();
		player.avatarComponents = avatar;
		player.isFemale = avatarType == FemaleAvatarType;
		player.playerName = playerName;
		return player;
	}

	/// <summary>
	/// A copy of the dressing without the given categories.
	/// </summary>
	public static Hashtable FilterOutCategories(Hashtable dressing, string[] categories)
	{
		Hashtable filtered = new Hashtable(dressing);
		foreach (string category in categories)
		{
			filtered.Remove(category);
		}
		return filtered;
	}

	/// <summary>
	/// Seats the avatar under the parent and readies its casino animations and the dealer's deck.
	/// </summary>
	public void Setup(Transform parent, CASAnimation animations)
	{
		transform.parent = parent;
		transform.localRotation = Quaternion.identity;
		animations.ConfigAnimationClips(this);

		if (deck == null)
		{
			GameObject deckPrefab = Resources.Load(DeckPrefabName) as GameObject;
			if (deckPrefab != null)
			{
				deck = (GameObject)Instantiate(deckPrefab);
				deck.transform.parent = transform;
				deck.transform.localPosition = Vector3.zero;
				deck.transform.localRotation = Quaternion.identity;
			}
		}
	}

	public void RestartIdleLoop(CASAnimation animations)
	{
		animations.PlayAnimation(this, CASAnimation.Type.Idle);
	}

	/// <summary>
	/// Plays an animation of the dealer's deck; with restoreDeckAtEnd the deck goes back to its rest
	/// pose when the clip ends.
	/// </summary>
	public void PlayDeckAnimation(string animName, bool restoreDeckAtEnd)
	{
		if (deck == null || deck.animation == null)
		{
			return;
		}
		CancelInvoke("StopDeckAnimation");
		deck.animation.Play(animName);
		isDeckAnimating = true;

		AnimationState state = deck.animation[animName];
		if (restoreDeckAtEnd && state != null)
		{
			Invoke("StopDeckAnimation", state.length);
		}
	}

	public void StopDeckAnimation()
	{
		CancelInvoke("StopDeckAnimation");
		if (deck != null && deck.animation != null)
		{
			deck.animation.Rewind();
			deck.animation.Sample();
			deck.animation.Stop();
		}
		isDeckAnimating = false;
	}

	/// <summary>
	/// Gives the avatar and the deck back; the player itself stays.
	/// </summary>
	public void DestroyAvatar()
	{
		if (deck != null)
		{
			Destroy(deck);
			deck = null;
		}
		if (avatarComponents != null)
		{
			AppController.instance.UnspawnAvatar(avatarComponents.AvatarObject);
			avatarComponents = null;
		}
	}

	public List<CASCard> GetCards()
	{
		return cards;
	}

	/// <summary>
	/// Adds a card whose value comes later, face up or face down, so that it can be dealt at once.
	/// </summary>
	public void AddUnknownCard(bool faceUp)
	{
		CASCard card = new CASCard();
		card.Show(faceUp);
		AddCard(card);
	}

	/// <summary>
	/// Takes the hand as it now is: cards not known yet, or hidden, get the value the new hand
	/// gives them, and further cards are added and reported by ReceivedCardEvent. With reveal every
	/// known card is turned face up. A player's first card, when face up, is marked as the one the
	/// opponent does not see.
	/// </summary>
	public void UpdateCards(List<CASCard> newCards, bool reveal)
	{
		int heldCount = cards.Count;
		for (int i = 0; i < newCards.Count; ++i)
		{
			CASCard newCard = newCards[i];
			if (i >= heldCount)
			{
				AddCard(newCard);
				if (ReceivedCardEvent != null)
				{
					ReceivedCardEvent(this, newCard);
				}
				continue;
			}

			CASCard card = cards[i];
			bool hidden = card.type == CASCardType.FaceDown && card.suit == CASCardSuit.FaceDown;
			if ((card.IsUnknown() && !newCard.IsUnknown()) || (hidden && newCard.type != CASCardType.FaceDown))
			{
				card.Set(newCard, i == 0 && card.isFaceUp && !reveal);
			}
		}

		if (reveal)
		{
			foreach (CASCard card in cards)
			{
				if (!card.IsUnknown() && card.type != CASCardType.FaceDown)
				{
					card.Show(true);
				}
			}
		}
	}

	/// <summary>
	/// Shows the whole hand: the hidden cards take the values of the showDownCards cards not yet in
	/// the hand, in order, and every card is turned face up.
	/// </summary>
	public void ShowDown()
	{
		if (showDownCards == null)
		{
			return;
		}

		List<CASCard> hiddenValues = new List<CASCard>();
		foreach (CASCard card in showDownCards)
		{
			if (card.isFaceUp && !cards.Contains(card))
			{
				hiddenValues.Add(card);
			}
		}

		List<CASCard> shown = new List<CASCard>();
		foreach (CASCard card in cards)
		{
			if (card.type == CASCardType.FaceDown && hiddenValues.Count > 0)
			{
				shown.Add(hiddenValues[0]);
				hiddenValues.RemoveAt(0);
			}
			else
			{
				shown.Add(card);
			}
		}
		UpdateCards(shown, true);
	}

	/// <summary>
	/// Drops the cards whose value never came; with discard their card objects are destroyed.
	/// </summary>
	public void RemoveUnknownCards(bool discard)
	{
		for (int i = cards.Count - 1; i >= 0; --i)
		{
			if (cards[i].IsUnknown())
			{
				if (discard)
				{
					Discard(cards[i]);
				}
				cards.RemoveAt(i);
			}
		}
	}

	public void ClearCards()
	{
		foreach (CASCard card in cards)
		{
			Discard(card);
		}
		cards.Clear();
	}

	private void AddCard(CASCard card)
	{
		int index = cards.Count;
		card.endPosition = new Vector3(index * CardSpacing, index * CardThickness, 0f);
		cards.Add(card);
	}

	private static void Discard(CASCard card)
	{
		// CASCard.Discard needs the card's object; reading CardObject makes it for a card never dealt.
		if (card.CardObject != null)
		{
			card.Discard();
		}
	}
}

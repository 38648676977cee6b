/*
 * Represents one playing card by type and suit, built from an index 0..51, from a BJCard, or from
 * a type with a random suit. It lazily creates a Unity object that shows the face texture and a
 * shared red back. Index -1 means face down; such a card, or one with zero type and suit, can
 * later receive its real value through Set. CardObject instantiates the prefab on first access and
 * calls Show. Equality and hashing use type and suit only.
 */
using System;
using UnityEngine;

public class CASCard : IEquatable<CASCard>
{
	#region membervariables
	/// <summary>
	/// Like the Equals override, this compares type and suit only.
	/// </summary>
	bool IEquatable<CASCard>.Equals(CASCard other)
	{
		return 	type == other.type && 
				suit == other.suit;
	}
	#endregion
	
	#region properties
	public CASCardType type { get; private set; }
 	public CASCardSuit suit { get; private set; }
 	public int identifier { get; private set; }
 	public int cardValue { get; private set; }
 	public bool isFaceUp { get; private set; }
	public Vector3 endPosition{ get; set;}
	#endregion
	
	private static readonly Vector3 FaceUpRotation = new Vector3(0.0f, 180.0f, 0.0f);
	private static readonly Vector3 FaceDownRotation = new Vector3(0.0f, 180.0f, 180.0f);
	private GameObject mGameObject = null;
	private const string ResourcePath = "Textures/Cards/";
	private static Material BackSideMaterial = null;
	private static Texture cornerTexture = null;
	private static GameObject cardPrefab = null;

	public CASCard()
	{
		identifier = -1;
		type = CASCardType.NotKnownYet;
		suit = CASCardSuit.NotKnownYet;
	}

	public CASCard(Int32 cardIdentifier)
	{
		if (cardIdentifier >= 0) {
			isFaceUp = true;
			identifier = cardIdentifier;
			// Indices run suit by suit: 27 gives type 27%13+1 = 2 and suit 27/13+1 = 3, and
			// ComputeIdentifier maps these back to (3-1)*13+(2-1) = 27.
			type = (CASCardType)(identifier % 13 + 1);
			suit = (CASCardSuit)(identifier / 13 + 1);
			cardValue = CalcCardValue(type);
		} else if (cardIdentifier == -1) {
			isFaceUp = false;
			identifier = cardIdentifier;
			type = CASCardType.FaceDown;
			suit = CASCardSuit.FaceDown;
			cardValue = -1;
		} else if (cardIdentifier < -1 || cardIdentifier > 51) {
			CASDebug.LogError("CASCard identifier number is invalid!");
		}
	}
	
	public CASCard(BJCard card)
		:this(ComputeIdentifier(card))
	{}

	public CASCard(CASCardType cardType)
	{
		isFaceUp = true;
		type = cardType;
		suit = GetRandomValidSuit();
		cardValue = CalcCardValue(type);
	}
	
	#region computeIdentifier
	public static int ComputeIdentifier(CASCardSuit cardSuit, CASCardType cardType)
	{
		if (cardSuit == CASCardSuit.FaceDown || cardType == CASCardType.FaceDown) {
			return -1;
		}
		// Either part being FaceDown yields -1.
		return ((int)cardSuit - 1) * 13 + ((int)cardType - 1);
	}

	public static int ComputeIdentifier(BJCard card)
	{
		CASCardType cardType = (CASCardType) card.Number;

		// Number 14 stands for a hidden card and Suit 4 below for a hidden suit; any other Suit
		// leaves NotKnownYet.
		if (card.Number == 14) {
			cardType = CASCardType.FaceDown;
		}
		
		CASCardSuit cardSuit = CASCardSuit.NotKnownYet;
		switch (card.Suit) {
		case 0://C::Diamond: 			
			cardSuit = CASCardSuit.Diamonds;
			break;
		case 1://C::Club: 				
			cardSuit = CASCardSuit.Clubs;
			break;
		case 2://C::Heart: 				
			cardSuit = CASCardSuit.Hearts;
			break;
		case 3://C::Spade: 				
			cardSuit = CASCardSuit.Spades;
			break;	
		case 4://BJC::Suit::Secret: 	
			cardSuit = CASCardSuit.FaceDown;
			break;
		}
		
		return ComputeIdentifier(cardSuit, cardType);
	}
	#endregion
	
	
	#region functions
	private CASCardSuit GetRandomValidSuit()
	{
		// The integer overload of Range excludes its upper bound, so this draws 1 to 4.
		int Suit = UnityEngine.Random.Range(1, 5);
		CASCardSuit cardSuit = (CASCardSuit) Suit;
		
		if (cardSuit == CASCardSuit.FaceDown || (int)cardSuit == 0) {
			// CASCardSuit.Invalid would also be matched here, 
			// but it's weird when that happens, just assume diamonds
			cardSuit = CASCardSuit.Diamonds;
		}
		return cardSuit;
	}

	private int CalcCardValue(CASCardType cardType)
	{
		// Types above Ten count as 10, the rest as their numeric value.
		return type > CASCardType.Ten ? 10 : (int)type;
	}
	
	public GameObject CardObject
	{
		get
		{
			if (mGameObject == null) 
			{
				// The prefab is loaded once and shared by every card.
				if (cardPrefab == null) 
					cardPrefab =  Resources.Load("Card", typeof(GameObject)) as GameObject;
			
				mGameObject = (GameObject) GameObject.Instantiate(cardPrefab, new Vector3(0.0f, 0.0f, -10.0f), Quaternion.identity);
				
				Show (isFaceUp);
			}

			return mGameObject;
		}
	}
	
	public void Discard()
	{
		// Requires CardObject to have been created; the materials are destroyed explicitly before
		// the object itself.
		foreach(Material m in mGameObject.renderer.materials)
		{
			GameObject.DestroyImmediate(m);
		}
		
		GameObject.Destroy(mGameObject);
		mGameObject = null;
	}
	
	public void Set(CASCard newCard, bool myFaceDown = false)
	{
		// Only a card with zero type and suit, or a face-down card, may take a new value; any
		// other card logs an error and keeps its own.
		if (	(type == (CASCardType)0 && suit == (CASCardSuit)0) || 
				(type == CASCardType.FaceDown && suit == CASCardSuit.FaceDown))
		{
			type = newCard.type;
			suit = newCard.suit;
			cardValue = CalcCardValue(type);
			if (mGameObject != null) {
				Show (isFaceUp, myFaceDown);
			}
		}
		else
		{
			CASDebug.LogError("CASCard.Set:  can't change a card's value (nice try, cheater... :)");
		}
	}
	
	public bool IsUnknown()
	{
		return (suit == (CASCardSuit)0 || type == CASCardType.NotKnownYet);
	}

	public void Show(bool show, bool myFaceDown=false)
	{
		// The flag is stored before the null check, so when CardObject later builds the object it
		// applies this state.
		isFaceUp = show;
		
		if (mGameObject == null)
			return;
			
		string facePath = GetFaceUpTexturePath();
		Texture tex = Resources.Load (facePath) as Texture;
		Material mat = CardObject.renderer.materials[0];
		
		// The face goes on _MainTex and the corner texture on _BlendTex of a multi-texture shader;
		// otherwise a plain unlit shader is used at full opacity.
		if (myFaceDown) {
			// Set the current card to a special shader
			mat.shader = Shader.Find("Custom/MultiTexture");			
			mat.SetTexture("_MainTex", tex);
			mat.SetTexture("_BlendTex", GetCornerTexture());
		} else {
			mat.shader = Shader.Find("Unlit/Transparency controllable");			
			mat.SetTexture("_MainTex", tex);
			
			mat.color = new Color(1f,1f,1f,1f);
		}
		if (BackSideMaterial == null) {
			string backSideTex = ResourcePath + "cards_back_red";			
			
			BackSideMaterial = new Material(Shader.Find("Unlit/Texture"));
			BackSideMaterial.name = "BackSideMaterial";

			BackSideMaterial.mainTexture = Resources.Load(backSideTex) as Texture;
		}
 	
		// Slot 0 holds the face and slot 1 the back material, which is created once and shared by
		// all cards.
		Material[] mats = new Material[2] {mat, BackSideMaterial};
		CardObject.renderer.materials = mats;

		if (isFaceUp) {
			CardObject.transform.eulerAngles = FaceUpRotation;			
		} else {
			CardObject.transform.eulerAngles = FaceDownRotation;
		}
	}
	#endregion overrides
	
	public override bool Equals(System.Object other)
	{
		CASCard oCard = other as CASCard;
		return (oCard != null && type == oCard.type && suit == oCard.suit);
	}

	public override int GetHashCode()
	{
		int hash = 17;
		hash = hash * 23 + suit.GetHashCode();
		hash = hash * 23 + type.GetHashCode();
		return hash;
	}
	
	public override string ToString()
	{
		const string cardTypeLetters = "?A234567890JQK";
		const string cardSuitLetters = "?CDHS";
		
		// Letters are indexed by enum value, so type 10 prints '0' and suit 1 prints 'C'; hidden
		// cards print XX.
		if (!isFaceUp) return "XX";
		else return cardTypeLetters[(int) type].ToString() + cardSuitLetters[(int) suit].ToString();
	}
	
	private string GetFaceUpTexturePath()
	{
		if (!isFaceUp ||  IsUnknown()) {
			return ResourcePath + "cards_unknown";
		}
		
		// Builds paths such as Textures/Cards/cards_hearts_a from the lowercase suit name and a
		// rank letter or number.
		string name = "cards";
		string suitString = suit.ToString().ToLower();
		string typeString;
		switch (type) {
		case CASCardType.Ace:
			typeString = "a";
			break;
		case CASCardType.Jack:
			typeString = "j";
			break;
		case CASCardType.Queen:
			typeString = "q";
			break;
		case CASCardType.King:
			typeString = "k";
			break;
		default:
			typeString = ((int) type).ToString();
			break;
		}
		
		string[] pieces = new string[] {name, suitString, typeString};
		return ResourcePath + String.Join("_", pieces);
	}
	
	private static Texture GetCornerTexture()
	{
		if (cornerTexture == null) {
			string cornerTex = ResourcePath + "cards_back_red_corner";
			cornerTexture = Resources.Load(cornerTex) as Texture;
		}
		
		return cornerTexture;
	}
}

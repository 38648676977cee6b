using UnityEngine;

/// <summary>
/// Consolidate some item-related constant values in class for easy maintenance
/// </summary>
public class ItemConstants
{
	// For finding item in level
	public const string ITEM_TAG = "Item";

	// For loading item with a specified path
	public const string ITEM_ROOT_PATH = "DuelItem/";

	/// <summary>
	/// Offset for render-queue values of items.
	/// </summary>
	public const int RENDER_QUEUE_OFFSET = 140; 

	public const bool BELONGS_TO_PLAYER = true;
	/// <summary>
	/// Derived from BELONGS_TO_PLAYER so the two always stay opposite.
	/// </summary>
	public const bool BELONGS_TO_OPPONENT = !BELONGS_TO_PLAYER;
}

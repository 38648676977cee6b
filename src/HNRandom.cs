/// <summary>
/// The dice of passive duel items. Reset starts a new sequence for each duel.
/// </summary>
public static class HNRandom
{
	private static System.Random random = new System.Random();

	public static void Reset()
	{
		random = new System.Random();
	}

	/// <summary>
	/// A roll in [0, 1); the item takes effect when the roll is below its possibility.
	/// </summary>
	public static float CalculatePassiveItemPossibility(float possibility)
	{
		return (float)random.NextDouble();
	}
}

/*
 * Supplies a random expression clip name from a fixed list.
 */
using UnityEngine;

public class AvatarAnimationClips
{
	public enum Layer
	{
		GeneralAction
	}

	private static readonly string[] EXPRESSIONS = new string[]
	{
		"Shared_AvatarUseExpressionDefault"
	};

	public static string GetRandomExpression()
	{
		// The int overload of Random.Range excludes its max, so the index stays in range.
		return EXPRESSIONS[Random.Range(0, EXPRESSIONS.Length)];
	}
}

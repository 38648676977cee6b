using UnityEngine;

/// <summary>
/// A texture drawn with a blending material; xOffset and yOffset move the blend across it and are
/// handed to the material's texture offset each frame.
/// </summary>
public class UITextureBlend : UITexture
{
	public float xOffset;
	public float yOffset;

	private void LateUpdate()
	{
		if (material != null)
		{
			material.mainTextureOffset = new Vector2(xOffset, yOffset);
		}
	}
}

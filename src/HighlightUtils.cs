using UnityEngine;

/// <summary>
/// Pulses an outline around one renderer: the outline width swings between minOffset and
/// maxOffset by deltaOffset per frame. RevertOutline gives the renderer its own shader back.
/// </summary>
public class HighlightUtils : MonoBehaviour
{
	private const string OUTLINE_SHADER = "Toon/Basic Outline";
	private const string OUTLINE_WIDTH = "_Outline";

	public float minOffset = 0.03f;
	public float maxOffset = 0.06f;
	public float deltaOffset = 0.0005f;

	private Shader originalShader;
	private float offset;
	private bool widening = true;
	private bool outlined;

	public void ResetOutline()
	{
		if (!outlined)
		{
			originalShader = renderer.material.shader;
			renderer.material.shader = Shader.Find(OUTLINE_SHADER);
			outlined = true;
		}
		offset = minOffset;
		widening = true;
		renderer.material.SetFloat(OUTLINE_WIDTH, offset);
	}

	public void RevertOutline()
	{
		if (outlined)
		{
			renderer.material.shader = originalShader;
			outlined = false;
		}
	}

	void Update()
	{
		if (!outlined)
		{
			return;
		}
		offset += widening ? deltaOffset : -deltaOffset;
		if (offset >= maxOffset)
		{
			offset = maxOffset;
			widening = false;
		}
		else if (offset <= minOffset)
		{
			offset = minOffset;
			widening = true;
		}
		renderer.material.SetFloat(OUTLINE_WIDTH, offset);
	}
}

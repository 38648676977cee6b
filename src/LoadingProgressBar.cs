using UnityEngine;

/// <summary>
/// The splash page's row of bullets. Each sign-in step done lights its share of them, one bullet
/// every bulletInterval seconds.
/// </summary>
public class LoadingProgressBar : MonoBehaviour
{
	public enum STEPS
	{
		CONNECT_TO_LOGIN_SERVER,
		CHECK_SSO_SESSION_ID,
		GET_MY_INFO,
		UPDATING_CONTENT,
		UPDATE_CONTENT,
		PLAYER_SETTINGS
	}

	public UISprite[] bullets;
	public float bulletInterval = 0.1f;

	private int targetCount;
	private int litCount;
	private float nextLightTime;

	/// <summary>
	/// The bar reaches step's end, or ratio of the way through step; it never goes back.
	/// </summary>
	public void ShowStep(STEPS step, float ratio)
	{
		float done = ((int)step + Mathf.Clamp01(ratio)) / (float)(STEPS.PLAYER_SETTINGS + 1);
		targetCount = Mathf.Max(targetCount, (int)(done * BulletCount));
	}

	public void LightAll(bool on)
	{
		targetCount = litCount = on ? BulletCount : 0;
		for (int i = 0; i < BulletCount; i++)
		{
			bullets[i].enabled = on;
		}
	}

	/// <summary>
	/// Seconds until the bullets already due are all lit.
	/// </summary>
	public float TimeLeft()
	{
		return (targetCount - litCount) * bulletInterval;
	}

	private int BulletCount
	{
		get { return bullets != null ? bullets.Length : 0; }
	}

	private void Update()
	{
		if (litCount < targetCount && Time.time >= nextLightTime)
		{
			bullets[litCount++].enabled = true;
			nextLightTime = Time.time + bulletInterval;
		}
	}
}

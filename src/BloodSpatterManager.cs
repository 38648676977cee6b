/*
 * Keeps at most bloodLimit blood splats on screen in a ring buffer and places new ones at random
 * over a screen grid. AddBloodSprite overwrites the oldest slot and picks the frame by weighted
 * chance. Each splat then runs its own BloodSpatter fade and self-destruction. Open makes the
 * manager a single instance by destroying the previous one first.
 */
using System;
using UnityEngine;

public class BloodSpatterManager : HNBaseBehaviour
{
	public int bloodLimit = 8;
	public GameObject spatterPrefab;
	/// <summary>
	/// Read as rising cumulative thresholds in 0..1, one per blood frame.
	/// </summary>
	public float[] bloodFrameChances;
	static public GameObject go;

	/// <summary>
	/// Ring buffer of live splats; currentBloodIndex points at the slot to reuse next.
	/// </summary>
	private UISprite[] bloodArr;
	private int currentBloodIndex = 0;
	private Camera guiCamera;

	public void Start()
	{
		this.CacheReferences();
		this.bloodArr = new UISprite[this.bloodLimit];
		this.currentBloodIndex = 0;
		this.guiCamera = DuelManager.duelScene.gui.CameraRef;
		
		// This first spatter is created at the screen origin with zero scale, so it is not
		// visible. It is not stored in bloodArr.
		GameObject spatter = Instantiate(this.spatterPrefab) as GameObject;
		spatter.transform.parent = this.transform;
		spatter.transform.position = this.guiCamera.ScreenToWorldPoint(Vector3.zero);
		UISprite spatterSprite = spatter.GetComponent<UISprite>();
		spatterSprite.gameObject.transform.localScale = Vector3.zero;
	}

	public void OnDestroy()
	{
		this.spatterPrefab = null;
		this.guiCamera = null;
		this.bloodArr = null;
	}

	override public void End()
	{
		for (int i = 0; i < this.bloodLimit; i++)
		{
			// Slots can be null when fewer than bloodLimit splats were added, or when a
			// BloodSpatter already destroyed itself.
			if (this.bloodArr[i])
			{
				GameObject.Destroy(this.bloodArr[i].gameObject);
			}
		}

		base.End();
	}

	public void AddBloodSprite()
	{
		// bloodArr is null before Start and after OnDestroy; calls then do nothing.
		if (this.bloodArr == null)
		{
			return;
		}

		// When the ring is full, the oldest splat is removed to make room.
		if (this.bloodArr[this.currentBloodIndex] != null)
		{
			GameObject.Destroy(this.bloodArr[this.currentBloodIndex].gameObject);
			this.bloodArr[this.currentBloodIndex] = null;
		}

		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		// The screen is split into bloodLimit × bloodLimit cells. With a width of 1024 and a limit
		// of 8, cells are 128 px wide, and column 3 centres at 448 ± up to 64 px of jitter.
		float grid_side_x = screenWidth / this.bloodLimit;
		float grid_side_y = screenHeight / this.bloodLimit;
		float offset_x = UnityEngine.Random.Range(-grid_side_x / 2, grid_side_x / 2);
		float offset_y = UnityEngine.Random.Range(-grid_side_y / 2, grid_side_y / 2);
		// Integer Random.Range excludes its upper bound, so cells run 0..bloodLimit-2; with a
		// limit of 8 that is 0..6.
		int grid_x = UnityEngine.Random.Range(0, this.bloodLimit - 1);
		int grid_y = UnityEngine.Random.Range(0, this.bloodLimit - 1);
		
		float grid_mid_x = grid_x * grid_side_x + grid_side_x / 2 + offset_x;
		float grid_mid_y = grid_y * grid_side_y + grid_side_y / 2 + offset_y;
		
		GameObject spatter = Instantiate(this.spatterPrefab) as GameObject;
		spatter.transform.parent = this.transform;
		spatter.transform.position = this.guiCamera.ScreenToWorldPoint(new Vector3(grid_mid_x, grid_mid_y, 0));
		UISprite spatterSprite = spatter.GetComponent<UISprite>();

		spatterSprite.spriteName = "blood-" + this.ChooseBloodImage();
		spatterSprite.MakePixelPerfect();


		spatter.GetComponent<BloodSpatter>().FadeIn();
		this.bloodArr[currentBloodIndex ++] = spatterSprite;
		// Wraps the index, so with a limit of 8 the ninth splat reuses slot 0.
		this.currentBloodIndex %= this.bloodLimit;
	}

	private int ChooseBloodImage()
	{
		// With chances [0.5, 0.8, 1.0], r = 0.6 first falls under 0.8 and returns 2, giving sprite
		// "blood-2".
		float r = UnityEngine.Random.value;
		for (int i=0; i<this.bloodFrameChances.Length; i++)
		{
			if (r < this.bloodFrameChances[i])
			{
				return i + 1;
			}
		}
		// If r is not below any threshold, the last frame number is used.
		return this.bloodFrameChances.Length;
	}

	static public BloodSpatterManager Open()
	{
		if(go != null)
		{
			GameObject.Destroy(go);
		}
		
		// The static go tracks the live instance so the next Open can destroy it.
		go = GameObject.Instantiate(Resources.Load("Duel/BloodSpatterManager")) as GameObject;
		return go.GetComponent<BloodSpatterManager>();
	}
}

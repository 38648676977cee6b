/*
 * Points the inherited loader at BossImages, returns Slug for every target, and draws into this
 * object's own UITexture.
 */
using UnityEngine;

public class BossImageLoader : ImageLoader 
{
	public override void Start()
	{
		relativePath = "BossImages";
	}
	
	protected override string ResFileWithTarget(FileLoader.Target newTarget)
	{
		return Slug;
	}
	
    protected override UITexture FindUITexture()
    {
		return gameObject.GetComponent<UITexture>();
    }
}

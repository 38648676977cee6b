using UnityEngine;

/// <summary>
/// A dressing mesh shared by every avatar wearing it. Each read of Renderer spawns a fresh copy
/// from meshPool; hats that need cut hair use the copies of the secondary (cut) mesh. The asset
/// manager loads it and sets the pools, bone names and status.
/// </summary>
public class AvatarMesh
{
	public string name;
	public string categoryName;
	public BaseAsset.Status status;
	public string[] BoneNames;
	public string[] SecondaryBoneNames;
	public GameObjectPool meshPool;
	public GameObjectPool secondaryMeshPool;
	public bool rendererInited;

	public AvatarMesh(string name)
	{
		this.name = name;
		categoryName = GameUtils.GetDressingCategory(name);
	}

	public bool hasSecondaryMesh
	{
		get
		{
			return secondaryMeshPool != null;
		}
	}

	public Renderer Renderer
	{
		get
		{
			return meshPool.Spawn().GetComponent<Renderer>();
		}
	}

	public Renderer SecondaryRenderer
	{
		get
		{
			return secondaryMeshPool.Spawn().GetComponent<Renderer>();
		}
	}
}

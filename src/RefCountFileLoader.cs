/*
 * Adds a reference counter and an optional AssetBundle to FileLoader; the counter never triggers
 * cleanup by itself. DestroyLoader unloads the bundle together with its loaded assets
 * (Unload(true)), calls Reset, and then destroys the loader's GameObject.
 */
using UnityEngine;

public class RefCountFileLoader : FileLoader
{
	//
	// リファレンスカウンタ系
	//

	private int m_ref = 0;

	protected AssetBundle m_assetBundle;

	public void AddRef()
	{
		m_ref++;
	}

	public void DelRef()
	{
		m_ref--;
	}

	public int GetRef()
	{
		return m_ref;
	}

	public virtual void DestroyLoader()
	{
		if (m_assetBundle != null) {
			m_assetBundle.Unload(true);
		}

		Reset();

		UnityEngine.Object.Destroy(this.gameObject);
	}

}

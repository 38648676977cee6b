/*
 * Loads the saloon theater prefab at most once, keeps it in a static field and places it at a
 * fixed world position. The instance registered in Start turns a repair object on and off.
 */
using UnityEngine;

public class Movies : HNViewController {
	public static Movies instance;

	public GameObject repair;
	private static GameObject go = null;

	public static readonly Vector3 MOVIE_POSITION = new Vector3(-(10f - SaloonCharacterManager.POSITION_INTERVAL), -2, 1.3f);
	
	private static readonly string THEATER = "Saloon/theater";

	public void Start() {
		instance = this;
	}

	public static GameObject Open() {
		if (go == null) {
			go = Instantiate(Resources.Load(THEATER)) as GameObject;
			go.transform.position = MOVIE_POSITION;
		}
		return go;
	}
	
	public void HideRepair() {
		repair.SetActive(false);
	}
	
	public void ShowRepair() {
		repair.SetActive(true);
	}

}

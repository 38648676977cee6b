/*
 * Holds static tables of avatar local positions and euler rotations for the saloon, challenge and
 * duel scenes, keyed by avatar name and read by StageScript.UpdateAvatarPosition. Only "male" and
 * "female" have entries, and the two hold identical values.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageSettings
{

	public static Dictionary<string, Vector3> SaloonAvatarPosition = new Dictionary<string, Vector3>(){
		{"male", new Vector3(-15f, -2f, 1.793031f)},
		{"female", new Vector3(-15f, -2f, 1.793031f)}
	};
	public static Dictionary<string, Vector3> SaloonAvatarRotation = new Dictionary<string, Vector3>(){
		{"male", new Vector3(0, 0, 0)},
		{"female", new Vector3(0, 0, 0)}
	};

	public static Dictionary<string, Vector3> ChallengeAvatarPosition = new Dictionary<string, Vector3>(){
		{"male", new Vector3(-18.3f, -3.7f, -0.42f)},
		{"female", new Vector3(-18.3f, -3.7f, -0.42f)}
	};
	/// <summary>
	/// An x angle of 352.056 degrees equals a tilt of about -7.9 degrees, since angles wrap at 360.
	/// </summary>
	public static Dictionary<string, Vector3> ChallengeAvatarRotation = new Dictionary<string, Vector3>(){
		{"male", new Vector3(352.056f, 0, 0)},
		{"female", new Vector3(352.056f, 0, 0)}
	};

	public static Dictionary<string, Vector3> DuelAvatarPosition = new Dictionary<string, Vector3>(){
		{"male", new Vector3(5.5f, 0, 10f)},
		{"female", new Vector3(5.5f, 0, 10f)}
	};
	/// <summary>
	/// The extra 180 degrees on y faces the duel avatar the opposite way from the other scenes.
	/// </summary>
	public static Dictionary<string, Vector3> DuelAvatarRotation = new Dictionary<string, Vector3>(){
		{"male", new Vector3(353.2f, 180, 0)},
		{"female", new Vector3(353.2f, 180, 0)}
	};

}

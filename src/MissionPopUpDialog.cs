/*
 * Base for the mission popups. Open picks a prefab from the board's mission: the buy dialog when
 * it is not started or the board is empty, the detail dialog for normal missions, and the extreme
 * detail dialog otherwise. It then wires the new instance and calls Init. Init blocks input on the
 * scene underneath, marks the player busy, registers for socket messages, then builds the layout
 * and the events. Close undoes these steps and destroys the object, and OnDestroy unregisters the
 * socket handler.
 */
using UnityEngine;

public class MissionPopUpDialog : MonoBehaviour
{
	/// <summary>
	/// Set by Open before Init, so subclasses can read it in InitUILayout.
	/// </summary>
	protected Mission mission { get; set; }
		
		const string MissionBuyPath = "MissionBuyDialog";
		const string MissionDetailPath = "MissionDetailDialog";
		const string MissionExtremeDetailPath = "MissionExtremeDetailDialog";
		
		/// <summary>
		/// Points at the most recently opened popup and is cleared in Close;
		/// IsMissionPopUpDialogOpen tests it.
		/// </summary>
		public static MissionPopUpDialog instance;
		
		[SerializeField]
		protected GameObject closeButton;

		//the place to launch this mission pop up dialog.		
		[SerializeField]
		protected SaloonMissionBoard boardScript;

		[SerializeField]
		protected bool fromSaloonScene = false;
		

		/// <summary>
		/// World positions Init applies when the source is the saloon or a visible mission scene.
		/// </summary>
		public Vector3 saloonPosition = new Vector3(0.0f,500.0f,-0.5f);

		public Vector3 missionScenePosition = new Vector3(0.0f,1004.0f,0.0f);

		

		public static void Open(Transform source)
		{							   
			SaloonMissionBoard board = source.GetComponent<SaloonMissionBoard>();
			// Unity's bool conversion is false when the component is missing or destroyed, so
			// nothing opens then.
			if (board)
			{
				Mission mission = board.GetMission();
				
				GameObject inst;
				if(mission!=null)	
				{
					// Blocks reopening a mission whose abandon has just succeeded.
					if(mission.MissionGUID == MissionDetailDialog.deletedMissionID)
					{
						HNDebug.LogError("just " +
						                 "delete it!");
						return;
					}
					if(mission.MissionState == MissionState.NotYet)
					{
						inst = Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui",MissionBuyPath)) as GameObject;
					}
					else
					{
						if(mission.MissionType == MISSION_TYPE.Normal)
						{
							inst = Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui",MissionDetailPath)) as GameObject;		
						}
						else
						{
							inst = Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui",MissionExtremeDetailPath)) as GameObject;

						}
					}	

				}	
				else {
					// A board with no mission opens the buy dialog only when its view controller
					// is empty; otherwise Open logs and returns.
					if(board.IsEmptyViewController())
					{
						inst = Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui",MissionBuyPath)) as GameObject;
					}
					else 
					{
						HNDebug.LogError("Error here");
						return;
					}
					
				}
				
				MissionPopUpDialog popUpScript = inst.GetComponent<MissionPopUpDialog>();
				instance = popUpScript;
				popUpScript.boardScript = board;
				popUpScript.mission = mission;
				// JudgeSource must run before Init because Init branches on fromSaloonScene.
				popUpScript.JudgeSource();
				popUpScript.Init();
			}
		}
		
		/// <summary>
		/// Toggles every BoxCollider under the dialog; GetComponentsInChildren without arguments
		/// skips inactive GameObjects, so their colliders keep their state.
		/// </summary>
		protected void EnableUI(bool flag)
		{
			BoxCollider[] colliders = GetComponentsInChildren<BoxCollider>();
			foreach(BoxCollider collider in colliders)
			{
				collider.enabled = flag;
			}
		}
		
		
		/// <summary>
		/// A MissionBoard means the popup came from the mission scene; any other board type counts
		/// as the saloon.
		/// </summary>
		private void JudgeSource()
		{
			if(boardScript	is MissionBoard)
			{
				fromSaloonScene = false;
			}
			else {
				fromSaloonScene = true;
			}
		}

		protected virtual void Init()
		{
			//The entrance of this mission popup.
			if(fromSaloonScene)
			{
				SaloonScene.instance.DisableFingerGestures();
				SaloonScene.instance.Enable = false;
				transform.position = saloonPosition;

			}
			else{
				HNScene curScene = HNSceneManager.instance.currentScene;
				HNDebug.LogError("(curScene.GetType() == typeof(MissionScene)");
				// Scene input is disabled and the position set only when the current scene is a
				// visible MissionScene.
				if( curScene != null && curScene.GetType() == typeof(MissionScene) && curScene.viewState == HNScene.ViewState.Visable)
				{
					MissionScene missionScene =  curScene as MissionScene;
					HNDebug.LogError("MissionScene DisableUIEvent");
					missionScene.DisableUIEvent();
					transform.position = missionScenePosition;
				}
			}
			
			
			HNPlayerStateManager.MarkBusy();
			RegisterIntoSocketsManager();
			// Layout comes before events, so handlers see a fully built dialog.
			InitUILayout();
			InitUIEvent();
			
		}

		protected virtual void InitUILayout()
		{
		}
		
		protected virtual void InitUIEvent()
		{
			//register all the event here.
			UIEventListener.Get(closeButton).onClick+= CloseButtonClick;
		}
		
		protected virtual void EndUIEvent()
		{
			UIEventListener.Get(closeButton).onClick-= CloseButtonClick;
		}

		

		protected virtual void CloseButtonClick(GameObject button)
		{
			Close(true);
		}

		/// <summary>
		/// In the saloon, passing false keeps gestures disabled for the next screen; in the mission
		/// scene, false leaves its UI events off. Destroy later triggers OnDestroy, which
		/// unregisters the socket handler.
		/// </summary>
		protected virtual void Close(bool enableBackScene)
		{
			if(fromSaloonScene)
			{
				if(enableBackScene)
				{
		    		//resume the back gestures of saloon scene.
		    		SaloonScene.instance.EnableFingerGestures();
					SaloonScene.instance.Enable = true;
				}
				else {
		    		SaloonScene.instance.DisableFingerGestures();
					SaloonScene.instance.Enable = false;
				}		
			}
			else {
				HNScene curScene = HNSceneManager.instance.currentScene;
				if( curScene != null && curScene.GetType() == typeof(MissionScene) && curScene.viewState == HNScene.ViewState.Visable)
				{
					MissionScene missionScene = curScene as MissionScene;
					if(enableBackScene)
					{
						missionScene.EnableUIEvent();
					}
				}
			}
			HNPlayerStateManager.UnmarkBusy();
			
			EndUIEvent();
			instance = null;
			Destroy(gameObject);
		}

		public static bool IsMissionPopUpDialogOpen()
		{
			return instance != null;
		}
		
		protected void RegisterIntoSocketsManager()
		{
			// Returns without registering if SocketsManager has not been created.
			if(SocketsManager.instance == null)
			{
				return;
			}
			SocketsManager.instance.RegisterMessageHandler(this);
		}
		
		void OnDestroy()
		{
			UnregisterFromSocketsManager();
		}
		
		protected void UnregisterFromSocketsManager()
		{
			//when this object is destroyed, if socketsmanager is cretaed, unregister itself.
			if(SocketsManager.instance == null)
			{
				return;
			}
			
			SocketsManager.instance.UnregisterMessageHandler(this);
		}

		/// <summary>
		/// Removes the bosses from both the mission manager and the saloon scene.
		/// </summary>
		protected void ClearMissionBoss()
		{
			//clear all bosses of missions
			UserContext.instance.missionManager.RemoveAllBosses();
			SaloonScene.instance.RemoveAllBosses();
		}
		
		
		
		
}

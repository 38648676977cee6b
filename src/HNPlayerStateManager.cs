/*
 * Tracks the player's presence as a static state and sends each change over the socket as a
 * message holding the state as an int. A counter of open busy reasons, raised and lowered by alert
 * dialog start and end events or direct calls, marks the player AWAY at once; when it drops to
 * zero a timer moves the state to READY, then FREE.
 */
using System;
using UnityEngine;


public class HNPlayerStateManager {

	private static PLAYER_STATE _playerState;
	public static PLAYER_STATE playerState {get{ return _playerState;}}

	/// <summary>
	/// Count of MarkBusy calls not yet matched by UnmarkBusy; UnmarkBusy clamps it so it never
	/// stays below zero.
	/// </summary>
	private static int busyStateCounter = 0;

	/// <summary>
	/// Negative means not read yet; the first free procedure fills both from config, defaulting to
	/// 1 second, and keeps them after that.
	/// </summary>
	private static float busyToReadyDelay = -1.0f;
	private static float readyToFreeDelay = -1.0f;

	static HNPlayerStateManager() {
		Messenger.MarkAsPermanent(MessengerEventType.ALERT_DIALOG_POP_OUT_START);
		Messenger.MarkAsPermanent(MessengerEventType.ALERT_DIALOG_POP_OFF_END);
		Messenger.AddListener(MessengerEventType.ALERT_DIALOG_POP_OUT_START, MarkBusy);
		Messenger.AddListener(MessengerEventType.ALERT_DIALOG_POP_OFF_END, UnmarkBusy);
	}

	public static void Reset() {
		HNDebug.Log("[HNPlayerStateManager Reset]");
		HNPlayerSetFreeTimer.StopTimer();
		_playerState = PLAYER_STATE.OFFLINE;
		busyStateCounter = 0;
		// A dialog still showing after reset counts as one busy reason, so its later end event
		// brings the counter back to zero.
		if (AlertDialogModule.CurrentAlerting || AlertDialogModule.CurrentPopping) {
			MarkBusy();
		}
	}
	public static void ForceFreeInWildcat() {
		HNDebug.Log("[HNPlayerStateManager ForceFreeInWildcat]");
		HNPlayerSetFreeTimer.StopTimer();
		busyStateCounter = 0;
		_playerState = PLAYER_STATE.FREE;
	}

	//MarkBusy
	public static void MarkBusy() {
		HNPlayerSetFreeTimer.StopTimer();
		busyStateCounter++;
		HNDebug.Log("=== MarkBusy: " + busyStateCounter + " ===");
		SetPlayerBusy();
	}
	//UnmarkBusy
	public static void UnmarkBusy() {
		HNPlayerSetFreeTimer.StopTimer();
		// Every call cancels a running timer first; only the step from 1 to 0 starts a new one,
		// while an unmatched call just clamps to zero and leaves the state as it is.
		busyStateCounter--;
		if (busyStateCounter < 0) {
			busyStateCounter = 0;
		}
		else if (busyStateCounter == 0) {
			StartSettingPlayerFreeProcedure();
		}
		HNDebug.Log("=== UnmarkBusy: " + busyStateCounter + " ===");
	}
	//StartSettingPlayerFreeProcedure
	private static void StartSettingPlayerFreeProcedure() {
		if (busyToReadyDelay < 0.0f) {
			busyToReadyDelay = AppController.instance.GetFloatConfig("busy_to_ready_delay", 1.0f);
		}
		if (readyToFreeDelay < 0.0f) {
			readyToFreeDelay = AppController.instance.GetFloatConfig("ready_to_free_delay", 1.0f);
		}
		HNDebug.Log(String.Format("[HNPlayerStateManager StartSettingPlayerFreeProcedure] busyToReadyDelay={0}, readyToFreeDelay={1}", busyToReadyDelay, readyToFreeDelay));
		HNPlayerSetFreeTimer.StartTimer(SetPlayerReady, busyToReadyDelay, SetPlayerFree, readyToFreeDelay);
	}

	private static void SetPlayerFree() {
		if (playerState == PLAYER_STATE.FREE) {
			return;
		}
		SendPlayerState(PLAYER_STATE.FREE);
	}

	private static void SetPlayerBusy() {
		if (playerState == PLAYER_STATE.AWAY) {
			return;
		}
		SendPlayerState(PLAYER_STATE.AWAY);
	}
	private static void SetPlayerReady() {
		SendPlayerState(PLAYER_STATE.READY);
	}

	private static void SendPlayerState(PLAYER_STATE state) {
		HNDebug.Log("=== SetPlayerState: " + state + " ===");

		_playerState = state;
		SetPlayerStateMessage message = new SetPlayerStateMessage();
		message.State = (int)_playerState;
		SocketsManager.instance.Send(message);
	}
}

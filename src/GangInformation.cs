/*
 * Three serializable view helpers that show and hide parts of a player's gang footer by switching
 * GameObjects on and off. GangBriefView toggles its root and writes a role and a gang name into
 * two labels. GangMateBar controls the kick, promote and demote buttons. OpponentBar keeps at most
 * one of three containers active (gang closed, join gang, invitation). Inside the join and
 * invitation containers, it swaps between an action button and its "sent" marker. The methods that
 * switch a button return a new list holding the button GameObjects named in that method.
 */
using UnityEngine;

#region GangBriefView Class
[System.Serializable] // for make it can be sister (for sync layout)
public class GangBriefView {
	public GameObject rootObject;
	public UILabel gangRoleLabel;
	public UILabel gangNameLabel;
	public BoxCollider buttonCollider;
	
	public GangBriefView() {
	}
	
	public void SetActive(bool active) {
		rootObject.SetActive(active);
	}
	
	/// <summary>
	/// Both strings go through HNLocalizationUtils.SetUILabelText instead of being assigned to the
	/// labels directly.
	/// </summary>
	public void UpdateTexts(string roleInGang, string gangName) {
		HNLocalizationUtils.SetUILabelText(gangRoleLabel, roleInGang); 
		HNLocalizationUtils.SetUILabelText(gangNameLabel, gangName); 
	}
}
#endregion // GangBriefView Class

#region GangMateBar Class
[System.Serializable]
public class GangMateBar {
	public GameObject rootObject;
	
	public CustomUIButton kickButton;
	public CustomUIButton demoteButton;
	public CustomUIButton promoteButton;
	
	/// <summary>
	/// Promote and demote are both switched off and only kick is switched on. The returned list
	/// holds the promote object and then the kick object, and is built fresh on each call.
	/// </summary>
	public System.Collections.Generic.List<GameObject> ShowPromoteButton() {
		demoteButton.gameObject.SetActive(false);
		promoteButton.gameObject.SetActive(false);
		kickButton.gameObject.SetActive(true);
		return new System.Collections.Generic.List<GameObject> {promoteButton.gameObject, kickButton.gameObject} ;
	}
	
	/// <summary>
	/// Mirrors ShowPromoteButton: both rank buttons are switched off and kick on, but the returned
	/// list holds the demote object and then kick.
	/// </summary>
	public System.Collections.Generic.List<GameObject> ShowDemoteButton() {
		promoteButton.gameObject.SetActive(false);
		demoteButton.gameObject.SetActive(false);
		kickButton.gameObject.SetActive(true);
		return new System.Collections.Generic.List<GameObject> {demoteButton.gameObject, kickButton.gameObject} ;
	}
	
	/// <summary>
	/// Hides every action button while leaving rootObject as it is, so the bar can stay visible
	/// with no buttons.
	/// </summary>
	public void DisableAllButtons() {
		demoteButton.gameObject.SetActive(false);
		promoteButton.gameObject.SetActive(false);
		kickButton.gameObject.SetActive(false);
	}
	
	public void SetActive(bool active) {
		rootObject.SetActive(active);
	}
	#endregion // GangMateBar Class
}

#region OpponentBar Class
[System.Serializable]
public class OpponentBar {
	public GameObject rootObject;
	
	/// <summary>
	/// gangClosedStatus, joinGangView and invitationView are the three containers; the Show methods
	/// keep at most one of them active.
	/// </summary>
	public GameObject gangClosedStatus;
	
	public GameObject joinGangView;
	public CustomUIButton joinGangButton;
	public GameObject joinSentObject;
	
	public GameObject invitationView;
	public CustomUIButton sendInvitationButton;
	public GameObject invitationSentObject;

	public void SetActive(bool active) {
		rootObject.SetActive(active);
	}

	/// <summary>
	/// Only the three containers are switched off; their child buttons and sent markers keep
	/// whatever state they had.
	/// </summary>
	public void HideAllViews() {
		gangClosedStatus.SetActive(false);
		joinGangView.SetActive(false);
		invitationView.SetActive(false);
	}

	public void ShowGangClosedStatus() {
		invitationView.SetActive(false);
		joinGangView.SetActive(false);
		gangClosedStatus.SetActive(true);
	}

	// part of join gang view
	void PrepareToShowJoinGangView() {
		// The other two containers are hidden before the join view is shown, so only one view is
		// visible afterwards.
		gangClosedStatus.SetActive(false);
		invitationView.SetActive(false);
		joinGangView.SetActive(true);
	}

	/// <summary>
	/// The join button is shown and its sent marker hidden. The list holds only the join button.
	/// </summary>
	public System.Collections.Generic.List<GameObject> ShowJoinGangButton() {
		PrepareToShowJoinGangView();
		joinSentObject.SetActive(false);
		joinGangButton.gameObject.SetActive(true);
		return new System.Collections.Generic.List<GameObject> {joinGangButton.gameObject};
	}

	/// <summary>
	/// This is the reverse of ShowJoinGangButton within the same container: the button is hidden
	/// and the sent marker is shown.
	/// </summary>
	public void ShowApplicationSentObject() {
		PrepareToShowJoinGangView();
		joinGangButton.gameObject.SetActive(false);
		joinSentObject.SetActive(true);
	}

	// part of invitation view
	void PrepareToShowInvitationView() {
		// The other two containers are hidden first, as in PrepareToShowJoinGangView.
		gangClosedStatus.SetActive(false);
		joinGangView.SetActive(false);
		invitationView.SetActive(true);
	}

	/// <summary>
	/// The invite button is shown and its sent marker hidden; the returned list holds only that
	/// button.
	/// </summary>
	public System.Collections.Generic.List<GameObject> ShowSendInvitationButton() {
		PrepareToShowInvitationView();
		invitationSentObject.SetActive(false);
		sendInvitationButton.gameObject.SetActive(true);
		return new System.Collections.Generic.List<GameObject> {sendInvitationButton.gameObject};
	}

	/// <summary>
	/// Swaps the invite button for the invitation-sent marker inside the invitation container.
	/// </summary>
	public void ShowInvitationSentObject(){
		PrepareToShowInvitationView();
		sendInvitationButton.gameObject.SetActive(false);
		invitationSentObject.SetActive(true);
	}
}
#endregion // OpponentBar Class

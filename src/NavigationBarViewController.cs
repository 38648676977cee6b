using System;
using UnityEngine;

/// <summary>
/// The navigation bar's widgets: the enemy-list, telegram and gang chat buttons with their badges,
/// the gang chat ticker, and the ladder or competition rank button, laid out for the bar's type.
/// </summary>
public class NavigationBarViewController : HNViewController
{
	[Serializable]
	public class LadderBarButton
	{
		public CustomUIButton rootButton;
		public UILabel rankLabel;

		/// <summary>
		/// The rank reply shown on the button.
		/// </summary>
		public RankResponseMessage CurrentLadderState { get; private set; } = new RankResponseMessage();

		public void UpdateRank(RankResponseMessage msg)
		{
			CurrentLadderState = msg;
			HNLocalizationUtils.SetUILabelText(rankLabel, string.Format(HNStrings.Get("RankFormat"), msg.Rank));
		}
	}

	public ChatBar chatBar = new ChatBar();
	public ShitlistButton shitlistButton = new ShitlistButton();
	public ChatButton chatButton = new ChatButton();
	public GangChatButton gangChatButton = new GangChatButton();
	public LadderBarButton ladderBarButton = new LadderBarButton();
	public CompetitionLadderBarButton competitionBarButton;
	public GameObject backButton;
	public GameObject tutorialMessage;
	public UILabel gangTotalRewardLabel;

	private NavBarType barType;

	/// <summary>
	/// The saloon bars have the enemy list and telegrams, the hideout bars a back button and the
	/// gang's reward; gang chat is left out in another gang's hideout.
	/// </summary>
	public void InitLayout(NavBarType type)
	{
		barType = type;
		bool inSaloon = type == NavBarType.Saloon || type == NavBarType.Competition;
		backButton.SetActive(!inSaloon);
		shitlistButton.ShowButton(inSaloon);
		chatButton.ShowButton(inSaloon);
		gangChatButton.ShowButton(type != NavBarType.OthersGang && type != NavBarType.NPCGang);
		gangTotalRewardLabel.enabled = !inSaloon;
		ladderBarButton.rootButton.gameObject.SetActive(type != NavBarType.Competition);
		competitionBarButton.gameObject.SetActive(type == NavBarType.Competition);
		UpdateCompetitionRank();
	}

	public NavBarCategory GetCurrnetLadderBarCategory()
	{
		return barType == NavBarType.Competition ? NavBarCategory.Competition : NavBarCategory.Ladder;
	}

	public LadderBarButton GetLadderBarButton()
	{
		return ladderBarButton;
	}

	public void UpdateLadderRank(RankResponseMessage msg)
	{
		ladderBarButton.UpdateRank(msg);
	}

	public void UpdateCompetitionRank()
	{
		if (barType == NavBarType.Competition)
		{
			competitionBarButton.RefreshContent();
		}
	}

	public void UpdateShitlistCount(int count)
	{
		shitlistButton.UpdateCount(count);
	}

	public void UpdateShitlistOnlineCount(int count)
	{
		shitlistButton.UpdateRevNearbyCount(count);
	}

	public void UpdateUnreadChatMsgCount(int count)
	{
		chatButton.UpdateUnreadCount(count);
	}

	public void UpdateUnreadGangChatMsgCount(int count)
	{
		gangChatButton.UpdateUnreadCount(count);
	}

	public void ShowGangChatDisabledIcon(bool show)
	{
		gangChatButton.ShowDisabledIcon(show);
	}

	public void UpdateGangTotalReward(int totalReward)
	{
		HNLocalizationUtils.SetUILabelText(gangTotalRewardLabel, Misc.NumberToMoneyFormat(totalReward));
	}

	public void ShowTutorialMessage()
	{
		tutorialMessage.SetActive(true);
	}

	public void HideTutorialMessage()
	{
		tutorialMessage.SetActive(false);
	}

	/// <summary>
	/// Clears any pressed or hovered look from the bar's buttons.
	/// </summary>
	public void RefreshAppearance()
	{
		shitlistButton.rootButton.Reset();
		chatButton.rootButton.Reset();
		gangChatButton.rootButton.Reset();
		ladderBarButton.rootButton.Reset();
	}
}

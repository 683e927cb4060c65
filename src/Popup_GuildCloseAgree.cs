/*
 * Vote popup for closing the guild. Both buttons share onClickVote, which tells the choice apart
 * by the button passed, and send is_agree as 1 or 0. SetGuildLobbyDatas must run before a vote,
 * because it supplies the lobby label updated afterwards and the exit callback.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_GuildCloseAgree : PopupInstance<Popup_GuildCloseAgree>
{
	public UILabel MessageLabel;
	public UIButton AgreeButton;
	public UIButton DisagreeButton;

	UILabel CloseLabel;

	static Popup_GuildCloseAgree()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildClose/Popup_GuildCloseAgree";
	}

	protected override void onInit()
	{
		base.onInit();

		EventDelegate agree = new EventDelegate(this, "onClickVote");
		agree.parameters[0].value = AgreeButton;
		AgreeButton.onClick.Add(agree);

		EventDelegate disagree = new EventDelegate(this, "onClickVote");
		disagree.parameters[0].value = DisagreeButton;
		DisagreeButton.onClick.Add(disagree);
	}

	public void SetGuildLobbyDatas(UILabel CloseLabel, Action Callback)
	{
		this.CloseLabel = CloseLabel;
		exitCallback = Callback;
		MessageLabel.text = SingleInstance<GuildManager>.Instance.GuildCloseText;
	}

	void onClickVote(UIButton button)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		// Any button other than AgreeButton counts as a no vote.
		param.Add("is_agree", button == AgreeButton ? "1" : "0");
		SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_closed_vote.php", param, ResponseVote, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}

	void ResponseVote(JSONNode json)
	{
		// If the response is not accepted, the popup stays open for another vote.
		if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
		{
			// The vote is done, so the lobby's chain goes on to the next notice.
			SingleInstance<GuildManager>.Instance.IsGuildCloseVote = false;

			// With a close date set, the label shows whole days left: 2 days and 20 hours left
			// shows 2, since TimeSpan.Days drops the hours. DateTime.Parse throws if the date
			// string cannot be parsed.
			if (!string.IsNullOrEmpty(SingleInstance<GuildManager>.Instance.GuildCloseDate))
			{
				TimeSpan remain = DateTime.Parse(SingleInstance<GuildManager>.Instance.GuildCloseDate) - DateTime.Now;
				CloseLabel.text = string.Format(SingleInstance<StringManager>.Instance.getString("GuildCloseRemainDate"), remain.Days);
			}

			onClickExit();
		}
	}
}

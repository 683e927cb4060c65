/*
 * Shows one message formatted from the localized "GuildMasterGiveText" with a supplied name.
 * Closing it by its button or any other exit path leaves the guild scene.
 */
using UnityEngine;
using SimpleJSON;

public class Popup_GuildMasterChange : PopupInstance<Popup_GuildMasterChange>
{
	static Popup_GuildMasterChange()
	{
		PopupInstance<Popup_GuildMasterChange>._IsBg = true;
		PopupInstance<Popup_GuildMasterChange>._IsBgExit = false;
		PopupInstance<Popup_GuildMasterChange>._IsPreventTouch = true;
		PopupInstance<Popup_GuildMasterChange>._PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildMasterChange/Popup_GuildMasterChange";
	}

	#region UI Variables

	[SerializeField]
	private UIButton _ComfirmButton;
	[SerializeField]
	private UILabel _TextLabel;
	#endregion

	#region Unity Methods
	/// <summary>
	/// The button calls onClickExit by name, which resolves to the override below.
	/// </summary>
	protected override void onInit()
	{
		base.onInit();
		var cButton = new EventDelegate();
		cButton.Set(this, "onClickExit");
		_ComfirmButton.onClick.Add(cButton);
	}

	protected override void onStart()
	{
		base.onStart();
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// The name fills the first placeholder of the localized format string.
	/// </summary>
	public void SetTextInfo(string name)
	{
		_TextLabel.text = CommonNew.StrBuilder2.AppendFormat(SingleInstance<StringManager>.Instance.getString("GuildMasterGiveText"), name).ToString();
	}
	#endregion

	#region Button Events
	/// <summary>
	/// Does not call the base exit, so closing runs ExitGuildScene in place of the base close
	/// behaviour.
	/// </summary>
	protected override void onClickExit()
	{
		SingleInstance<GuildManager>.Instance.ExitGuildScene();
	}
	#endregion

}

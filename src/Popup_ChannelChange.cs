/*
 * Chat channel popup. The input starts with the chat manager's last channel, and confirming shows
 * Popup_Prevent, sends that text as a channel emit and closes.
 */
using System.Collections.Generic;

public class Popup_ChannelChange : PopupInstance<Popup_ChannelChange>
{
	public UIInput ChannelInput;
	public UIButton ConfirmButton;

	static Popup_ChannelChange()
	{
		_IsBg = true;
		_IsBgExit = true;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Chat/Popup_ChannelChange";
	}

	protected override void onInit()
	{
		base.onInit();
		ConfirmButton.onClick.Add(new EventDelegate(this, "onClickConfirm"));
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		ChannelInput.value = SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.LastChannel;
	}

	void onClickConfirm()
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		// The text is sent exactly as typed, including an empty string.
		data.Add("channel", ChannelInput.value);
		PopupInstance<Popup_Prevent>.Show();
		SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.SetEmit("channel", data);
		onClickExit();
	}
}

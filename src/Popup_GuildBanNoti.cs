/// <summary>
/// Shows a guild ban notice: the reason is the string keyed GuildBanType followed by the drop type,
/// so type 2 reads GuildBanType2. The memo is shown as given, and ExitGuildScene becomes the exit
/// callback.
/// </summary>
public class Popup_GuildBanNoti : PopupInstance<Popup_GuildBanNoti>
{
	public UILabel ReasonLabel;
	public UILabel MemoLabel;

	static Popup_GuildBanNoti()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildBanNoti/Popup_GuildBanNoti";
	}

	public void SetGuildBanNoti(int DropType, string Memo)
	{
		ReasonLabel.text = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("GuildBanType{0}", DropType).ToString());
		MemoLabel.text = Memo;
		exitCallback = SingleInstance<GuildManager>.Instance.ExitGuildScene;
	}
}

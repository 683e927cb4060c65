/*
 * Tooltip popup that shows a skill's name, cooldown and description in one label and sizes its
 * background to fit. The static constructor sets the shared popup options before any instance
 * exists. onInit caches the sprite and the label, and setToolTip then builds NGUI colour-tagged
 * text and repositions the popup.
 */
using System.Text;
using UnityEngine;

public class Popup_SkillToolTip : Tooltip<Popup_SkillToolTip>
{

	static Popup_SkillToolTip()
	{
		_IsPreventTouch = false;
		_IsBg = false;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_SkillToolTip";
		_PosType = ENUM_POSITION_TYPE.VERTICAL;
	}

	private UISprite BgSprite = null;
	private UILabel TextLabel = null;
	protected override void onInit()
	{
		base.onInit();
		BgSprite = GetComponent<UISprite>();
		TextLabel = GetComponentInChildren<UILabel>();
	}

	/// <summary>
	/// Writes the name in white, then the cooldown in red parentheses with up to two decimals (1.5
	/// shows as 1.5, 2.0 as 2), then a blank line and the comment in white. The background gets 40
	/// more units than the label in each dimension, and the method needs onInit to have run first.
	/// </summary>
	public void setToolTip(string Name, float CoolTime, string Comment)
	{
		StringBuilder SB = CommonNew.StrBuilder;
		SB.AppendFormat("[{0}]{1}[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.WHITE)), Name);
		SB.AppendFormat("[{0}](", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)));
		SB.AppendFormat(SingleInstance<StringManager>.Instance.getString("CoolTime"), CoolTime.ToString("0.##"));
		SB.AppendFormat(")[-]");
		SB.AppendFormat("\n\n[{0}]{1}[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.WHITE)), Comment);
		TextLabel.text = SB.ToString();
		BgSprite.width = TextLabel.width + 40;
		BgSprite.height = TextLabel.height + 40;
		Reposition();
	}
}

/*
 * Shows the player's paid cash and game cash balances, each in its own row, and re-centers each
 * row after filling its label.
 */
using UnityEngine;

public class Popup_CashValue : PopupInstance<Popup_CashValue> {
	[SerializeField]
	private UILabel PaymentCashValueLabel;
	[SerializeField]
	private UILabel GameCashValueLabel;
	[SerializeField]
	private GameObject PaymentObj;
	[SerializeField]
	private GameObject GameObj;

	/// <summary>
	/// This popup uses a background and closes when the background is tapped.
	/// </summary>
	static Popup_CashValue () {
		_PopupName 			= "Prefabs/UI/Popup/Popup_CashValue/Popup_CashValue";
		_IsBg 				= true;
		_IsPreventTouch 	= true;	// 화면 터치 방지
		_IsBgExit 			= true;
	}
	
	protected override void	UIUpdate () {
		base.UIUpdate();
		
		// Both labels format the same localized "ItemCountValue" template with the matching
		// balance.
		PaymentCashValueLabel.text = CommonNew.StrBuilder.AppendFormat( SingleInstance<StringManager>.Instance.getString("ItemCountValue"), MonoSingleInstance<AccountManager>.Instance.Player.PaymentCash.Value).ToString();
		GameCashValueLabel.text = CommonNew.StrBuilder.AppendFormat( SingleInstance<StringManager>.Instance.getString("ItemCountValue"), MonoSingleInstance<AccountManager>.Instance.Player.GameCash.Value).ToString();

		// Each row is laid out again with a spacing of 5 around its center, because the new text
		// can change label widths.
		NGUIManager.WidgetsSort( PaymentObj, 5, UIWidget.Pivot.Center );
		NGUIManager.WidgetsSort( GameObj, 5, UIWidget.Pivot.Center );
	}
}

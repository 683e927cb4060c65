/*
 * Shows a creature as a selectable entry in a sell list. Setting IsSell swaps the checkbox sprite
 * and refreshes the experience bar and level label from the base class's UserCreature.
 */
using UnityEngine;
public class Cell_CreatureSell : Cell_CreatureNameAndType {
	public UISprite CheckBoxSprite;
	public UILabel LevelLabel;
	public UILabel UpgradeLabel;
	public UISprite ExpSprite;
	private static string CheckOnString = "btn_check_on";
	private static string CheckOffString = "btn_check_off";
	private bool _IsSell;
	public bool IsSell {
		get {
			return this._IsSell;
		}
		set {
			this._IsSell = value;
			this.CheckBoxSprite.spriteName = ((!this.IsSell) ? Cell_CreatureSell.CheckOffString : Cell_CreatureSell.CheckOnString);
			// Float ratio, so 30 of 120 experience gives a fill of 0.25.
			this.ExpSprite.fillAmount = (float)this.UserCreature.mLevel.NowExp / (float)this.UserCreature.mLevel.MaxExp;
			SingleInstance<GameManager>.Instance.setCreatureLevelLabel(this.LevelLabel, this.UserCreature);
			this.UpgradeLabel.cachedGameObject.SetActive(false);
		}
	}
}

/*
 * Draws one rarity filter option in a sell screen. IsSelect toggles the check sprite, and Rarity
 * drives the label text, colors, gradients and star sprite, all taken from GameManager for that
 * rarity value.
 */
using UnityEngine;
public class Cell_CreatureSellRarity : Common_Init {
	public UISprite CheckSprite;
	public UISprite RaritySprite;
	public UILabel RarityLabel;
	public UIButton Button;
	private static string CheckOnString = "btn_check_on";
	private static string CheckOffString = "btn_check_off";
	private int _Rarity;
	private bool _IsSelect;
	public bool IsSelect {
		get {
			return this._IsSelect;
		}
		set {
			this._IsSelect = value;
			this.CheckSprite.spriteName = ((!this.IsSelect) ? Cell_CreatureSellRarity.CheckOffString : Cell_CreatureSellRarity.CheckOnString);
			// Copying the check sprite into the button's normal sprite means the button's own
			// state changes restore the current check sprite.
			this.Button.normalSprite = this.CheckSprite.spriteName;
		}
	}
	public int Rarity {
		get {
			return this._Rarity;
		}
		set {
			this._Rarity = value;
			this.RarityLabel.text = this.Rarity.ToString();
			this.RarityLabel.color = SingleInstance<GameManager>.Instance.getRarityLabelColor(this.Rarity);
			this.RarityLabel.gradientTop = SingleInstance<GameManager>.Instance.getRarityLabelTopGradation(this.Rarity);
			this.RarityLabel.gradientBottom = SingleInstance<GameManager>.Instance.getRarityLabelBottomGradation(this.Rarity);
			SingleInstance<GameManager>.Instance.ChangeStar(this.RaritySprite, this.Rarity);
		}
	}
}

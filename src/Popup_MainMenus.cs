/*
 * Slides up a menu of buttons that open the game's main popups or return to the world map. Each
 * button except adventure is paired with a popup type, so a click can close the menu when that
 * popup is already on top, bring forward an existing popup of that type, or show a new one.
 * setTopPopupType records the current top popup before the menu is used, and closing clears it.
 * While the slide-in tween plays, Popup_Prevent blocks touches until the tween's finish event.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_MainMenus : PopupInstance<Popup_MainMenus>
{
	#region Static - Manual

	static Popup_MainMenus()
	{
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_MainMenus";
	}

	#endregion

	[SerializeField]
	private UISprite dimBg;
	[SerializeField]
	private UIWidget menuContainer;

	[SerializeField]
	private UIButton creatureBtn;
	[SerializeField]
	private UIButton itemBtn;
	[SerializeField]
	private UIButton giantBtn;
	[SerializeField]
	private UIButton summonBtn;
	[SerializeField]
	private UIButton shopBtn;
	[SerializeField]
	private UIButton specialShopBtn;
	[SerializeField]
	private UIButton battleBtn;
	[SerializeField]
	private UIButton adventureBtn;
	[SerializeField]
	private UIButton bgBtn;

	[SerializeField]
	private TweenPosition bottomTween;
	[SerializeField]
	private TweenAlpha bgTween;

	private Dictionary<System.Type, UIButton> typePairButtonDic;
	private System.Type sameType;


	protected override void onInit()
	{
		base.onInit();

		this.bottomTween.AddOnFinished(new EventDelegate(this, "onFinishMenuMove"));

		EventDelegate bgDel = new EventDelegate(this, "onClickBgBtn");
		this.bgBtn.onClick.Add(bgDel);

		// Maps popup types, found by class name, to their buttons; adventure has no entry, so it
		// always falls through to the scene handling in onClickMainMenu.
		this.typePairButtonDic = new Dictionary<System.Type, UIButton>();

		this.typePairButtonDic.Add(System.Type.GetType("Popup_Squad"), this.creatureBtn);
		this.typePairButtonDic.Add(System.Type.GetType("Popup_Equip"), this.itemBtn);
		this.typePairButtonDic.Add(System.Type.GetType("Popup_GiantSelect"), this.giantBtn);
		this.typePairButtonDic.Add(System.Type.GetType("Popup_Summon"), this.summonBtn);
		this.typePairButtonDic.Add(System.Type.GetType("Popup_ShopMode"), this.shopBtn);
		this.typePairButtonDic.Add(System.Type.GetType("Popup_SpecialShop"), this.specialShopBtn);
		this.typePairButtonDic.Add(System.Type.GetType("Popup_BattleMode"), this.battleBtn);


		// Every button shares one handler, which receives the clicked button as its parameter.
		EventDelegate creatureDel = new EventDelegate(this, "onClickMainMenu");
		creatureDel.parameters[0].value = this.creatureBtn;

		this.creatureBtn.onClick.Add(creatureDel);


		EventDelegate itemDel = new EventDelegate(this, "onClickMainMenu");
		itemDel.parameters[0].value = this.itemBtn;

		this.itemBtn.onClick.Add(itemDel);


		EventDelegate giantDel = new EventDelegate(this, "onClickMainMenu");
		giantDel.parameters[0].value = this.giantBtn;
		
		this.giantBtn.onClick.Add(giantDel);

		EventDelegate summonDel = new EventDelegate(this, "onClickMainMenu");
		summonDel.parameters[0].value = this.summonBtn;
		
		this.summonBtn.onClick.Add(summonDel);


		EventDelegate shopDel = new EventDelegate(this, "onClickMainMenu");
		shopDel.parameters[0].value = this.shopBtn;
		
		this.shopBtn.onClick.Add(shopDel);

		EventDelegate specialShopDel = new EventDelegate(this, "onClickMainMenu");
		specialShopDel.parameters[0].value = this.specialShopBtn;
		
		this.specialShopBtn.onClick.Add(specialShopDel);

		EventDelegate battleDel = new EventDelegate(this, "onClickMainMenu");
		battleDel.parameters[0].value = this.battleBtn;
		
		this.battleBtn.onClick.Add(battleDel);

		EventDelegate adventureDel = new EventDelegate(this, "onClickMainMenu");
		adventureDel.parameters[0].value = this.adventureBtn;
		
		this.adventureBtn.onClick.Add(adventureDel);
	}

	void onClickMainMenu(UIButton btn)
	{
		UIButton topPopupBtn;

		// If the clicked button belongs to the popup already on top, the menu only closes.
		if(this.sameType != null && this.typePairButtonDic.TryGetValue(this.sameType, out topPopupBtn) == true)
		{
			if(topPopupBtn.Equals(btn) == true)
			{
				this.onClickExit();
				return;
			}
		}
		
		foreach(KeyValuePair<System.Type, UIButton> typeButtonPair in typePairButtonDic)
		{
			if(btn.Equals(typeButtonPair.Value) == true)
			{
				// When a popup of that type is already open, the manager switches to it and the
				// method returns here, skipping both the show calls and the exit at the end.
				PopupScript preqdPopup = SingleInstance<PopupManager>.Instance.PopupWithType(typeButtonPair.Key);

				if(preqdPopup != null)
				{
					SingleInstance<PopupManager>.Instance.PopupToPopup(preqdPopup);
					return;
				}

				break;
			}
		}

		if(btn.Equals(this.creatureBtn) == true)
		{
			PopupInstance<Popup_Squad>.Show();
		}
		else if(btn.Equals(this.itemBtn) == true)
		{
			PopupInstance<Popup_Equip>.Show();
		}
		else if(btn.Equals(this.giantBtn) == true)
		{
			PopupInstance<Popup_GiantSelect>.Show();
		}
		else if(btn.Equals(this.summonBtn) == true)
		{
			PopupInstance<Popup_Summon>.Show();
		}
		else if(btn.Equals(this.shopBtn) == true)
		{
			PopupInstance<Popup_ShopMode>.Show();
		}
		else if(btn.Equals(this.specialShopBtn) == true)
		{
			PopupInstance<Popup_SpecialShop>.Show();
		}
		else if(btn.Equals(this.battleBtn) == true)
		{
			PopupInstance<Popup_BattleMode>.Show();
		}
		else if(btn.Equals(adventureBtn) == true)
		{
			// If the world map is already the current scene, closing every popup is enough.
			// Otherwise the battle managers are torn down first when leaving the battle scene, and
			// then the world map scene is loaded.
			if(Scene.FocusSceneName.CompareTo("WorldMapScene") == 0)
			{
				SingleInstance<PopupManager>.Instance.ExitAllPopup();
			}
			else
			{
				if(Scene.FocusSceneName == Scene.BattleSceneName)
				{
					SingleInstance<PlayGameManager>.Instance.DestroyBattleManagers();
				}

				Scene.ShowScene("WorldMapScene", false, false);
			}
		}

		this.onClickExit();
	}

	void onFinishMenuMove()
	{
		PopupInstance<Popup_Prevent>.Hide();
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();

		// Touches are blocked from here until onFinishMenuMove, which fires when the bottom tween
		// finishes.
		PopupInstance<Popup_Prevent>.Show();
		// Both tweens are rewound before playing so that each display animates from the start.
		this.bottomTween.ResetToBeginning();
		this.bgTween.ResetToBeginning();

		this.bottomTween.PlayForward();
		this.bgTween.PlayForward();
	}

	void onClickBgBtn()
	{
		this.onClickExit();
	}

	public void setTopPopupType(System.Type type)
	{
		this.sameType = type;
	}

	private void setButtonEnableStatus(UIButton btn, bool enable)
	{
		// A disabled button is dimmed to 30% alpha as well as made non-interactive.
		btn.BtnSprite.alpha = (enable == true ? 1.0f : 0.3f);
		btn.isEnabled = enable;
	}

	protected override void onClickExit ()
	{
		base.onClickExit ();

		// Cleared so that a type recorded for an earlier opening cannot match a button the next
		// time the menu opens.
		this.sameType = null;
	}
}

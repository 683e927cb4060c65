/*
 * Shows one exchange-shop entry for a Piece. Assigning the piece property lays out either a
 * creature illustration or an item icon, shows the target's name and the piece cost, and enables
 * the exchange button only when the player owns enough pieces of the kind in currentPieceNo.
 * onInit must run first, because it caches the button label and sprite, collects the star sprites
 * and gives the illustration its own material, and the setter writes to all of these.
 * currentPieceNo must be set before piece, because the owned count is read at the moment of
 * assignment.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cell_GuildExchangeShop : Common_Init
{
	public UIButton Button;

	[SerializeField]
	private UITexture illustSprite;

	[SerializeField]
	private UIGrid starsGrid;

	[SerializeField]
	private UILabel nameLabel;

	[SerializeField]
	private UILabel pieceCountLabel;

	[SerializeField]
	private UIButton exchangeBtn;

	[SerializeField]
	private UISprite itemSprite;

	[SerializeField]
	private UISprite typeSprite;

	[SerializeField]
	private UISprite bottomDimBg;

	private UILabel btnLabel;

	private UISprite btnSprite;

	/// <summary>
	/// Star sprites under starsGrid, gathered once in onInit in child order.
	/// </summary>
	private List<UISprite> starsList;

	private Piece _piece;

	/// <summary>
	/// Item number of the piece whose owned count is compared with NeedCount; the piece setter
	/// reads it, so assign it first.
	/// </summary>
	public int currentPieceNo;

	protected override void onInit()
	{
		base.onInit();
		this.starsList = new List<UISprite>();
		this.btnLabel = this.exchangeBtn.GetComponentInChildren<UILabel>();
		UISprite[] componentsInChildren = this.starsGrid.GetComponentsInChildren<UISprite>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			this.starsList.Add(componentsInChildren[i]);
		}
		this.btnSprite = this.exchangeBtn.GetComponent<UISprite>();
		// A new Material per cell means that setting mainTexture for one creature's illustration
		// leaves the loaded asset and other cells unchanged.
		this.illustSprite.material = new Material(Resources.Load<Material>("Texture/FixedSummonMask"));
	}

	public Piece piece
	{
		get
		{
			return this._piece;
		}
		set
		{
			this._piece = value;
			// Assigning null only stores it, so the cell keeps showing whatever the previous piece
			// drew.
			if (this._piece != null)
			{
				Vector3 localPosition = this.illustSprite.cachedTransform.localPosition;
				Piece.ENUM_PIECE_TYPE type = this._piece.Type;
				// Types other than CREATURE and ITEM leave the illustration, item icon and
				// position as they were, but still update the name, count, button and stars below.
				if (type != Piece.ENUM_PIECE_TYPE.CREATURE)
				{
					if (type == Piece.ENUM_PIECE_TYPE.ITEM)
					{
						// Dims the illustration to about half brightness (0.494 per channel)
						// behind the item icon; its texture is not changed.
						this.illustSprite.color = new Color(0.494117647f, 0.494117647f, 0.494117647f);
						this.itemSprite.cachedGameObject.SetActive(true);
						this.bottomDimBg.cachedGameObject.SetActive(false);
						SingleInstance<GameManager>.Instance.setItemImage(this.itemSprite, this._piece.CompleteTarget as Item, true);
						// Item cells lift the illustration to y = 50 and creature cells set it
						// back to 0, so a reused cell never keeps the other layout's offset.
						localPosition.y = 50f;
					}
				}
				else
				{
					Creature creature = this._piece.CompleteTarget as Creature;
					string illustAtlas = creature.Costume.IllustAtlas;
					string imageName = "illust";
					// The asset-bundle name and the asset name are both the costume's IllustAtlas;
					// only the atlas texture is used, drawn through this cell's own material.
					UIAtlas bundleObjectForGameObject = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(illustAtlas, illustAtlas, true, false);
					this.illustSprite.material.mainTexture = bundleObjectForGameObject.texture;
					this.illustSprite.color = Color.white;
					this.typeSprite.spriteName = Creature.getTypeSpriteName(this._piece.CompleteTarget as Creature);
					this.typeSprite.MakePixelPerfect();
					// MakePixelPerfect resets the sprite to its native size, and the scale then
					// shrinks it to 60%.
					this.typeSprite.cachedTransform.localScale = new Vector3(0.6f, 0.6f, 1f);
					this.itemSprite.cachedGameObject.SetActive(false);
					this.bottomDimBg.cachedGameObject.SetActive(true);
					localPosition.y = 0f;
				}
				this.illustSprite.cachedTransform.localPosition = localPosition;
				this.nameLabel.text = this._piece.CompleteTarget.ObjectName;
				int pieceCount = MonoSingleInstance<AccountManager>.Instance.Player.getPieceCount(this.currentPieceNo);
				int needCount = this._piece.NeedCount;
				// Shows the cost, not the owned count; N0 adds group separators for the current
				// culture, e.g. 1500 becomes "1,500".
				this.pieceCountLabel.text = this._piece.NeedCount.ToString("N0");
				// Example: owning 30 pieces with NeedCount 50 gives false, which means a disabled
				// button, a black sprite and a grey label.
				bool canExchange = pieceCount >= needCount;
				this.exchangeBtn.isEnabled = canExchange;
				this.btnSprite.color = ((!canExchange) ? Color.black : Color.white);
				this.btnLabel.color = ((!canExchange) ? new Color(0.6392157f, 0.6392157f, 0.6392157f) : new Color(0.99607843f, 0.95686275f, 0.80784315f));
				// The star count is fixed at 5 for every piece: the first five star sprites stay
				// active, any beyond them are hidden, and each one gets ChangeStar with 5.
				int num = 5;
				for (int i = 0; i < this.starsList.Count; i++)
				{
					this.starsList[i].cachedGameObject.SetActive(i < num);
					SingleInstance<GameManager>.Instance.ChangeStar(this.starsList[i], num);
				}
				// Repositioning after the toggles lays out only the active stars.
				this.starsGrid.Reposition();
			}
		}
	}
}

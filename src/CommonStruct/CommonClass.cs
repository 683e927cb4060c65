/*
 * Shared UI helpers. CommonNew hands out three reusable static StringBuilders, each cleared
 * whenever its property is read. It also swaps a sprite's atlas for a greyscale copy cached per
 * atlas name. CommonPrice lays out a currency icon beside a price label inside its own widget:
 * Init creates the icon once the object is active, setPrice fills the label and icon, and
 * RepositionLabel scales and places both. The two structs in CommonStruct report when a cooldown
 * has passed, one against the game clock and one from accumulated deltas.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class CommonNew : SingleInstance<CommonNew> {

    /// <summary>
    /// Reading the property clears the builder, so a second read before ToString discards the first
    /// caller's text. Use the separate builders when two strings are built at the same time.
    /// </summary>
    public static StringBuilder StrBuilder
    {
        get
        {
            strBuilder.Remove(0, strBuilder.Length);
            return strBuilder;
        }
    }
    static StringBuilder strBuilder = new StringBuilder();
    public static StringBuilder StrBuilder1
    {
        get
        {
            strBuilder1.Remove(0, strBuilder1.Length);
            return strBuilder1;
        }
    }
    static StringBuilder strBuilder1 = new StringBuilder();

    public static StringBuilder StrBuilder2
    {
        get
        {
            strBuilder2.Remove(0, strBuilder2.Length);
            return strBuilder2;
        }
    }
    static StringBuilder strBuilder2 = new StringBuilder();

	/// <summary>
	/// Maps an atlas's ToString text to a GameObject holding its grey copy.
	/// </summary>
	Dictionary<string, GameObject> GlayObjectDic = new Dictionary<string, GameObject>();

	public void SetGlaySprite(UISprite sprite)
	{
		if(sprite.atlas == null)
		{
			return;
		}

		// Once the dictionary holds 11 entries, the next call empties it before the lookup.
		if(GlayObjectDic.Count > 10) {
			GlayObjectDic.Clear();
		}

		string key = sprite.atlas.ToString();

		GameObject GlayObject;

		GlayObjectDic.TryGetValue(key, out GlayObject);

		// A greyscale material copy is made from the atlas material with the "Unlit/GreyScale"
		// shader, for use when a new grey atlas is built below.
		Material GlayMaterial = new Material(sprite.atlas.spriteMaterial);
		GlayMaterial.shader = Shader.Find("Unlit/GreyScale");

		// A null value also covers an entry whose GameObject was destroyed, because Unity's null
		// comparison treats destroyed objects as null. Remove clears such a stale key before Add.
		if(GlayObject == null)
		{
			GlayObjectDic.Remove(key);
			GlayObject = new GameObject();
			GlayObject.AddComponent<UIAtlas>();
			GlayObject.GetComponent<UIAtlas>().spriteMaterial = GlayMaterial;
			// The grey atlas shares the source atlas's sprite list and differs only in material,
			// so the sprite's name still resolves.
			GlayObject.GetComponent<UIAtlas>().spriteList = sprite.atlas.spriteList;
			System.WeakReference weakReference = new System.WeakReference(GlayObject);
			GameObject target = weakReference.Target as GameObject;
			GlayObjectDic.Add(sprite.atlas.ToString(), target);
		}
		// The sprite now points at the grey atlas; this method does not store the original atlas.
		sprite.atlas = GlayObject.GetComponent<UIAtlas>();
	}

	
}


/// <summary>
/// 공용 가격표시 입니다. 
/// CommonPrice의 경우 (상품명) x (가격) = (필요) 형식의 팝업으로 되어있습니다.
/// 하지만 이럴 경우 품명의 길이에 따라서 사이즈가 다양해지고, 뭔가 플그럽지 않습니다.
/// 따라서 CommonPrice는 (가격) (화폐)  형식으로 고칩니다.
/// 
/// </summary>
public class CommonPrice : Common_Cached {

    /// <summary>
    /// 이미지 파일.
    /// </summary>
    public static string PriceAtlas = "UI_Price_Atlas";
	/// <summary>
	/// Sprite names in PriceAtlas that PriceIconName returns for each buy type.
	/// </summary>
	static string CashImg = "jewel_icon";
	static string GoldImg = "gold_icon";
	static string RecycleImg = "recycle_icon";
	static string StaminaImg = "key_icon2";
	static string GarnetImg = "garnet_icon";
	static string SealImg = "badge_icon";
	static string BeyondImg = "beyoundstone_icon";
    static string GiantPieceImg = "titanpoint";
    static string GuildCoinImg = "guildcoin_icon";

	static string EvolutionStone_Fire1 = "beyoundstone_icon_fire_01";
	static string EvolutionStone_Fire2 = "beyoundstone_icon_fire_02";
	static string EvolutionStone_Fire3 = "beyoundstone_icon_fire_03";
	static string EvolutionStone_Forest1 = "beyoundstone_icon_forest_01";
	static string EvolutionStone_Forest2 = "beyoundstone_icon_forest_02";
	static string EvolutionStone_Forest3 = "beyoundstone_icon_forest_03";
	static string EvolutionStone_Water1 = "beyoundstone_icon_water_01";
	static string EvolutionStone_Water2 = "beyoundstone_icon_water_02";
	static string EvolutionStone_Water3 = "beyoundstone_icon_water_03";




    /// <summary>
    /// 가격 레이블.
    /// </summary>
    public UILabel PriceLabel;

    /// <summary>
    ///  가격 레이블과 체크박스의 부모 위젯.
    /// </summary>
    UIWidget parentWidget;

    /// <summary>
    /// 재화의 이미지.
    /// </summary>
    UISprite PriceIcon;

    /// <summary>
    /// 재화.
    /// </summary>
    public float _price;
    
    /// <summary>
    /// 구입 타입.
    /// </summary>
    public Item.ENUM_ITEM_BUY_TYPE _type;

    /// <summary>
    /// 초기화 되었는지.
    /// </summary>
    bool IsInit = false;
    /// <summary>
    /// Set by setPrice and cleared only once Init succeeds, so a price set while the object is
    /// inactive is applied again in OnEnable.
    /// </summary>
    bool IsUpdate = false;

	/// <summary>
	/// Set by SetIconSize; stops RepositionLabel from resizing or scaling the icon.
	/// </summary>
	bool IsbCustomSizeIcon = false;

	/// <summary>
	/// Chooses the layout branch in RepositionLabel. Right pivots align the label to the right
	/// edge, left pivots align the icon to the left edge, and all other pivots go to
	/// NGUIManager.WidgetsSort.
	/// </summary>
	public UIWidget.Pivot pivot = UIWidget.Pivot.Center;

    UILabel FreeLabel;

    /// <summary>
    /// Runs Init first, but the result stays null while the object is inactive and Init has never
    /// completed.
    /// </summary>
    public UIWidget Widget
    {
        get
        {
            Init();
            return parentWidget;
        }
    }

    void Awake()
    {
        IsInit = false;
    }

    /// <summary>
    /// Reapplies a price whose setPrice call could not finish because the object was inactive.
    /// </summary>
    void OnEnable()
    {
        if( IsUpdate )
            setPrice(_price, _type);
    }

    bool Init()
    {
        // While the object is inactive nothing is created; the return value says whether an
        // earlier call already initialized.
        if( cachedGameObject.activeSelf == false )    
            return IsInit;

        if( IsInit )
            return true;

        // Set before the icon is built, so any later call returns true straight away.
        IsInit = true;

        // The icon is built only once. The label is set to resize freely, the price atlas is
        // loaded from its asset bundle, and a gold icon sprite is added to this widget. That
        // sprite is placed first among its siblings, one depth above the widget, at the widget's
        // left edge.
        if(this.PriceIcon == null)
        {
            this.PriceLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
			UIAtlas ICI = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(PriceAtlas, PriceAtlas, true);
			parentWidget = GetComponent<UIWidget>();
			this.PriceIcon = NGUITools.AddSprite(parentWidget.cachedGameObject,ICI,"gold_icon", int.MaxValue);

			PriceIcon.depth = parentWidget.depth + 1;

			this.PriceIcon.cachedTransform.SetAsFirstSibling();
			this.PriceIcon.pivot = UIWidget.Pivot.Center;
			

			// Example: a 200-wide widget puts the icon centre at x = -100 until RepositionLabel
			// moves it.
			this.PriceIcon.cachedTransform.localPosition = new Vector3(-parentWidget.width/2, 0,0);
        }

        return IsInit;
    }

    /// <summary>
    /// Real-money products show the product's own price string with no icon. Other buy types show
    /// the unit price times Count; for example, 150 with Count 3 gives 450.
    /// </summary>
    public void setPrice(ProductInterface UserItem, int Count = 1)
    {		
		Item.ENUM_ITEM_BUY_TYPE BuyType = UserItem.ProductBuyType;
		if(BuyType == Item.ENUM_ITEM_BUY_TYPE.MONEY)
		{
			// Called with 0 to set the type and hide the icon; the next line then replaces the
			// label text with the product's string, and the layout is redone.
			setPrice(0, UserItem.ProductBuyType);
			PriceLabel.text = UserItem.ProductBuyPriceString;
			if (Init())
				RepositionLabel();
		}
		else
		{
			setPrice((float)UserItem.ProductBuyPrice * Count, UserItem.ProductBuyType);
		}
    }

    /// <summary>
    /// Empties the label and redoes the layout. PriceIcon must already exist, because
    /// RepositionLabel reads it.
    /// </summary>
    public void SetOffPrice()
    {
        PriceLabel.text = string.Empty;
        RepositionLabel();
    }

    /// <summary>
    /// 가격과 재화변경.
    /// </summary>
    /// <param name="_price">Price.</param>
    /// <param name="type">Type.</param>
    public void setPrice(float price, Item.ENUM_ITEM_BUY_TYPE type, bool IsFree = false)
    {
        _price = price;
        _type = type;
        this.IsUpdate = true;

        if (Init())
        {
            // Turns the label and icon back on and hides any free label that setFreeLabel showed.
            PriceLabel.cachedGameObject.SetActive(true);
            this.PriceIcon.cachedGameObject.SetActive(true);
			if(FreeLabel != null)
			{
				FreeLabel.cachedGameObject.SetActive(false);
			}

            if (IsFree)
            {
				// Formats the localized "CountFree" string with the price as argument {0}.
				System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
				PriceLabel.text = strBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("CountFree"), price)
                    .ToString();
            }
            else
            {
                PriceLabel.text = PriceString(price, type);
            }

			if(type == Item.ENUM_ITEM_BUY_TYPE.MONEY)
            {
                this.PriceIcon.cachedGameObject.SetActive(false);
            }
            else
            {
                this.PriceIcon.cachedGameObject.SetActive(true);
            }

            // PriceIconName returns null for types it does not map, MONEY included, whose icon is
            // hidden above.
            PriceIcon.spriteName = PriceIconName(type);

            // IsUpdate is cleared only after a successful layout; if Init fails, it stays true for
            // OnEnable.
            RepositionLabel();

            this.IsUpdate = false;
        }
    }

    private void RepositionLabel()
    {
		

		float adjustSize = 1;
		// Example: a label 40 high and an icon sprite 32 high give adjustSize 1.25.
		// setSpriteOriginSize applies that to the icon unless a custom size was set.
		if(PriceLabel.height > PriceIcon.GetAtlasSprite().height)
		{
			adjustSize = (float)PriceLabel.height / (float)PriceIcon.GetAtlasSprite().height;
		}

		if(IsbCustomSizeIcon == false)
		{
			SingleInstance<GameManager>.Instance.setSpriteOriginSize(PriceIcon, adjustSize);
		}

        // The icon and label are separated by 5 units. Example: icon 40 and label 155 total 200,
        // so in a 160-wide widget both are scaled to 0.8. A total that fits keeps scale 1.
        float TotalWidth = PriceIcon.width + 5 + PriceLabel.width;
		float Scale = parentWidget.width <= TotalWidth ? parentWidget.width / TotalWidth : 1;
		PriceLabel.cachedTransform.localScale = new Vector3(Scale, Scale, Scale);
		if (!IsbCustomSizeIcon)
		{
			PriceIcon.cachedTransform.localScale = new Vector3(Scale, Scale, Scale);
		}

        float padding = 5;

		// Both are forced to a centre pivot, because the positions below refer to widget centres.
		if (PriceLabel.pivot != UIWidget.Pivot.Center)
		{
			PriceLabel.pivot = UIWidget.Pivot.Center;
		}

		if (PriceIcon.pivot != UIWidget.Pivot.Center)
		{
			PriceIcon.pivot = UIWidget.Pivot.Center;
		}

		Vector3 vec = Vector3.zero;
		switch (pivot)
		{
			case UIWidget.Pivot.TopRight:
			case UIWidget.Pivot.Right:
			case UIWidget.Pivot.BottomRight:
				float IconWidth = PriceIcon.width * PriceIcon.cachedTransform.localScale.x;
				float PriceWidth = PriceLabel.width * PriceLabel.cachedTransform.localScale.x;

				vec = PriceLabel.cachedTransform.localPosition;
				// For right pivots, the label centre sits half its scaled width in from the right
				// edge, and the icon centre sits padding plus both half widths to its left.
				// Example: widget 200, label 100 and icon 40 at scale 1 give label x 50 and icon x
				// -25.
				vec.x = parentWidget.width / 2 - PriceWidth / 2;
				PriceLabel.cachedTransform.localPosition = vec;

				vec = PriceIcon.cachedTransform.localPosition;
				vec.x = PriceLabel.cachedTransform.localPosition.x - IconWidth / 2 - padding - PriceWidth / 2;
				PriceIcon.cachedTransform.localPosition = vec;

				break;
			case UIWidget.Pivot.TopLeft:
			case UIWidget.Pivot.Left:
			case UIWidget.Pivot.BottomLeft:
				IconWidth = PriceIcon.width * PriceIcon.cachedTransform.localScale.x;
				PriceWidth = PriceLabel.width * PriceLabel.cachedTransform.localScale.x;

				vec = PriceIcon.cachedTransform.localPosition;
				// Left pivots mirror this: the icon centre sits half its width in from the left
				// edge, and the label follows after the padding.
				vec.x = -parentWidget.width / 2 + IconWidth / 2;
				PriceIcon.cachedTransform.localPosition = vec;

				vec = PriceLabel.cachedTransform.localPosition;
				vec.x = PriceIcon.cachedTransform.localPosition.x + PriceWidth / 2 + padding + IconWidth / 2;
				PriceLabel.cachedTransform.localPosition = vec;
				break;
			default:
				// Centre pivots and all others are handed to NGUIManager.WidgetsSort with the same
				// padding.
				NGUIManager.WidgetsSort(parentWidget.cachedGameObject, padding , pivot);
				break;
		}
    }

    public void setFreeLabel( string FreeName)
    {
        // Builds a centred white label the size of the widget on first use. It shows FreeName in
        // place of the price label and icon; a later setPrice hides it again.
        if (Init())
        {
            if (FreeLabel == null)
            {
                GameObject labelHolder = NGUITools.AddChild(this.parentWidget.cachedGameObject);
                labelHolder.name = "FreeLabel";
                this.FreeLabel = labelHolder.AddComponent<UILabel >();
                labelHolder.transform.parent = this.parentWidget.cachedTransform;
                labelHolder.layer = PriceLabel.cachedGameObject.layer;

                this.FreeLabel.applyGradient = false;
                this.FreeLabel.pivot = UIWidget.Pivot.Center;
                this.FreeLabel.depth = 14;
                this.FreeLabel.fontSize = 26;
                this.FreeLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
                this.FreeLabel.width = parentWidget.width;
                this.FreeLabel.height = parentWidget.height;
				// The font is loaded from Resources each time a free label is created.
				this.FreeLabel.trueTypeFont = Resources.Load("Font/NotoSans-Bold", typeof(Font)) as Font;                this.FreeLabel.color = Color.white;
                FreeLabel.cachedTransform.localPosition = Vector3.zero;
            }

            this.PriceLabel.cachedGameObject.SetActive(false);
            this.PriceIcon.cachedGameObject.SetActive(false);
            this.FreeLabel.cachedGameObject.SetActive(true);
            this.FreeLabel.text = FreeName;
        }
        
    }

    /// <summary>
    /// 재화 구분
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string PriceIconName(Item.ENUM_ITEM_BUY_TYPE type)
    {
		// Evolution stones and event stamina are matched first, then the basic currencies. Any
		// other type, MONEY included, gives null.
		switch(type)
		{
			
		case Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE1:return EvolutionStone_Fire1;
		case Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE2:return EvolutionStone_Fire2;
		case Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE3:return EvolutionStone_Fire3;
		case Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST1:return EvolutionStone_Forest1;
		case Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST2:return EvolutionStone_Forest2;
		case Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST3:return EvolutionStone_Forest3;
		case Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER1:return EvolutionStone_Water1;
		case Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER2:return EvolutionStone_Water2;
		case Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER3:return EvolutionStone_Water3;

            case Item.ENUM_ITEM_BUY_TYPE.EVENT_STAMINA:
                return "key_icon3";
		}

		switch(type)
		{
		case Item.ENUM_ITEM_BUY_TYPE.CASH:return CashImg;
		case Item.ENUM_ITEM_BUY_TYPE.GOLD:return GoldImg;
		case Item.ENUM_ITEM_BUY_TYPE.STAMINA:return StaminaImg;
        case Item.ENUM_ITEM_BUY_TYPE.GARNET: return GarnetImg;
        case Item.ENUM_ITEM_BUY_TYPE.BEYOND: return BeyondImg;
        case Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE: return GiantPieceImg;
        case Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN: return GuildCoinImg;
		case Item.ENUM_ITEM_BUY_TYPE.RECYCLE: return RecycleImg;
        default: return null;
        }
    }

    /// <summary>
    /// 가격 표시시 단위를 스트링화 한다.
    /// </summary>
    /// <param name="price"></param>
    /// <returns></returns>
    public static string PriceString(float price, Item.ENUM_ITEM_BUY_TYPE type)
    {
		// Positive prices get thousands separators. Real money uses the localized "PriceMoney"
		// format with up to two decimals, so 1234.5 becomes "1,234.5" inside it. Other types round
		// to whole units, so 1234.6 shows as "1,235". Zero and negative prices use plain ToString.
		if(price > 0)
		{
			if(type == Item.ENUM_ITEM_BUY_TYPE.MONEY)
			{
				// Uses the shared CommonNew.StrBuilder, which is cleared when read.
				return CommonNew.StrBuilder.AppendFormat
					(SingleInstance<StringManager>.Instance.getString("PriceMoney"), string.Format("{0:#,###.##}", price))
					.ToString();
			}
			else
			{
				return price.ToString("#,#");
			}		
		} 
		return price.ToString ();
    }

	public void SetIconSize( int _iWidht , int _iHeigh)
	{
		// Call only after Init has created PriceIcon. Marking the icon as custom keeps
		// RepositionLabel from resizing or scaling it.
		IsbCustomSizeIcon = true;
		this.PriceIcon.width =_iWidht;
		this.PriceIcon.height = _iHeigh;
	}
}

namespace CommonStruct
{
    /// <summary>
    /// A cooldown measured against GameManager.NowTime. Check returns true, and restarts the
    /// interval, once at least Cooltime has passed since the last true result.
    /// </summary>
    public struct TimeChecker_ByCurrent
    {
        public double fBeforeTime;
        public int Cooltime;
        public bool useFirst;
        public TimeChecker_ByCurrent(int _cooltime, bool bFirstUse = true)
        {
            fBeforeTime = 0;
            useFirst = bFirstUse;
            Cooltime = _cooltime;
            // 초로 계산 된다.
        }

        /// <summary>
        /// Because this is a struct, Check updates only the copy it is called on. Keep the checker
        /// in a field or local variable, not behind a property that returns a copy.
        /// </summary>
        public bool Check()
        {
            double fTime = SingleInstance<GameManager>.Instance.NowTime;


            // With useFirst false, the first call stamps the current time, so the first true comes
            // only after a full Cooltime. Example: Cooltime 5 and NowTime 100 give true at once
            // with useFirst, or false until 105 without it.
            if (fBeforeTime == 0 && !useFirst)
                fBeforeTime = fTime;

            bool bComplete = Cooltime <= fTime - fBeforeTime;

            if (bComplete)
                fBeforeTime = fTime;

            return bComplete;
        }
    }

    /// <summary>
    /// Adds up the times passed to Update and reports once each time the limit is reached.
    /// </summary>
    public struct TimeChecker
    {
        public float fTimeLimit;
        public float fTimeAcc;

        public TimeChecker(float _limit)
        {
            fTimeLimit = _limit;
            fTimeAcc = 0;
        }

        public bool Update(float fTime)
        {
            fTimeAcc += fTime;

            // On reaching the limit the total resets to 0 and the overshoot is dropped. For
            // example, a limit of 1 with steps of 0.4 fires on the third call at 1.2 and discards
            // the extra 0.2.
            if (fTimeAcc >= fTimeLimit)
            {
                fTimeAcc = 0;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Restarts the count without changing the limit.
        /// </summary>
        public void Reset()
        {
            fTimeAcc = 0;
        }
    }
}

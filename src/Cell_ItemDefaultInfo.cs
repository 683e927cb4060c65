/*
 * Renders one item or creature slot in NGUI. onInit builds the child widgets (thumbnail, rarity
 * strip, corner icons, equip grade badge, star grid, count label) plus a BoxCollider and UIButton,
 * and the UserObj setter then fills them from a CommonObj. Each assignment first hides the
 * optional widgets and turns back on only those that the object's Type and ItemType call for, so
 * one cell can be reused for different objects. GameManager.setRarityBox repaints the background,
 * which is then restored to the size cached at init. OnTooltip shows a name tooltip or an
 * equipment popup once setItemInfo(true) has enabled it. onInit must run before UserObj or any
 * other setter is used.
 */
using Common;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
/// <summary>
/// 기본적인 Tooltip/Popup, 레어리티, 몬스터종류와 속성을 표시해줌.
/// </summary>
public class Cell_ItemDefaultInfo : UpdatePopup
{
    /// <summary>
    /// Created in onInit at DefaultThumSize with depth 10; the grade stars take their depth from
    /// this value.
    /// </summary>
    protected UISprite ItemThumSprite;
    protected UILabel ItemCountLabel;
    //우측상단
    protected UISprite ItemTypeSprite;
    //좌측상단
    protected UISprite AttributeSprite;
    //하단배경
    protected UISprite ItemRarityBgSprite;

    /// <summary>
    /// Lives on a child of ItemRarityBgSprite, so hiding the rarity strip also hides the stars.
    /// </summary>
    private UIGrid GradeGrid;

    /// <summary>
    /// The UISprite on this cell's own GameObject; setRarityBox and BoxParty change its sprite, and
    /// its sprite name is copied into the button's normal state.
    /// </summary>
    private UISprite BgSprite;
    /// <summary>
    /// Set only by setItemInfo; while false, OnTooltip returns without showing anything.
    /// </summary>
    private bool IsShowTooltip;

    /// <summary>
    /// When true, equipment and recipes that allow a single creature type show that type in the
    /// top-right icon; onInit sets it to false.
    /// </summary>
    public bool IsEnableEquipType { get; set; }

    protected bool IsDefaultBox { get; set; }

    /// <summary>
    /// Background size read in onInit before anything changes it, and written back after every
    /// setRarityBox call so the cell keeps its layout size.
    /// </summary>
    private int _CellWidth;
    private int _CellHeight;
    /// <summary>
    /// Returns the live background width, which BoxParty can change through setSpriteOriginSize,
    /// not the cached _CellWidth.
    /// </summary>
    public int CellWidth
    {
        get
        {
            return BgSprite.width;
        }
    }
    public int CellHeight
    {
        get
        {
            return BgSprite.height;
        }
    }

    private CommonObj _UserObj;
    /// <summary>
    /// Thumbnail edge in pixels, applied in onInit and again in setCreatureInfo after setThumImage,
    /// which may resize the sprite.
    /// </summary>
    private static int DefaultThumSize = 94;
    public bool IsCreatureDetailInfo { get; set; }

    private static string StageBoxAtlas = "UI_StageBox_Atlas";


    /// <summary>
    /// Built on the first non-null UserObj assignment and reused afterwards, so GradeScale and
    /// AddGradeDepth only take effect if set before that first assignment.
    /// </summary>
    private List<UISprite> GradeStars;
    private Collider _Collider;
    private UIButton _Button;
    public virtual UIButton Button
    {
        get
        {
            return _Button;
        }
    }

    /// <summary>
    /// Equipment grade badge parented to the background; only EQUIP items turn it on.
    /// </summary>
    private UISprite _GradeSprite;

    /// <summary>
    /// Extra depth added on top of the thumbnail depth plus 10 when the stars are first created.
    /// </summary>
    public int AddGradeDepth { get; set; }

    /// <summary>
    /// Star scale passed to InitRarityGrid; a value of 0 at init becomes 0.7.
    /// </summary>
    public float GradeScale { get; set; }

    // 수량 출력 여부
    public bool IsActiveCount { get; set; }

    // 레어도 등급(별) 표시 여부
    private bool IsGradeView;

    /// <summary>
    /// Setter reassigns every widget from the new object; a null value hides the thumbnail and
    /// rarity strip and leaves the background to setRarityBox.
    /// </summary>
    public virtual CommonObj UserObj
    {
        get
        {
            return _UserObj;
        }
        set
        {
            _UserObj = value;

            // Reset the optional widgets first so nothing left over from the previous object stays
            // visible.
            ItemTypeSprite.cachedGameObject.SetActive(false);
            AttributeSprite.cachedGameObject.SetActive(false);
            _GradeSprite.cachedGameObject.SetActive(false);

            // Turned on for every object here; the default item branch below turns it off for item
            // types without rarity.
            ItemRarityBgSprite.cachedGameObject.SetActive(true);//레어리티 

            if (UserObj != null)
            {
                ItemThumSprite.cachedGameObject.SetActive(true);
                // 레어도 등급 표시
                setViewGrade(IsGradeView);
                // Hidden here and shown again further down only when there is more than one and
                // IsActiveCount is set.
                ItemCountLabel.cachedGameObject.SetActive(false);


                switch (UserObj.Type)
                {
                    case CommonObj.ENUM_COMMON_TYPE.CREATURE:
                        {
                            Creature creaturevalue = UserObj as Creature;
                            // IsCreatureDetailInfo decides the corner icons first, but
                            // CheckGuildCreatureInfo on the next lines sets both icons and the
                            // grade view again from the CharNo check.
                            AttributeSprite.cachedGameObject.SetActive(IsCreatureDetailInfo);
                            ItemTypeSprite.cachedGameObject.SetActive(IsCreatureDetailInfo);
                            setCreatureInfo(creaturevalue);
                            // This calls setViewGrade, which stores its argument in IsGradeView,
                            // so the star setting it picks also applies to later assignments.
                            CheckGuildCreatureInfo(creaturevalue);
                        }
                        break;
                    case CommonObj.ENUM_COMMON_TYPE.ITEM:
                        Item itemvalue = UserObj as Item;
                        // Summon items and tickets are drawn as the creature they summon, with its
                        // thumbnail and type icon.
                        if (itemvalue.ItemType == Item.ENUM_ITEM_TYPE.CREATURE_SUMMON
                            || itemvalue.ItemType == Item.ENUM_ITEM_TYPE.CREATURE_SUMMON_TICKET
                        )
                        {
                            CreatureSummon item = UserObj as CreatureSummon;
                            ItemTypeSprite.cachedGameObject.SetActive(true);
                            setCreatureInfo(item.TargetCreature);
                        }
                        else
                        {
                            // Every other item type gets its icon from GameManager.setItemImage
                            // before the per-type extras below.
                            SingleInstance<GameManager>.Instance.setItemImage(ItemThumSprite, itemvalue, true);
                            switch (itemvalue.ItemType)
                            {
                                case Item.ENUM_ITEM_TYPE.EQUIP:
                                    // Forces the star grid on for equipment regardless of
                                    // IsGradeView.
                                    GradeGrid.cachedGameObject.SetActive(true);
                                    var equipItem = itemvalue as Equip;
                                    // The type icon is only shown when equipment is limited to
                                    // exactly one creature type; the first entry of the list names
                                    // the sprite.
                                    if (IsEnableEquipType && equipItem.IsCreatureTypeOne && equipItem.EquipEnableCreatureType.Count > 0)
                                    {
                                        ItemTypeSprite.cachedGameObject.SetActive(true);
                                        ItemTypeSprite.spriteName = equipItem.EquipEnableCreatureType[0].ToString();
                                    }

                                    // The badge sprite is named after the grade enum value and is
                                    // hidden for NONE.
                                    _GradeSprite.cachedGameObject.SetActive(equipItem.EquipGrade != Equip.ENUM_EQUIP_GRADE.NONE);
                                    _GradeSprite.spriteName = equipItem.EquipGrade.ToString();

                                    // MakePixelPerfect sizes the badge to its sprite's native
                                    // dimensions, done only when it is visible.
                                    if (_GradeSprite.cachedGameObject.activeSelf)
                                        _GradeSprite.MakePixelPerfect();
                                    break;
                                case Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE:
                                    {
                                        // A recipe carries no Equip of its own, so one is built
                                        // from ItemParam only to read its creature-type limit.
                                        var recipeItem = new Equip(itemvalue.ItemParam);

                                        if (IsEnableEquipType && recipeItem.IsCreatureTypeOne && recipeItem.EquipEnableCreatureType.Count > 0)
                                        {
                                            ItemTypeSprite.cachedGameObject.SetActive(true);
                                            ItemTypeSprite.spriteName = recipeItem.EquipEnableCreatureType[0].ToString();
                                        }
                                    }
                                    break;
                                default:
                                    // Item types other than EQUIP and MATERIAL_RECIPE have no
                                    // rarity strip.
                                    ItemRarityBgSprite.cachedGameObject.SetActive(false);//레어리티 
                                    break;
                            }
                        }

                        break;
                }

                // For example, an amount of 5 with IsActiveCount true shows the label as "X5"; an
                // amount of 1 leaves it hidden.
                if (UserObj.ObjectAmount > 1 && IsActiveCount)
                {
                    ItemCountLabel.cachedGameObject.SetActive(true);
                    ItemCountLabel.text = CommonNew.StrBuilder.AppendFormat("X{0}", UserObj.ObjectAmount).ToString();
                }


                // Lazy creation: the stars exist only after the first non-null object, so an empty
                // cell never builds them.
                if (GradeStars == null)
                {
                    GradeStars = SingleInstance<GameManager>.Instance.InitRarityGrid(GradeGrid, GradeScale);
                    for (int i = 0; i < GradeStars.Count; i++)
                    {
                        UISprite star = GradeStars[i];
                        // With the thumbnail at depth 10 and AddGradeDepth 0, every star is drawn
                        // at depth 20, above the thumbnail and the rarity strip.
                        star.depth = ItemThumSprite.depth + 10 + AddGradeDepth;
                    }
                }

                for (int i = 0; i < GradeStars.Count; i++)
                {
                    // Star i is visible when the rarity is greater than i, so rarity 3 shows stars
                    // 0 to 2 and hides the rest.
                    GradeStars[i].cachedGameObject.SetActive(UserObj.ObjectRarity > i);
                    SingleInstance<GameManager>.Instance.ChangeStar(GradeStars[i], UserObj.ObjectRarity);
                }
                // The grid hides inactive children, so Reposition centres only the visible stars.
                GradeGrid.Reposition();
            }
            else
            {
                ItemThumSprite.cachedGameObject.SetActive(false);
                ItemRarityBgSprite.cachedGameObject.SetActive(false);
                if (IsActiveCount)
                    ItemCountLabel.cachedGameObject.SetActive(false);
            }

            // Runs for null objects too, so an empty cell still gets the background that
            // setRarityBox picks for null.
            SingleInstance<GameManager>.Instance.setRarityBox(BgSprite, UserObj);
            // setRarityBox may change the background size; restoring the values cached in onInit
            // keeps the cell dimensions fixed.
            BgSprite.width = _CellWidth;
            BgSprite.height = _CellHeight;
            // Keeps the button's normal-state sprite equal to the new background so it is not
            // swapped back to an older sprite.
            Button.normalSprite = BgSprite.spriteName;
        }
    }

    /// <summary>
    /// Build order matters: the background size is cached before any change, the rarity strip
    /// exists before the star grid is parented to it, and the collider and button exist before
    /// ButtonActive(false) disables them.
    /// </summary>
    protected override void onInit()
    {
        base.onInit();

        IsActiveCount = true;
        IsDefaultBox = false;

        // A GradeScale set before init is kept; only 0 falls back to 0.7.
        if (GradeScale == 0)
            GradeScale = 0.7f;

        ItemThumSprite = NGUITools.AddSprite(cachedGameObject, null, string.Empty);
        ItemThumSprite.width = DefaultThumSize;
        ItemThumSprite.height = DefaultThumSize;
        ItemThumSprite.depth = 10;

        // Assumes the cell's GameObject already carries a UISprite, which becomes the rarity
        // background.
        BgSprite = cachedGameObject.GetComponent<UISprite>();
        _CellWidth = BgSprite.width;
        _CellHeight = BgSprite.height;

        string bundlename = "UI_CreatureType_Atlas";
        // The rarity strip and both corner icons draw from this one atlas.
        UIAtlas atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(bundlename, bundlename, true, false);

        ItemRarityBgSprite = NGUITools.AddSprite(cachedGameObject, atlas, string.Empty);
        ItemRarityBgSprite.width = 94;
        ItemRarityBgSprite.height = 38;
        ItemRarityBgSprite.depth = 11;
        // Placed 28 pixels below centre as a 94 by 38 strip along the bottom of the thumbnail.
        ItemRarityBgSprite.cachedTransform.localPosition = new Vector3(0, -28);
        ItemRarityBgSprite.spriteName = "box_dim";
        ItemRarityBgSprite.type = UIBasicSprite.Type.Sliced;

        ItemTypeSprite = NGUITools.AddSprite(cachedGameObject, atlas, string.Empty);
        ItemTypeSprite.width = 30;
        ItemTypeSprite.height = 30;
        ItemTypeSprite.depth = 16;
        ItemTypeSprite.cachedTransform.localPosition = new Vector3(32, 32);


        AttributeSprite = NGUITools.AddSprite(cachedGameObject, atlas, string.Empty);
        AttributeSprite.width = 30;
        AttributeSprite.height = 30;
        AttributeSprite.depth = 16;
        AttributeSprite.cachedTransform.localPosition = new Vector3(-32, 32);

        GameObject EquipCounts = NGUITools.AddChild(ItemRarityBgSprite.cachedGameObject);
        GradeGrid = EquipCounts.AddComponent<UIGrid>();
        GradeGrid.cellWidth = 12;
        GradeGrid.cellHeight = 12;
        GradeGrid.hideInactive = true;
        GradeGrid.pivot = UIWidget.Pivot.Center;
        GradeGrid.cachedTransform.localPosition = new Vector3(0, -8);

        // Added only if missing, then fitted to the widget's size so hits cover the whole cell.
        _Collider = NGUITools.AddMissingComponent<BoxCollider>(cachedGameObject);

        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.ResizeCollider();
        }

        _Button = NGUITools.AddMissingComponent<UIButton>(cachedGameObject);
        // Darkens the cell to about 39 percent brightness while pressed.
        _Button.pressed = new Color(100f / 255f, 100f / 255f, 100f / 255f);

        ItemCountLabel = NGUITools.AddChild<UILabel>(cachedGameObject);
        ItemCountLabel.trueTypeFont = Resources.Load<Font>("Font/NotoSans-Regular");
        ItemCountLabel.fontSize = 24;
        ItemCountLabel.effectStyle = UILabel.Effect.Outline;
        ItemCountLabel.effectColor = new Color(0f, 0f, 0f, 176f / 255f);
        ItemCountLabel.pivot = UIWidget.Pivot.BottomRight;
        // ShrinkContent with a fixed width of 83 scales long counts down instead of overflowing
        // the cell.
        ItemCountLabel.overflowMethod = UILabel.Overflow.ShrinkContent;

        ItemCountLabel.width = 83;


        // Bottom-right pivot at (40, -40) anchors the count in the lower-right corner.
        ItemCountLabel.cachedTransform.localPosition = new Vector3(40, -40);
        ItemCountLabel.depth = 13;

        IsEnableEquipType = false;
        IsCreatureDetailInfo = true;
        // Cells start non-interactive; setItemInfo(true) enables clicks and tooltips.
        ButtonActive(false);

        // UserObj is still null here, so this only stores the flag for later assignments.
        setViewGrade(true);

        // Created last and hidden; the UserObj setter touches it on every assignment, so it must
        // exist before that setter is used.
        _GradeSprite = NGUITools.AddChild<UISprite>(BgSprite.cachedGameObject);
        _GradeSprite.cachedTransform.localPosition = new Vector3(36, 36);
        _GradeSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>("UI_EquipGrade_Atlas", "UI_EquipGrade_Atlas", true, false);
        _GradeSprite.depth = 11;
        _GradeSprite.cachedGameObject.SetActive(false);
    }

    /// <summary>
    /// 만든 콜라이더를 켜거나 끔 
    /// 스크롤 뷰 위에 얹어놓으면 드래그시 QTE가 켜져서 둠.
    /// </summary>
    public void ColliderActive(bool data)
    {
        // Only the collider changes; the UIButton component keeps its current enabled state.
        _Collider.enabled = data;
    }
    public void ButtonActive(bool data)
    {
        // Button and collider are switched together, so a disabled cell neither reacts to clicks
        // nor receives hover events.
        _Button.enabled = data;
        _Collider.enabled = data;
    }
    /// <summary>
    /// Turns the cell into a stage reward box: the background switches to the box atlas at its
    /// native size and the item widgets are hidden.
    /// </summary>
    public void BoxParty(StageRewardBox.ENUM_BOX_TYPE Type)
    {
        BgSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(StageBoxAtlas, StageBoxAtlas, true, false);
        BgSprite.spriteName = StageRewardBox.getBoxImage(Type);
        SingleInstance<GameManager>.Instance.setSpriteOriginSize(BgSprite, 1);

        ItemRarityBgSprite.cachedGameObject.SetActive(false);
        ItemThumSprite.cachedGameObject.SetActive(false);
        ItemCountLabel.cachedGameObject.SetActive(false);
        AttributeSprite.cachedGameObject.SetActive(false);
        ItemTypeSprite.cachedGameObject.SetActive(false);
    }

    /// <summary>
    /// CreatureTooltip/Popup 표시여부
    /// </summary>
    public void setItemInfo(bool data)
    {
        // Existing click listeners are cleared every time, so callers must add their own handlers
        // after this call.
        Button.onClick.Clear();
        ButtonActive(data);
        IsShowTooltip = data;
    }

    /// <summary>
    /// NGUI sends this when hover starts (show true) and ends (show false); it picks a tooltip from
    /// the object's Type and ItemType.
    /// </summary>
    void OnTooltip(bool show)
    {
        if (!IsShowTooltip || UserObj == null)
            return;

        switch (UserObj.Type)
        {
            case CommonObj.ENUM_COMMON_TYPE.CREATURE:
                {
                    Creature targetCre = UserObj as Creature;
                    if (targetCre == null)
                        return;

                    // Tooltip.Show is given show and the background as anchor; when it returns
                    // null the text step is skipped.
                    Popup_InfoTooltip CreatureName = Tooltip<Popup_InfoTooltip>.Show(show, BgSprite);
                    if (CreatureName != null)
                    {
                        StringBuilder str = CommonNew.StrBuilder;
                        str.Append(targetCre.mInfo.CharName);
                        // Appends the localized "Hero" string in brackets after the creature's
                        // name.
                        str.AppendFormat("({0})", SingleInstance<StringManager>.Instance.getString("Hero"));
                        CreatureName.setToolTip(str.ToString());
                    }
                }
                break;
            case CommonObj.ENUM_COMMON_TYPE.ITEM:
                {
                    Item targetItem = UserObj as Item;
                    if (targetItem == null)
                        return;

                    switch (targetItem.ItemType)
                    {
                        case Item.ENUM_ITEM_TYPE.EQUIP:
                            {
                                Equip targetEquip = targetItem as Equip;
                                if (targetEquip == null)
                                    return;

                                // Equipment uses its own popup and tells UICamera whether a
                                // tooltip is up.
                                UICamera.IsShowTooltip = show;

                                if (targetItem != null && show != false)
                                {
                                    // The cell position is turned into camera-local space so the
                                    // popup can be placed beside the cell.
                                    Vector3 popupPos = UICamera.mainCamera.transform.InverseTransformPoint(cachedTransform.position);
                                    // Moves right by half the cell width plus 10; a 100-pixel-wide
                                    // cell gives an offset of 60.
                                    popupPos.x = popupPos.x + (BgSprite.width / 2 + 10);

                                    var popup = PopupInstance<Popup_EquipToolTip>.Show();
                                    popup.TargetEquip = targetEquip;
                                    popup.PopupPos = popupPos;
                                }
                                else
                                {
                                    // Hover ending hides the equipment popup instead of going
                                    // through Tooltip.Show.
                                    PopupInstance<Popup_EquipToolTip>.Hide();
                                }
                            }
                            break;
                        default:
                            {
                                Popup_InfoTooltip CreatureName = Tooltip<Popup_InfoTooltip>.Show(show, BgSprite);
                                if (CreatureName != null)
                                {
                                    StringBuilder str = CommonNew.StrBuilder;
                                    str.Append(targetItem.ItemName);
                                    // The count is added with the localized ItemCountValue format
                                    // only for amounts above 1.
                                    if (targetItem.ItemAmount > 1)
                                    {
                                        str.Append(' ');
                                        str.AppendFormat(SingleInstance<StringManager>.Instance.getString("ItemCountValue"), targetItem.ItemAmount);
                                    }

                                    // Plain materials get the localized MATERIAL label in brackets
                                    // after the name.
                                    if (targetItem.ItemType == Item.ENUM_ITEM_TYPE.MATERIAL)
                                        str.AppendFormat("({0})", SingleInstance<StringManager>.Instance.getString("MATERIAL"));

                                    CreatureName.setToolTip(str.ToString());
                                }
                            }
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 등급 별 보이기/숨기기
    /// </summary>
    public void setViewGrade(bool data)
    {
        // The flag is kept even while the cell is empty, and the UserObj setter applies it on its
        // next non-null assignment.
        IsGradeView = data;

        if (UserObj != null)
            GradeGrid.cachedGameObject.SetActive(data);
    }

    /// <summary>
    /// Cell 배경 보이기/숨기기
    /// </summary>
    public void setViewBg(bool data)
    {
        // Only the sprite renderer is switched; the collider and button are unaffected.
        BgSprite.enabled = data;
    }

    private void setCreatureInfo(Creature creature)
    {
        SingleInstance<GameManager>.Instance.setThumImage(ItemThumSprite, creature, false);
        // setThumImage may change the thumbnail size, so it is reset to the standard edge.
        ItemThumSprite.width = DefaultThumSize;
        ItemThumSprite.height = DefaultThumSize;
        AttributeSprite.spriteName = Creature.getAttributeSpriteName(creature);
        ItemTypeSprite.spriteName = Creature.getTypeSpriteName(creature);
    }
    private void CheckGuildCreatureInfo(Creature creature)
    {
        // A CharNo match hides the stars and both corner icons; any other creature shows all
        // three.
        if (creature.mInfo.CharNo == 100000)
        {   // 길드 용병이라면
            setViewGrade(false);
            AttributeSprite.cachedGameObject.SetActive(false);
            ItemTypeSprite.cachedGameObject.SetActive(false);
        }
        else
        {   // 길드 용병이 아니라면
            setViewGrade(true);
            AttributeSprite.cachedGameObject.SetActive(true);
            ItemTypeSprite.cachedGameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 재료 Cell용.
    /// 재료들의 레어리티는 없이 정보량을 보여준다.
    /// </summary>
    public void SetMaterialItemUserObj(CommonObj value)
    {
        // Writes the backing field directly, so the UserObj setter does not run and stars, count,
        // equip grade badge and rarity strip are not refreshed the way that setter does them.
        _UserObj = value;


        ItemTypeSprite.cachedGameObject.SetActive(false);
        AttributeSprite.cachedGameObject.SetActive(false);

        if (UserObj != null)
        {
            ItemThumSprite.cachedGameObject.SetActive(true);
            // The count label is always hidden here for non-null objects, whatever the amount.
            ItemCountLabel.cachedGameObject.SetActive(false);

            switch (UserObj.Type)
            {
                case CommonObj.ENUM_COMMON_TYPE.CREATURE:
                    {
                        Creature creaturevalue = UserObj as Creature;
                        AttributeSprite.cachedGameObject.SetActive(IsCreatureDetailInfo);
                        ItemTypeSprite.cachedGameObject.SetActive(IsCreatureDetailInfo);
                        setCreatureInfo(creaturevalue);
                        CheckGuildCreatureInfo(creaturevalue);
                        break;
                    }
                case CommonObj.ENUM_COMMON_TYPE.ITEM:
                    Item itemvalue = UserObj as Item;

                    if (itemvalue.ItemType == Item.ENUM_ITEM_TYPE.CREATURE_SUMMON
                        || itemvalue.ItemType == Item.ENUM_ITEM_TYPE.CREATURE_SUMMON_TICKET
                    )
                    {
                        CreatureSummon item = UserObj as CreatureSummon;
                        ItemTypeSprite.cachedGameObject.SetActive(true);
                        setCreatureInfo(item.TargetCreature);
                    }
                    else
                    {
                        SingleInstance<GameManager>.Instance.setItemImage(ItemThumSprite, itemvalue, true);
                        switch (itemvalue.ItemType)
                        {
                            case Item.ENUM_ITEM_TYPE.EQUIP:
                                var equipItem = itemvalue as Equip;
                                if (IsEnableEquipType && equipItem.IsCreatureTypeOne && equipItem.EquipEnableCreatureType.Count > 0)
                                {
                                    ItemTypeSprite.cachedGameObject.SetActive(true);
                                    ItemTypeSprite.spriteName = equipItem.EquipEnableCreatureType[0].ToString();
                                }
                                break;
                            case Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE:
                                {
                                    var recipeItem = new Equip(itemvalue.ItemParam);
                                    if (IsEnableEquipType && recipeItem.IsCreatureTypeOne && recipeItem.EquipEnableCreatureType.Count > 0)
                                    {
                                        ItemTypeSprite.cachedGameObject.SetActive(true);
                                        ItemTypeSprite.spriteName = recipeItem.EquipEnableCreatureType[0].ToString();
                                    }
                                }
                                break;
                            default:
                                ItemRarityBgSprite.cachedGameObject.SetActive(false);//레어리티 
                                break;
                        }
                    }

                    break;
            }

            // Repositions whatever stars are active from the last full UserObj assignment.
            GradeGrid.Reposition();
        }
        else
        {
            ItemThumSprite.cachedGameObject.SetActive(false);
            ItemRarityBgSprite.cachedGameObject.SetActive(false);
            if (IsActiveCount)
                ItemCountLabel.cachedGameObject.SetActive(false);
        }
        // The background step matches the UserObj setter: repaint, restore the cached size, sync
        // the button sprite.
        SingleInstance<GameManager>.Instance.setRarityBox(BgSprite, UserObj);
        BgSprite.width = _CellWidth;
        BgSprite.height = _CellHeight;
        Button.normalSprite = BgSprite.spriteName;
    }
}

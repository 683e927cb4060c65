/*
 * Fills a creature cell's UI from a Creature. Assigning UserCreature shows the grade grid, sets
 * the thumbnail and the rarity background through GameManager, and copies that background sprite
 * onto the button. setInfoLabel swaps the grade grid for a text label, and the next UserCreature
 * assignment swaps them back. onInit prepares the background sprite and its collider, and onStart
 * sizes the thumbnail inside the background.
 */
using UnityEngine;

/// <summary>
/// Cell_CreatureDefailtInfo.cs
/// 기본 셀 객체 ( Creature 정보 )
/// </summary>
public class Cell_CreatureDefailtInfo : Cell_CreatureRarity
{
    [SerializeField] UILabel infoLabel;
    private ENUM_TEAM_TYPE _TeamType;

    public UISprite CreatureBg;
    public UISprite CreatureThum;
    public UISprite CreatureBgIn;
    protected bool IsThumActive; // 수동으로 켜줘야 보여줌

    public string BgInSpriteName
    {
        get;
        set;
    }
    #region Property
    public virtual ENUM_TEAM_TYPE TeamType
    {
        get { return _TeamType; }
        set { _TeamType = value; }
    }    
    public override Creature UserCreature
    {
        get { return base.UserCreature; }
        set 
        {
            // The order matters here. The grade grid is shown and the info label hidden before the
            // new value is stored, which undoes any earlier setInfoLabel.
            GradeGrid.cachedGameObject.SetActive(true);
            if (infoLabel != null)
            {
                infoLabel.cachedGameObject.SetActive(false);
            }

            base.UserCreature = value;

            // 크리처 정보가 있으면 출력
            if (this.UserCreature != null)
            {
                // Widget Depth를 Active 등 활성화 시 CreatureThum를 출력해주니 CreatureBg의 Active를 True로만들어줄시 
                // 깜빡하면서 제 Depth로 출력
                if (CreatureThum != null) CreatureThum.cachedGameObject.SetActive(true);
                SingleInstance<GameManager>.Instance.setThumImage(this.CreatureThum, this.UserCreature);
            }
            else
            {
                // With no creature, the thumbnail is hidden only while IsThumActive is true, which
                // onInit sets.
                if (CreatureThum != null && IsThumActive) CreatureThum.cachedGameObject.SetActive(false);
            }

           // CreatureBgIn
            if(CreatureBgIn != null && string.IsNullOrEmpty(BgInSpriteName) == false)
            {
                CreatureBgIn.spriteName = BgInSpriteName ;
            }
            //==========================================================================
            // *UICreatreture -> Cell_CreatureRarity로 변경되면서 값 지정
            //==========================================================================
            // 레어도 박스
            SingleInstance<GameManager>.Instance.setRarityBox(CreatureBg, this.UserCreature);
            // This runs for a null creature as well. It copies the sprite that setRarityBox just
            // chose, so the button's normal look matches the rarity box.
            if (button != null)
            {
                button.normalSprite = CreatureBg.spriteName;
            }
            //==========================================================================
        }
    }
    #endregion


    #region Override
    protected override void onInit()
    {
        base.onInit();
        IsThumActive = true;
        // If no background is assigned in the inspector, it falls back to the UISprite on this
        // same GameObject. ResizeCollider below then relies on it being present.
        if (CreatureBg == null) CreatureBg = GetComponent<UISprite>();

        ActiveButton(true);
        CreatureBg.ResizeCollider();
    }

    protected override void onStart()
    {
        base.onStart();

        if (CreatureThum != null)
        {
            // The thumbnail is inset 12 pixels in each dimension; for example, a 100×100
            // background gives an 88×88 thumbnail. CreatureBg must already be set at this point.
            CreatureThum.width =  CreatureBg.width - 12;
            CreatureThum.height = CreatureBg.height - 12;
        }
    }
    #endregion

    /// <summary>
    /// Does nothing when infoLabel is unassigned.
    /// </summary>
    public void setInfoLabel(string infoText)
    {
        if (infoLabel != null)
        {
            infoLabel.cachedGameObject.SetActive(true);
            GradeGrid.cachedGameObject.SetActive(false);
            infoLabel.text = infoText;
        }
    }
}

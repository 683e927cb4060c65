/*
 * A toggleable material entry cell: assigning Material fills the icon, rarity frame, name and
 * amount, and IsSell switches the check box sprite between its on and off names.
 */
using UnityEngine;

public class Cell_EquipMaterialSell : Common_Init
{
    private static string CheckOnString = "btn_check_on";
    private static string CheckOffString = "btn_check_off";


    public UIButton button;

    [SerializeField]
    private UISprite ItemBg;
    [SerializeField]
    private UISprite ItemIconSprite;
    [SerializeField]
    private UISprite CheckBoxSprite;
    [SerializeField]
    private UILabel ItemNameLabel;
    [SerializeField]
    private UILabel CountLabel;

    private bool _IsSell = false;
    public bool IsSell
    {
        get { return _IsSell; }
        set
        {
            _IsSell = value;

            CheckBoxSprite.spriteName = IsSell ? CheckOnString : CheckOffString;
        }
    }

    private Item _Material;

    public Item Material
    {
        get { return _Material; }
        set 
        { 
            _Material = value;

            // On null only the field changes; icon, frame, name and count keep the previous
            // material's visuals.
            if (_Material != null)
            {
                SingleInstance<GameManager>.Instance.setItemImage(ItemIconSprite, _Material);
                SingleInstance<GameManager>.Instance.setRarityBox(ItemBg, _Material);
                ItemNameLabel.text = _Material.ItemName;
                // The custom format "0,#" groups thousands, so an amount of 1234 shows as "x1,234"
                // under a culture that uses a comma separator.
                CountLabel.text = CommonNew.StrBuilder.AppendFormat("x{0:0,#}", _Material.ItemAmount).ToString();
            }
        }
    }
}

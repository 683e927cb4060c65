/// <summary>
/// Shows list data as an item cell: casts it to CommonObj, enables the collider and redraws it.
/// </summary>
public class Cell_ItemDefaultCtrl : Cell_Base
{
    public Cell_ItemDefaultInfo m_ItemInfoCell;

    public override void SetCell(object data)
    {
        m_ItemInfoCell.UserObj = data as CommonObj;
        m_ItemInfoCell.ColliderActive(true);
        m_ItemInfoCell.setItemInfo(true);
    }
}

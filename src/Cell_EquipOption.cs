/*
 * A row with left and right labels and an optional decorative line, whose width can change around
 * its centre. Setting CellWidth resizes the background widget, moves both labels inward by half
 * the change and narrows each label by the full change.
 */
using UnityEngine;

public class Cell_EquipOption : Common_Init
{
    public enum ENUM_LABEL_TYPE
    {
        LEFT,
        RIGHT
    }

    public UISprite DecoLine;
    private UIWidget BgWidget;

    private bool _IsDecoLine = false;

    public UILabel LeftLabel;
    public UILabel RightLabel;

    public bool IsDecoLine
    {
        get
        {
            return _IsDecoLine;
        }
        set
        {
            this._IsDecoLine = value;
            DecoLine.cachedGameObject.SetActive(IsDecoLine);
        }
    }

    public int CellWidth
    {
        get
        {
            return BgWidget.width;
        }
        set
        {
            // For example, going from 400 to 300 gives a Space of 100: the left label moves 50
            // right, the right label moves 50 left, and each loses 100 width. Integer division
            // drops the remainder when the difference is odd.
            int Space = BgWidget.width - value;
            BgWidget.width = value;
            Vector3 pos = LeftLabel.cachedTransform.localPosition;
            pos.x += Space / 2;
            LeftLabel.transform.localPosition = pos;
            LeftLabel.width -= Space;

            pos = RightLabel.cachedTransform.localPosition;
            pos.x -= Space / 2;
            RightLabel.transform.localPosition = pos;
            RightLabel.width -= Space;
        }
    }

    protected override void onInit()
    {
        base.onInit();

        IsDecoLine = false;
        // BgWidget is set here, so CellWidth can only be used after onInit.
        BgWidget = GetComponent<UIWidget>();
    }

    public void setLabel(ENUM_LABEL_TYPE Type, string LabelString)
    {
        switch (Type)
        {
            case ENUM_LABEL_TYPE.LEFT:
                LeftLabel.text = LabelString;
                break;
            case ENUM_LABEL_TYPE.RIGHT:
                RightLabel.text = LabelString;
                break;
        }
    }
}

/*
 * Keeps a background sprite's width matched to a label's rendered width; it also runs in the
 * editor.
 */
using UnityEngine;

///<summary>
/// Label에 연동되어 길이변경되는 Bg 
///</summary>
[ExecuteInEditMode]
public class LabelWithBgSprite : Common_Cached
{
    public UILabel mLabel;
    public UISprite mSprite;
    /// <summary>
    /// Horizontal padding added to the label width.
    /// </summary>
    public int BaseWidthSprite = 30;

    private int iWidth;

    /// <summary>
    /// Must be set before Awake, since the text-change subscription is made there and only when
    /// this is true.
    /// </summary>
    public bool bUseOnEnable;

    /// <summary>
    /// Falls back to the first UILabel in this object or its children when none is assigned.
    /// </summary>
    public UILabel MLabel
    {
        get
        {
            if (mLabel == null)
            {
                mLabel = GetComponentInChildren<UILabel>();
            }
            return mLabel;
        }
        set
        {
            mLabel = value;
        }
    }

    public UISprite MSprite
    {
        get
        {
            if (mSprite == null)
            {
                mSprite = GetComponent<UISprite>();
            }
            return mSprite;
        }
        set
        {
            mSprite = value;
        }
    }

    private void OnEnable()
    {
        if (bUseOnEnable)
        {
            ChangeSpriteWidth();
        }
    }

    public void Awake()
    {
        iWidth = MLabel.width;

        if (bUseOnEnable)
        {
            MLabel.callbackChangedText += ChangeSpriteWidth;
        }
    }

    public void SetText(string text)
    {

        // ResizeFreely lets the label width follow its text, so the width read next matches the
        // new string.
        MLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
        MLabel.text = text;
        iWidth = MLabel.width;
        // The sprite is never narrower than it is tall: label 50 with padding 30 gives 80, label 5
        // gives 35, raised to 40 when the height is 40.
        MSprite.width = Mathf.Max(iWidth + BaseWidthSprite, mSprite.height);
    }

    public void ChangeSpriteWidth()
    {
        MLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
        iWidth = MLabel.width;
        if (MSprite != null)
        {
            MSprite.width = Mathf.Max(iWidth + BaseWidthSprite, mSprite.height);
        }
    }
}

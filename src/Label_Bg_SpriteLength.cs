/*
 * A UILabel whose text setter also resizes an attached background sprite to the label width plus
 * BaseWith.
 */
using UnityEngine;

public class Label_Bg_SpriteLength : UILabel
{
    public UISprite mSprite;
    public int MaxWith;
    public int BaseWith;

    private int iWidth;


    public void SetLength()
    {
        iWidth = width;
        MSprite.width = iWidth + BaseWith;
        // A non-zero MaxWith acts as a floor: width 100 with BaseWith 20 gives 120, and MaxWith
        // 150 raises that to 150.
        MSprite.width = MaxWith != 0 ? Mathf.Max(MSprite.width, MaxWith) : MSprite.width;
    }

    public override string text
    {
        get
        {
            return mText;
        }

        set
        {
            // Setting the same text returns early, so the sprite is not resized in that case.
            if (mText == value) return;

            if (string.IsNullOrEmpty(value))
            {
                if (!string.IsNullOrEmpty(mText))
                {
                    mText = "";
                    MarkAsChanged();
                    ProcessAndRequest();
                }
            }
            else if (mText != value)
            {
                mText = value;
                MarkAsChanged();
                ProcessAndRequest();
            }
            // The collider and the sprite are resized after every text change, including a change
            // to empty.
            if (autoResizeBoxCollider) ResizeCollider();
            SetLength();
        }
    }

    public UISprite MSprite
    {
        get
        {
            // Looks for a sprite on this object first, then its children, then its parents, and
            // caches the first found.
            if (mSprite == null)
            {
                mSprite = GetComponent<UISprite>();
                if (mSprite == null)
                {
                    mSprite = GetComponentInChildren<UISprite>();
                }
                if (mSprite == null)
                {
                    mSprite = GetComponentInParent<UISprite>();
                }
            }
            return mSprite;
        }

        set
        {
            mSprite = value;
        }
    }
}

/*
 * Base for guide popups that slide an illustration in and then type out a comment. On each
 * UIUpdate a coroutine blocks input with Popup_Prevent, empties the label, hides the content and
 * parks the illustration off the left edge. After five frames it tweens the illustration in.
 * iTween callbacks then type Comment over 0.5 s, fade ContentWidget in over 0.5 s and finally hide
 * Popup_Prevent. Subclasses only set Comment, and a null Comment leaves the label empty.
 */
using UnityEngine;
using System.Collections;

public abstract class Popup_GuideIllust<T> : PopupInstance<T> where T : Popup_GuideIllust<T>
{

    public UISprite IllustSprite;
    public UILabel CommentLabel;
    public UIWidget ContentWidget;
    private string _Comment;
    private int Index;
    protected string Comment
    {
        get
        {
            return _Comment;
        }
        set
        {
            _Comment = value;
        }
    }
    
    protected override void UIUpdate()
    {
        base.UIUpdate();
        StartCoroutine(CommentEvent());
    }

    private IEnumerator CommentEvent()
    {
        PopupInstance<Popup_Prevent>.Show();
        // Emptied here so that each showing types from the start.
        CommentLabel.text = null;
        
        if (ContentWidget != null)
        {
            ContentWidget.alpha = 0f;
        }
        Vector3 Pos = IllustSprite.cachedTransform.localPosition;
        // Starts one full sprite width further left than the tween target, so the slide covers
        // exactly that width.
        IllustSprite.cachedTransform.localPosition = new Vector3(-PopupManager.Instance.DefineMaxScreenWidth / 2 - IllustSprite.width, Pos.y, Pos.z);
        {
            int Count = 0;
            while (Count < 5)
            {
                Count++;
                yield return null;
            }
        }
        {
            Hashtable Table = new Hashtable();
            Table.Add("islocal", true);
            Table.Add("time", 0.3f);
            Table.Add("easetype", iTween.EaseType.easeOutQuint);
            Table.Add("position", new Vector3(-PopupManager.Instance.DefineMaxScreenWidth / 2, Pos.y, Pos.z));
            Table.Add("oncompletetarget", this.cachedGameObject);
            Table.Add("oncomplete", "onFinishMove");

            iTween.MoveTo(IllustSprite.cachedGameObject, Table);
        }
    }

    private void onFinishMove()
    {
        Hashtable Table = new Hashtable();
        Table.Add("islocal", true);
        Table.Add("time", 0.5f);
        Table.Add("from", 0.0f);
        Table.Add("to", 1.0f);
        Table.Add("onupdatetarget", this.cachedGameObject);
        Table.Add("onupdate", "onUpdateComment");
        Table.Add("oncompletetarget", this.cachedGameObject);
        Table.Add("oncomplete", "onFinishComment");

        iTween.ValueTo(this.cachedGameObject, Table);
    }

    private void onUpdateComment(float value)
    {
        if (Comment != null)
        {
            // Shows the leading share of the text: with 20 characters and value 0.5, Substring
            // gives the first 10, and value 1 shows them all.
            CommentLabel.text = Comment.Substring(Define.I_VALUE_0, Mathf.FloorToInt(Comment.Length * value));
        }
    }

    private void onFinishComment()
    {
        Hashtable Table = new Hashtable();
        Table.Add("islocal", true);
        Table.Add("time", 0.5f);
        Table.Add("from", 0.0f);
        Table.Add("to", 1.0f);
        Table.Add("onupdatetarget", this.cachedGameObject);
        Table.Add("onupdate", "onUpdateContent");
        Table.Add("oncompletetarget", this.cachedGameObject);
        Table.Add("oncomplete", "onFinishContent");

        iTween.ValueTo(this.cachedGameObject, Table);
    }

    private void onUpdateContent(float value)
    {
        if (ContentWidget != null)
        {
            ContentWidget.alpha = value;
        }
    }

    /// <summary>
    /// Input is unblocked only here, at the end of the tween chain.
    /// </summary>
    private void onFinishContent()
    {
        PopupInstance<Popup_Prevent>.Hide();
    }
}

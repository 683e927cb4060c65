/*
 * A tab button that shows a squad book's name. The label and button are found in Awake, so BookTab
 * must not be assigned before Awake runs.
 */
using UnityEngine;

public class CreatureBookTab : MonoBehaviour {

    UILabel BookNameLabel;
    UIButton _button;
    Popup_Squad.BookTab _BookTab;

    void Awake()
    {
        BookNameLabel = GetComponentInChildren<UILabel>();
        _button = GetComponent<UIButton>();
    }

    public UIButton Button{
        get{
            return _button;
        }
    }

    public Popup_Squad.BookTab BookTab
    {
        get
        {
            return _BookTab;
        }
        set
        {
            _BookTab = value;
            BookNameLabel.text = BookTab.BookName;
        }
    }


}

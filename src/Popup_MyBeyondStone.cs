/*
 * Popup whose static constructor sets its prefab path and its background and touch-blocking
 * options, and whose OnClick closes it.
 */
using UnityEngine;

public class Popup_MyBeYondStone : PopupInstance<Popup_MyBeYondStone>
{
    static Popup_MyBeYondStone ()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_DayDungeon/Popup_MyBeYondStone";
    }

    void OnClick()
    {
        onClickExit();
    }
}

/*
 * Lobby button for the special dungeon that shows or hides itself, and a friend boss count badge,
 * from a JSON status node.
 */
using SimpleJSON;
using UnityEngine;

public class AdventLobbyBtn : Common_Cached,IInvalidate
{
    public E_SPECIAL_DUNGEON dungeonKey;
    public UILabel redDotValue;

    /// <summary>
    /// Hides the button when the content status is DISABLE. Otherwise a JSONNode argument sets
    /// visibility from is_open == 1 and shows the badge when friend_boss_count is 1 or more. A null
    /// or non-JSON argument changes nothing.
    /// </summary>
    public void InvalidateObj(object _obj = null)
    {
        var status = MonoSingleInstance<AccountManager>.Instance.Player.OpenEventContentStatusWithoutOpened("SPECIAL_DUNGEON");
        if (status == OpenContent.ENUM_CONTENT_STATUS.DISABLE)
        {
            cachedGameObject.SetActive(false);
            return;
        }
        if (_obj != null && _obj as JSONNode != null)
        {
            var node = _obj as JSONNode;
            cachedGameObject.SetActive(node["is_open"].AsInt == 1);
            if(node["is_open"].AsInt == 1)
            {
                redDotValue.cachedGameObject.SetActive(node["friend_boss_count"].AsInt >= 1);
                redDotValue.text = node["friend_boss_count"].AsInt.ToString();
            }
        }
    }

    public void OnClickBtn()
    {
        Popup_SpecialDungeonSelect.Show().SetAutoEnter(this);
    }
}

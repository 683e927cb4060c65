/*
 * When entered, shows the special quest icon, the new mark and its label only if the valid special
 * quest list is non-empty, then updates the new-icon object.
 */
using UnityEngine;

public class LobbySpecialQuestIconStatus : Common_Init
{
    [SerializeField]
    private UISprite questIcon;
    [SerializeField]
    private UISprite newIcon;
    [SerializeField]
    private UILabel newIconLabel;
    [SerializeField]
    private SpecialQuestNewIcon newIconObj;

    protected override void onEnter()
    {
        base.onEnter();
        bool result = SingleInstance<ClientDataManager>.Instance.ValidInfoSpecialQuestList.Count > 0;
        // Only the widgets' enabled flags change; their GameObjects stay active.
        questIcon.enabled = result;
        newIcon.enabled = result;
        newIconLabel.enabled = result;
        newIconObj.updateIcon();
    }
}

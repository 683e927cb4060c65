/*
 * Guild lobby cell whose button closes the current scene: onInit wires the button's click to
 * OnClickButton, which unregisters the navigation UI and pops the scene.
 */
using UnityEngine;


public class GuildCell_Lobby : GuildCellBasic 
{
    [SerializeField]private UIButton LobbyBtn;
    [SerializeField] private SceneUI GlobalNaviUi;
    
    
    
    protected override void onInit ()
    {
        base.onInit ();
        _type = ENUM_GUILDLOBBY_TYPE.GUILDLOBBY;
        
        //버튼 OnClick 이벤트 추가
        var onClickEvent = new EventDelegate ();
        // The delegate finds the handler by its string name, so renaming OnClickButton breaks the
        // binding; the button itself is passed as the handler's single argument.
        onClickEvent.Set(this, "OnClickButton");
        onClickEvent.parameters[0].value = LobbyBtn;
        LobbyBtn.onClick.Add (onClickEvent);
    }
    protected override void onStart ()
    {
        base.onStart ();
    }
    public override void SetCellData (string jsonData = "")
    {
        base.SetCellData (jsonData);
        
    }
    
    private void OnClickButton( UIButton targetButton ) 
    {
        if( targetButton == LobbyBtn ) 
        { 
            GlobalNavigation.RemoveParent( GlobalNaviUi );
            Scene.PopScene();
        }
    }
    
}

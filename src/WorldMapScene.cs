/*
 * Scene wrapper for the world map: showing it pushes a blurred atlas background and has
 * WorldMapObj style every area, exiting pops that background, and the back key returns to the
 * lobby.
 */
using UnityEngine;

public class WorldMapScene : SceneParent
{
	public override void ShowScene()
	{
		base.ShowScene();
		
		string BundleName = "UI_WorldMapScene_BlurBg_Atlas";
		MonoSingleInstance<UIBgManager>.Instance.PushBg(this, new UIBgManager.BackGround(MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>("WorldMapScene", BundleName), "bg"));

		WorldMapObj.MapObj.InitWorldMapOpen();
	}

	public override void ExitScene(bool IsDestroy)
	{
		base.ExitScene(IsDestroy);
        MonoSingleInstance<UIBgManager>.Instance.PopBg(this);
	}
	
	public override bool onClickBackKey()
	{
		WorldMapObj.MapObj.Lobby();
		return base.onClickBackKey();
	}

    protected override void onEnter()
    {
        base.onEnter();
        SoundManager.Instance.PlayLobbyBgm();
    }
}

/*
 * Guild lobby scene wrapper that pushes the guild_bg_02_blur background from the lobby blur atlas
 * on show and pops it on exit; its back key handler always returns false.
 */
using UnityEngine;

public class GuildLobbyScene : SceneParent
{
	public override void ShowScene()
	{
		base.ShowScene();

		string blurAtlasName = "UI_GuildLobbyScene_Blur_Atlas";
		MonoSingleInstance<UIBgManager>.Instance.PushBg(this, new UIBgManager.BackGround(MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(blurAtlasName, blurAtlasName), "guild_bg_02_blur"));
	}
	public override void ExitScene(bool IsDestroy)
	{
		base.ExitScene(IsDestroy);
		MonoSingleInstance<UIBgManager>.Instance.PopBg(this);
	}
	public override bool onClickBackKey()
	{
		return false;
	}
}

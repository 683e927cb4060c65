/*
 * Keeps a stack of UI scenes built from prefabs under the first UIRoot. SceneDic finds a live
 * instance by name, SceneList holds the push order and _FocusScene the visible scene.
 * ShowFocusScene builds or reuses an instance, and RemoveFocusScene either exits and destroys it
 * or only deactivates it. ShowScene runs the swap in a coroutine, with or without a loading popup,
 * while PreventObj blocks input, and PopScene goes back one entry at once. Login and logout load
 * Unity scenes and empty the stack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Scene : Common_Init
{
	/// <summary>
	/// These statics outlive any one Scene component; onInit creates each collection only when it
	/// is null.
	/// </summary>
	static SceneParent _FocusScene = null;
	static Dictionary<string, SceneParent> SceneDic = null;
	/// <summary>
	/// Maps scene names to Resources paths; ShowFocusScene can build only these five names.
	/// </summary>
	static Dictionary<string, string> ScenePrefabDic = null;
	/// <summary>
	/// Push order; the last entry is the top that PopScene removes.
	/// </summary>
	static List<SceneParent> SceneList = null;

	public GameObject PreventObj;
	public static bool _IsLogin = false;

	//==================================================================================
	// Get
	//==================================================================================
	public static string RootName = "root";
	private static string _BattleSceneName = "PlayGameScene";

	public static bool IsLogin { get { return _IsLogin; } }
	static Scene _SceneInstance = null;
	public static Scene SceneInstance { get { return _SceneInstance; } }

	public static SceneParent FocusScene { get { return _FocusScene; } }
	public static string BattleSceneName { get { return _BattleSceneName; } }
	/// <summary>
	/// Returns RootName when nothing is focused, which SceneLoadingRoutine uses to tell that there
	/// is no scene to remove.
	/// </summary>
	public static string FocusSceneName
	{
		get
		{
			if (FocusScene != null)
				return FocusScene.SceneName;
			else
				return RootName;
		}
		
	}

	//==================================================================================
	// Base Init
	//==================================================================================
	protected override void onInit()
	{
		base.onInit();

		// Set on every init so the coroutines reach the current PreventObj.
		_SceneInstance = this;

		if (SceneDic == null)
		{
			SceneDic = new Dictionary<string, SceneParent>();
		}

		if (ScenePrefabDic == null)
		{
			ScenePrefabDic = new Dictionary<string, string>();
			ScenePrefabDic.Add("LobbyScene", "Prefabs/UI/Scene/LobbyScene/LobbyScene");
			ScenePrefabDic.Add("WorldMapScene", "Prefabs/UI/Scene/WorldMapScene/WorldMapScene");
			ScenePrefabDic.Add("PlayGameScene", "Prefabs/PlayGame/PlayGameScene");
			ScenePrefabDic.Add("FriendLobbyScene", "Prefabs/UI/Scene/FriendLobbyScene/FriendLobbyScene");
			ScenePrefabDic.Add("GuildLobbyScene", "Prefabs/UI/Scene/GuildLobbyScene/GuildLobbyScene");
		}

		if (SceneList == null)
		{
			SceneList = new List<SceneParent>();
		}
	}

	protected override void onStart()
	{
		base.onStart();
		// Without a tutorial, the lobby becomes the first stacked scene and is built without the
		// loading popup.
		if (MonoSingleInstance<ScenarioManager>.Instance.CheckTutorialStart() == false)
			ShowScene("LobbyScene", false, false);
	}


	//==================================================================================
	// Static 함수
	//==================================================================================


	// -------------------------------------------------------------------------------------
	//	Scene Load/Unload 관련
	// -------------------------------------------------------------------------------------
	public static void ShowScene(string Name, bool IsPush, bool IsSceneLoding = false, int SceneLoadingIndex = -1)
	{
		// IsPush true keeps the outgoing scene inactive underneath; false destroys it after the
		// switch.
		if (IsSceneLoding)
		{
			StaticCoroutine.Instance.StartCoroutine(SceneLoadingRoutine(Name, IsPush, SceneLoadingIndex));
		}
		else
		{
			StaticCoroutine.Instance.StartCoroutine(SceneLoadRountine(Name, IsPush));
		}
	}

	static IEnumerator SceneLoadRountine(string Name, bool IsPush)
	{
		SceneInstance.PreventObj.SetActive(true);

		string RemoveSceneName = FocusSceneName;
		SceneParent RemoveScene = FocusScene;
		{
			// 스킬, 보스 팝업, 타이밍 파티클 삭제 후 팝업창 Lazy 로드
			SingleInstance<SpineManager>.Instance.Destroy();
			SingleInstance<PopupManager>.Instance.UnloadUnUsedAsset();

			// The new scene is shown and pushed before the old one exits, so FocusScene points at
			// it from here on.
			ShowFocusScene(Name, true);

			// Keeps the incoming scene inactive for the one frame before the outgoing scene exits;
			// it is turned back on right after. With no previous scene this is skipped.
			if (RemoveScene != null)
				FocusScene.cachedGameObject.SetActive(false);

			yield return null;

			RemoveFocusScene(RemoveScene, !IsPush);

			if (RemoveScene != null)
				FocusScene.cachedGameObject.SetActive(true);
		}

		//메모리 최적화를 위해 사용하지않는 에셋을 소멸시킨다.
		yield return null;
		// Runs one frame after the old scene exits.
		Resources.UnloadUnusedAssets();

		SceneInstance.PreventObj.SetActive(false);
	}

	static IEnumerator SceneLoadingRoutine(string Name, bool IsPush, int SceneLoadingIndex)
	{
		SceneInstance.PreventObj.SetActive(true);

		PopupInstance<Popup_SceneLoading>.Show().StartSceneLoad(SceneLoadingIndex);

		// 스킬, 보스 팝업, 타이밍 파티클 삭제 후 팝업창 Lazy 로드
		SingleInstance<SpineManager>.Instance.Destroy();
		SingleInstance<PopupManager>.Instance.UnloadUnUsedAsset();

		int Count = 0;
		// Five frames pass with the loading popup up before the swap starts.
		while (Count < 5)
		{
			Count++;
			yield return null;
		}

		string RemoveSceneName = FocusSceneName;
		SceneParent RemoveScene = null;
		{
			// The outgoing scene is looked up by name; with nothing focused the name is RootName
			// and nothing is removed.
			if (RemoveSceneName.CompareTo(RootName) != 0)
			{
				RemoveScene = SceneDic[RemoveSceneName];
			}

			ShowFocusScene(Name, true);

			yield return null;

			// The popup is hidden with the outgoing scene's name, one frame after the new scene is
			// shown.
			PopupInstance<Popup_SceneLoading>.Hide(RemoveSceneName);

			if (RemoveScene != null)
				RemoveFocusScene(RemoveScene, !IsPush);
		}

		//메모리 최적화를 위해 사용하지않는 에셋을 소멸시킨다.
		yield return null;
		Resources.UnloadUnusedAssets();

		SceneInstance.PreventObj.SetActive(false);
	}

	public static void PopScene()
	{
		SingleInstance<SpineManager>.Instance.Destroy();
		SingleInstance<PopupManager>.Instance.UnloadUnUsedAsset();
		// SceneList must not be empty: the top entry is destroyed, and an empty list gives index
		// −1, which throws.
		RemoveFocusScene(SceneList[SceneList.Count - 1], true);

		if (SceneList.Count > 0)
			ShowFocusScene(SceneList[SceneList.Count - 1].SceneName, false);

		Resources.UnloadUnusedAssets();
	}

	public static void ClearAllScene()
	{
		// Walks from the top down, so each removal leaves the indices still to visit unchanged.
		for (int i = SceneList.Count - 1; i >= 0; i--)
		{
			RemoveFocusScene(SceneList[i], true);
		}
		SceneDic.Clear();
		SceneList.Clear();
		_FocusScene = null;
	}

	static void ShowFocusScene(string SceneName, bool IsStackAdd)
	{
		// A new instance is built when the name has none yet, or when it is the focused scene, so
		// showing the current scene again rebuilds it. The second test reads FocusScene, so a
		// focused scene must exist whenever the name is already in SceneDic.
		if (!SceneDic.ContainsKey(SceneName) || FocusScene.SceneName == SceneName)
		{
			// 최초 생성자인 경우
			GameObject Prefab = Resources.Load(ScenePrefabDic[SceneName]) as GameObject;
			GameObject Object = NGUITools.AddChild(UIRoot.list[0].cachedGameObject, Prefab);
			SceneParent Temp = Object.GetComponent<SceneParent>();
			Temp.SceneName = SceneName;

			// On a rebuild, the old focused entry is dropped from both collections before the new
			// instance takes its name.
			if (SceneDic.ContainsKey(SceneName))
			{
				SceneDic.Remove(SceneName);
				SceneList.Remove(FocusScene);
			}

			SceneDic.Add(SceneName, Temp);
		}

		_FocusScene = SceneDic[SceneName];
		FocusScene.cachedGameObject.SetActive(true);
		FocusScene.ShowScene();

		if (IsStackAdd)
			SceneList.Add(FocusScene);
	}

	static void RemoveFocusScene(SceneParent TargetScene, bool IsDestroy)
	{
		if (TargetScene != null)
		{
			TargetScene.ExitScene(IsDestroy);

			if (IsDestroy)
			{
				// The entry is removed only if it still maps to this instance, since a rebuilt
				// scene of the same name may have replaced it.
				if (SceneDic[TargetScene.SceneName] == TargetScene)
					SceneDic.Remove(TargetScene.SceneName);

				SceneList.Remove(TargetScene);
			}
			else
			{
				// Stays in SceneDic and SceneList while inactive, so a later PopScene or
				// ShowFocusScene reuses it.
				TargetScene.cachedGameObject.SetActive(false);
			}
		}
	}


	// -------------------------------------------------------------------------------------
	//	로그인 기능
	// -------------------------------------------------------------------------------------
	public static void LogIn()
	{
		_IsLogin = true;
		// The static collections survive this load, and onInit keeps them.
		Application.LoadLevel("GameScene");
	}

	public static void LogOut(bool IsTokenDelete = true)
	{
		// Touch is blocked from here on; the routine ends by loading IntroScene.
		Popup_Prevent.Show();
        StaticCoroutine.Instance.StartCoroutine(LogOutRoutine(IsTokenDelete));
	}

    static IEnumerator LogOutRoutine(bool IsTokenDelete)
    {
        // One frame passes after the prevent popup is shown before the logout work starts.
        yield return null;
        _IsLogin = false;
        SingleInstance<DBManager>.Instance.logOut(IsTokenDelete);

        if (IsTokenDelete)
        {
            switch (SingleInstance<GameManager>.Instance.LoginType)
            {
                case GameManager.ENUM_LOGIN_PLATFORM.IOS:
                case GameManager.ENUM_LOGIN_PLATFORM.ANDROID:
                    // Only iOS and Android logins sign out of the platform service; the login type
                    // is reset for every platform.
                    PLServiceManager.GamePlatformInstance.signOut();
                    break;
            }
            SingleInstance<GameManager>.Instance.LoginType = GameManager.ENUM_LOGIN_PLATFORM.NONE;
        }

        // Emptied rather than recreated, so they are still non-null at the next onInit.
        if (SceneDic != null)
        {
            SceneDic.Clear();
        }

        if (SceneList != null)
        {
            SceneList.Clear();
        }
        UnityEngine.SceneManagement.SceneManager.LoadScene("IntroScene");
    }


	//==================================================================================
	// Local 함수
	//==================================================================================
	public static bool onClickBackKey()
	{
		// True only when a focused scene handled the back key itself.
		if (FocusScene != null && FocusScene.onClickBackKey() == true)
		{
			return true;
		}

		return false;
	}

}

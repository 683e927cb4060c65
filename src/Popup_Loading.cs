/*
 * Loading overlay popup that blocks touches without the shared background and cannot be closed by
 * the user. Each UIUpdate hides all its sprites and fades them in after a one-second delay.
 * loadingType turns every sprite off for the Background type and on for the others.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_Loading : PopupInstance<Popup_Loading> 
{
	public enum LoadingType
	{
		Background,
		Basic,
		Type1,
	}

	/// <summary>
	/// Read by the popup base class; its Init runs this before the prefab at this path is loaded.
	/// </summary>
	static Popup_Loading()
	{
		_IsPreventTouch = true;
		_IsBg = false;
		_IsBgExit = false;
		_PopupName = "Prefabs/Common/Loading";
	}
	
	private UISprite[] Sprites;
	protected override void onInit()
	{
		base.onInit();
		Sprites = GetComponentsInChildren<UISprite>(true);
		IsEnableExit = false;
	}

	private LoadingType _loadingType;
	/// <summary>
	/// The setter walks Sprites, so it needs onInit to have run.
	/// </summary>
	public LoadingType loadingType
	{
		get {
			return _loadingType;
		}
		set {
			_loadingType = value;
			switch(loadingType)
			{
			case LoadingType.Background :
				for (int i = 0; i < Sprites.Length; ++i) 
				{
					Sprites[i].enabled = false;
				}
				break;
			case LoadingType.Basic :
			case LoadingType.Type1 :
				for (int i = 0; i < Sprites.Length; ++i) 
				{
					Sprites[i].enabled = true;
				}
				break;
			}
		}
	}

	protected override void UIUpdate ()
	{
		base.UIUpdate ();
		
		for(int i=0; i< Sprites.Length; i++)
		{
			Sprites[i].alpha = 0;
		}

		StartCoroutine(LoadingAlphaRountine());
		
	}

	/// <summary>
	/// After a one-second wait, alpha rises by 2 per second of real time: 0.5 after a quarter
	/// second. It stops once more than half a second has passed, leaving alpha just above 1.
	/// </summary>
	private IEnumerator LoadingAlphaRountine()
	{
		yield return new WaitForSeconds(1f);
		float time = Time.realtimeSinceStartup;
		
		while(true)
		{
			for(int i=0; i< Sprites.Length; i++)
			{
				Sprites[i].alpha = (Time.realtimeSinceStartup - time)*2;
			}
			
			if(Time.realtimeSinceStartup - time > 0.5f)
			{
				break;
			}
			
			yield return null;
		}
	}
	
}

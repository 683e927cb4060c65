/*
 * Popup base that slides a list of cells in from the right. StartAnimation calls StartBgAnimation
 * and starts StartMoveAni. StartMoveAni records each cell's layout position, moves it off-screen
 * past ScreenSize.x, blocks input with Popup_Prevent and waits five frames. It then tweens the
 * cells back with a 0.1 s stagger, and the last tween's completion calls onFinishMoveEvent to
 * release the block.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class Popup_ScrollHorizonAnimation<T> : PopupInstance<T> where T : Popup_ScrollHorizonAnimation<T>
{
	public UIScrollView Scroll;

	protected void StartAnimation<K>(List<K> CellList, float CellWidth) where K : Common_Cached
	{
		StartBgAnimation();
		StartCoroutine(StartMoveAni<K>(CellList, CellWidth));
	}

	protected virtual void PlayPopupSound()
	{
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Open", false);
	}

	IEnumerator StartMoveAni<K>(List<K> CellList, float CellWidth) where K : Common_Cached
	{
		PlayPopupSound();

		var ScreenSize = SingleInstance<PopupManager>.Instance.ScreenSize;
		var PosList  = new List<Vector3>();
		for (int i = 0; i < CellList.Count; i++)
		{
			// Stops at the first inactive cell; any cells after it are left where they are.
			if (CellList[i].cachedGameObject.activeSelf == false)
			{
				break;
			}
			else
			{
				PosList.Add(CellList[i].cachedTransform.localPosition);
				// Offsets keep the cells in order off-screen: with ScreenSize.x 1280 and CellWidth
				// 200, cell 0 starts at 1480 and cell 2 at 1880.
				CellList[i].cachedTransform.localPosition = new Vector3(ScreenSize.x + (CellWidth * (i + 1)), CellList[i].cachedTransform.localPosition.y, CellList[i].cachedTransform.localPosition.z);
			}
		}
		
		PopupInstance<Popup_Prevent>.Show();
		
		int count  = 0;
		while (count < 5)
		{
			count++;
			yield return null;
		}
		
		for (int i = 0; i < PosList.Count; i++)
		{
			var ht = new Hashtable();
			ht.Add("looptype", iTween.LoopType.none);
			ht.Add("islocal", true);
			ht.Add("easetype", iTween.EaseType.easeOutExpo);
			ht.Add("time", 0.4f);
			// Cell i starts 0.1·i s late, so with four cells the last lands after 0.3 + 0.4 = 0.7
			// s.
			ht.Add("delay", 0.1f * i);
			ht.Add("position", PosList[i]);
			// With no active cells there is no tween, so the block is released after this loop.
			if (i == PosList.Count - 1)
			{
				ht.Add("oncompletetarget", this.cachedGameObject);
				ht.Add("oncomplete", "onFinishMoveEvent");
			}
			iTween.MoveTo(CellList[i].cachedGameObject, ht);
		}

		if (PosList.Count == 0)
		{
			onFinishMoveEvent();
		}
	}

	protected virtual void onFinishMoveEvent()
	{
		PopupInstance<Popup_Prevent>.Hide();
	}

	protected override void onClickExit()
	{
		// Updates are turned off before the base exit runs.
		IsEnableUpdate = false;
		base.onClickExit();
		if(Scroll != null)
		{
			// Stops the scroll view's spring motion on exit.
			Scroll.DisableSpring();
		}
	}
}

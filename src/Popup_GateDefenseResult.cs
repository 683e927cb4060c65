/*
 * Shows the gate defense result and its rewards. onInit reads win or loss, sets the buttons, the
 * stamina retry price, the result atlas and two particles, and pushes the button bar 300 units
 * down. UIUpdate merges the rewards of the gates cleared this run into grid cells, hides every
 * reveal target and starts WaitForEffect. A win adds an orbiting particle and deco fills; both
 * outcomes then scale and fade in the result sprite, reveal the rewards and slide the buttons back
 * up. The buttons stay disabled until that slide ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_GateDefenseResult : PopupInstance<Popup_GateDefenseResult>
{	
	public UIButton GateExitButton;
	public UIButton GateRetryButton;
	public CommonPrice retryPrice;

	public UISprite GateResultSprite;
	public Common_Action GateResultAction;
	public Common_Cached GateResultCached;
	public UILabel RewardLabel;
	public UIGrid RewardGrid;
	public UIPanel ParticlePanel;
	public UISprite[] DecoSprite;

	public ActionLine ActionLineEffect;

	public Transform GateButtonTrans;

	ParticleControl CircleParticle;
	ParticleControl ResultParticle;

	UIWidget[] rewardItemWigets;
	bool WinResult;

	List<Cell_CreatureThum> CreatureThumList;		//크리쳐 cell list

	static Popup_GateDefenseResult()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_GateDefenseResult/Popup_GateDefenseResult";
	}
	#region popup override
	protected override void onInit()
	{
		base.onInit();
		IsEnableExit = false;

		WinResult = SingleInstance<BattleDataManager>.Instance.IsBattleWin;

		RewardLabel.alpha = 0f;

		//승리시 Next버튼은 숨김처리 및 버튼 정 가운데로
		if(WinResult)
		{
			// On a win only the exit button is left, moved to x = 0 so it sits centred alone.
			GateRetryButton.cachedGameObject.SetActive(false);
			Vector3 localPos = GateExitButton.cachedTransform.localPosition;
			localPos.x = 0f;
			GateExitButton.cachedTransform.localPosition = localPos;
		}

		//재도전 가격
		int targetStamina = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GateDefenceStamina"));
		// int.Parse throws if the client data entry is missing or is not an integer.
		retryPrice.setPrice(targetStamina, Item.ENUM_ITEM_BUY_TYPE.STAMINA);

		//배틀 결과 스프라이트 아틀라스 세팅
		string atlasName = "UI_BattleResultPopup_Win_Atlas";
		string spriteName = "win";
		if(!WinResult)
		{
			atlasName = "UI_BattleResultPopup_Lose_Atlas";
			GateResultSprite.spriteName = "lose";
		}
		// The atlas name is passed as both arguments of the bundle lookup, so the bundle and the
		// asset inside it share one name.
		UIAtlas atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(atlasName, atlasName);
		GateResultSprite.atlas = atlas;

		//크리쳐 생성
		CreatureThumList = new List<Cell_CreatureThum>();

		//하단 버튼 아래로 숨기기
		GateButtonTrans.localPosition = GateButtonTrans.localPosition + new Vector3(0f, -300f, 0f);

		//버튼 이벤트 적용
		EventDelegate clickEvent = new EventDelegate();
		// Handlers are bound by method name, so renaming ClickExitButton or ClickNextButton breaks
		// these buttons without a compile error.
		clickEvent.Set(this, "ClickExitButton");
		GateExitButton.onClick.Add(clickEvent);
		clickEvent = new EventDelegate();
		clickEvent.Set(this, "ClickNextButton");
		GateRetryButton.onClick.Add(clickEvent);


		// Both particles are created under ParticlePanel; UIUpdate stops them and ties their
		// sorting order to that panel before the effects play them.
		GameObject p = Resources.Load("Prefabs/Particle/BattleResultParticle") as GameObject;
		CircleParticle = NGUITools.AddChild(ParticlePanel.cachedGameObject, p).GetComponent<ParticleControl>();
		CircleParticle.cachedTransform.localPosition = new Vector3(0f, 144f, 0f);

		GameObject t = Resources.Load("Prefabs/Particle/BattleFinishTextParticle") as GameObject;
		ResultParticle = NGUITools.AddChild(ParticlePanel.cachedGameObject, t).GetComponent<ParticleControl>();
		ResultParticle.cachedTransform.localPosition = new Vector3(0f, 110f, 0f);
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();

		// The buttons cannot be pressed until FinishButtomMove runs at the end of the reveal.
		GateExitButton.isEnabled = false;
		GateRetryButton.isEnabled = false;

		List<Item> targetReward = new List<Item>();

		//통합 보상 세팅
		int startNo = SingleInstance<PlayGameManager>.Instance.gateDefenseBattleStartNo;			//배틀 시작 번호, int형
		int lastNo = MonoSingleInstance<AccountManager>.Instance.Player.GateNo;						//현재 진행 번호, int형

		//패배시 현재 진행 번호 - 1을 해줌
		if(!WinResult)
		{
			// A loss removes the current gate from the reward range. Example: start 3, GateNo 5,
			// lost: lastNo becomes 4, so gates 3 and 4 pay out.
			lastNo--;	
		}

		// With start 3 and lastNo 2, for instance after losing on the first gate, nothing is
		// rewarded and the else branch shows the no-reward text.
		if(lastNo > 0 && lastNo >= startNo)
		{
			int endNo = lastNo;
			// endNo is capped at the total gate count so no gate past the last defined one is
			// read; the loop includes both ends.
			if(endNo >= SingleInstance<ClientDataManager>.Instance.getGateDefenceTotalCount())
			{
				endNo = SingleInstance<ClientDataManager>.Instance.getGateDefenceTotalCount();
			}

			for (int i = startNo; i <= endNo; i++) 
			{
				GateDefence temp = new GateDefence(SingleInstance<ClientDataManager>.Instance.getGateDefenceData(i));
				// Every gate's reward list is merged into targetReward, and one cell is built
				// below for each entry of the merged list.
				SingleInstance<GameManager>.Instance.MergeItemList(targetReward, temp.RewardList);
			}

			for(int i = 0; i < targetReward.Count; i++)
			{
				GameObject obj = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
				Cell_ItemDefaultInfo cell = NGUITools.AddChild(RewardGrid.cachedGameObject, obj).GetComponent<Cell_ItemDefaultInfo>();
				cell.UserObj = targetReward[i];
			}

			// Six or more rewards raise the label from y 150 to y 200 above the grid.
			if(targetReward.Count <= 5)
			{
				RewardLabel.cachedTransform.localPosition = new Vector3(0f, 150f, 0f);
			}
			else
			{
				RewardLabel.cachedTransform.localPosition = new Vector3(0f, 200f, 0f);
			}

			RewardGrid.Reposition();
		}
		else
		{
			RewardLabel.cachedTransform.localPosition = new Vector3(0f, 50f, 0f);
			RewardLabel.text = SingleInstance<StringManager>.Instance.getString("RewardItemNotExist");
		}
			
		// Every widget under the grid, cells and their children alike, starts transparent;
		// ResultShowEffect later fades in this same array, so it must be filled first.
		rewardItemWigets = RewardGrid.GetComponentsInChildren<UIWidget>();
		for(int i = 0; i < rewardItemWigets.Length; i++)
		{
			rewardItemWigets[i].alpha = 0;
		}

		CircleParticle.Stop();
		CircleParticle.SetSortingOrder(ParticlePanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		ResultParticle.Stop();
		ResultParticle.SetSortingOrder(ParticlePanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

		// Zero alpha, zero scale and empty deco fills are the start state that arenaResultEffect
		// and onUpdateEffect animate from.
		GateResultSprite.alpha = 0f;
		GateResultSprite.cachedTransform.localScale = new Vector3(0f, 0f, 0f);
		for(int i = 0; i < DecoSprite.Length; i++)
		{
			DecoSprite[i].fillAmount = 0f;
		}

		StartCoroutine(WaitForEffect());
	}

	//배경이 페이드인 되는 효과를 위하여...
	IEnumerator WaitForEffect()
	{
		int Count = 0;
		// Five empty frames pass before any effect starts.
		for(int i = 0; i < 5; i++)
		{
			yield return null;
		}


		// Only a win plays the orbit and deco fill; both outcomes run the sprite scale and fade,
		// which leads on to the reward reveal.
		if(WinResult)
		{
			StartEffect();
			arenaResultEffect();
		}
		else
		{
			arenaResultEffect();
		}
	}

	void StartEffect()
	{
		SingleInstance<SoundManager>.Instance.playEffect ("Sound_GamePlay_Basic", "151108_battlemode_light");

		// Angle 0 gives sin 0 and cos 1, so the particle starts straight above the centre at (0,
		// 364) on a radius of 220 around (0, 144).
		float X = Mathf.Sin (0f);
		float Y = Mathf.Cos (0f);
		float Z = 0;
		CircleParticle.cachedTransform.localPosition = new Vector3 (X * 220, Y * 220 + 144, Z);
		CircleParticle.Play ();

		// A one-second linear tween from 0 to 360 calls onUpdateEffect by name each frame with the
		// angle, moving the particle through one full turn.
		Hashtable hash = new Hashtable ();
		hash.Add ("looptype", iTween.LoopType.none);
		hash.Add ("easetype", iTween.EaseType.linear);
		hash.Add ("time", 1f);
		hash.Add ("delay", 0f);
		hash.Add ("onupdatetarget", cachedGameObject);
		hash.Add ("onupdate", "onUpdateEffect");
		hash.Add ("oncompletetarget", cachedGameObject);
		hash.Add ("from", 0f);
		hash.Add ("to", 360f);
		iTween.ValueTo (cachedGameObject, hash);

		// ActionLineEffect is given the moving particle's transform as its draw target.
		ActionLineEffect.SetLineDrawTarget (CircleParticle.cachedTransform);
	}

	void onUpdateEffect(float value)
	{
		float X = Mathf.Sin (value * Mathf.Deg2Rad);
		float Y = Mathf.Cos (value * Mathf.Deg2Rad);
		float Z = 0;
		CircleParticle.cachedTransform.localPosition = new Vector3 (X * 220, Y * 220 + 144, Z);

		// Indexes 0 and 1 are used, so DecoSprite needs at least two entries. Each fills over a
		// 120-degree arc: sprite 0 from 30 to 150 degrees, sprite 1 from 210 to 330. Example: at
		// 90 degrees sprite 0 gets (90 - 30) / 120 = 0.5 while sprite 1 gets a negative value.
		for(int i = 0; i < 2; ++i)
		{
			switch(i)
			{
			case 0:
				DecoSprite [i].fillAmount = (value - 30) / 120;
				break;
			case 1:
				DecoSprite [i].fillAmount = (value - 210) / 120;
				break;
			}
		}
	}

	void arenaResultEffect()
	{
		float actionDuration = 0.5f;
		float actionDelay = 0.3f;
		// Scale overshoots to 1.2 over 0.5 s after a 0.3 s delay while alpha rises to 1 on the
		// same timing; only the scale tween carries the finish callback, so onFinishResultEffect
		// fires once.
		ActionFinishDelegate finishDelegate = new ActionFinishDelegate(onFinishResultEffect);
		//스케일 효과
		GateResultAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeInOut, GateResultCached, 
			new Vector3(1.2f, 1.2f, 1f), actionDuration, actionDelay, finishDelegate);
		GateResultAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, GateResultSprite, 1f, actionDuration, actionDelay, null, false);
	}

	void onFinishResultEffect(GameObject targetObj)
	{
		// Plays the text particle, snaps the sprite from 1.2 back to 1 after 0.2 s with zero
		// duration, then starts the reward reveal.
		ResultParticle.Play();

		GateResultAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeIn, GateResultCached,
			new Vector3(1f, 1f, 1f), 0f, 0.2f, null);

		ResultShowEffect();
	}

	void onUpdateEffect()
	{
	}
		
	//맵으로
	void ClickExitButton()
	{
		SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(false);
	}

	//배틀(도전)로 이동
	void ClickNextButton()
	{
		PopupInstance<Popup_GateDefenceBattle>.Show();
	}
		
	public void setResultData(JSONNode data)
	{
		//모든 적길버 사용불가 체크
		List<Creature> creatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT);
		bool isWin = false;
		// Stops at the first creature of the ARENA_SEVEN_KNIGHT team with HP above zero.
		for (int i = 0; i < creatureList.Count; ++i) 
		{
			if (creatureList [i].NowHpPercent > 0) 
			{
				isWin = true;
				break;
			}
		}

		//승리시 Next버튼은 숨김처리 및 버튼 정 가운데로
		if(WinResult)
		{
			// Same layout change as in onInit; WinResult is read there, so this relies on onInit
			// having run.
			GateRetryButton.cachedGameObject.SetActive(false);
			Vector3 localPos = GateExitButton.cachedTransform.localPosition;
			localPos.x = 0f;
			GateExitButton.cachedTransform.localPosition = localPos;
		}
	}

	void ResultShowEffect()
	{
		// Hands over the widget array collected in UIUpdate.
		StartCoroutine(ResultShowEffectRator(rewardItemWigets));
	}

	IEnumerator ResultShowEffectRator(UIWidget[] creatureInfoWigets)
	{
		float delayDuration = 0.5f;
		UIWidget[] labelWiget = new UIWidget[]{RewardLabel};

		// Label and reward widgets fade in over 0.5 s alongside the cell pops below, because these
		// coroutines are started and not awaited.
		StartCoroutine(TargetWigetsFadeInRator(labelWiget, delayDuration));
		StartCoroutine(TargetWigetsFadeInRator(creatureInfoWigets, delayDuration));

		// Cells collapse to zero scale, then each pops 0.15 s after the previous one; with 4 cells
		// the loop takes 0.6 s and the buttons start moving at 0.6 + 0.5 = 1.1 s.
		List<Transform> creatureChildList = RewardGrid.GetChildList();
		for(int i = 0; i < creatureChildList.Count; i++)
		{
			creatureChildList[i].localScale = new Vector3(0f, 0f, 0f);
		}

		for(int i = 0; i < creatureChildList.Count; i++)
		{
			StaticCoroutine.Instance.PingPong(creatureChildList[i].gameObject, 0);

			yield return new WaitForSeconds(0.15f);
		}

		yield return new WaitForSeconds(delayDuration);

		//아래 버튼들 UI올리기
		Vector3 localPos = GateButtonTrans.localPosition + new Vector3(0f, 300f, 0f);
		// Moves the bar 300 units up, undoing the offset from onInit, and calls FinishButtomMove
		// by name when the one-second ease ends.
		Hashtable ht = new Hashtable();
		ht.Add("looptype", iTween.LoopType.none);
		ht.Add("islocal", true);
		ht.Add("easetype", iTween.EaseType.easeOutQuart);
		ht.Add("time", 1f);		
		ht.Add("delay", 0);
		ht.Add("position", localPos);
		ht.Add("oncompletetarget", this.cachedGameObject);
		ht.Add("oncomplete", "FinishButtomMove");
		iTween.MoveTo(GateButtonTrans.gameObject, ht);
	}

	void FinishButtomMove()
	{
		// The buttons become pressable only here, once the bar has reached its place.
		GateExitButton.isEnabled = true;
		GateRetryButton.isEnabled = true;

		// Then lets TutorialManager check for a tutorial on the Doing trigger.
		SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
	}

	void ArenaResultEffect()
	{
		// Name differs from arenaResultEffect only in letter case; this one moves the result
		// sprite to (0, 314) over 0.5 s after 0.5 s, ignoring time scale, while scaling it to 1.
		Hashtable ht = new Hashtable();
		ht.Add("looptype", iTween.LoopType.none);
		ht.Add("islocal", true);
		ht.Add("easetype", iTween.EaseType.easeInOutQuart);
		ht.Add("time", 0.5f);		
		ht.Add("delay", 0.5f);
		ht.Add("ignoretimescale", true);
		ht.Add("position", new Vector3(0f, 314f, 0f));
		iTween.MoveTo(GateResultSprite.cachedGameObject, ht);

		Hashtable ht2 = new Hashtable();
		ht2.Add("looptype", iTween.LoopType.none);
		ht2.Add("islocal", true);
		ht2.Add("easetype", iTween.EaseType.easeOutBack);
		ht2.Add("delay", 0);		
		ht2.Add("time", 0.5f);
		ht2.Add("scale", new Vector3(1f, 1f, 1f));
		iTween.ScaleTo(GateResultSprite.cachedGameObject, ht2);
	}
	#endregion popup override

	#region Fade in Effect Method
	//배틀 스타트 연출 Fade In시 받는 탐켓 Wiget
	IEnumerator TargetWigetsFadeInRator(UIWidget[] targetWigets, float duration)
	{
		// Alpha follows sin(t * pi / 2), an ease-out: halfway through the duration it is about
		// 0.71. The last step clamps time to the duration, so every widget ends at exactly 1
		// before the loop exits.
		float lerpTime = duration;
		float currentLerpTime = 0;

		while(true)
		{
			bool isFinish = false;
			currentLerpTime += Time.deltaTime;
			if(currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}

			float t = currentLerpTime / lerpTime;
			t = Mathf.Sin(t * Mathf.PI * 0.5f);

			float toAlpha = Mathf.Lerp(0, 1, t);

			for(int i = 0; i < targetWigets.Length; i++)
			{
				targetWigets[i].alpha = toAlpha;
			}

			if(isFinish)
			{
				break;
			}
			
			yield return null;
		}
	}
	#endregion
}

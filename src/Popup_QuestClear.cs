/*
 * Shows clear banners (quest clear, repeat stage clear, all-star stage clear, legend) one after
 * another from a queue. StartAnimation adds a ClearData entry and starts the StartAni coroutine
 * only if nothing is already playing. StartAni shows the head entry and removes it, waits five
 * frames, then plays a sound, shrinks the popup from fTestSizeStart to normal size, shows a shine
 * effect and starts AlphaAni. The AlphaAni finish callback, onFinishEvent, either plays the next
 * entry or clears IsPlaying and closes the popup. A tap goes through OnClickQuestClear to skip
 * ahead the same way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_QuestClear : PopupInstance<Popup_QuestClear> {

	public enum ENUM_CLEAR_TYPE {
		LEGEND,
		STAGE_ALL_START_CLEAR,
		STAGE_REPEAT_CLEAR, 
		QUEST_CLEAR,
	}
	
	static Popup_QuestClear () {
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		
		_PopupName = "Prefabs/UI/Popup/Popup_QuestClear/Popup_QuestClear";
	}
	
	// Quest Type Complete
	public UISprite BgSprite;
	public UISprite TitleSprite;

	public TweenAlpha AlphaAni;
	public UILabel DetailLabel;
	public UISprite DetailImageSprite;
	public GameObject DetailObj;

	private ShineEffect se;
	
	/// <summary>
	/// Stays true from the first StartAnimation until the queue drains, so later calls only add
	/// entries.
	/// </summary>
	private bool IsPlaying {get; set;}
	
	/// <summary>
	/// Read-only record of one queued banner: its title image plus an optional detail sprite from
	/// an asset bundle.
	/// </summary>
	private class ClearData {
		
		private ENUM_CLEAR_TYPE _Type;
		private string _Comment;
		private string _ImageName;
		private string _BundleName;
		private string _SpriteName;
		
		protected ClearData () {}
		
		public ClearData (ENUM_CLEAR_TYPE Type, string Comment, string ImageName, string BundleName = null, string SpriteName = null) {
			_Type = Type;
			_Comment = Comment;
			_ImageName = ImageName;
			_BundleName = BundleName;
			_SpriteName = SpriteName;
		}

		public ENUM_CLEAR_TYPE Type {
			get {
				return _Type;
			}
		}

		public string Comment {
			get {
				return _Comment;
			}
		}

		public string ImageName {
			get {
				return _ImageName;
			}
		}

		public string BundleName {
			get {
				return _BundleName;
			}
		}

		public string SpriteName {
			get {
				return _SpriteName;
			}
		}
	}

	private static string QuestClearImage = "tx_questclear";
	private static string StageClearRepeatImage = "tx_accrue_clear";
	private static string StageClearAllStarImage = "tx_3star_clear";
	private static string LegendClearImage = "tx_legend";

	/// <summary>
	/// FIFO queue: StartAnimation appends, and StartAni reads and removes index 0.
	/// </summary>
	private List<ClearData> ClearDataList = new List<ClearData>();

	/// <summary>
	/// Tuning values: starting scale for the zoom-in, zoom duration and shine duration.
	/// </summary>
	public float fTestSizeStart = 4f;
	public float fLimitTime = 0.2f;
	public float fLimitTimeShine = 0.2f;

	protected override void onInit () {
		base.onInit();
		
		EventDelegate del = new EventDelegate();
		// The alpha tween's finish calls onFinishEvent, which drives the queue forward.
		del.Set(this, "onFinishEvent");
		
		AlphaAni.SetOnFinished(del);

		IsEnableExit = false;
	}
	
	public void StartAnimation(ENUM_CLEAR_TYPE Type, string Comment, string BundleName = null, string SpriteName = null) {

		switch(Type) {
		case ENUM_CLEAR_TYPE.QUEST_CLEAR:
			ClearDataList.Add(new ClearData(Type, Comment, QuestClearImage, BundleName, SpriteName));
			break;

		case ENUM_CLEAR_TYPE.STAGE_REPEAT_CLEAR:
			ClearDataList.Add(new ClearData(Type, Comment, StageClearRepeatImage, BundleName, SpriteName));
			break;

		case ENUM_CLEAR_TYPE.LEGEND:
			ClearDataList.Add(new ClearData(Type, Comment, LegendClearImage, BundleName, SpriteName));
			break;

		case ENUM_CLEAR_TYPE.STAGE_ALL_START_CLEAR:
			ClearDataList.Add(new ClearData(Type, Comment, StageClearAllStarImage, BundleName, SpriteName));
			break;
		}
		
		if(!IsPlaying) {
			IsPlaying = true;
			StartCoroutine(StartAni());

		}
	}
	
	private void onFinishEvent() {

		if(ClearDataList.Count > 0) {
			StartCoroutine(StartAni());
		} else {
			IsPlaying = false;
			onClickExit();
		}

	}
	
	/// <summary>
	/// Needs at least one queued entry, because it reads index 0 directly.
	/// </summary>
	private IEnumerator StartAni() {
		
		int Count = 0;
		
		TitleSprite.spriteName = ClearDataList[0].ImageName;
		SingleInstance<GameManager>.Instance.setSpriteOriginSize(TitleSprite, 1f);
		DetailLabel.text = ClearDataList[0].Comment;


		if(!string.IsNullOrEmpty(ClearDataList[0].BundleName)) {

			DetailImageSprite.cachedGameObject.SetActive(true);
			
			UIAtlas nowAtlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(ClearDataList[0].BundleName, ClearDataList[0].BundleName);
			DetailImageSprite.atlas = nowAtlas;
			DetailImageSprite.spriteName = ClearDataList[0].SpriteName;
			SingleInstance<GameManager>.Instance.setSpriteOriginSize(DetailImageSprite, 1f);

			// Detail images larger than 90 on either side are scaled so their longer side becomes
			// 90. For example, 180 by 120 gives 90/180 = 0.5.
			if(DetailImageSprite.width > 90 || DetailImageSprite.height > 90) {
				float originSize = 90f / (DetailImageSprite.width <= DetailImageSprite.height ? DetailImageSprite.height : DetailImageSprite.width);

				DetailImageSprite.cachedTransform.localScale = new Vector3(originSize, originSize, originSize);
			} else {
				DetailImageSprite.cachedTransform.localScale = Vector3.one;
			}
		} else {
			DetailImageSprite.cachedGameObject.SetActive(false);
		}

		NGUIManager.WidgetsSort(DetailObj, 5f, UIWidget.Pivot.Center);

		// Removed here, before the wait, so onFinishEvent sees only the entries still to come.
		ClearDataList.RemoveAt(0);
		
		AlphaAni.ResetToBeginning();
		AlphaAni.enabled = false;
		
		BgSprite.alpha = 0;
		
		// Waits five frames before the sound, zoom and fade start.
		while(Count < 5) {
			Count++;
			yield return null;
		}
		SingleInstance<SoundManager>.Instance.playEffectOne("Sound_Effect_QuestClear", "ClearEffect");
		cachedTransform.localScale = new Vector3(fTestSizeStart, fTestSizeStart, 1);

		MonoSingleInstance<ActionManager>.Instance.ScailTo(new Vector3(1, 1, 1), cachedTransform, this, fLimitTime);



		se = PopupInstance<ShineEffect>.Show();
		se.SetShineEffect(0, fLimitTimeShine, null, null, 0.3f); 
		se.cachedTransform.localPosition += new Vector3(0, 0, -100);
		AlphaAni.enabled = true;
		AlphaAni.Play();
	}
	
	public void OnClickQuestClear() {
		
		// Stopping the coroutines before onFinishEvent makes a tap jump straight to the next
		// banner or to closing.
		StopAllCoroutines();
		onFinishEvent();
	}
}

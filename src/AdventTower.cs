/*
 * Drives one clickable tower on the advent dungeon map, identified by an attribute and a level.
 * Each time it is enabled, it reads the shared AdventDungeonData. A tower whose state was set to
 * crash from outside plays the crash animation once, marks the boss altar cleared and becomes
 * dead. Any other tower becomes dead or idle depending on whether its attribute and level are
 * cleared. Spine animation names combine a state prefix with the enum name, such as "idle_fire" or
 * "dead_water". Only idle towers open the entry popup when clicked.
 */
using UnityEngine;
public class AdventTower : MonoBehaviour {

	public enum E_Tower_Atribute{
		fire = 1,
		forest = 2,
		water = 3
	}

	/// <summary>
	/// The attribute enum name is part of the Spine animation names, so renaming a member requires
	/// matching animations.
	/// </summary>
	public E_Tower_Atribute _myAtribute;
	public int _myLevel;
	private SkeletonAnimation _skanim;
	public SkeletonAnimation Skanim
	{
		get{
			if (_skanim == null) {
				_skanim = GetComponent<SkeletonAnimation> ();
			}
			return _skanim;
		}
	}

	AdventDungeonData mAdventDungeonData;
	public bool IsAreadyClear{
		get;
		private set;
	}

	public object DungeonID {
		get {
			return mAdventDungeonData.DungeonId;
		}
	}

	private UISprite[] difficulty = null;
	private UIGrid grid;
	//level
	public int Difficulty
	{
		set{
			if (difficulty == null) {
				var deco = transform.FindChild ("Deco");
				if (deco != null) {
					grid = deco.GetComponent<UIGrid> ();
					difficulty = deco.GetComponentsInChildren<UISprite> ();
				}
			}
			if (difficulty != null) {
				for (int i = 0; i < difficulty.Length; i++) {
					difficulty [i].cachedGameObject.SetActive (i < value);
				}
			}
			if (grid != null) {
				grid.Reposition ();
			}
		}
	}
	public SkeletonAnimation mSkAnimBosAltar;
	void Start()
	{
		// Completion events let a looping crash animation hand over to the dead state.
		Skanim.state.Complete += CallbackCompleteAni;
	}
	public enum TowerState{
		dead,
		crash,
		idle
	}
	public TowerState _towerState = TowerState.idle;
	void OnDisable()
	{
	}
	void OnEnable()
	{
		mAdventDungeonData = SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon ();
		// Crash is consumed here: the state becomes dead straight away, and the return skips the
		// difficulty and state animation set below.
		if (_towerState == TowerState.crash) {
			Skanim.state.SetAnimation (0, "crash_"+_myAtribute, false);
			mSkAnimBosAltar.state.SetAnimation (0,"clear",false);
			_towerState = TowerState.dead;
			return;
		}
		// Outside the crash case, the cleared status alone decides between dead and idle,
		// overwriting the previous state.
		if (_towerState != TowerState.crash && mAdventDungeonData.IsCleared(_myAtribute,_myLevel)) {
			_towerState = TowerState.dead;
		}
		else if (_towerState != TowerState.crash && !mAdventDungeonData.IsCleared(_myAtribute,_myLevel)) {
			_towerState = TowerState.idle;
		}

		Difficulty = _myLevel;
		PlayAniFromState ();
	}

	/// <summary>
	/// Towers that are dead or crashing ignore clicks.
	/// </summary>
	public void OnClick()
	{
		if (_towerState != TowerState.idle) {
			return;
		}
		Popup_AdventDungeonEnter popup = PopupInstance<Popup_AdventDungeonEnter>.Show ();
		popup.SetPopup (this,mAdventDungeonData);
	}
	public void PlayAniFromState(){
		switch (_towerState) {
		case TowerState.idle:
			Skanim.state.SetAnimation (0, "idle_" + _myAtribute,true);
			break;
		case TowerState.crash:
			Skanim.state.SetAnimation (0, "crash_" + _myAtribute,true);
			break;
		case TowerState.dead:
			Skanim.state.SetAnimation (0, "dead_" + _myAtribute,true);
			break;
		}
	}

	/// <summary>
	/// After a crash loop finishes, switches to the looping dead animation.
	/// </summary>
	void CallbackCompleteAni (Spine.AnimationState state, int trackIndex, int loopCount)
	{
		if (_towerState == TowerState.crash) {
			_towerState = TowerState.dead;
			PlayAniFromState ();
		}
	}
}

/*
 * Plays a material cell's upgrade animation as a chain of callbacks. UpgradeAnimation slides the
 * cell to MovePos, and that move's completion starts RotateRoutine, which waits a delay staggered
 * by Index and then spins the cell while an iTween value ramps RotateAcceleration from 1 to 5.
 * When the ramp ends, StartFinishEvent flies the cell to FinishPos while shrinking it.
 * onFinishMove then plays the burst, sound and popup shake, invokes the stored callback and
 * re-enables the button. Both particle effects are created once in onInit and stay stopped until
 * needed.
 */
using System;
using System.Collections;
using UnityEngine;

public class Cell_CreatureUpgradeMaterial : Cell_CreatureDefailtInfo
{
	public UIPanel EffectPanel;

	private int Index;

	private Action _callback;

	private ParticleControl MaterialTailParticle;

	private ParticleControl MaterialBoomParticle;

	private Vector3 FinishPos;

	private bool IsCircleEffectSound;

	private float RotateAcceleration = 1f;

	/// <summary>
	/// EffectPanel must be assigned before init, because both particle prefabs are instantiated as
	/// its children and are reused by every later animation.
	/// </summary>
	protected override void onInit()
	{
		base.onInit();
		BgInSpriteName = "add_off";
		AddGradeDepth = 20;
		GameObject gameObject = Resources.Load("Prefabs/Particle/CreatureUpgradeTail") as GameObject;
		MaterialTailParticle = NGUITools.AddChild(EffectPanel.cachedGameObject, gameObject).GetComponent<ParticleControl>();
		GameObject prefab = Resources.Load("Prefabs/Particle/UpgradeBoomBurstEffect") as GameObject;
		MaterialBoomParticle = NGUITools.AddChild(EffectPanel.cachedGameObject, prefab).GetComponent<ParticleControl>();
	}

	protected override void onEnter()
	{
		base.onEnter();
		MaterialTailParticle.Stop();
		MaterialBoomParticle.Stop();
	}

	public void UpgradeAnimation(Vector3 MovePos, Vector3 _FinishPos, int _Index, Action callback, Color BoomColor)
	{
		ActiveButton(false);
		// The particles take EffectPanel's sorting order on each call so they draw in front of the
		// panel.
		MaterialBoomParticle.SetSortingOrder(EffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		MaterialTailParticle.SetSortingOrder(EffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		Index = _Index;
		FinishPos = _FinishPos;
		_callback = callback;
		Hashtable hashtable = new Hashtable();
		hashtable.Add("looptype", iTween.LoopType.none);
		hashtable.Add("islocal", true);
		hashtable.Add("easetype", iTween.EaseType.easeOutQuart);
		hashtable.Add("delay", 0f);
		hashtable.Add("time", 0.7f);
		hashtable.Add("position", MovePos);
		// After the 0.7 second move, iTween calls onFinishMoveEvent by name on this GameObject,
		// which starts the spin stage.
		hashtable.Add("oncompletetarget", cachedGameObject);
		hashtable.Add("oncomplete", "onFinishMoveEvent");
		iTween.MoveTo(cachedGameObject, hashtable);
	}

	private void onFinishMoveEvent()
	{
		// The coroutine is started by string so that StopEffect can end it with
		// StopCoroutine(string).
		StartCoroutine("RotateRoutine");
	}

	public void StopEffect()
	{
		MaterialTailParticle.Stop();
		MaterialBoomParticle.Stop();
		StopCoroutine("RotateRoutine");
	}

	private IEnumerator RotateRoutine()
	{
		IsCircleEffectSound = true;
		// The delay reduces to 0.12 s per index, so Index 3 starts spinning after 0.36 s and Index
		// 0 starts at once.
		yield return new WaitForSeconds((float)Index * 0.15f - 0.03f * (float)Index);
		Hashtable _hash2 = new Hashtable();
		_hash2.Add("looptype", iTween.LoopType.none);
		_hash2.Add("easetype", iTween.EaseType.easeInExpo);
		_hash2.Add("time", 0.3f);
		_hash2.Add("delay", 0f);
		_hash2.Add("onupdatetarget", cachedGameObject);
		_hash2.Add("onupdate", "onUpdateRotateAcceleration");
		_hash2.Add("from", 1f);
		_hash2.Add("to", 5f);
		_hash2.Add("oncompletetarget", cachedGameObject);
		_hash2.Add("oncomplete", "onFinishAcceleration");
		iTween.ValueTo(cachedGameObject, _hash2);
		float _realtimeSinceStartup = Time.realtimeSinceStartup;
		int Count = -1;
		float AllRotate = 0f;
		// The loop never exits on its own; only StopEffect ends it, so the cell keeps spinning
		// during the final flight.
		while (true)
		{
			// This frame's angle is the real time since the previous frame times 360 times
			// RotateAcceleration. The spin therefore runs at one turn per second before the ramp
			// and up to five turns per second after it, unaffected by Time.timeScale.
			float rotate = (Time.realtimeSinceStartup - _realtimeSinceStartup) * 360f * RotateAcceleration;
			base.cachedTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, base.cachedTransform.localRotation.eulerAngles.z + rotate));
			if (IsCircleEffectSound)
			{
				AllRotate += rotate;
				// Count starts at -1, so the first frame plays the circle sound. After that, one
				// sound plays each time the accumulated angle passes another multiple of 360, for
				// example at 360 and 720.
				if (Count != (int)AllRotate / 360)
				{
					Count++;
					SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Upgrade", "effect_upgrade_circle", true, 1f);
				}
			}
			_realtimeSinceStartup = Time.realtimeSinceStartup;
			yield return null;
		}
	}

	private void onUpdateRotateAcceleration(float value)
	{
		RotateAcceleration = value;
	}

	private void onFinishAcceleration()
	{
		StartCoroutine(StartFinishEvent());
	}

	private IEnumerator StartFinishEvent()
	{
		yield return new WaitForSeconds(0.5f);
		// This stops only the per-turn sound; the rotation itself goes on.
		IsCircleEffectSound = false;
		MaterialTailParticle.Play();
		// The cell flies from its local position to FinishPos past a randomised point (x shifted
		// 150 to 250, y 150 to 200 above FinishPos) over 0.7 s, then calls onFinishMove; the scale
		// tween below runs over the same 0.7 s.
		StaticCoroutine.Instance.setPoinyToMove(this, cachedTransform.localPosition, FinishPos, new Vector2(cachedTransform.localPosition.x + UnityEngine.Random.Range(150f, 250f), FinishPos.y + UnityEngine.Random.Range(150f, 200f)), 0.7f, onFinishMove);
		Hashtable _hash = new Hashtable();
		_hash.Add("looptype", iTween.LoopType.none);
		_hash.Add("easetype", iTween.EaseType.easeInCubic);
		_hash.Add("time", 0.7f);
		_hash.Add("delay", 0f);
		_hash.Add("islocal", true);
		_hash.Add("scale", new Vector3(0f, 0f, 1f));
		iTween.ScaleTo(cachedGameObject, _hash);
	}

	private void onFinishMove()
	{
		MaterialBoomParticle.Play();
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Upgrade", "effect_upgrade_eletronic", true, 1f);
		SingleInstance<PopupManager>.Instance.SetShakePopup(0.5f, 40f, true, true);
		if (_callback != null)
		{
			_callback();
		}
		ActiveButton(true);
	}
}

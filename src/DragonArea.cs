/*
 * Animates a colour change of a dragon built from bone sprites. First every bone moves and
 * rotates, one after another from last to first, to a hand-set off pose. Then all sprites are
 * renamed to the gold or gray set, and the bones return one after another from first to last to
 * the pose recorded in Start. Position and rotation run as two parallel chains. In each chain, a
 * coroutine animates one bone and then calls CheckBoneProgress, which starts the next step or ends
 * that chain. SetDragonEffect ignores calls while either chain is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DragonArea : MonoBehaviour
{
	/// <summary>
	/// Longest single-bone step in seconds. Each step lasts this value times count / 12.
	/// </summary>
	private float actionDuration = 0.14f;

	/// <summary>
	/// Never assigned here, so it stays 0 and the coroutines' wait loops end on their first check
	/// without yielding a frame.
	/// </summary>
	private float delayForAction;

	private bool isAnimationMoveOn;

	private bool isAnimationRotateOn;

	/// <summary>
	/// 1-based index of the next bone in each chain. The off phase counts down from the array
	/// length to 1, and the return phase counts up from 1.
	/// </summary>
	private int nowMoveCount;

	private int nowRotateCount;

	public UISprite[] boneSpriteArr;

	/// <summary>
	/// True in the return phase and false in the off phase. It selects which list the coroutines
	/// read and which way the counters move.
	/// </summary>
	private bool isBoneStatus = true;

	private DragonArea.EnumSwitchDragonColor ChangeToColor;

	/// <summary>
	/// The pose each bone had at Start, used as the return target.
	/// </summary>
	private List<DragonArea.BoneData> boneDataOnEffectList = new List<DragonArea.BoneData>();

	/// <summary>
	/// Off-pose targets: absolute local positions and z angles, one per bone index.
	/// </summary>
	private List<DragonArea.BoneData> boneDataOffEffectList = new List<DragonArea.BoneData>();

	private string strValue1 = string.Empty;

	private string strValue2 = "dragon_part_gold{0}";

	private string strValue3 = "dragon_part_gray{0}";

	private string strValue4 = "BoneMoveRator";

	private string strValue5 = "BoneRotateRator";

	private void Start()
	{
		List<DragonArea.BoneData> tempList = new List<DragonArea.BoneData>();
		for (int i = 0; i < this.boneSpriteArr.Length; i++)
		{
			// Sprites start as the gray set, with names numbered from 1, so bone 0 gets
			// "dragon_part_gray1".
			this.boneSpriteArr[i].spriteName = CommonNew.StrBuilder1.AppendFormat("dragon_part_gray{0}", i + 1).ToString();
			Transform cachedTransform = this.boneSpriteArr[i].cachedTransform;
			this.boneDataOnEffectList.Add(new DragonArea.BoneData(cachedTransform.localPosition, cachedTransform.localEulerAngles.z, this.boneSpriteArr[i], this.boneSpriteArr[i].cachedTransform));
		}
		// These twelve entries read bones 0 to 11, so Start needs at least 12 bones. The off phase
		// starts at the array length and reads this list, so it needs at most 12. Together the
		// array must hold exactly 12.
		this.boneDataOffEffectList.Add(new DragonArea.BoneData(new Vector3(1f, -65f, 0f), 0f, this.boneDataOnEffectList[0].targetSprite, this.boneDataOnEffectList[0].targetTransform));
		this.boneDataOffEffectList.Add(new DragonArea.BoneData(new Vector3(30f, 20f, 0f), 0f, this.boneDataOnEffectList[1].targetSprite, this.boneDataOnEffectList[1].targetTransform));
		this.boneDataOffEffectList.Add(new DragonArea.BoneData(new Vector3(10f, -2f, 0f), 10f, this.boneDataOnEffectList[2].targetSprite, this.boneDataOnEffectList[2].targetTransform));
		this.boneDataOffEffectList.Add(new DragonArea.BoneData(new Vector3(10f, -2f, 0f), 10f, this.boneDataOnEffectList[3].targetSprite, this.boneDataOnEffectList[3].targetTransform));
		this.boneDataOffEffectList.Add(new DragonArea.BoneData(new Vector3(15f, -33f, 0f), 10f, this.boneDataOnEffectList[4].targetSprite, this.boneDataOnEffectList[4].targetTransform));
		this.boneDataOffEffectList.Add(new DragonArea.BoneData(new Vector3(15f, -20f, 0f), 10f, this.boneDataOnEffectList[5].targetSprite, this.boneDataOnEffectList[5].targetTransform));
		this.boneDataOffEffectList.Add(new DragonArea.BoneData(new Vector3(30f, 0f, 0f), 10f, this.boneDataOnEffectList[6].targetSprite, this.boneDataOnEffectList[6].targetTransform));
		this.boneDataOffEffectList.Add(new DragonArea.BoneData(new Vector3(10f, -20f, 0f), 0f, this.boneDataOnEffectList[7].targetSprite, this.boneDataOnEffectList[7].targetTransform));
		this.boneDataOffEffectList.Add(new DragonArea.BoneData(new Vector3(-5f, -10f, 0f), 0f, this.boneDataOnEffectList[8].targetSprite, this.boneDataOnEffectList[8].targetTransform));
		this.boneDataOffEffectList.Add(new DragonArea.BoneData(new Vector3(-3f, -6f, 0f), 5f, this.boneDataOnEffectList[9].targetSprite, this.boneDataOnEffectList[9].targetTransform));
		this.boneDataOffEffectList.Add(new DragonArea.BoneData(new Vector3(-9f, -4f, 0f), 5f, this.boneDataOnEffectList[10].targetSprite, this.boneDataOnEffectList[10].targetTransform));
		this.boneDataOffEffectList.Add(new DragonArea.BoneData(new Vector3(-10f, -15f, 0f), 40f, this.boneDataOnEffectList[11].targetSprite, this.boneDataOnEffectList[11].targetTransform));
	}

	public void SetDragonEffect(DragonArea.EnumSwitchDragonColor toColor)
	{
		// A request made while either chain runs is dropped, not queued.
		if (this.isAnimationMoveOn || this.isAnimationRotateOn)
		{
			return;
		}
		this.ChangeToColor = toColor;
		this.StartChangeEvent(false);
	}

	/// <summary>
	/// Sets the phase, resets both counters and starts both chains. The flags are raised before
	/// CheckBoneProgress because it lowers a flag when that chain has no bone left.
	/// </summary>
	private void StartChangeEvent(bool toBoneStatus)
	{
		this.isBoneStatus = toBoneStatus;
		if (this.isBoneStatus)
		{
			this.nowMoveCount = 1;
			this.nowRotateCount = 1;
		}
		else
		{
			this.nowMoveCount = this.boneSpriteArr.Length;
			this.nowRotateCount = this.boneSpriteArr.Length;
		}
		this.isAnimationMoveOn = true;
		this.isAnimationRotateOn = true;
		this.CheckBoneProgress(DragonArea.EnumBoneAction.Move);
		this.CheckBoneProgress(DragonArea.EnumBoneAction.Rotate);
	}

	/// <summary>
	/// Ends the given chain once its counter passes the last bone: above Count in the return phase,
	/// 0 or below in the off phase. Otherwise it starts that chain's coroutine by name for the next
	/// bone.
	/// </summary>
	private void CheckBoneProgress(DragonArea.EnumBoneAction boneAction)
	{
		bool isFinish = false;
		if (this.isBoneStatus)
		{
			if (boneAction != DragonArea.EnumBoneAction.Move)
			{
				if (boneAction == DragonArea.EnumBoneAction.Rotate)
				{
					if (this.nowRotateCount > this.boneDataOnEffectList.Count)
					{
						isFinish = true;
						this.isAnimationRotateOn = false;
					}
					else
					{
						base.StartCoroutine(this.strValue5);
					}
				}
			}
			else if (this.nowMoveCount > this.boneDataOnEffectList.Count)
			{
				isFinish = true;
				this.isAnimationMoveOn = false;
			}
			else
			{
				base.StartCoroutine(this.strValue4);
			}
		}
		else
		{
			if (boneAction != DragonArea.EnumBoneAction.Move)
			{
				if (boneAction == DragonArea.EnumBoneAction.Rotate)
				{
					if (this.nowRotateCount <= 0)
					{
						isFinish = true;
						this.isAnimationRotateOn = false;
					}
					else
					{
						base.StartCoroutine(this.strValue5);
					}
				}
			}
			else if (this.nowMoveCount <= 0)
			{
				isFinish = true;
				this.isAnimationMoveOn = false;
			}
			else
			{
				base.StartCoroutine(this.strValue4);
			}
		}
		// Only the call that ends the second chain of the off phase gets through. It swaps every
		// sprite name while all bones sit in the off pose, then starts the return phase. In the
		// return phase nothing follows once both chains end.
		if (!this.isBoneStatus && !this.isAnimationMoveOn && !this.isAnimationRotateOn)
		{
			string text = this.strValue1;
			DragonArea.EnumSwitchDragonColor changeToColor = this.ChangeToColor;
			if (changeToColor == DragonArea.EnumSwitchDragonColor.Gold)
			{
				text = this.strValue2;
			}
			else if (changeToColor == DragonArea.EnumSwitchDragonColor.Gray)
			{
				text = this.strValue3;
			}
			for (int i = 0; i < this.boneSpriteArr.Length; i++)
			{
				this.boneSpriteArr[i].spriteName = CommonNew.StrBuilder1.AppendFormat(text, i + 1).ToString();
			}
			this.StartChangeEvent(true);
		}
	}

	private IEnumerator BoneMoveRator()
	{
		float timer = 0f;
		for (;;)
		{
			timer += Time.unscaledDeltaTime;
			if (timer >= this.delayForAction)
			{
				break;
			}
			yield return null;
		}
		// The rate uses the counter before it moves. In the off phase the first step gets 12/12 =
		// 1, giving 0.14 s, and the last gets 1/12, about 0.012 s. The return phase runs the same
		// durations from short to long.
		float speedRate = (float)this.nowMoveCount / (float)this.boneDataOffEffectList.Count;
		DragonArea.BoneData targetData = null;
		if (this.isBoneStatus)
		{
			// The counter is the bone index plus one, so 1 is subtracted to read the list.
			targetData = this.boneDataOnEffectList[this.nowMoveCount - 1];
			this.nowMoveCount++;
		}
		else
		{
			targetData = this.boneDataOffEffectList[this.nowMoveCount - 1];
			this.nowMoveCount--;
		}
		float lerpTime = this.actionDuration * speedRate;
		float currentLerpTime = 0f;
		// Starts from wherever the bone currently is, not from a stored pose.
		Vector3 startPos = targetData.targetTransform.localPosition;
		Vector3 endPos = targetData.toMove;
		for (;;)
		{
			bool isFinish = false;
			currentLerpTime += Time.unscaledDeltaTime;
			// Clamping gives t = 1 on the last frame. The bone is then snapped to its target and
			// the chain advances.
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}
			float t = currentLerpTime / lerpTime;
			targetData.targetTransform.localPosition = Vector3.Lerp(startPos, endPos, t);
			if (isFinish)
			{
				targetData.targetTransform.localPosition = endPos;
				this.CheckBoneProgress(DragonArea.EnumBoneAction.Move);
				break;
			}
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Same steps as BoneMoveRator, applied to the z angle, with bones picked by nowRotateCount.
	/// </summary>
	private IEnumerator BoneRotateRator()
	{
		float timer = 0f;
		for (;;)
		{
			timer += Time.unscaledDeltaTime;
			if (timer >= this.delayForAction)
			{
				break;
			}
			yield return null;
		}
		float speedRate = (float)this.nowMoveCount / (float)this.boneDataOffEffectList.Count;
		DragonArea.BoneData targetData = null;
		if (this.isBoneStatus)
		{
			targetData = this.boneDataOnEffectList[this.nowRotateCount - 1];
			this.nowRotateCount++;
		}
		else
		{
			targetData = this.boneDataOffEffectList[this.nowRotateCount - 1];
			this.nowRotateCount--;
		}
		float lerpTime = this.actionDuration * speedRate;
		float currentLerpTime = 0f;
		// localEulerAngles.z reads in the 0 to 360 range, and Mathf.Lerp blends the plain numbers
		// between that value and the target.
		float startValue = targetData.targetTransform.localEulerAngles.z;
		float endValue = targetData.toRotate;
		for (;;)
		{
			bool isFinish = false;
			currentLerpTime += Time.unscaledDeltaTime;
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}
			float t = currentLerpTime / lerpTime;
			float toValue = Mathf.Lerp(startValue, endValue, t);
			// A zero lerpTime gives t = 0 / 0 = NaN. This skips the rotation for that frame, and
			// the final snap below still applies endValue.
			if (!float.IsNaN(toValue))
			{
				targetData.targetTransform.localRotation = Quaternion.Euler(0f, 0f, toValue);
			}
			if (isFinish)
			{
				targetData.targetTransform.localRotation = Quaternion.Euler(0f, 0f, endValue);
				this.CheckBoneProgress(DragonArea.EnumBoneAction.Rotate);
				break;
			}
			yield return null;
		}
		yield break;
	}

	private void FinishMove()
	{
	}

	/// <summary>
	/// Target position and z angle for one bone, plus the sprite and transform it applies to. The
	/// on and off entries for an index share the same sprite and transform.
	/// </summary>
	private class BoneData
	{
		public Vector3 toMove;

		public float toRotate;

		public UISprite targetSprite;

		public Transform targetTransform;

		public BoneData(Vector3 toMove, float toRotate, UISprite targetSprite, Transform targetTransform)
		{
			this.toMove = toMove;
			this.toRotate = toRotate;
			this.targetSprite = targetSprite;
			this.targetTransform = targetTransform;
		}
	}

	public enum EnumSwitchDragonColor
	{
		Gray,
		Gold
	}

	private enum EnumBoneAction
	{
		Move,
		Rotate
	}
}

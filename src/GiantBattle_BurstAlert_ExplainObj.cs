/*
 * Shows a child sprite while the shared giant burst data reports an over-alert, moving it back and
 * forth between two local positions.
 */
using CommonStruct;
using System.Collections;
using UnityEngine;

public class GiantBattle_BurstAlert_ExplainObj : MonoBehaviour
{
	private UISprite c_Sprite;

	public Vector3 vStart;

	public Vector3 vEnd = new Vector3(0f, 10f, 0f);

	private TimeChecker timeChecker = new TimeChecker(0.7f);

	private void OnEnable()
	{
		this.c_Sprite = base.GetComponentInChildren<UISprite>();
		base.StartCoroutine(this.CheckAndShowSpriteMove());
	}

	private void OnDisable()
	{
		base.StopAllCoroutines();
	}

	private IEnumerator CheckAndShowSpriteMove()
	{
		// Polls the flag every frame while enabled, and OnDisable stops this loop.
		GiantBurstData data = SingleInstance<GiantBattleData>.Instance.m_GiantBurstData;
		while (true)
		{
			if (data.IsOverAlert)
			{
				this.c_Sprite.cachedGameObject.SetActive(true);
				this.MoveSprite();
			}
			else
			{
				this.c_Sprite.cachedGameObject.SetActive(false);
			}
			yield return null;
		}
	}

	private void MoveSprite()
	{
		// When the 0.7-second checker's Update returns true, start and end swap so the sprite
		// heads back, and Lerp clamps fTimeAcc to 0..1.
		if (this.timeChecker.Update(Time.deltaTime))
		{
			Vector3 vector = this.vStart;
			this.vStart = this.vEnd;
			this.vEnd = vector;
		}
		this.c_Sprite.cachedTransform.localPosition = Vector3.Lerp(this.vStart, this.vEnd, this.timeChecker.fTimeAcc);
	}
}

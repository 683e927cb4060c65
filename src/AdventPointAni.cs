/*
 * Animates a point count rising from its value before the latest gain to its current value. It
 * exposes that count as a fraction of PointMax through IUseFill_Amount, so a Fill_Amount bar can
 * follow it.
 */
using UnityEngine;
using System.Collections;

public class AdventPointAni : Common_Cached , IUseFill_Amount {
	public AdventPoint adPoint;
	public float nowAmount;

	private IUsePrcieValue iusePriceValue;

	public void OnEnable()
	{
		nowAmount = 0f;
		StartCoroutine (PointIncreaseAni ());
	}

	/// <summary>
	/// After one frame, the start value is PointNow minus the gain reported by the parent
	/// IUsePrcieValue. It holds for one second, then lerps to PointNow over three seconds. For
	/// example, PointNow 50 with a gain of 20 starts at 30 and reaches 50 about three seconds
	/// later.
	/// </summary>
	IEnumerator PointIncreaseAni()
	{
		yield return null;
		var startPoint = adPoint.PointNow - mIUsePriceValue.getPriceValue ();
		nowAmount = startPoint;
		yield return new WaitForSeconds (1f);
		var maxPoint = adPoint.PointMax;
		float acc = 0f;
		while (true) {
			acc += Time.deltaTime / 3f;
			nowAmount = Mathf.Lerp (startPoint, adPoint.PointNow, acc);
			// Snaps to the exact current value so the loop ends with no fractional leftover.
			if (nowAmount >= adPoint.PointNow) {
				nowAmount = adPoint.PointNow;
				break;
			}
			yield return null;
		}
	}
	AdventDungeonData adventDungeonData;
	private AdventDungeonData mAdventDungeonData {
		get {
			if (adventDungeonData == null) {
				adventDungeonData = SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon ();
			}
			return adventDungeonData;
		}
	}

	public IUsePrcieValue mIUsePriceValue {
		get {
			if (iusePriceValue == null) {
				iusePriceValue = GetComponentInParent<IUsePrcieValue> ();
			}
			return iusePriceValue;
		}
	}


	public float GetAmount ()
	{
		return nowAmount/adPoint.PointMax;
	}
}

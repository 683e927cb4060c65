/*
 * Shows an event point icon and amount, tinted with the point dungeon's color. Its data comes
 * either from a direct SetPrice call or from an IEventPoint found on a parent. When such a parent
 * exists, enabling the object starts a late-update coroutine that repeats SetPrice every 0.2
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class EventPrice : MonoBehaviour {
	public UISprite m_pointIcon;
	public UILabel m_pointLabel;
	IEventPoint point;

	public PoinDungeonData PointDungeon { get; private set; }
	void Awake() {
		// Awake replaces any inspector-assigned icon and label with the first UISprite and UILabel
		// found on this object or its children.
		m_pointIcon = GetComponentInChildren<UISprite>();
		m_pointLabel = GetComponentInChildren<UILabel>();
		point = GetComponentInParent<IEventPoint>();
	}

	/// <summary>
	/// Sets the 가격
	/// </summary>
	/// <param name="poind">포인트던젼.</param>
	/// <param name="_iPrice">보유 포인트</param>
	public void SetPrice(PoinDungeonData poind, int _iPrice) {
		if (poind == null) {
			// When the caller passes null, the point dungeon comes from the parent IEventPoint. If
			// both are null, the display stays unchanged.
			poind = point.PointDungeon;
			if (poind == null)
				return;
		}
		
		m_pointIcon.spriteName = poind.pointIconName;
		m_pointLabel.text = _iPrice.ToString();
		// Only the RGB channels come from pointColor. The label's current alpha is kept so fades
		// applied elsewhere still work.
		float alpha = m_pointLabel.color.a;

		m_pointLabel.color = new Color(poind.pointColor.r, poind.pointColor.g, poind.pointColor.b, alpha);
	}

	internal void SetPrice(ExchangeItem m_obj) {
		SetPrice(m_obj.owner, m_obj.price);
	}

	void OnEnable() {
		if (point != null) {
			MonoSingleInstance<FunctionReserver>.Instance.AddLateUpdateFunc_Coroutine(this, "SetPrice_OnEnable");
		}
	}

	IEnumerator SetPrice_OnEnable() {
		// PointDungeon is read once, when the coroutine starts. Later ticks reuse it but re-read
		// point.Price each time.
		PointDungeon = point.PointDungeon;
		while(true) {
			if (point != null  ||  PointDungeon != null) {
				SetPrice(PointDungeon, point.Price);
			}
			yield return new WaitForSeconds(0.2f);
		}
	}
}

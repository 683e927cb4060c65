/*
 * Tracks one of two gauges in the advent dungeon: the player's own points or friend points. The
 * gauge is picked by m_AmountType and read lazily from the shared AdventDungeonData. While the
 * gauge rate is below 1, UpdateCover keeps the item cell small and still. Once the rate reaches 1,
 * it pulses the cover sprite and makes the cell grow, shrink and shake. IncreasePoint animates
 * fNowAmount toward the own-point rate. When the gauge is full, OnClickGetCharacter claims the
 * boss from the server, and the reply refreshes battle data and resets fNowAmount. Both coroutines
 * start on enable only when bEnableUse is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class AdventPoint : MonoBehaviour,IUseFill_Amount {
	public enum E_AdventPointType
	{
		My, Friend
	}
	AdventDungeonData m_AdventDungeonData;
	public AdventDungeonData MyAdventDungeonData
	{
		get
		{
			if (m_AdventDungeonData == null) {
				m_AdventDungeonData = SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon ();
			}
			return m_AdventDungeonData;
		}
	}
	public UISprite coverSprite;
	public E_AdventPointType m_AmountType;
	public Cell_ItemDefaultInfo cell_itemDefault;
	public GameObject labelPoint;
	private IUseCreature _usedCreature;
	/// <summary>
	/// Hands the creature from the nearest parent IUseCreature to the item cell so it has something
	/// to display; if there is none, UserObj is left unchanged.
	/// </summary>
	void Start()
	{
		_usedCreature = GetComponentInParent<IUseCreature> ();
		if (_usedCreature != null) {
			cell_itemDefault.UserObj = _usedCreature.GetUsingCreature ();
		}
	}
	/// <summary>
	/// Runs once per frame for as long as the coroutine lives, because bUpdate is fixed at start;
	/// it ends at once only when coverSprite is unassigned.
	/// </summary>
	IEnumerator UpdateCover(){
		bool bUpdate = coverSprite != null;
		int converter = 1;
		int convertRot = 1;
		float accTime = 0;
		float accRot = 0;
		float maxAngle = 100f;
		int rotdir = 1;
		while (bUpdate) {
			if (GetAmount () >= 1f) {
				// Alpha changes by 1 per second and reverses at 1 and at 0, so the cover fades in
				// and out over about two seconds per cycle.
				coverSprite.alpha += Time.deltaTime * 1f * converter;
				if (coverSprite.alpha >= 1f) {
					converter = -1;
				}
				if (coverSprite.alpha <= 0f) {
					converter = 1;
				}
				// Rotation speed scales with the square of how far the scale is above 0.7. At the
				// 1.04 cap this is 0.34² × 1200 ≈ 139 degrees per second, and at 0.7 the cell does
				// not turn.
				float fScale = cell_itemDefault.cachedTransform.localScale.x - 0.7f;
				if (fScale <= 0) {
					fScale = 0f;
				}
				cell_itemDefault.cachedTransform.Rotate (Vector3.forward, 1200*rotdir*Time.deltaTime * (fScale * fScale));
				accRot += Time.deltaTime;
				// The rotation direction flips every testTime seconds (0.1 by default), which
				// turns the spin into a shake.
				if (accRot >= testTime) {
					rotdir *= -1;
					accRot = 0;
				}

				// accTime swings between 0 and 1 and sets whether the scale grows or shrinks by
				// deltaTime each frame. The clamps below keep the scale between 0.7 and 1.04, and
				// the rotation resets whenever the scale hits the lower bound.
				accTime += Time.deltaTime* convertRot;
				if (accTime >= 1f) {
					convertRot = -1;
				} else if (accTime <= 0f) {
					convertRot = 1;
				}
				cell_itemDefault.cachedTransform.localScale += new Vector3 (Time.deltaTime * convertRot, Time.deltaTime * convertRot);
				if (cell_itemDefault.cachedTransform.localScale.x < 0.7f) {
					cell_itemDefault.cachedTransform.localScale = Vector3.one*0.7f;
					cell_itemDefault.cachedTransform.localRotation = Quaternion.Euler (0, 0, 0);
				}
				if (cell_itemDefault.cachedTransform.localScale.x > 1.04f) {
					cell_itemDefault.cachedTransform.localScale = Vector3.one*1.04f;

				}
			} else {
				// When the gauge is not full, the cell goes back to its resting size with no
				// rotation, and the cover is hidden.
				cell_itemDefault.cachedTransform.localScale = Vector3.one*0.7f;
				cell_itemDefault.cachedTransform.localRotation = Quaternion.Euler (0, 0, 0);
				coverSprite.alpha = 0f;
			}
			yield return null;
		}
	}
	/// <summary>
	/// Returns the gauge rate for the selected type; both types read it from MyAdventDungeonData.
	/// </summary>
	public float GetAmount()
	{
		switch (m_AmountType) {
		case E_AdventPointType.My:
			return MyAdventDungeonData.fRateMyPoint;
		case E_AdventPointType.Friend:
			return MyAdventDungeonData.fRateFriendPoint;
		}
		return 0f;
	}

	public int PointMax{
		get{
			switch (m_AmountType) {
			case E_AdventPointType.My:
				return MyAdventDungeonData.MyPointMax;
			case E_AdventPointType.Friend:
				return MyAdventDungeonData.FriendPointMax;
			}
			return 0;
		}
	}

	public int PointNow{
		get{
			switch (m_AmountType) {
			case E_AdventPointType.My:
				return MyAdventDungeonData.MyPoint;
			case E_AdventPointType.Friend:
				return MyAdventDungeonData.FriendPoint;
			}
			return 0;
		}
	}

	float fNowAmount;
	public float FNowAmount{
		get{
			return fNowAmount;
		}
	}

	/// <summary>
	/// Target for IncreasePoint, taken from fRateMyPoint. A positive fNowAmount paired with a zero
	/// rate gives 1, so the animation fills to full instead of aiming at 0.
	/// </summary>
	public float FNextAmout{
		get{
			if (fNowAmount > 0 && MyAdventDungeonData.fRateMyPoint == 0) {
				return 1f;
			}
			return MyAdventDungeonData.fRateMyPoint;
		}
	}
	/// <summary>
	/// Starts from the current rate and waits at least one frame, then waits until the target
	/// differs. After that it adds 0.2 per second until the target is reached and ends. For
	/// example, going from 0.4 to 0.6 takes about one second. It only counts upward, and restarts
	/// only on the next enable.
	/// </summary>
	IEnumerator IncreasePoint()
	{
		fNowAmount = MyAdventDungeonData.fRateMyPoint;
		yield return null;
		while (true) {
			if (fNowAmount != FNextAmout) {
				break;
			}
			yield return null;
		}
		while (true) {
			if (fNowAmount < FNextAmout) {
				fNowAmount += Time.deltaTime * 0.2f;
			}
			yield return null;
			if (fNowAmount >= FNextAmout) {
				break;
			}
		}
	}
	/// <summary>
	/// Does nothing until the gauge is full. Otherwise it asks the server for the boss, using
	/// point_type SELF for own points and FRIEND for friend points.
	/// </summary>
	public void OnClickGetCharacter()
	{
		if (GetAmount () < 1f) {
			return;
		}
		Dictionary<string, string> dicParam = new Dictionary<string, string> ();
		if (m_AmountType == E_AdventPointType.My) {
			dicParam.Add ("point_type","SELF");
		} else {
			dicParam.Add ("point_type","FRIEND");
		}
		SingleInstance<NetworkManager>.Instance.requestApi ("game_special_dungeon/advent_dungeon_boss_get.php",dicParam, ResponeGetCharacter,Popup_Loading.LoadingType.Basic);
	}
	/// <summary>
	/// Updates only the user battle part of the dungeon data, shows the items that were obtained,
	/// and resets the animated amount so the next fill starts from zero.
	/// </summary>
	void ResponeGetCharacter(SimpleJSON.JSONNode obj)
	{
		MyAdventDungeonData.UpdateUserBattleOnly (obj ["advent_dungeon"] ["user_battle_info"]);
		MonoSingleInstance<AccountManager>.Instance.Player.ItemGetShow ();
		fNowAmount = 0f;
	}

	public bool bEnableUse;
	/// <summary>
	/// Seconds between shake direction flips in UpdateCover.
	/// </summary>
	public float testTime = 0.1f;
	/// <summary>
	/// Each enable starts new copies of both coroutines.
	/// </summary>
	void OnEnable()
	{
		if (bEnableUse) {
			StartCoroutine (IncreasePoint ());
			StartCoroutine (UpdateCover ());
		}
	}
}

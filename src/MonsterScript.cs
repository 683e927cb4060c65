using UnityEngine;

/// <summary>
/// Holds the monster flags and type that the alert banner reads. The attack methods have empty
/// bodies, so their animation events run but change nothing.
/// </summary>
public class MonsterScript : MonoBehaviour
{
	public bool isSpawned;
	public bool isBoss;
	public bool isNextNormalAttack;

	/// <summary>
	/// MonsterInfoAlert picks the BOSS or RARE artwork and the rare vibration from this value.
	/// </summary>
	public ENUM_MONSTER_TYPE monType;

    void Awake()
    {
    }

    void OnEnable()
    {
    }

	// Use this for initialization
	void Start() {
	}

    /// <summary>
    /// Monster attack plz. regist using AnimatorEventManager.
    /// </summary>
	private void MonAttack_1() {
	}

	/// <summary>
	/// Monster attack plz. regist using AnimatorEventManager.
	/// </summary>
	private void MonAttack_2() {
	}

   	/// <summary>
   	/// Monster attack plz. regist using AnimatorEventManager.
   	/// </summary>
	private void MonAttack_3() {
	}

	/// <summary>
	/// Monster attack plz. regist using AnimatorEventManager.
	/// </summary>
	private void MonRangeAttack_1() {
	}

	/// <summary>
	/// Monster attack plz. regist using AnimatorEventManager.
	/// </summary>
	private void MonRangeAttack_2() {
	}

	/// <summary>
	/// Monster attack plz. regist using AnimatorEventManager.
	/// </summary>
	private void MonRangeAttack_3() {
	}

	/// <summary>
	/// Monster attack plz. regist using AnimatorEventManager.
	/// </summary>
	private void MonSkill_1() {
	}

	/// <summary>
	/// Monster attack plz. regist using AnimatorEventManager.
	/// </summary>
	private void MonSkill_2() {
	}
}

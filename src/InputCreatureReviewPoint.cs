/*
 * Star picker for the player's own grade. A star button sets the chosen point, and the stars
 * redraw through the "ReviewPoint" invalidation key. Sending passes the point to the parent
 * Popup_CreatureReview after a cooldown check.
 */
using UnityEngine;
public class InputCreatureReviewPoint : MonoBehaviour, IUsePointGrade {
	public ReviewPoint reviewPoint;
	public Popup_CreatureReview creatureReview;
	private int iPoint;
	public Popup_CreatureReview Creature {
		get {
			if (this.creatureReview == null) {
				this.creatureReview = base.GetComponentInParent<Popup_CreatureReview>();
			}
			return this.creatureReview;
		}
	}
	public float PointGrade {
		get {
			return (float)this.iPoint;
		}
	}
	public void OnClickStar(GameObject _go) {
		// Star objects must be named by their number, such as "4"; int.Parse throws on any other
		// name.
		this.iPoint = int.Parse(_go.name);
		this.reviewPoint.point = (float)this.iPoint;
		CommonFunc.InvalidateCall(this, "ReviewPoint");
	}
	private void ClickStar(string _num) {
		this.iPoint = int.Parse(_num);
		this.reviewPoint.point = (float)this.iPoint;
		CommonFunc.InvalidateCall(this, "ReviewPoint");
	}
	public void OnClickSendCreaturePoint() {
		// When the checker's Check returns false, a message is shown and nothing is sent.
		if (!this.Creature.CommentFromDic_CharacterNoKey.commentMgr.CoolTimeInputReviewPoint.Check()) {
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("YouCantInputOnCooltime"), null);
			return;
		}
		if (this.Creature == null) {
			return;
		}
		this.Creature.SendReviewPoint(this.iPoint);
	}
	/// <summary>
	/// Starts the picker on the character's current average, rounded to the nearest whole star.
	/// </summary>
	public void OnEnable() {
		if (this.Creature != null) {
			this.ClickStar(Mathf.RoundToInt(this.Creature.PointGrade).ToString());
		}
	}
}

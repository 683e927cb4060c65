using UnityEngine;

/// <summary>
/// Draws a fractional score across a row of star sprites. Drawing waits, one frame at a time, until
/// a parent IUsePointGrade is found, and it restarts whenever InvalidateObj receives the string
/// "ReviewPoint".
/// </summary>
public class ReviewPoint : UnityEngine.MonoBehaviour, IInvalidate {
	public float point;
	public UISprite[] sps;
	private IUsePointGrade iUsePointgrade;
	internal IUsePointGrade IUsePointgrade {
		get {
			if (this.iUsePointgrade == null) {
				this.iUsePointgrade = base.GetComponentInParent<IUsePointGrade>();
			}
			return this.iUsePointgrade;
		}
	}
	private void Start() {
		base.StartCoroutine(this.checkPoint());
	}
	private System.Collections.IEnumerator checkPoint() {
		// All stars are emptied first, so they stay empty while no parent has been found.
		for (int i = 0; i < this.sps.Length; i++) {
			this.sps[i].fillAmount = 0f;
		}
		while (true) {
			if (this.IUsePointgrade != null) {
				break;
			}
			yield return null;
		}
		this.SetPoint(this.point);
		yield return null;
	}
	private void SetPoint(float fPoint) {
		// With five stars, 3.7 fills stars 0 to 2, star 3 to 0.7 and star 4 to 0; a score of five
		// or more fills all five with no partial star.
		int num = (int)fPoint;
		float fillAmount = fPoint % 1f;
		num = ((num < this.sps.Length) ? num : this.sps.Length);
		for (int i = 0; i < this.sps.Length; i++) {
			if (i < num) {
				this.sps[i].fillAmount = 1f;
			}
			else if (i == num) {
				this.sps[i].fillAmount = fillAmount;
			}
			else {
				this.sps[i].fillAmount = 0f;
			}
		}
	}
	public void InvalidateObj(object _obj = null) {
		string text = _obj as string;
		// Any other argument is ignored, including the popup passing itself in its broadcast.
		if (text == null) {
			return;
		}
		if ("ReviewPoint" == text) {
			base.StartCoroutine(this.checkPoint());
		}
	}
}

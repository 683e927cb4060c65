/*
 * Shows the current and maximum points of the parent AdventPoint as "now" and "/ max" labels, with
 * both tinted in the colour of the nearest parent UILabel. The labels are redrawn only when the
 * current point value changes.
 */
using UnityEngine;

public class AdventPointUI : MonoBehaviour {
	public UILabel pointNow;
	public UILabel pointMax;
	private UILabel parentLabel;
	private AdventPoint ap;
	public AdventPoint Ap{
		get{
			if (ap == null) {
				ap = GetComponentInParent<AdventPoint> ();
			}
			return ap;
		}
	}
	public UILabel ParentLabel{
		get{
			if (parentLabel == null) {
				parentLabel = GetComponentInParent<UILabel>();
			}
			return parentLabel;
		}
	}

	/// <summary>
	/// Starts at -20, so the first Update redraws unless PointNow happens to be -20. A change in
	/// PointMax alone never triggers a redraw.
	/// </summary>
	int getNowP = -20;
	void Update()
	{
		
		if (getNowP == Ap.PointNow) {
			return;
		}

		getNowP = Ap.PointNow;
		pointNow.text = Ap.PointNow.ToString ();
		pointMax.text =  "/ "+ Ap.PointMax.ToString ();

		pointNow.color = ParentLabel.color;
		pointMax.color = ParentLabel.color;
	}
}

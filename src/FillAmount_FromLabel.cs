/*
 * While isUpdate is set, reads the integer shown in a label every timeForUpdate seconds and shows
 * value / maxValue as a sprite fill, capped at 1; for example, 30 with a max of 40 gives 0.75.
 */
using UnityEngine;
using System.Collections;

public class FillAmount_FromLabel : MonoBehaviour {
	public UILabel intvalueLabel;
	public bool isUpdate;
	public UISprite fillAmount;
	public int maxValue;
	public float timeForUpdate = 0.1f;
	void OnEnable()
	{
		StartCoroutine (UpdateValue ());
	}

	IEnumerator UpdateValue(){
		// The flag is checked before each pass. If it is false on enable the coroutine ends at
		// once, and clearing it later stops updates until the next enable.
		while(isUpdate) {
			int value = int.Parse (intvalueLabel.text);
			float amount = (float)value / (float)maxValue;
			if (amount >= 1f) {
				amount = 1f;
			}
			fillAmount.fillAmount = amount;
			yield return new WaitForSeconds (timeForUpdate);
		}
	}
}

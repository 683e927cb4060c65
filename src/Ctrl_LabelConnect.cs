/*
 * Places labelTitle beside label2, at a distance of label2's printed width plus fLenWidth; Y and Z
 * are taken from label2. It also runs in edit mode. When intavalLabelUpdate is not -1, the
 * placement repeats every that many seconds while the object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Ctrl_LabelConnect : Common_Init
{
	public UILabel	labelTitle;
	public UILabel	label2;
	
	public float	fLenWidth;
	public bool		bRight = true;
	public float	intavalLabelUpdate = -1.0f;

	void LabelUpdate()
	{
		Vector3 vec = label2.cachedTransform.localPosition;
		float lenWidth = label2.printedSize.x + fLenWidth;
		if( bRight == true )
		{
			// With bRight set, the title goes to the left of label2: a printed width of 80 and
			// fLenWidth of 10 give label2's x minus 90.
			lenWidth *= -1;
		}
		vec.x = label2.cachedTransform.localPosition.x + lenWidth;
		labelTitle.SetLocalPos( vec.x, vec.y, vec.z );
	}

	void OnEnable()
	{
		LabelUpdate();

		if( intavalLabelUpdate != -1.0f )
		{
			StartCoroutine( UpdateLabelState() );
		}
	}

	IEnumerator UpdateLabelState()
	{
		while( true )
		{
			yield return new WaitForSeconds( intavalLabelUpdate );
			LabelUpdate();
		}
	}
}

/*
 * Places widget beside labelTitle, at the label's printed width plus fLenWidth, to the right when
 * bRight is true and to the left otherwise. With bUpdated set, a coroutine repositions it every
 * frame. Otherwise Reposit is registered once per enable with FunctionReserver's late-update
 * functions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Ctrl_LabelConnect_Sprite : Common_Init
{
	public UILabel	labelTitle;
	public UIWidget	widget;

	public float	fLenWidth;
	public bool		bRight = true;

	public bool bUpdated = false;
	void OnEnable()
	{
		if( bUpdated )
		{
			StartCoroutine( UpdateReposit() );
		}
		else
		{
			MonoSingleInstance<FunctionReserver>.Instance.AddLateUpdateFunc( this, "Reposit" );
		}
	}
	
	IEnumerator UpdateReposit()
	{
		while( true )
		{
			yield return null;
			Reposit();
		}
	}

	void Reposit()
	{
		int sign = 1;
		if( bRight == false )
		{
			sign = -1;
		}
		Vector3 vec = widget.cachedTransform.localPosition;
		vec.x = labelTitle.cachedTransform.localPosition.x + ( ( labelTitle.printedSize.x + fLenWidth ) * sign );
		
		// A center pivot halves the result. For example, label x 0, width 100 and fLenWidth 20
		// give 120, which becomes 60. The widget's own Y and Z are kept.
		if( labelTitle.pivot == UIWidget.Pivot.Center )
		{
			vec.x = vec.x / 2.0f;
		}
		
		widget.SetLocalPos( vec.x, vec.y, vec.z );
	}
}

/*
 * Counts fNowAlpha from _fAlphaStart toward _fAlphaEnd at fSpeed per second each frame, then
 * deactivates the object when the end is reached or crossed.
 */
using UnityEngine;

public class Ctrl_PanelAlpha : Common_Init
{
	public UIPanel	_uiPnael;
	[SerializeField]
	float	_fAlphaStart;
	[SerializeField]
	float	_fAlphaEnd;
	
	public float fSpeed;
	float fNowAlpha;
	bool bTrigerInvers = false;
	
	void OnEnable()
	{
		fNowAlpha = _fAlphaStart;
		
		// A rising range stops at or above the end, and a falling range stops at or below it. For
		// example, a start of 0, an end of 1 and a speed of 4 stop after 0.25 s.
		if (_fAlphaStart < _fAlphaEnd) {
			bTrigerInvers = true;
		}
	}
	
	void OnDisable()
	{
		
	}
	
	void Update()
	{
		fNowAlpha += fSpeed * Time.deltaTime;
		
		if (bTrigerInvers == true) {
			if( fNowAlpha >= _fAlphaEnd )
			{
				cachedGameObject.SetActive( false );
			}
		}
		else {
			if( fNowAlpha <= _fAlphaEnd )
			{
				cachedGameObject.SetActive( false );
			}
		}
	}
}

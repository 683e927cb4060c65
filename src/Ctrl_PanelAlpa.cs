/*
 * Counts a value from _fAlphaStart toward _fAlphaEnd at fSpeed per second and deactivates the
 * object once the value reaches or passes the end.
 */
using UnityEngine;

public class Ctrl_PanelAlpa : Common_Init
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

		// The direction comes from comparing start and end, so fSpeed must have a matching sign.
		// Start 1, end 0 and speed -2 switch the object off after 0.5 s.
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

/*
 * Fades a UIWidget's alpha linearly from _fAlphaStart toward _fAlphaEnd at fSpeed per second,
 * after an initial wait of _waitForStart seconds. Init resets the timer and alpha and picks the
 * direction. It runs on every enable, or only on the first when m_bIsOnlyOnTime is set. Update
 * then advances alpha each frame until it reaches or passes the end value.
 */
using UnityEngine;

public class Ctrl_WidgetAlpha : Common_Init
{
	public UIWidget uiwidget;

	[SerializeField]
	private float	_fAlphaStart;
	[SerializeField]
	private float	_fAlphaEnd;

	public float	fSpeed = 0.0f;
	private float	fNowAlpha;
	public bool		m_bIsOnlyOnTime = false;

	bool bTrigerInvers = false;

	private bool bUpdateTriger = true;

	public float _waitForStart = 0;

	private float fAccTime = 0;

	private	bool	m_bIsInit	= false;

	void OnEnable()
	{
		if(m_bIsOnlyOnTime == false || m_bIsInit == false) 
		{
			Init();
		}
	}

	void Init()
	{
		fAccTime = 0.0f;

		// Looks for the widget on this object first, then in its children.
		if(uiwidget == null)
		{
			uiwidget = GetComponent<UIWidget>();
		}

		if(uiwidget == null)
		{
			uiwidget = GetComponentInChildren<UIWidget>();
		}

		fNowAlpha = _fAlphaStart;
		uiwidget.alpha = fNowAlpha;

		bUpdateTriger = true;

		// A rising fade stops at or above the end value, a falling one at or below it, so fSpeed's
		// sign must match: start 0, end 1 and speed 2 stops after 0.5 s.
		if(_fAlphaStart < _fAlphaEnd) 
		{
			bTrigerInvers = true;
		}

		m_bIsInit	= true;
	}

	void OnDisable()
	{

	}

	void Update()
	{
		if (fAccTime < _waitForStart)
		{
			fAccTime += Time.deltaTime;
			return;
		}

		if (bUpdateTriger == false)
			return;

		// fNowAlpha is not clamped, so the last frame can step past _fAlphaEnd.
		fNowAlpha += fSpeed * Time.deltaTime;
		if (bTrigerInvers == true)
		{
			if (fNowAlpha >= _fAlphaEnd)
			{
				bUpdateTriger = false;
			}
		}
		else
		{
			if (fNowAlpha <= _fAlphaEnd)
			{
				bUpdateTriger = false;
			}
		}

		uiwidget.alpha = fNowAlpha;
	}
}

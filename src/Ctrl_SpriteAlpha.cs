/*
 * Animates a sprite's alpha from _fAlphaStart toward _fAlphaEnd at fSpeed per second after a
 * _waitForStart delay, stopping once the end is reached or passed. Init runs on every enable, or
 * only on the first enable when m_bIsOnlyOnTime is set.
 */
using UnityEngine;

public class Ctrl_SpriteAlpha : Common_Init
{
	public UISprite	_sprite;
	[SerializeField]
	float	_fAlphaStart;
	[SerializeField]
	float	_fAlphaEnd;

	public float fSpeed;
	float fNowAlpha;
	public bool	m_bIsOnlyOnTime = false;
	bool bTrigerInvers = false;
	public float _waitForStart = 0;
	float fAccTime = 0.0f;
	bool m_bIsInit = false;

	bool bUpdateTriger = true;
	
	void OnEnable()
	{
		if (m_bIsOnlyOnTime == false || m_bIsInit == false) {
			Init ();
		}
		
	}

	/// <summary>
	/// Resets the delay timer and falls back first to a sprite on this object, then to one in its
	/// children.
	/// </summary>
	void Init(){
		fAccTime = 0.0f;
		if( _sprite == null )
		{
			_sprite = GetComponent<UISprite>();
		}
		if( _sprite == null )
		{
			_sprite = GetComponentInChildren<UISprite>();
		}

		fNowAlpha = _fAlphaStart;
		_sprite.alpha = fNowAlpha;
		bUpdateTriger = true;
		
		if (_fAlphaStart < _fAlphaEnd) {
			bTrigerInvers = true;
		}
		m_bIsInit = true;
	}
	
	void OnDisable()
	{
		
	}
	
	void Update()
	{
		// The delay is counted in scaled time and restarts whenever Init runs.
		if (fAccTime < _waitForStart) {
			fAccTime += Time.deltaTime;
			return;
		}

		if (bUpdateTriger == false) {
			return;
		}

		fNowAlpha += fSpeed * Time.deltaTime;
		
		// The step that crosses the end is still written, so an end of 1 can leave an alpha of,
		// say, 1.03.
		if (bTrigerInvers == true) {
			if( fNowAlpha >= _fAlphaEnd )
			{
				bUpdateTriger = false;
			}
		}
		else {
			if( fNowAlpha <= _fAlphaEnd )
			{
				bUpdateTriger = false;
			}
		}



		_sprite.alpha = fNowAlpha;
	}
		
}

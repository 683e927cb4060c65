/*
 * Moves a transform in local space between m_vStartPos and m_vFinPos with a coroutine, forward or
 * reversed, and switches the listed colliders and objects on arrival. StartAnimation restarts the
 * movement. StartAnimation_Once starts only from rest at the start position, and
 * SetSwapAnimation_Once runs the move backward. Progress adds delta time times m_fSpd each frame
 * until it passes 1, so the move takes about 1/m_fSpd seconds. Disabling the object stops all
 * coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ctrl_MoveAnimation : MonoBehaviour
{
	enum ANI_STATUS
	{
		IDDLE = 0,
		START,
		ING,
		END,
	}

	public Transform	m_tr;
	private float		m_fAccTime = 0;
	public Vector3		m_vStartPos = new Vector3();
	public Vector3		m_vFinPos = new Vector3();
	/// <summary>
	/// Sets the progress rate per second: a value of 2 finishes the move in about 0.5 s.
	/// </summary>
	public float m_fSpd = 1f;
	private ANI_STATUS m_aniStatus = ANI_STATUS.IDDLE;
	/// <summary>
	/// The reverse flag persists: after SetSwapAnimation_Once, a plain StartAnimation also runs
	/// backward until Init_Pos or StartAnimation_Once clears it.
	/// </summary>
	private bool bIsSwap = false;
	private Coroutine m_coMove = null;

	public GameObject[]	f_goFinDeActives;
	public BoxCollider[]	f_compFinDeActives;
	public BoxCollider[]	f_compFinActives;

	public bool	bIsOnEnable_Start = false;

	public bool bIsUnScailed = false;

	public void OnEnable()
	{
		if (bIsOnEnable_Start == true)
		{
			StartAnimation(m_fSpd);
		}
	}

	public void OnDisable()
	{
		StopAllCoroutines();
	}

	void Awake()
	{
		if (m_tr == null){
			m_tr = transform;
		}
		bIsSwap = false;
		m_aniStatus = ANI_STATUS.IDDLE;
	}

	/// <summary>
	/// Inits the position.
	/// </summary>
	public void Init_Pos()
	{
		bIsSwap = false;
		m_aniStatus = ANI_STATUS.IDDLE;
		if (m_tr == null){
			m_tr = transform;
		}
		m_tr.localPosition = m_vStartPos;
	}
	

	public void StartAnimation(float _spd = 0f)
	{
		
		// Passing zero keeps the previously set speed.
		if( _spd != 0f ){
			m_fSpd = _spd;
		}
		
		// A repeat call stops the running movement before starting a new one.
		if( m_coMove != null ){
			StopCoroutine( m_coMove );
		}
		m_coMove = StartCoroutine( MoveAni() );
	}
	
	IEnumerator MoveAni()
	{
		m_fAccTime = 0f;
		Vector3 vStart;
		{
			Vector3 vFin;
			if( bIsSwap )
			{
				vStart = m_vFinPos;
				vFin = m_vStartPos;
			}
			else
			{
				vStart = m_vStartPos;
				vFin = m_vFinPos;
			}
			
			m_aniStatus = ANI_STATUS.ING;		
			m_tr.localPosition = vStart;
			
			// After snapping to the start, the coroutine waits one frame before moving.
			yield return null;
			Vector3 _dir = vFin - vStart;
			
			// When start and end are the same, the loop and the arrival toggles are skipped
			// entirely.
			if (_dir.magnitude != 0f)
			{
				while (true)
				{
					float timeElips = Time.deltaTime;
					if (bIsUnScailed == true)
					{
						timeElips = Time.unscaledDeltaTime;
					}
					m_fAccTime += timeElips * m_fSpd;
					// Vector3.Lerp clamps t to 1, so the last frame lands exactly on the end
					// point.
					m_tr.localPosition = Vector3.Lerp (vStart, vFin, m_fAccTime);
					// Arrival disables f_compFinDeActives, enables f_compFinActives and
					// deactivates f_goFinDeActives, once per run.
					if( m_fAccTime > 1f ){
						doActiveOrDeactive(f_compFinDeActives, false);
						doActiveOrDeactive(f_compFinActives, true);
						doActiveOrDeactive(f_goFinDeActives, false);
						break;					
					}

					yield return null;	
				}
			}
		}
		m_aniStatus = ANI_STATUS.IDDLE;
		yield return null;		
	}
	
	private void doActiveOrDeactive( BoxCollider[] _list, bool bIs ){
		if(_list == null){
			return;	
		}
		for(int i = 0; i < _list.Length; ++i){
			_list[i].enabled = bIs;
		}
	}
	
	private void doActiveOrDeactive( GameObject[] _list, bool bIs ){
		if(_list == null){
			return;	
		}
		for(int i = 0; i < _list.Length; ++i){
			_list[i].SetActive( bIs );
		}
	}
	
	public void StartAnimation_Once(float _spd = 0f)
	{
		// Unity's Vector3 inequality is approximate, so tiny drift from the start position still
		// counts as being at the start.
		if( m_vStartPos != m_tr.localPosition ){
			return;	
		}
		if( m_aniStatus != ANI_STATUS.IDDLE ){
			return;	
		}
		
		bIsSwap = false;
		StartAnimation(_spd);
	}
	
	public void SetSwapAnimation_Once(float _spd = 0f)
	{
		bIsSwap = true;
		StartAnimation(_spd);
	}
}

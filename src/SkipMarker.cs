/*
 * Bobs the marker up and down at m_moveLength units per second. The direction reverses each time
 * the one-second checker reports true.
 */
using UnityEngine;
using Common;
using CommonStruct;

public class SkipMarker : Common_Cached {

	private UISprite m_uiSprite;
	private TimeChecker m_Checker = new TimeChecker( 1.0f );

	public float m_moveLength = 7.0f;

	// Use this for initialization
	void Start () {
		m_uiSprite = GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {

		// Without a UISprite on the object, the marker stays still.
		if( m_uiSprite == null ) return;

		if( m_Checker.Update(Time.deltaTime) )
		{
			m_moveLength *= -1;
		}
		cachedTransform.localPosition += new Vector3(0.0f, Time.deltaTime * m_moveLength, 0.0f);
	}
}

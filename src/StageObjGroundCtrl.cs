/*
 * Moves the attached ground collider 500 units down when CreatureBasic.Is3DConverting is set and
 * 750 units down otherwise; OnEnable clears bChecked.
 */
using UnityEngine;

public class StageObjGroundCtrl : MonoBehaviour {
	
	bool bChecked = false;
	
	public BoxCollider2D m_box2d;
	
	void Start () {
	}
	
	void Update () {
		if (!bChecked)
		{
			if (CreatureBasic.Is3DConverting)
			{
				// 임시 offset 변경
				m_box2d.offset = new Vector2(0, -500f);
			}
			else
			{
				// 임시 offset 변경
				m_box2d.offset = new Vector2(0, -750f);
			}
		}
	}
	
	void OnEnable()
	{
		bChecked = false;
	}	
}

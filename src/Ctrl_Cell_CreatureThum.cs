/*
 * Passes a creature to the Cell_CreatureThum on the same object and shows its Power in
 * battlePoint, or "0" when there is no creature.
 */
using UnityEngine;

public class Ctrl_Cell_CreatureThum : MonoBehaviour
{
	Cell_CreatureThum m_CreatureThum;

	/// <summary>
	/// Fetched from the same object on first use unless a value has been assigned.
	/// </summary>
	public Cell_CreatureThum CreatureThum
	{
		get
		{
			if( m_CreatureThum == null )
			{
				m_CreatureThum = GetComponent<Cell_CreatureThum>();
			}
			return m_CreatureThum;
		}
		set{ m_CreatureThum = value; }
	}

	public UILabel	battlePoint;

	public void SetCreature( Creature _creature )
	{
		CreatureThum.UserCreature = _creature;

		if( _creature != null )
		{
			battlePoint.text = _creature.Power.ToString();
		}
		else
		{
			battlePoint.text = "0";
		}
	}
}

/*
 * Each time it is enabled, moves the battle status object 150 units down and tilts it 15 degrees
 * about X; repeated enables add up.
 */
using UnityEngine;

public class BattleUICam : MonoBehaviour
{
	public GameObject battleStatus;

	private void OnEnable()
	{
		if (battleStatus != null)
		{
			battleStatus.transform.localPosition += new Vector3(0f, -150f, 0f);
			battleStatus.transform.localRotation = Quaternion.Euler(15f, 0f, 0f);
		}
	}
}

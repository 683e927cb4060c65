/*
 * Defines a bit-flag enum and a check for whether two flag sets share any bit; Start only logs a
 * computed float as an error.
 */
using UnityEngine;

public class GameTest : MonoBehaviour {

	private TestFlags testFlags;
	[System.Flags]
	public enum TestFlags
	{
		None	= 0,
		A1		= 1 << 0,
		A2		= 1 << 1,
		A3		= 1 << 2,
		A4		= 1 << 3,
		A5		= 1 << 4,
		A6		= 1 << 5,
		A7		= 1 << 6,
		A8		= 1 << 7,
		A9		= 1 << 8,
		A10		= 1 << 9,
		A11		= 1 << 10,
		A12		= 1 << 11,
		FLAG_1234 = A1 | A2 | A3 | A4,
	}

	// Use this for initialization
	void Start () 
	{
		float aaa = (1f / 2048f);

		Debug.LogError("aa = "+aaa);
	}

	public bool IsCreatureFlagContain(TestFlags originFlag, TestFlags targetFlag)
	{
		// Keeps the target bits absent from originFlag. Example: origin A1, target FLAG_1234 gives
		// A2|A3|A4, which differs from target, so true. A None target always returns false.
		TestFlags resultFlag = (targetFlag ^ originFlag) & targetFlag;

		if(resultFlag != targetFlag)
		{
			Debug.Log("Coatain Flag");
			return true;
		}
		else
		{
			Debug.Log("Not Coatain Flag");
			return false;
		}
	}
}

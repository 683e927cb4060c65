/*
 * Swaps its UISprite to a randomly chosen atlas and sprite name from the configured list every
 * m_fTimeChangeFrequance seconds, for as long as the coroutine runs.
 */
using System;
using System.Collections;
using UnityEngine;

public class RandomAtals : MonoBehaviour
{
	[Serializable]
	public struct RandomSpriteData
	{
		public UIAtlas f_Atlase;

		public string f_Sprite_Name;
	}

	public RandomAtals.RandomSpriteData[] m_RandomSpriteDataS;

	private UISprite m_sp;

	public float m_fTimeChangeFrequance = 0.1f;

	private void Start()
	{
		this.m_sp = base.GetComponent<UISprite>();
		base.StartCoroutine(this.RandomAtalsUpdate());
	}

	private IEnumerator RandomAtalsUpdate()
	{
		for (;;)
		{
			if (this.m_RandomSpriteDataS != null)
			{
				// Range with integer arguments excludes the upper bound, so any array entry can be
				// picked.
				int index = UnityEngine.Random.Range(0, this.m_RandomSpriteDataS.Length);
				this.m_sp.atlas = this.m_RandomSpriteDataS[index].f_Atlase;
				// A null name keeps the previous sprite name but applies it under the new atlas.
				if (this.m_RandomSpriteDataS[index].f_Sprite_Name != null)
				{
					this.m_sp.spriteName = this.m_RandomSpriteDataS[index].f_Sprite_Name;
				}
			}
			yield return new WaitForSeconds(this.m_fTimeChangeFrequance);
		}
	}
}

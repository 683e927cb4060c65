using UnityEngine;

// One boss portrait of gate defense: a cover over bosses still to come, a mark once dead.
public class GateDefenseBossInfo : MonoBehaviour
{
	public UISprite coverSprite;
	public UISprite deadSprite;

	public void SetBossInfo(CreatureBasic creature, float coverAmount)
	{
		coverSprite.fillAmount = coverAmount;
		deadSprite.alpha = 0f;
	}
}

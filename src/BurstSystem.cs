using UnityEngine;

// Giant battle burst of one creature.
public class BurstSystem : MonoBehaviour
{
	CreatureBasic creature;

	public void SetCreatureBasic(CreatureBasic target)
	{
		creature = target;
	}
}

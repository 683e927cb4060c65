using UnityEngine;

// The band that shows the name of an action, or a hit result, for one side.
public class ActionNameArea : MonoBehaviour
{
	public enum ENUM_ACTIONNAMETYPE { NORMAL, DEBUFF }

	public UILabel nameLabel;

	public void SetActionName(Creature creature, string actionName, int nameType)
	{
		nameLabel.text = actionName;
	}
}

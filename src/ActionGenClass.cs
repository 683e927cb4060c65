// Marks the CharacterAction class that drives one character type.
public class CharacterCode
{
	public enum Character_type { C_4301 = 4301, C_4302 = 4302 }
}

[System.AttributeUsage(System.AttributeTargets.Class)]
public class ActionGenClassAttribute : System.Attribute
{
	public readonly CharacterCode.Character_type type;

	public ActionGenClassAttribute(CharacterCode.Character_type type)
	{
		this.type = type;
	}
}

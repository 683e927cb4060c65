/// <summary>
/// Holds one damage value, converted through EncryptManager on every read and write.
/// </summary>
public class DamageData
{
	private EncData _damage;

	public int damage
	{
		get
		{
			return EncryptManager.RevertEncInt(ref _damage);
		}
		set
		{
			_damage = EncryptManager.ConvertEncInt(value);
		}
	}

	public DamageData()
	{
		damage = 0;
	}
}

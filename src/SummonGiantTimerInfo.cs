/// <summary>
/// Carries giant-summon timing and soul-gauge values as float properties, each kept in a private
/// EncData field and converted through EncryptManager on every get and set, plus two plain bool
/// flags. As a struct, every copy holds its own fields, so setting a property on a copy leaves the
/// source unchanged. There is no constructor, so each EncData field holds its default until its
/// property is first assigned.
/// </summary>
public struct SummonGiantTimerInfo
{
	private EncData _giantTotalTime;

	private EncData _giantDurationTime;

	private EncData _giantDurationAmount;

	private EncData _giantSummonSoulAmount;

	private EncData _giantSummonSoulCount;

	private EncData _giantSummonSoulTotal;

	private EncData _giantStartSkillCool;

	public bool isSaveData;

	public bool isGiantActionFinishListener;

	public float giantTotalTime
	{
		get
		{
			return EncryptManager.RevertEncFloat(ref _giantTotalTime);
		}
		set
		{
			_giantTotalTime = EncryptManager.ConvertEncFloat(value);
		}
	}

	public float giantDurationTime
	{
		get
		{
			return EncryptManager.RevertEncFloat(ref _giantDurationTime);
		}
		set
		{
			_giantDurationTime = EncryptManager.ConvertEncFloat(value);
		}
	}

	public float giantDurationAmount
	{
		get
		{
			return EncryptManager.RevertEncFloat(ref _giantDurationAmount);
		}
		set
		{
			_giantDurationAmount = EncryptManager.ConvertEncFloat(value);
		}
	}

	public float giantSummonSoulAmount
	{
		get
		{
			return EncryptManager.RevertEncFloat(ref _giantSummonSoulAmount);
		}
		set
		{
			_giantSummonSoulAmount = EncryptManager.ConvertEncFloat(value);
		}
	}

	public float giantSummonSoulCount
	{
		get
		{
			return EncryptManager.RevertEncFloat(ref _giantSummonSoulCount);
		}
		set
		{
			_giantSummonSoulCount = EncryptManager.ConvertEncFloat(value);
		}
	}

	public float giantSummonSoulTotal
	{
		get
		{
			return EncryptManager.RevertEncFloat(ref _giantSummonSoulTotal);
		}
		set
		{
			_giantSummonSoulTotal = EncryptManager.ConvertEncFloat(value);
		}
	}

	public float giantStartSkillCool
	{
		get
		{
			return EncryptManager.RevertEncFloat(ref _giantStartSkillCool);
		}
		set
		{
			_giantStartSkillCool = EncryptManager.ConvertEncFloat(value);
		}
	}
}

/// <summary>
/// Pairs a reward object with a number; both are fixed at construction.
/// </summary>
public class CStampReward
{
	public CStampReward(CommonObj commonObj, int iNum)
	{
		this.commonObj = commonObj;
		this.iNum = iNum;
	}

	public CommonObj commonObj { get; private set; }
	public int iNum { get; private set; }
}

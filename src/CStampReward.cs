/// <summary>
/// A stamp reward: the object given and the clear count that earns it.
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

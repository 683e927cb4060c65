/// <summary>
/// Handles a button click and reports an on state through IsOn.
/// </summary>
public interface IUsePageList
{
	void Click(UIButton _btn);
	bool IsOn();
}

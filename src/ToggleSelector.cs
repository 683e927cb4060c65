/// <summary>
/// Registers with SelectorMgr on Awake and unregisters on destroy, tagged by iGroup.
/// </summary>
public class ToggleSelector : Common_Cached
{
	public int iGroup;

	void Awake()
	{
		MonoSingleInstance<SelectorMgr>.Instance.ResisterSelector(this);
	}

	void OnDestroy()
	{
		MonoSingleInstance<SelectorMgr>.Instance.UnResisterSelector(this);
	}
}

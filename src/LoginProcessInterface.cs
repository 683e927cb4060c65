/// <summary>
/// Exposes a settable flag for whether a login process is running.
/// </summary>
public interface LoginProcessInterface
{
	bool IsLoginProcess { get; set; }
}

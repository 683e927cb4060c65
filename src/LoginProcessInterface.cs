/// <summary>
/// Data that is being filled by the login response, while IsLoginProcess is set.
/// </summary>
public interface LoginProcessInterface
{
	bool IsLoginProcess { get; set; }
}

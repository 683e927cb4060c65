public interface IInvalidate
{
	/// <summary>
	/// Takes an object through InvalidateObj; each implementer decides what that does.
	/// </summary>
	void InvalidateObj(object _obj);
}

/// <summary>
/// Looks up a value of type T by a string key.
/// </summary>
public interface IFindFromDic<T>
{
	T Find(string key);
}

/// <summary>
/// Marker interface with no members; implementing it adds no behaviour.
/// </summary>
public interface IUsePointGrade
{
}

/// <summary>
/// Exposes an advent boss's data through the BossInfo property.
/// </summary>
public interface IUseAdventBossInfo
{
	AdventBossData BossInfo { get; }
}

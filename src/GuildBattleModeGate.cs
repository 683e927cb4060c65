/// <summary>
/// Subclass of Common_Init that adds no members of its own.
/// </summary>
public class GuildBattleModeGate : Common_Init
{
}

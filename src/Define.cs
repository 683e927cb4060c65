/// <summary>
/// Shared numeric constants whose names spell out their values.
/// </summary>
public static class Define
{
	public const int I_VALUE_0 = 0, I_VALUE_2 = 2, I_VALUE_10 = 10;
	public const float F_VALUE_0 = 0f, F_VALUE_50 = 50f, F_VALUE_60 = 60f, F_VALUE_80 = 80f;
}

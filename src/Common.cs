namespace Common
{
	/// <summary>
	/// Asked by the prologue and tooltip screens whether their exit button may close them.
	/// </summary>
	public delegate bool Check();
}

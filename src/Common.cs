namespace Common
{
	// Asked by the prologue and tooltip screens whether their exit button may close them.
	public delegate bool Check();
}

/// <summary>
/// XOR-masks ints with secretXor, and floats through their unchanged bit pattern; XOR-ing again
/// with the same key restores them, so secretXor must not change between a Convert and its Revert.
/// </summary>
public static class EncryptManager
{
	public static int secretXor;

	public static bool IsCheatStatus;

	public static EncData ConvertEncInt(int value)
	{
		EncData data;
		data.Data = value ^ secretXor;
		return data;
	}

	public static int RevertEncInt(ref EncData data)
	{
		return data.Data ^ secretXor;
	}

	public static EncData ConvertEncFloat(float value)
	{
		return ConvertEncInt(System.BitConverter.SingleToInt32Bits(value));
	}

	public static float RevertEncFloat(ref EncData data)
	{
		return System.BitConverter.Int32BitsToSingle(RevertEncInt(ref data));
	}
}

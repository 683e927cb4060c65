/// <summary>
/// An int (or the bits of a float) kept XOR-ed with EncryptManager.secretXor, so memory never holds
/// the plain value. A default instance holds 0 and reads back as the key itself.
/// </summary>
[System.Serializable]
public struct EncData
{
	public int Data;
}

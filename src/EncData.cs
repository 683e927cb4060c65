// An int (or a float's bits) XOR-ed with EncryptManager.secretXor; a default one reads back as the key.
[System.Serializable]
public struct EncData
{
	public int Data;
}

using System;
using Xunit;

public class DataTests
{
	[Fact]
	public void DBManager_creates_its_tables_and_migrates_them_once()
	{
		DBManager db = SingleInstance<DBManager>.Instance;
		db.UpdateDB();
		db.UpdateDB();

		DataTable version = db.ExecuteQuery("select info_data from INFO_USER_CLIENT where info_name = 'GameVersion'");
		Assert.Equal("1.2.3", (string)version.Rows[0]["info_data"]);
		Assert.Empty(db.ExecuteQuery("select book_type from INFO_BOOK_ETC").Rows);
	}

	// The rule that DBManager's migrations rest on: a stored 1.1.17 is past the 1.1.9 block, a stored 1.1.9 is not past 1.1.17.
	[Fact]
	public void Versions_compare_part_by_part_as_numbers()
	{
		Assert.True(SingleInstance<GameManager>.Instance.IsHighVersion("1.1.17", "1.1.9"));
		Assert.False(SingleInstance<GameManager>.Instance.IsHighVersion("1.1.9", "1.1.17"));
	}

	[Fact]
	public void EncData_holds_its_value_only_encoded_with_the_session_key()
	{
		// The session key comes with the GameManager that a start makes.
		SingleInstance<GameManager>.Instance.Destroy();
		_ = SingleInstance<GameManager>.Instance;
		EncData gold = EncryptManager.ConvertEncInt(1234);
		EncData rate = EncryptManager.ConvertEncFloat(0.5f);
		Assert.NotEqual(1234, gold.Data);
		Assert.NotEqual(BitConverter.SingleToInt32Bits(0.5f), rate.Data);
		Assert.Equal(1234, EncryptManager.RevertEncInt(ref gold));
		Assert.Equal(0.5f, EncryptManager.RevertEncFloat(ref rate));
	}
}

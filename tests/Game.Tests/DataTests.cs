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
}

// Stands in for the SqliteDatabase plug-in (SqliteDatabase, DataTable, DataRow), a thin class over Microsoft.Data.Sqlite.
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

public class DataRow
{
	Dictionary<string, object> m_Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

	public object this[string column]
	{
		get { object v; return m_Values.TryGetValue(column, out v) ? v : null; }
		set { m_Values[column] = value; }
	}
}

public class DataTable
{
	public List<DataRow> Rows = new List<DataRow>();
	public DataRow this[int index] { get { return Rows[index]; } }
}

public class SqliteDatabase
{
	SqliteConnection m_Connection;

	public void Open(string path)
	{
		m_Connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path }.ToString());
		m_Connection.Open();
	}

	public void ExecuteNonQuery(string query)
	{
		using (SqliteCommand cmd = m_Connection.CreateCommand())
		{
			cmd.CommandText = query;
			cmd.ExecuteNonQuery();
		}
	}

	public void ExecuteScript(string script)
	{
		ExecuteNonQuery(script);
	}

	// Values come back as the plug-in gave them: integers as int (long when they do not fit), reals as float, text as string, NULL as null.
	public DataTable ExecuteQuery(string query)
	{
		DataTable table = new DataTable();
		using (SqliteCommand cmd = m_Connection.CreateCommand())
		{
			cmd.CommandText = query;
			using (SqliteDataReader reader = cmd.ExecuteReader())
			{
				while (reader.Read())
				{
					DataRow row = new DataRow();
					for (int i = 0; i < reader.FieldCount; i++)
					{
						object v = reader.GetValue(i);
						if (v is DBNull) v = null;
						else if (v is long && (long)v >= int.MinValue && (long)v <= int.MaxValue) v = (int)(long)v;
						else if (v is double) v = (float)(double)v;
						row[reader.GetName(i)] = v;
					}
					table.Rows.Add(row);
				}
			}
		}
		return table;
	}
}

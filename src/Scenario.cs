/// <summary>
/// Loads one scenario step's title, comment and required count from INFO_SCENARIO by its number.
/// The user's progress (number, count and status) is static and shared by all instances, so IsView
/// and ScenarioStatus compare each scenario's number against that single global position.
/// </summary>
public class Scenario
{
	public enum ENUM_SCENARIO_STATUS
	{
		ING,
		END,
		COMPLETE,
		NONE
	}

	public int ScenarioNo
	{
		get;
		set;
	}

	/// <summary>
	/// Shared by every Scenario instance; it must be set before IsView or ScenarioStatus give
	/// meaningful results.
	/// </summary>
	public static int ScenarioUserNo
	{
		get;
		set;
	}

	public static int ScenarioUserCount
	{
		get;
		set;
	}

	public static Scenario.ENUM_SCENARIO_STATUS ScenarioUserStatus
	{
		get;
		set;
	}

	public string ScenarioTitle
	{
		get;
		set;
	}

	public string ScenarioComment
	{
		get;
		set;
	}

	public int ScenarioCount
	{
		get;
		set;
	}

	/// <summary>
	/// While ING, scenarios up to and including the user's are visible; when END, the next one is
	/// too, so user number 4 at END shows scenarios 1 to 5. Any other status shows nothing.
	/// </summary>
	public bool IsView
	{
		get
		{
			Scenario.ENUM_SCENARIO_STATUS scenarioUserStatus = Scenario.ScenarioUserStatus;
			if (scenarioUserStatus != Scenario.ENUM_SCENARIO_STATUS.ING)
			{
				if (scenarioUserStatus == Scenario.ENUM_SCENARIO_STATUS.END)
				{
					if (Scenario.ScenarioUserNo + 1 >= this.ScenarioNo)
					{
						return true;
					}
				}
			}
			else if (Scenario.ScenarioUserNo >= this.ScenarioNo)
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// While ING, earlier scenarios are END, the user's own one is COMPLETE once the count reaches
	/// ScenarioCount and otherwise ING, and later ones are NONE. When END, scenarios up to the
	/// user's number are END and later ones NONE.
	/// </summary>
	public Scenario.ENUM_SCENARIO_STATUS ScenarioStatus
	{
		get
		{
			Scenario.ENUM_SCENARIO_STATUS scenarioUserStatus = Scenario.ScenarioUserStatus;
			if (scenarioUserStatus != Scenario.ENUM_SCENARIO_STATUS.ING)
			{
				if (scenarioUserStatus != Scenario.ENUM_SCENARIO_STATUS.END)
				{
					return Scenario.ENUM_SCENARIO_STATUS.NONE;
				}
				if (Scenario.ScenarioUserNo >= this.ScenarioNo)
				{
					return Scenario.ENUM_SCENARIO_STATUS.END;
				}
			}
			else
			{
				if (Scenario.ScenarioUserNo > this.ScenarioNo)
				{
					return Scenario.ENUM_SCENARIO_STATUS.END;
				}
				if (Scenario.ScenarioUserNo == this.ScenarioNo)
				{
					if (Scenario.ScenarioUserCount >= this.ScenarioCount)
					{
						return Scenario.ENUM_SCENARIO_STATUS.COMPLETE;
					}
					return Scenario.ENUM_SCENARIO_STATUS.ING;
				}
			}
			return Scenario.ENUM_SCENARIO_STATUS.NONE;
		}
	}

	public Scenario(int No)
	{
		this.ScenarioNo = No;
		this.initDB();
	}

	/// <summary>
	/// If no row matches, title and comment stay null and the count stays 0, so an ING current
	/// scenario would report COMPLETE right away.
	/// </summary>
	private void initDB()
	{
		DataTable dataTable = SingleInstance<DBManager>.Instance.ExecuteQuery(CommonNew.StrBuilder.AppendFormat("select * from INFO_SCENARIO where scenario_no = {0}", this.ScenarioNo).ToString());
		if (dataTable != null && dataTable.Rows.Count > 0)
		{
			this.ScenarioTitle = (string)dataTable[0]["scenario_title"];
			this.ScenarioComment = (string)dataTable[0]["scenario_comment"];
			this.ScenarioCount = (int)dataTable[0]["scenario_count"];
		}
	}
}

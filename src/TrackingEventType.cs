/// <summary>
/// Eight tracking event names, numbered 0 to 7 in declared order.
/// </summary>
public enum TrackingEventType
{
	Token_First_Team_setting,
	First_Stage_Clear_1_1,
	First_Stage_Clear_1_2,
	First_Weapon_Equip,
	First_Login_Bonus,
	Creature_New_User,
	Intro_Scenario_Play,
	Resource_Download_Complete
}

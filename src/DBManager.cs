using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using SimpleJSON;
using System.Data; //DataTable use
using SocketIO;


public class DBManager : SingleInstance<DBManager>
{
	/// <summary>
	/// Database for data shared by both servers: INFO_GAME_CLIENT, INFO_CLIENT_ACCESS_TERMS and
	/// LOCALE_DATA. It is opened in the constructor and exposed read-only through MainDatabase;
	/// UpdateDB does not touch it.
	/// </summary>
	private SqliteDatabase _MainDatabase;
	/// <summary>
	/// One database per server. Index 0 is opened on FantasySquadSub1.db and index 1 on
	/// FantasySquadSub2.db; the Database property picks an entry by the integer value of
	/// GameManager.ServerType, so the list order has to match those values.
	/// </summary>
	private List<SqliteDatabase> ServerDatabaseList;
	/// <summary>
	/// Backing buffer for DataBaseBuilder. It stays null until the first read and is set back to
	/// null at the end of setInfoData, so the next read allocates a fresh, small buffer instead of
	/// keeping the large one built for bulk inserts.
	/// </summary>
	private StringBuilder _DataBaseBuilder;

	/// <summary>
	/// Opens every file first and only then runs the table scripts, so each script lands in an
	/// already opened database. Nothing here runs UpdateDB; callers do that separately.
	/// </summary>
	public DBManager ()

	{
		ServerDatabaseList = new List<SqliteDatabase>();
		
		_MainDatabase = new SqliteDatabase();
		
		// Exactly two server databases are created; with that count, a ServerType whose integer is
		// outside 0..1 makes the Database property throw an index exception.
		for(int i = 0 ; i < 2 ; i++)
		{
			ServerDatabaseList.Add(new SqliteDatabase());
		}

		// Local builder for file paths only, kept apart from DataBaseBuilder so building a path
		// cannot wipe a statement.
		StringBuilder tmpBuilder = new StringBuilder();
			
		string filepath =  Application.persistentDataPath + "/FantasySquadMain.db";
		MainDatabase.Open(filepath);
		
		for(int i = 0 ; i < ServerDatabaseList.Count ; ++i)
		{
			
			// Emptying the builder each pass stops paths from piling up: i = 0 yields
			// "<persistentDataPath>/FantasySquadSub1.db" and i = 1 yields
			// ".../FantasySquadSub2.db".
			tmpBuilder.Remove(0,tmpBuilder.Length);
			tmpBuilder.AppendFormat("{0}/FantasySquadSub{1}.db",Application.persistentDataPath,i+1);

				
			ServerDatabaseList[i].Open(tmpBuilder.ToString());		
		}		
		
		// Every statement in the script uses "if not exists", so running it on each start leaves
		// existing tables and rows as they were.
		initMainTable(MainDatabase);
		
		for(int i = 0 ; i < ServerDatabaseList.Count ; ++i)
		{ 
			// Only creates what is missing; a file from an older install keeps its old table
			// layouts until UpdateDB rebuilds them.
			initTable(ServerDatabaseList[i]);
		}
	}
	
	/// <summary>
	/// Every read empties and returns the same instance, so a reference taken earlier is wiped by
	/// the next read. Each statement must be finished and turned into a string before
	/// DataBaseBuilder is read again; the set* methods take it once per chunk for that reason.
	/// </summary>
	private StringBuilder DataBaseBuilder
	{	
		get
		{
			if(_DataBaseBuilder == null)
			{
				_DataBaseBuilder = new StringBuilder();
			}
			// Clearing in the getter rather than after use means whatever a previous caller left
			// behind is discarded at the start of the next statement.
			_DataBaseBuilder.Remove(0, _DataBaseBuilder.Length);
			return _DataBaseBuilder;
		}
	}	
	
	public SqliteDatabase MainDatabase
	{
		get
		{
			 return _MainDatabase;
		}
	}
	
	/// <summary>
	/// Resolved on each access, so changing GameManager.ServerType redirects every later
	/// ExecuteQuery and ExecuteNonQuery call without reopening any file.
	/// </summary>
	private SqliteDatabase Database
	{
		get
		{
			return ServerDatabaseList[(int)SingleInstance<GameManager>.Instance.ServerType];
		}
	}
	
	/// <summary>
	/// Reads only from the currently selected server database; tables that live in the main
	/// database, such as LOCALE_DATA, need MainDatabase instead.
	/// </summary>
	public DataTable ExecuteQuery(string query)
	{
			return Database.ExecuteQuery(query);
	}
	
	/// <summary>
	/// Runs through ExecuteScript, the same call initTable uses for its multi-statement scripts;
	/// every set* method except setLocaleData sends its chunks here, so they go to the selected
	/// server.
	/// </summary>
	public void ExecuteNonQuery(string query)
	{
		Database.ExecuteScript(query);
	}

	#region 
	/// <summary>
	/// Builds one script with the three main-database tables and their indexes and runs it in a
	/// single call.
	/// </summary>
	private void initMainTable(SqliteDatabase db)
	{
		//전체용
		StringBuilder builder = DataBaseBuilder;
		
		// Key/value table: info_name is the primary key, so an "insert or replace" on the same
		// name overwrites the old value.
		builder.Append("create table if not exists INFO_GAME_CLIENT(");
		builder.Append("info_name varchar(100) primary key not null,");
		builder.Append("info_data varchar(1000) not null);");	
		
		// lang is the primary key, so setAccessTerm keeps one row of terms per language and a new
		// call for that language replaces it.
		builder.Append("create table if not exists INFO_CLIENT_ACCESS_TERMS(");
		builder.Append("lang varchar(5) not null primary key,");
		builder.Append("personal_comment text not null,");
		builder.Append("service_comment text not null,");
		builder.Append("update_date timestamp not null);");

		// id is an integer primary key that SQLite fills in when an insert leaves it out, which
		// setLocaleData does by naming only the other four columns.
		builder.Append("create table if not exists LOCALE_DATA(");
		builder.Append("id integer not null primary key,");
		builder.Append("locale varchar(8) not null,");
		builder.Append("type varchar(64) not null,");
		builder.Append("key varchar(256) not null,");
		builder.Append("text text not null);");
		
		// This unique index is the conflict target for setLocaleData's "insert or replace":
		// loading the same (locale, type, key) again deletes the old row and inserts the new text,
		// so no duplicates build up.
		builder.Append("create unique index if not exists locale_index on LOCALE_DATA(locale, type, key);");
		builder.Append("create index if not exists locale_code_index on LOCALE_DATA(locale);");
		
		// The whole script, tables and indexes, runs as one ExecuteScript call.
		db.ExecuteScript(builder.ToString());	
	}
	
	#endregion
	#region
	/// <summary>
	/// Creates the layout each server database starts with. Because of "if not exists", changes
	/// here reach only brand-new files; existing files change only through the UpdateDB blocks.
	/// </summary>
	private void initTable(SqliteDatabase db)
	{		
		StringBuilder builder = DataBaseBuilder;
		#region info

		// Nine columns here; the 1.1.30 block in UpdateDB rebuilds the table with a tenth column,
		// is_resource, and setItemInfo writes ten values, so inserts depend on that rebuild having
		// run.
		builder.Append("create table if not exists INFO_ITEM(");
		builder.Append("item_no integer primary key,");
		builder.Append("item_name_key varchar(50) not null,");
		builder.Append("item_img varchar(100) not null,");
		builder.Append("item_type varchar(30) not null,");
		builder.Append("item_rarity integer not null,");
		builder.Append("item_param integer not null,");
		builder.Append("item_buy varchar(300) not null,");
		builder.Append("item_pay_key integer unsigned not null,");
		builder.Append("item_is_event integer unsigned not null);");
		builder.Append("create index if not exists item_rarity_index on INFO_ITEM(item_rarity);");
		builder.Append("create index if not exists item_type_index on INFO_ITEM(item_type);");

		// Six integer columns in the order setCreatureInfo supplies them.
		builder.Append("create table if not exists INFO_CREATURE(");
		builder.Append("creature_no integer primary key,");
		builder.Append("creature_type integer not null,");
		builder.Append("creature_rarity integer not null,");
		builder.Append("creature_book integer not null,");
		builder.Append("creature_attribute integer not null,");
		builder.Append("creature_stage_prevent integer not null);");
		builder.Append("create index if not exists creature_type_index on INFO_CREATURE(creature_type);");
		
		// Eleven columns; the three *_rate columns before critical are floats and are filled with
		// AsFloat values by setCreatureInfoStatus.
		builder.Append("create table if not exists INFO_CREATURE_STATUS(");
		builder.Append("creature_no integer primary key,");
		builder.Append("creature_power integer not null,");
		builder.Append("creature_att_rate float not null,");
		builder.Append("creature_def_rate float not null,");
		builder.Append("creature_hp_rate float not null,");
		builder.Append("creature_critical_rate integer not null,");
		builder.Append("creature_block_rate integer not null,");
		builder.Append("creature_transmission_rate integer not null,");
		builder.Append("creature_transmission_data varchar(50) not null,");
		builder.Append("creature_info_json text not null,");
		builder.Append("script_no integer not null);");
		
		// No primary key; the unique index on (transmission_no, level) added below is what "insert
		// or replace" collides on.
		builder.Append("create table if not exists INFO_CREATURE_TRANSMISSION(");
		builder.Append("transmission_no integer not null,");
		builder.Append("level integer not null,");
		builder.Append("transmission_value integer not null);");
		builder.Append("create unique index if not exists creature_transmission_index on INFO_CREATURE_TRANSMISSION(transmission_no, level);");
		
		// Keyed by transmission_limit_no; rarity and transmission_no are plain columns with no
		// index.
		builder.Append("create table if not exists INFO_CREATURE_TRANSMISSION_LIMIT(");
		builder.Append("transmission_limit_no integer primary key not null,");
		builder.Append("rarity integer not null,");
		builder.Append("transmission_no integer not null,");
		builder.Append("limit_value integer not null);");
		
		
		// Seven columns; setEquipInfo quotes the four varchar ones and writes the other three as
		// integers.
		builder.Append("create table if not exists INFO_EQUIP(");
		builder.Append("equip_no integer primary key,");
		builder.Append("equip_type varchar(20) not null,");
		builder.Append("equip_detail_type varchar(20) not null,");
		builder.Append("equip_group integer not null,");
		builder.Append("equip_rand_option_count integer not null,");
		builder.Append("equip_main_option varchar(100) not null,");
		builder.Append("equip_rand_option varchar(300) not null);");
		
		builder.Append("create table if not exists INFO_COMBINE(");
		builder.Append("combine_no integer primary key,");
		builder.Append("combine_data varchar(100) not null,");
		builder.Append("combine_result integer not null,");
		builder.Append("combine_price integer not null);");
		
		// FLEXIBLE_CLIENT, INFO_CLIENT and INFO_USER_CLIENT share the same key/value layout with
		// info_name as primary key.
		builder.Append("create table if not exists FLEXIBLE_CLIENT(");
		builder.Append("info_name varchar(100) primary key not null,");
		builder.Append("info_data varchar(1000) not null);");
		
		builder.Append("create table if not exists INFO_CLIENT(");
		builder.Append("info_name varchar(100) primary key not null,");
		builder.Append("info_data varchar(1000) not null);");

		// Holds the "GameVersion" row that UpdateDB reads and writes, besides other per-user
		// values stored by info_name.
		builder.Append("create table if not exists INFO_USER_CLIENT(");
		builder.Append("info_name varchar(100) primary key not null,");
		builder.Append("info_data varchar(1000) not null);");

		// Keyed only by the unique index on (stage_main_no, stage_sub_no); there is no primary
		// key.
		builder.Append("create table if not exists INFO_STAGE(");
		builder.Append("stage_main_no integer not null,");
		builder.Append("stage_sub_no integer not null,");
		builder.Append("stage_area_info varchar(20) not null);");
		builder.Append("create unique index if not exists info_stage_index on INFO_STAGE(stage_main_no, stage_sub_no);");

		builder.Append("create table if not exists INFO_STAGE_AREA(");
		builder.Append("area_no integer not null primary key,");
		builder.Append("stage_rare_monster_no integer unsigned not null,");
		builder.Append("stage_all_star_creature_reward integer unsigned not null);");

		// Rows are identified by (stage_main_no, stage_sub_no, stage_level) through the unique
		// index below, which setStageDataInfo's replace relies on.
		builder.Append("create table if not exists INFO_STAGE_DATA(");
		builder.Append("stage_main_no integer not null,");
		builder.Append("stage_sub_no integer not null,");
		builder.Append("stage_level integer not null,");
		builder.Append("stage_stamina integer not null,");
		builder.Append("stage_power integer not null,");
		builder.Append("stage_boss_no integer not null,");
		builder.Append("stage_monsters_no varchar(200) not null,");
		builder.Append("stage_clear_count integer not null,");
		builder.Append("stage_clear_reward varchar(100) not null,");
		builder.Append("stage_bonus_type varchar(20) not null,");
		builder.Append("stage_limit_scenario varchar(20) not null,");
		builder.Append("stage_buff_level integer not null);");		
		builder.Append("create unique index if not exists info_stage_data_index on INFO_STAGE_DATA(stage_main_no, stage_sub_no,stage_level);");

		// Eleven columns; quest_active is indexed for lookups on that flag.
		builder.Append("create table if not exists INFO_QUEST(");
		builder.Append("quest_no integer primary key not null,");
		builder.Append("quest_title varchar(1000) not null,");
		builder.Append("quest_comment varchar(1000) not null,");
		builder.Append("quest_type varchar(10) not null,");
		builder.Append("quest_detail_type varchar(10) not null,");
		builder.Append("quest_target_type varchar(20) not null,");
		builder.Append("quest_count varchar(500) not null,");
		builder.Append("quest_special_target varchar(500) not null,");
		builder.Append("quest_reward varchar(800) not null,");
		builder.Append("quest_active integer not null,");
		builder.Append("quest_order integer not null);");
		builder.Append("create index if not exists quest_active_index on INFO_QUEST(quest_active);");


		// Only book_no here. The 1.1.18 block adds book_order and is_area, and the 1.2.3 block
		// turns is_area into book_type, giving the three columns setBookEtcInfo fills.
		builder.Append("create table if not exists INFO_BOOK_ETC(");
		builder.Append("book_no integer primary key not null);");

		builder.Append("create table if not exists INFO_SCENARIO(");
		builder.Append("scenario_no integer primary key not null,");
		builder.Append("scenario_level integer not null,");
		builder.Append("scenario_kind integer not null,");
		builder.Append("scenario_condition varchar(200) not null);");

		// Nine columns: an integer key, three varchar columns, then five integers, matching
		// setRarityPullInfo.
		builder.Append("create table if not exists INFO_RARITY_PULL(");
		builder.Append("pull_no integer primary key not null,");
		builder.Append("pull_result_type varchar(20) not null,");
		builder.Append("pull_result_detail_type varchar(20) not null,");
		builder.Append("pull_rarity_data varchar(20) not null,");
		builder.Append("pull_enable_pay integer not null,");
		builder.Append("pull_free_time integer not null,");
		builder.Append("pull_type integer not null,");
		builder.Append("pull_fixed_rarity integer not null,");
		builder.Append("start_benefit_fixed_rarity integer not null);");


		builder.Append("create table if not exists INFO_SEASON_REWARD(");
		builder.Append("reward_no integer primary key not null,");
		builder.Append("reward_type varchar(20) not null,");
		builder.Append("reward_rank varchar(20) not null,");
		builder.Append("reward_item_data varchar(100) not null);");
		builder.Append("create index if not exists season_reward_index on INFO_SEASON_REWARD(reward_type);");

		builder.Append("create table if not exists INFO_ATTEND(");
		builder.Append("attend_no integer primary key not null,");
		builder.Append("attend_reward varchar(50) not null);");


		// Floats sit at positions 5, 8 and 9 (summon_time_per_level and the two battle_point
		// rates); setGiantInfo reads exactly those positions with AsFloat.
		builder.Append("create table if not exists INFO_GIANT(");
		builder.Append("giant_no integer not null primary key,");
		builder.Append("giant_creature_no integer not null,");
		builder.Append("giant_updated integer not null,");
		builder.Append("giant_buy_piece integer not null,");
		builder.Append("giant_summon_time integer not null,");
		builder.Append("giant_summon_time_per_level float not null,");
		builder.Append("giant_summon_gauge integer not null,");
		builder.Append("giant_summon_gauge_per_level integer not null,");
		builder.Append("giant_battle_point_rate float not null,");
		builder.Append("giant_battle_point_rate_per_level float not null);");
		builder.Append("create index if not exists giant_creature_index on INFO_GIANT(giant_creature_no);");

		builder.Append("create table if not exists INFO_USER_LEVEL_REWARD(");
		builder.Append("user_level integer not null primary key,");
		builder.Append("user_reward varchar(200) not null);");

		// Six columns here; the 1.1.17 block adds buff_content and setBuffInfo writes seven
		// values.
		builder.Append("create table if not exists INFO_BUFF(");
		builder.Append("buff_no integer not null primary key,");
		builder.Append("buff_type varchar(20) not null,");
		builder.Append("buff_detail_type varchar(20) not null,");
		builder.Append("buff_value integer not null,");
		builder.Append("buff_count integer not null,");
		builder.Append("buff_increase_price integer not null);");

		// shop_data allows 2000 characters, the widest varchar in this schema alongside
		// INFO_RANDOM_BOX.box_data.
		builder.Append("create table if not exists INFO_SHOP(");
		builder.Append("shop_no integer not null primary key,");
		builder.Append("shop_data varchar(2000) not null,");
		builder.Append("shop_refresh_time integer not null);");

		builder.Append("create table if not exists INFO_CURRENCY_SHOP(");
		builder.Append("item_no integer not null primary key,");
		builder.Append("limit_count integer not null,");
		builder.Append("currency_type varchar(20) not null);");
		
		// Two columns; setFlexibleCurrencyShopInfo writes enabled from the raw JSON text.
		builder.Append("create table if not exists FLEXIBLE_CURRENCY_SHOP(");
		builder.Append("item_no integer not null primary key,");
		builder.Append("enabled integer not null);");

		builder.Append("create table if not exists INFO_TUTORIAL(");
		builder.Append("tutorial_no integer not null primary key,");
		builder.Append("tutorial_order integer not null,");
		builder.Append("tutorial_key varchar(20) not null,");
		builder.Append("tutorial_limit_key varchar(20) not null,");
		builder.Append("tutorial_target_data varchar(200) not null,");
		builder.Append("tutorial_focus_target varchar(200) not null,");
		builder.Append("tutorial_execute_battle_result integer not null,");
		builder.Append("tutorial_exit_popup integer not null);");
		
		builder.Append("create table if not exists INFO_GATE_DEFENCE(");
		builder.Append("gate_no integer not null primary key,");
		builder.Append("gate_bosses varchar(100) not null,");
		builder.Append("gate_rewards varchar(100) not null);");

		builder.Append("create table if not exists INFO_GATE_DEFENCE_REWARD(");
		builder.Append("gate_reward_no integer not null primary key,");
		builder.Append("gate_reward_count integer not null,");
		builder.Append("gate_rewards varchar(100) not null);");
		builder.Append("create index if not exists gate_reward_count_index on INFO_GATE_DEFENCE_REWARD(gate_reward_count);");

		builder.Append("create table if not exists INFO_CREATURE_SUMMON(");
		builder.Append("summon_no integer not null primary key,");
		builder.Append("summon_creature_no integer not null,");
		builder.Append("summon_lock_type varchar(50) not null,");
		builder.Append("summon_lock varchar(200) not null);");
		
		// FLEXIBLE_MAIL and INFO_SYSTEM_MAIL have the same layout and are both keyed by the unique
		// index on (mail_type_no, mail_lang).
		builder.Append("create table if not exists FLEXIBLE_MAIL(");
		builder.Append("mail_type_no integer unsigned not null,");
		builder.Append("mail_lang varchar(5) not null,");
		builder.Append("mail_message varchar(200) not null,");
		builder.Append("mail_update_time integer unsigned not null);");
		builder.Append("create unique index if not exists flexible_mail_index on FLEXIBLE_MAIL(mail_type_no, mail_lang);");

		builder.Append("create table if not exists INFO_SYSTEM_MAIL(");
		builder.Append("mail_type_no integer unsigned not null,");
		builder.Append("mail_lang varchar(5) not null,");
		builder.Append("mail_message varchar(200) not null,");
		builder.Append("mail_update_time integer unsigned not null);");
		builder.Append("create unique index if not exists info_mail_index on INFO_SYSTEM_MAIL(mail_type_no, mail_lang);");

		
		// Keyed by the unique index on (pay_key_no, pay_platform), so one pay_key exists per
		// number and platform.
		builder.Append("create table if not exists FLEXIBLE_PAYMENT_KEY(");
		builder.Append("pay_key_no integer unsigned not null,");
		builder.Append("pay_platform integer unsigned not null,");
		builder.Append("pay_key varchar(100) not null,");
		builder.Append("pay_type integer not null);");
		builder.Append("create unique index if not exists pay_key_index on FLEXIBLE_PAYMENT_KEY(pay_key_no, pay_platform);");

		builder.Append("create table if not exists INFO_RUMBLE_BATTLE(");
		builder.Append("league_no integer unsigned not null primary key,");
		builder.Append("league_up_rate integer unsigned not null,");
		builder.Append("league_down_rate integer unsigned not null);");
		
		// Keyed by the unique index on (attend_no, guild_grade_no).
		builder.Append("create table if not exists INFO_GUILD_ATTEND(");
		builder.Append("attend_no integer unsigned not null,");
		builder.Append("guild_grade_no integer unsigned not null,");
		builder.Append("attend_reward varchar(100) not null);");
		builder.Append("create unique index if not exists guild_attend_index on INFO_GUILD_ATTEND(attend_no, guild_grade_no);");

		builder.Append("create table if not exists INFO_GUILD_DONATION(");
		builder.Append("donation_no integer unsigned not null primary key,");
		builder.Append("donation_type varchar(20) not null,");
		builder.Append("donation_min integer unsigned not null,");
		builder.Append("donation_max integer unsigned not null,");
		builder.Append("donation_per_coin float not null,");
		builder.Append("donation_per_point float not null);");
		
		builder.Append("create table if not exists INFO_GUILD_POINT(");
		builder.Append("guild_grade_no integer not null primary key,");
		builder.Append("guild_upgrade_point integer not null);");
				
		builder.Append("create table if not exists FLEXIBLE_GUILD_REGION_MAIN(");
		builder.Append("region_no integer not null primary key,");
		builder.Append("is_active integer not null);");
		
		// Keyed by the unique index on (region_no, region_sub_no).
		builder.Append("create table if not exists FLEXIBLE_GUILD_REGION_SUB(");
		builder.Append("region_no integer not null,");
		builder.Append("region_sub_no integer not null,");
		builder.Append("is_active integer not null);");
		builder.Append("create unique index if not exists region_sub_index on FLEXIBLE_GUILD_REGION_SUB(region_no, region_sub_no);");

		builder.Append("create table if not exists INFO_GUILD_SHOP(");
		builder.Append("item_no integer not null primary key,");
		builder.Append("item_grade_count varchar(200) not null,");
		builder.Append("item_tab integer not null,");
		builder.Append("beyond_level integer not null);");		
		
		// activated defaults to 0 only when an insert leaves it out; setPieceInfo always supplies
		// all five values, so the default is not used there.
		builder.Append("create table if not exists INFO_PIECE(");
		builder.Append("piece_no integer not null primary key,");
		builder.Append("piece_type varchar(20) not null,");
		builder.Append("piece_complete_no integer not null,");
		builder.Append("piece_need_count integer not null,");
		builder.Append("activated integer not null default 0);");
		
		builder.Append("create table if not exists INFO_RANDOM_BOX(");
		builder.Append("box_no integer not null primary key,");
		builder.Append("box_data varchar(2000) not null);");
			
		// Six columns; setQuestBeginerInfo quotes quick_data and link_quick_data and writes the
		// rest as integers.
		builder.Append("create table if not exists INFO_QUEST_BEGINER(");
		builder.Append("quest_beginer_no integer not null primary key,");
		builder.Append("quick_data varchar(200) not null,");		
		builder.Append("target_quest_no integer not null,");	
		builder.Append("link_quick_data varchar(200) not null,");
		builder.Append("link_quest_no integer not null,");
		builder.Append("extra_guide integer not null);");
		
		// Keyed by the unique index on (stage_main_no, stage_level).
		builder.Append("create table if not exists INFO_STAGE_QUEST(");
		builder.Append("stage_main_no integer not null,");
		builder.Append("stage_level integer not null,");
		builder.Append("quest_no integer not null);");
		builder.Append("create unique index if not exists info_stage_quest_index on INFO_STAGE_QUEST(stage_main_no, stage_level);");

		// Nine columns with is_new before option; the 1.1.9 block rebuilds it without is_new and
		// with a trailing enabled column, which is the order setCreatureCostumeInfo writes in.
		builder.Append("create table if not exists INFO_CREATURE_COSTUME(");
		builder.Append("costume_no integer not null primary key,");
		builder.Append("creature_costume_no integer not null,");
		builder.Append("creature_no integer not null,");
		builder.Append("need_rarity integer not null,");
		builder.Append("costume_type integer not null,");
		builder.Append("buy_price integer not null,");
		builder.Append("buy_type varchar(30) not null,");
		builder.Append("is_new integer not null,");
		builder.Append("option varchar(200) not null);");
		builder.Append("create unique index if not exists creature_custume_index on INFO_CREATURE_COSTUME(costume_no, creature_no);");
		
		builder.Append("create table if not exists INFO_RECYCLE_SHOP(");
		builder.Append("recycle_no integer not null primary key,");
		builder.Append("item_no integer not null,");
		builder.Append("price_type varchar(30) not null,");
		builder.Append("price integer not null);");

		builder.Append("create table if not exists INFO_DAYDUNGEON(");
		builder.Append("dungeon_id integer not null primary key,");
		builder.Append("dungeon_attribute integer not null);");

		// Composite primary key (dungeon_id, dungeon_level), so replacing a row needs both values
		// to match.
		builder.Append("create table if not exists INFO_DAYDUNGEON_DATA(");
		builder.Append("dungeon_id integer not null,");
		builder.Append("dungeon_level integer not null,");
		builder.Append("dungeon_boss_no integer not null,");
		builder.Append("dungeon_reward_info varchar(200) not null,");
		builder.Append("primary key(dungeon_id, dungeon_level));");

		builder.Append("create table if not exists INFO_DAYDUNGEON_LEVEL(");
		builder.Append("dungeon_level integer not null primary key,");
		builder.Append("dungeon_stamina integer not null,");
		builder.Append("dungeon_chance_value integer not null,");
		builder.Append("buff_level integer not null,");
		builder.Append("dungeon_power integer not null);");

		// dungeon_id here is varchar(50), unlike the integer dungeon_id of the other day-dungeon
		// tables.
		builder.Append("create table if not exists INFO_DAYDUNGEON_ORDER(");
		builder.Append("day integer not null primary key,");
		builder.Append("dungeon_id varchar(50) not null);");
		
		builder.Append("create table if not exists INFO_CASH_BONUS(");
		builder.Append("item_no integer not null primary key,");
		builder.Append("base_count integer not null,");
		builder.Append("bonus_count integer not null);");
		
		builder.Append("create table if not exists INFO_OPEN_CONTENT(");
		builder.Append("content_no integer not null primary key,");
		builder.Append("content_key varchar(50) not null,");
		builder.Append("stage_main_no integer not null,");
		builder.Append("stage_sub_no integer not null);");
		
		// The date defaults apply only when an insert omits the columns; both setContentCreature
		// and the 1.1.29 block supply all four values.
		builder.Append("create table if not exists FLEXIBLE_CONTENT_CREATURE(");
		builder.Append("creature_no integer not null primary key,");
		builder.Append("creature_enable integer not null,");
		builder.Append("enable_start datetime not null default '1970-01-01 00:00:00',");
		builder.Append("enable_end datetime not null default '2080-01-01 00:00:00');");
		
		// Two columns here; the 1.1.9 block adds end_new_date, the third value
		// setContentCreatureCostume writes.
		builder.Append("create table if not exists FLEXIBLE_CONTENT_CREATURE_COSTUME(");
		builder.Append("costume_no integer not null primary key,");
		builder.Append("active integer not null);");
		
		builder.Append("create table if not exists FLEXIBLE_CONTENT_BOOK_ETC(");
		builder.Append("book_no integer not null primary key,");
		builder.Append("active integer not null);");
		
		builder.Append("create table if not exists FLEXIBLE_CONTENT_STAGE(");
		builder.Append("stage_main_no integer not null,");
		builder.Append("stage_sub_no integer not null,");
		builder.Append("active integer not null);");
		builder.Append("create unique index if not exists content_stage_index on FLEXIBLE_CONTENT_STAGE(stage_main_no, stage_sub_no);");
		
		builder.Append("create table if not exists FLEXIBLE_CONTENT_OPEN(");
		builder.Append("content_no integer not null primary key,");
		builder.Append("content_key varchar(50) not null,");
		builder.Append("enabled integer not null);");
		
		// new_todo defaults to 1 when an insert leaves it out.
		builder.Append("create table if not exists INFO_USER_SPECIAL_QUEST_NEWICON(");
		builder.Append("quest_no integer not null primary key,");
		builder.Append("last_date varchar(20) not null,");
		builder.Append("new_todo integer not null default 1);");
		#endregion
		// The whole per-server script runs as one ExecuteScript call on the database passed in.
		db.ExecuteScript(builder.ToString());		
	}
	#endregion

	/// <summary>
	/// Migrates only the server databases, one after the other; the main database is not versioned
	/// here.
	/// </summary>
	public void UpdateDB()
	{		
		for(int i = 0 ; i < ServerDatabaseList.Count; ++i)
		{	
			this.UpdateDB(ServerDatabaseList[i]);
		}
	}

	#region
	/// <summary>
	/// Reads the stored "GameVersion" once, then walks version blocks in ascending order. Each
	/// block that runs rebuilds a table (rename to *_OLD, create the new layout, copy rows, drop
	/// *_OLD) and then records its own version in INFO_USER_CLIENT.
	/// </summary>
	private void UpdateDB(SqliteDatabase db)
	{	
		string key = "GameVersion";
		
		string targetVersion = null;
		
		// Looks up the version row in the database being migrated, not in the currently selected
		// server database.
		DataTable table = db.ExecuteQuery(DataBaseBuilder.AppendFormat("select * from INFO_USER_CLIENT where info_name = '{0}'", key).ToString());
		
		if(table.Rows.Count > 0)
		{
			// info_data is declared not null, so an existing row gives a string for the cast.
			targetVersion = (string)table.Rows[0]["info_data"];
		}
		
		// A missing row or empty value counts as "1.0.0"; on a new file every block below is
		// checked against that value.
		string myVersion = string.IsNullOrEmpty(targetVersion) ? "1.0.0" : targetVersion;
		// Reassigned before each block; also the value written as the new stored version.
		string currentVersion = null;
		
		#region 1.1.9
		// Produces "1.1.9".
		currentVersion = string.Format("{0}.{1}.{2}", "1", "1", "9");
		
		// myVersion is not updated after a block writes a newer version, so every later block is
		// still tested against the version read at the start of this call.
		if(SingleInstance<GameManager>.Instance.IsHighVersion(myVersion, currentVersion) == false)
		{
			// Renaming keeps the existing rows in INFO_CREATURE_COSTUME_OLD until they are copied
			// into the new layout.
			db.ExecuteScript("alter table INFO_CREATURE_COSTUME rename to INFO_CREATURE_COSTUME_OLD");
			
			// The create script is built in CommonNew.StrBuilder1, not in DataBaseBuilder.
			StringBuilder builder = CommonNew.StrBuilder1;
			builder.Append("create table if not exists INFO_CREATURE_COSTUME(");
			builder.Append("costume_no integer not null primary key,");
			builder.Append("creature_costume_no integer not null,");
			builder.Append("creature_no integer not null,");
			builder.Append("need_rarity integer not null,");
			builder.Append("costume_type integer not null,");
			builder.Append("buy_price integer not null,");
			builder.Append("buy_type varchar(30) not null,");
			builder.Append("option varchar(200) not null,");
			builder.Append("enabled integer not null);");
			builder.Append("create unique index if not exists creature_custume_index on INFO_CREATURE_COSTUME(costume_no, creature_no);");
			db.ExecuteScript(builder.ToString());
			
			// Copies every column the old and new layouts share; is_new is dropped and enabled is
			// set to 1 for each copied row.
			db.ExecuteScript("insert into INFO_CREATURE_COSTUME(costume_no, creature_costume_no, creature_no, need_rarity, costume_type, buy_price, buy_type, option, enabled) select costume_no, creature_costume_no, creature_no, need_rarity, costume_type, buy_price, buy_type, option, 1 from INFO_CREATURE_COSTUME_OLD");
			// Dropped only after the copy, so the rows exist in one of the two tables at every
			// step.
			db.ExecuteScript("drop table INFO_CREATURE_COSTUME_OLD");
			
			// Second table changed by the 1.1.9 block, rebuilt the same rename, create, copy, drop
			// way.
			db.ExecuteScript("alter table FLEXIBLE_CONTENT_CREATURE_COSTUME rename to FLEXIBLE_CONTENT_CREATURE_COSTUME_OLD");
			
			builder = CommonNew.StrBuilder1;
			builder.Append("create table if not exists FLEXIBLE_CONTENT_CREATURE_COSTUME(");
			builder.Append("costume_no integer not null primary key,");
			builder.Append("active integer not null,");
			builder.Append("end_new_date datetime not null default '1970-01-01 00:00:00');");
			db.ExecuteScript(builder.ToString());
			
			// Only costume_no and active are listed, so each copied row gets end_new_date from its
			// '1970-01-01 00:00:00' default.
			db.ExecuteScript("insert into FLEXIBLE_CONTENT_CREATURE_COSTUME(costume_no, active) select costume_no, active from FLEXIBLE_CONTENT_CREATURE_COSTUME_OLD");
			db.ExecuteScript("drop table FLEXIBLE_CONTENT_CREATURE_COSTUME_OLD");
			
			// info_name is the primary key, so "insert or replace" keeps a single GameVersion row
			// holding 1.1.9.
			db.ExecuteScript(DataBaseBuilder.AppendFormat("insert or replace into INFO_USER_CLIENT values('{0}', '{1}')", key, currentVersion).ToString());
		}
		#endregion
		#region 1.1.17
		// Produces "1.1.17".
		currentVersion = string.Format("{0}.{1}.{2}", "1", "1", "17");
		
		if(SingleInstance<GameManager>.Instance.IsHighVersion(myVersion, currentVersion) == false)
		{
			// INFO_BUFF gains buff_content, the seventh value setBuffInfo writes.
			db.ExecuteScript("alter table INFO_BUFF rename to INFO_BUFF_OLD");
			
			StringBuilder builder = CommonNew.StrBuilder1;
			builder.Append("create table if not exists INFO_BUFF(");
			builder.Append("buff_no integer not null primary key,");
			builder.Append("buff_type varchar(20) not null,");
			builder.Append("buff_detail_type varchar(20) not null,");
			builder.Append("buff_value integer not null,");
			builder.Append("buff_count integer not null,");
			builder.Append("buff_increase_price integer not null,");
		    builder.Append("buff_content varchar(50) not null);");
			db.ExecuteScript(builder.ToString());
			
			// The select lists the six old columns plus '' for the new not-null buff_content.
			db.ExecuteScript("insert into INFO_BUFF select buff_no, buff_type, buff_detail_type, buff_value, buff_count, buff_increase_price, '' from INFO_BUFF_OLD");
			db.ExecuteScript("drop table INFO_BUFF_OLD");
			
			// Records 1.1.17 in the same single row.
			db.ExecuteScript(DataBaseBuilder.AppendFormat("insert or replace into INFO_USER_CLIENT values('{0}', '{1}')", key, currentVersion).ToString());
		}
		#endregion
		#region 1.1.18
		// Produces "1.1.18".
		currentVersion = string.Format("{0}.{1}.{2}", "1", "1", "18");

		if(SingleInstance<GameManager>.Instance.IsHighVersion(myVersion, currentVersion) == false)
		{
			// INFO_BOOK_ETC grows from one column to three.
			db.ExecuteScript("alter table INFO_BOOK_ETC rename to INFO_BOOK_ETC_OLD");
			
			StringBuilder builder = CommonNew.StrBuilder1;
			builder.Append("create table if not exists INFO_BOOK_ETC(");
			builder.Append("book_no integer primary key not null,");
			builder.Append("book_order integer not null default 0,");
			builder.Append("is_area integer not null default 0);");
			db.ExecuteScript(builder.ToString());
			
			// Both new columns start at 0 for each existing book_no.
			db.ExecuteScript(string.Format("insert into INFO_BOOK_ETC select book_no, 0, 0 from INFO_BOOK_ETC_OLD"));
			db.ExecuteScript("drop table INFO_BOOK_ETC_OLD");
			
			db.ExecuteScript(DataBaseBuilder.AppendFormat("insert or replace into INFO_USER_CLIENT values('{0}', '{1}')", key, currentVersion).ToString());
		}
		#endregion
		#region 1.1.29
		// Produces "1.1.29".
		currentVersion = string.Format("{0}.{1}.{2}", "1", "1", "29");
		
		if(SingleInstance<GameManager>.Instance.IsHighVersion(myVersion, currentVersion) == false)
		{
			// Rebuilds FLEXIBLE_CONTENT_CREATURE with the same four columns initTable declares.
			db.ExecuteScript("alter table FLEXIBLE_CONTENT_CREATURE rename to FLEXIBLE_CONTENT_CREATURE_OLD");
			
			StringBuilder builder = CommonNew.StrBuilder1;
			builder.Append("create table if not exists FLEXIBLE_CONTENT_CREATURE(");
			builder.Append("creature_no integer not null primary key,");
			builder.Append("creature_enable integer not null,");
			builder.Append("enable_start datetime not null default '1970-01-01 00:00:00',");
			builder.Append("enable_end datetime not null default '2080-01-01 00:00:00');");
			db.ExecuteScript(builder.ToString());
			
			// Only creature_no and creature_enable are read from the old table; the date columns
			// are written as fixed bounds, so any dates an existing row had are reset to them.
			db.ExecuteScript("insert into FLEXIBLE_CONTENT_CREATURE select creature_no, creature_enable, '1970-01-01 00:00:00', '2080-01-01 00:00:00' from FLEXIBLE_CONTENT_CREATURE_OLD");
			db.ExecuteScript("drop table FLEXIBLE_CONTENT_CREATURE_OLD");

			db.ExecuteScript(DataBaseBuilder.AppendFormat("insert or replace into INFO_USER_CLIENT values('{0}', '{1}')", key, currentVersion).ToString());
		}
		#endregion
		#region 1.1.29
		// Same version and same statements as the block above; both test the same myVersion, so
		// they run together or not at all, and the second pass rebuilds the table again with the
		// same columns and dates.
		currentVersion = string.Format("{0}.{1}.{2}", "1", "1", "29");
		
		if(SingleInstance<GameManager>.Instance.IsHighVersion(myVersion, currentVersion) == false)
		{
			db.ExecuteScript("alter table FLEXIBLE_CONTENT_CREATURE rename to FLEXIBLE_CONTENT_CREATURE_OLD");
			
			StringBuilder builder = CommonNew.StrBuilder1;
			builder.Append("create table if not exists FLEXIBLE_CONTENT_CREATURE(");
			builder.Append("creature_no integer not null primary key,");
			builder.Append("creature_enable integer not null,");
			builder.Append("enable_start datetime not null default '1970-01-01 00:00:00',");
			builder.Append("enable_end datetime not null default '2080-01-01 00:00:00');");
			db.ExecuteScript(builder.ToString());
			
			db.ExecuteScript("insert into FLEXIBLE_CONTENT_CREATURE select creature_no, creature_enable, '1970-01-01 00:00:00', '2080-01-01 00:00:00' from FLEXIBLE_CONTENT_CREATURE_OLD");
			db.ExecuteScript("drop table FLEXIBLE_CONTENT_CREATURE_OLD");

			db.ExecuteScript(DataBaseBuilder.AppendFormat("insert or replace into INFO_USER_CLIENT values('{0}', '{1}')", key, currentVersion).ToString());
		}
		#endregion
		#region 1.1.30
		// Produces "1.1.30".
		currentVersion = string.Format("{0}.{1}.{2}", "1", "1", "30");
		
		if(SingleInstance<GameManager>.Instance.IsHighVersion(myVersion, currentVersion) == false)
		{
			// INFO_ITEM gains is_resource, the tenth value setItemInfo writes.
			db.ExecuteScript("alter table INFO_ITEM rename to INFO_ITEM_OLD");
			
			StringBuilder builder = CommonNew.StrBuilder1;
			builder.Append("create table if not exists INFO_ITEM(");
			builder.Append("item_no integer primary key,");
			builder.Append("item_name_key varchar(50) not null,");
			builder.Append("item_img varchar(100) not null,");
			builder.Append("item_type varchar(30) not null,");
			builder.Append("item_rarity integer not null,");
			builder.Append("item_param integer not null,");
			builder.Append("item_buy varchar(300) not null,");
			builder.Append("item_pay_key integer unsigned not null,");
			builder.Append("item_is_event integer unsigned not null,");
			builder.Append("is_resource integer unsigned not null);");			
			builder.Append("create index if not exists item_rarity_index on INFO_ITEM(item_rarity);");
			builder.Append("create index if not exists item_type_index on INFO_ITEM(item_type);");
			db.ExecuteScript(builder.ToString());
			
			// "select *, 0" maps columns by position, so the old table must have exactly the nine
			// initTable columns in that order; is_resource starts at 0.
			db.ExecuteScript("insert into INFO_ITEM select *, 0 from INFO_ITEM_OLD");
			db.ExecuteScript("drop table INFO_ITEM_OLD");
			
			db.ExecuteScript(DataBaseBuilder.AppendFormat("insert or replace into INFO_USER_CLIENT values('{0}', '{1}')", key, currentVersion).ToString());
		}
		#endregion
		#region 1.2.3
		// Produces "1.2.3".
		currentVersion = string.Format("{0}.{1}.{2}", "1", "2", "3");

		if(SingleInstance<GameManager>.Instance.IsHighVersion(myVersion, currentVersion) == false)
		{
			// Replaces is_area with book_type, keeping the values.
			db.ExecuteScript("alter table INFO_BOOK_ETC rename to INFO_BOOK_ETC_OLD");

			StringBuilder builder = CommonNew.StrBuilder1;
			builder.Append("create table if not exists INFO_BOOK_ETC(");
			builder.Append("book_no integer primary key not null,");
			builder.Append("book_order integer not null default 0,");
			builder.Append("book_type integer not null default 0);");
			db.ExecuteScript(builder.ToString());

			// Reads is_area, so the old table needs the layout the 1.1.18 block creates; each old
			// is_area value becomes book_type.
			db.ExecuteScript(string.Format("insert into INFO_BOOK_ETC select book_no, book_order, is_area from INFO_BOOK_ETC_OLD"));
			db.ExecuteScript("drop table INFO_BOOK_ETC_OLD");

			db.ExecuteScript(DataBaseBuilder.AppendFormat("insert or replace into INFO_USER_CLIENT values('{0}', '{1}')", key, currentVersion).ToString());
			
		}
		#endregion
	}
	#endregion

	/// <summary>
	/// Pattern shared by every set* method below: skip when the key is absent or empty, cut the
	/// rows into chunks of 500, build one "insert or replace … select … UNION select …" per chunk
	/// and run it on the selected server database. Values map to columns by position. Here each row
	/// holds three integers: item_no, base_count, bonus_count.
	/// </summary>
	private void setInfoCashBonus(JSONNode data)
	{		
		if(data["info_cash_bonus"] != null && data["info_cash_bonus"].Count>0)
		{
			JSONNode _data = data["info_cash_bonus"];
			// For example, 1203 rows become chunks of 500, 500 and 203, i.e. three statements.
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);

			for(int j=0; j<splitted.Count; j++)
			{	
				// The outer _data now refers to the current chunk; the original node is no longer
				// needed.
				_data = splitted[j];
				
				// Taken once per chunk, which empties the shared buffer left over from the
				// previous statement.
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_CASH_BONUS ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						// Plain UNION also removes rows that are identical in every value within a
						// chunk.
						builder.AppendFormat(" UNION ");
					}
					// A row [3001, 10, 2] becomes "select 3001, 10, 2"; two rows give "insert or
					// replace into INFO_CASH_BONUS select 3001, 10, 2 UNION select 3002, 20, 5".
					builder.AppendFormat("select {0}, {1}, {2}", _data[i][0].AsInt, _data[i][1].AsInt, _data[i][2].AsInt);						
				}
				
				// Sent to the database chosen by GameManager.ServerType at this moment.
				ExecuteNonQuery(builder.ToString());	
			}
		}		
	}

	/// <summary>
	/// Fills the four day-dungeon tables from four separate keys; each is checked on its own, so a
	/// payload with only some keys updates only those tables.
	/// </summary>
	private void setINFO_DAYDUNGEON(JSONNode data)
	{		
		if(data["info_daydungeon"] != null && data["info_daydungeon"].Count > 0)
		{
			JSONNode _data = data["info_daydungeon"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);

			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_DAYDUNGEON ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					// Two integers: dungeon_id and dungeon_attribute.
					builder.AppendFormat("select {0}, {1}", _data[i][0].AsInt,  _data[i][1].AsInt);						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
		
		// Rows replace each other only when both dungeon_id and dungeon_level match, the table's
		// composite key.
		if(data["info_daydungeon_data"] != null && data["info_daydungeon_data"].Count > 0)
		{
			JSONNode _data = data["info_daydungeon_data"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);

			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_DAYDUNGEON_DATA ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					// The fourth value is the reward text, escaped and quoted; the first three are
					// dungeon_id, dungeon_level and dungeon_boss_no.
					builder.AppendFormat("select {0}, {1}, {2}, '{3}'", _data[i][0].AsInt,  _data[i][1].AsInt,  _data[i][2].AsInt,  EscapeText(_data[i][3].Value));						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
		
		if(data["info_daydungeon_level"] != null && data["info_daydungeon_level"].Count > 0)
		{
			JSONNode _data = data["info_daydungeon_level"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);

			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_DAYDUNGEON_LEVEL ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					// Five integers matching dungeon_level, dungeon_stamina, dungeon_chance_value,
					// buff_level and dungeon_power.
					builder.AppendFormat("select {0}, {1}, {2}, {3}, {4}", _data[i][0].AsInt,  _data[i][1].AsInt,  _data[i][2].AsInt,  _data[i][3].AsInt,  _data[i][4].AsInt);						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
		
		if(data["info_daydungeon_order"] != null && data["info_daydungeon_order"].Count > 0)
		{
			JSONNode _data = data["info_daydungeon_order"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_DAYDUNGEON_ORDER ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					// dungeon_id is written as quoted text because this table declares it varchar.
					builder.AppendFormat("select {0}, '{1}'", _data[i][0].AsInt,  EscapeText(_data[i][1].Value));						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}

	/// <summary>
	/// Fills INFO_CREATURE from "info_creature"; positions 0 to 3 are parsed as integers, positions
	/// 4 and 5 are placed unquoted as the node's text, so those must read as numbers for the
	/// statement to parse.
	/// </summary>
	private void setCreatureInfo(JSONNode data)
	{	
		if(data["info_creature"] != null && data["info_creature"].Count > 0)
		{
			JSONNode _data = data["info_creature"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_CREATURE ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0}, {1}, {2}, {3} ,{4}, {5}", _data[i][0].AsInt, _data[i][1].AsInt, _data[i][2].AsInt, _data[i][3].AsInt, _data[i][4].Value, _data[i][5].Value); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}
	/// <summary>
	/// Fills INFO_CREATURE_STATUS from "info_creature_status" with eleven values per row.
	/// </summary>
	private void setCreatureInfoStatus(JSONNode data)
	{	
		if(data["info_creature_status"] != null && data["info_creature_status"].Count > 0)
		{
			JSONNode _data = data["info_creature_status"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);

			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_CREATURE_STATUS ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					// Positions 2 to 4 use AsFloat for the three float rate columns; 8 and 9 are
					// the escaped transmission data and info JSON; 10 is script_no.
					builder.AppendFormat("select {0}, {1}, {2}, {3}, {4}, {5}, {6}, {7},'{8}','{9}',{10}", 
												_data[i][0].AsInt, 
												_data[i][1].AsInt, 
												_data[i][2].AsFloat, 
												_data[i][3].AsFloat, 
												_data[i][4].AsFloat, 
												_data[i][5].AsInt, 
												_data[i][6].AsInt, 
												_data[i][7].AsInt,
												EscapeText(_data[i][8].Value),
												EscapeText(_data[i][9].Value),
										        _data[i][10].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}

	/// <summary>
	/// Fills INFO_CREATURE_TRANSMISSION; a row replaces an older one when its (transmission_no,
	/// level) pair matches through the unique index.
	/// </summary>
	private void setCreatureInfoTransmission(JSONNode data)
	{	
		if(data["info_creature_transmission"] != null && data["info_creature_transmission"].Count>0)
		{
			JSONNode _data = data["info_creature_transmission"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_CREATURE_TRANSMISSION ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					// Three integers: transmission_no, level, transmission_value.
					builder.AppendFormat("select {0}, {1},{2}", _data[i][0].AsInt, _data[i][1].AsInt, _data[i][2].AsInt);						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}
	
	/// <summary>
	/// Fills INFO_CREATURE_TRANSMISSION_LIMIT with four integers; rows replace by
	/// transmission_limit_no.
	/// </summary>
	private void setCreatureInfoTransmissionLimit(JSONNode data)
	{	
		if(data["info_creature_transmission_limit"] != null && data["info_creature_transmission_limit"].Count>0)
		{
			JSONNode _data = data["info_creature_transmission_limit"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_CREATURE_TRANSMISSION_LIMIT ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0}, {1}, {2}, {3}", _data[i][0].AsInt, _data[i][1].AsInt, _data[i][2].AsInt, _data[i][3].AsInt);						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}
	
	/// <summary>
	/// Fills INFO_ITEM with ten values per row, so the table must already have the is_resource
	/// column from the 1.1.30 rebuild.
	/// </summary>
	private void setItemInfo(JSONNode data)
	{	
		if(data["info_item"] != null && data["info_item"].Count > 0)
		{
			JSONNode _data = data["info_item"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_ITEM ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					// Strings at positions 1, 2, 3 and 6 (name key, image, type, buy) are escaped
					// and quoted; the rest are integers.
					builder.AppendFormat("select {0},'{1}','{2}','{3}',{4}, {5}, '{6}',{7},{8},{9}", _data[i][0].AsInt, EscapeText(_data[i][1].Value), EscapeText(_data[i][2].Value), EscapeText(_data[i][3].Value), _data[i][4].AsInt, _data[i][5].AsInt, EscapeText(_data[i][6].Value), _data[i][7].AsInt, _data[i][8].AsInt, _data[i][9].AsInt);
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}
	
	/// <summary>
	/// Fills INFO_EQUIP; integers at positions 0, 3 and 4, escaped quoted text elsewhere.
	/// </summary>
	private void setEquipInfo(JSONNode data)
	{	
		if(data["info_equip"] != null && data["info_equip"].Count > 0)
		{
			JSONNode _data = data["info_equip"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_EQUIP ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},'{1}','{2}',{3},{4},'{5}', '{6}'", _data[i][0].AsInt, EscapeText(_data[i][1].Value), EscapeText(_data[i][2].Value), _data[i][3].AsInt, _data[i][4].AsInt, EscapeText(_data[i][5].Value), EscapeText(_data[i][6].Value)); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}	
		}
	}
	
	/// <summary>
	/// Fills INFO_COMBINE: combine_no, quoted combine_data, combine_result, combine_price.
	/// </summary>
	private void setCombineInfo(JSONNode data)
	{	
		if(data["info_combine"] != null && data["info_combine"].Count > 0)
		{
			JSONNode _data = data["info_combine"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_COMBINE ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},'{1}',{2}, {3}", _data[i][0].AsInt, EscapeText(_data[i][1].Value), _data[i][2].AsInt, _data[i][3].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}

	/// <summary>
	/// Fills INFO_CLIENT with name/value string pairs; an existing info_name gets its value
	/// replaced.
	/// </summary>
	private void setClientInfo(JSONNode data)
	{		
		if(data["info_client"] != null && data["info_client"].Count > 0)
		{
			JSONNode _data = data["info_client"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);		
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_CLIENT ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select '{0}','{1}'", EscapeText(_data[i][0].Value), EscapeText(_data[i][1].Value)); 						
				}
				
				ExecuteNonQuery(builder.ToString());
			}	
		}
	}
	
	/// <summary>
	/// Same as setClientInfo but for FLEXIBLE_CLIENT, read from "flexible_client".
	/// </summary>
	private void setFlexibleClientInfo(JSONNode data)
	{		
		if(data["flexible_client"] != null && data["flexible_client"].Count > 0)
		{
			JSONNode _data = data["flexible_client"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);

			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into FLEXIBLE_CLIENT ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select '{0}','{1}'", EscapeText(_data[i][0].Value), EscapeText(_data[i][1].Value)); 						
				}
				
				ExecuteNonQuery(builder.ToString());
			}	
		}
	}
	
	/// <summary>
	/// Fills INFO_STAGE; rows replace by their (stage_main_no, stage_sub_no) pair.
	/// </summary>
	private void setStageInfo(JSONNode data)
	{	
		if(data["info_stage"] != null && data["info_stage"].Count > 0)
		{
			JSONNode _data = data["info_stage"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_STAGE ");				
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},{1},'{2}'", _data[i][0].AsInt, _data[i][1].AsInt, EscapeText(_data[i][2].Value)); 						
				}
				
				ExecuteNonQuery(builder.ToString());
			}	
		}
	}
	
	/// <summary>
	/// Fills INFO_STAGE_AREA with three integers per row, keyed by area_no.
	/// </summary>
	private void setStageAreaInfo(JSONNode data)
	{		
		if(data["info_stage_area"] != null && data["info_stage_area"].Count > 0)
		{
			JSONNode _data = data["info_stage_area"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_STAGE_AREA ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},{1},{2}", _data[i][0].AsInt, _data[i][1].AsInt, _data[i][2].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}
	
	/// <summary>
	/// Fills INFO_STAGE_DATA; a row replaces an older one when main number, sub number and level
	/// all match.
	/// </summary>
	private void setStageDataInfo(JSONNode data)
	{
		if(data["info_stage_data"] != null && data["info_stage_data"].Count > 0)
		{
			JSONNode _data = data["info_stage_data"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_STAGE_DATA ");				
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					// Twelve values: six integers, quoted monsters list, clear count, three quoted
					// texts (reward, bonus type, limit scenario), then buff level.
					builder.AppendFormat("select {0},{1},{2},{3},{4},{5},'{6}',{7},'{8}','{9}','{10}', {11}", _data[i][0].AsInt, _data[i][1].AsInt, _data[i][2].AsInt, _data[i][3].AsInt, _data[i][4].AsInt, _data[i][5].AsInt, EscapeText(_data[i][6].Value), _data[i][7].AsInt, EscapeText(_data[i][8].Value), EscapeText(_data[i][9].Value), EscapeText(_data[i][10].Value), _data[i][11].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}	
		}		
	}
	
	/// <summary>
	/// Fills INFO_QUEST: integer key, eight escaped texts, then quest_active and quest_order.
	/// </summary>
	private void setQuestInfo(JSONNode data)
	{	
		if(data["info_quest"] != null && data["info_quest"].Count > 0)
		{
			JSONNode _data = data["info_quest"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_QUEST ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},'{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}', {9},{10}", _data[i][0].AsInt, EscapeText(_data[i][1].Value), EscapeText(_data[i][2].Value), EscapeText(_data[i][3].Value), EscapeText(_data[i][4].Value), EscapeText(_data[i][5].Value), EscapeText(_data[i][6].Value), EscapeText(_data[i][7].Value), EscapeText(_data[i][8].Value), _data[i][9].AsInt, _data[i][10].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}
	
	/// <summary>
	/// Fills INFO_BOOK_ETC with three integers, which matches the layout only after the 1.1.18 and
	/// 1.2.3 rebuilds.
	/// </summary>
	private void setBookEtcInfo(JSONNode data)
	{		
		if(data["info_book_etc"] != null && data["info_book_etc"].Count > 0)
		{
			JSONNode _data = data["info_book_etc"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_BOOK_ETC ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0}, {1}, {2}", _data[i][0].AsInt, _data[i][1].AsInt, _data[i][2].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}
	
	/// <summary>
	/// Fills INFO_SCENARIO: three integers and the quoted scenario_condition.
	/// </summary>
	private void setScenarioInfo(JSONNode data)
	{	
		if(data["info_scenario"] != null && data["info_scenario"].Count > 0)
		{
			JSONNode _data = data["info_scenario"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_SCENARIO ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},{1},{2},'{3}'", _data[i][0].AsInt, _data[i][1].AsInt, _data[i][2].AsInt, EscapeText(_data[i][3].Value)); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}

	/// <summary>
	/// Fills INFO_RARITY_PULL: integer key, three escaped texts, five integers.
	/// </summary>
	private void setRarityPullInfo(JSONNode data)
	{	
		if(data["info_rarity_pull"] != null && data["info_rarity_pull"].Count > 0)
		{
			JSONNode _data = data["info_rarity_pull"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_RARITY_PULL ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},'{1}','{2}','{3}',{4},{5},{6},{7},{8}", _data[i][0].AsInt, EscapeText(_data[i][1].Value), EscapeText(_data[i][2].Value), EscapeText(_data[i][3].Value), _data[i][4].AsInt, _data[i][5].AsInt, _data[i][6].AsInt, _data[i][7].AsInt, _data[i][8].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}
	
	/// <summary>
	/// Fills INFO_SEASON_REWARD: integer key and three escaped texts.
	/// </summary>
	private void setSeasonRewardInfo(JSONNode data)
	{		
		if(data["info_season_reward"] != null && data["info_season_reward"].Count > 0)
		{
			JSONNode _data = data["info_season_reward"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_SEASON_REWARD ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},'{1}', '{2}', '{3}'", _data[i][0].AsInt, EscapeText(_data[i][1].Value), EscapeText(_data[i][2].Value), EscapeText(_data[i][3].Value)); 						
				}
				
				ExecuteNonQuery(builder.ToString());
			}
		}
	}

	/// <summary>
	/// Fills INFO_ATTEND with attend_no and quoted attend_reward.
	/// </summary>
	private void setAttendInfo(JSONNode data)
	{	
		if(data["info_attend"] != null && data["info_attend"].Count > 0)
		{
			JSONNode _data = data["info_attend"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_ATTEND ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},'{1}'", _data[i][0].AsInt, EscapeText(_data[i][1].Value)); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}
	
	/// <summary>
	/// Fills INFO_BUFF with seven values; the last, buff_content, exists only after the 1.1.17
	/// rebuild.
	/// </summary>
	private void setBuffInfo(JSONNode data)
	{	
		if(data["info_buff"] != null && data["info_buff"].Count > 0)
		{
			JSONNode _data = data["info_buff"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_BUFF ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},'{1}', '{2}', {3}, {4}, {5},'{6}'", _data[i][0].AsInt, EscapeText(_data[i][1].Value), EscapeText(_data[i][2].Value), _data[i][3].AsInt, _data[i][4].AsInt, _data[i][5].AsInt, EscapeText(_data[i][6].Value)); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}	
	}

	/// <summary>
	/// Fills INFO_GIANT; positions 5, 8 and 9 are read with AsFloat to match the float columns, the
	/// others with AsInt.
	/// </summary>
	private void setGiantInfo(JSONNode data)
	{
		if(data["info_giant"] != null && data["info_giant"].Count > 0)
		{
			JSONNode _data = data["info_giant"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_GIANT ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},{1}, {2}, {3},{4},{5},{6},{7},{8},{9}", 
										 _data[i][0].AsInt, _data[i][1].AsInt, _data[i][2].AsInt, _data[i][3].AsInt, _data[i][4].AsInt,
						                 _data[i][5].AsFloat, _data[i][6].AsInt, _data[i][7].AsInt, _data[i][8].AsFloat, _data[i][9].AsFloat); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}	
	
	/// <summary>
	/// Fills INFO_USER_LEVEL_REWARD, one reward text per user_level.
	/// </summary>
	private void setUserLevelRewardInfo(JSONNode data)
	{		
		if(data["info_user_level_reward"] != null && data["info_user_level_reward"].Count > 0)
		{
			JSONNode _data = data["info_user_level_reward"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);

			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_USER_LEVEL_REWARD ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},'{1}'", _data[i][0].AsInt, EscapeText(_data[i][1].Value));	
				}
				
				ExecuteNonQuery(builder.ToString());
			}
		}		
	}

	/// <summary>
	/// Fills INFO_SHOP: shop_no, quoted shop_data, shop_refresh_time.
	/// </summary>
	private void setShopInfo(JSONNode data)
	{
		if(data["info_shop"] != null && data["info_shop"].Count > 0)
		{
			JSONNode _data = data["info_shop"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);

			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_SHOP ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},'{1}',{2}", _data[i][0].AsInt, EscapeText(_data[i][1].Value), _data[i][2].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());
			}
		}
	}

	/// <summary>
	/// Fills INFO_CURRENCY_SHOP; limit_count at position 1 is placed unquoted as the node's text,
	/// so it must read as a number.
	/// </summary>
	private void setCurrencyShopInfo(JSONNode data)
	{		
		if(data["info_currency_shop"] != null && data["info_currency_shop"].Count > 0)
		{
			JSONNode _data = data["info_currency_shop"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);			
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_CURRENCY_SHOP ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},{1},'{2}'", _data[i][0].AsInt, _data[i][1].Value, EscapeText(_data[i][2].Value)); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}
	
	/// <summary>
	/// Fills FLEXIBLE_CURRENCY_SHOP; enabled is placed unquoted as the node's text.
	/// </summary>
	private void setFlexibleCurrencyShopInfo(JSONNode data)
	{		
		if(data["flexible_currency_shop"] != null && data["flexible_currency_shop"].Count > 0)
		{
			JSONNode _data = data["flexible_currency_shop"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);			
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into FLEXIBLE_CURRENCY_SHOP ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},{1}", _data[i][0].AsInt, _data[i][1].Value); 						
				}
				
				ExecuteNonQuery(builder.ToString());
			}
		}
	}

	/// <summary>
	/// Fills INFO_TUTORIAL: two integers, four escaped texts, two integers.
	/// </summary>
	private void setTutorialInfo(JSONNode data)
	{		
		if(data["info_tutorial"] != null && data["info_tutorial"].Count > 0)
		{
			JSONNode _data = data["info_tutorial"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);			
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_TUTORIAL ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0}, {1},'{2}','{3}','{4}','{5}',{6}, {7}", _data[i][0].AsInt, _data[i][1].AsInt, EscapeText(_data[i][2].Value), EscapeText(_data[i][3].Value), EscapeText(_data[i][4].Value), EscapeText(_data[i][5].Value), _data[i][6].AsInt, _data[i][7].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}

	/// <summary>
	/// Fills INFO_GATE_DEFENCE with gate_no and two quoted lists.
	/// </summary>
	private void setGateDefenceInfo(JSONNode data)
	{		
		if(data["info_gate_defence"] != null && data["info_gate_defence"].Count > 0)
		{
			JSONNode _data = data["info_gate_defence"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);			
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_GATE_DEFENCE ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},'{1}','{2}'", _data[i][0].AsInt, EscapeText(_data[i][1].Value), EscapeText(_data[i][2].Value)); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}
	
	/// <summary>
	/// Fills INFO_GATE_DEFENCE_REWARD: gate_reward_no, gate_reward_count, quoted rewards.
	/// </summary>
	private void setGateDefenceRewardInfo(JSONNode data)
	{		
		if(data["info_gate_defence_reward"] != null && data["info_gate_defence_reward"].Count > 0)
		{
			JSONNode _data = data["info_gate_defence_reward"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);			
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_GATE_DEFENCE_REWARD ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},{1},'{2}'", _data[i][0].AsInt, _data[i][1].AsInt, EscapeText(_data[i][2].Value)); 						
				}
				
				ExecuteNonQuery(builder.ToString());
			}
		}
	}
	
	/// <summary>
	/// Fills INFO_CREATURE_SUMMON: two integers and two escaped lock texts.
	/// </summary>
	private void setCreatureSummonInfo(JSONNode data)
	{		
		if(data["info_creature_summon"] != null && data["info_creature_summon"].Count > 0)
		{
			JSONNode _data = data["info_creature_summon"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);			
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_CREATURE_SUMMON ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},{1},'{2}','{3}'", _data[i][0].AsInt, _data[i][1].AsInt, EscapeText(_data[i][2].Value), EscapeText(_data[i][3].Value)); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}
	
	/// <summary>
	/// Public and not part of setInfoData. Stores "FlexibleMailInfoUpdatedTime" through
	/// ClientDataManager before writing rows, stamps every row with that time and returns it;
	/// without the field the stamp and the return value are 0.
	/// </summary>
	public int setMailInfo(JSONNode data)
	{		
		JSONNode updateTime = data["FlexibleMailInfoUpdatedTime"];
		int myUpdateTime = 0;
		
		if(updateTime != null)
		{
			// Parsed once and reused for every row, so all mails in this payload share one
			// mail_update_time.
			myUpdateTime = updateTime.AsInt;
			SingleInstance<ClientDataManager>.Instance.setUserClientData("FlexibleMailInfoUpdatedTime", updateTime.Value);
				
		}		
		
		JSONNode _data = data["flexible_mail"];

		if(_data != null && _data.Count > 0)
		{
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);			
			
			for(int j=0; j<splitted.Count; j++)
			{	
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into FLEXIBLE_MAIL ");
				
				_data = splitted[j];
				
				for(int i = 0; i < _data.Count; i++)
				{	
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}					
					// Doubles single quotes, the same as EscapeText does for non-null text.
					string mailMessage = _data[i][2].Value.Replace("'", "''");
					// Type number, quoted language, quoted message, update time; rows replace by
					// (mail_type_no, mail_lang).
					builder.AppendFormat("select {0},'{1}','{2}', {3}", _data[i][0].AsInt, EscapeText(_data[i][1].Value), mailMessage, myUpdateTime);
      			}
				
				ExecuteNonQuery(builder.ToString());			
			}
		}
		
		return myUpdateTime;
	}
	
	/// <summary>
	/// Same flow as setMailInfo but for "MailInfoUpdatedTime" and INFO_SYSTEM_MAIL.
	/// </summary>
	public int setSystemMailInfo(JSONNode data)
	{		
		JSONNode updateTime = data["MailInfoUpdatedTime"];
		int myUpdateTime = 0;
		
		if(updateTime != null)
		{
			myUpdateTime = updateTime.AsInt;
			SingleInstance<ClientDataManager>.Instance.setUserClientData("MailInfoUpdatedTime", updateTime.Value);
			
		}		
		
		JSONNode _data = data["info_system_mail"];
		
		if(_data != null && _data.Count > 0)
		{
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);			
			
			for(int j=0; j<splitted.Count; j++)
			{	
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_SYSTEM_MAIL ");

				_data = splitted[j];
				
				for(int i = 0; i < _data.Count; i++)
				{	
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}					
					string mailMessage = _data[i][2].Value.Replace("'", "''");
					builder.AppendFormat("select {0},'{1}','{2}', {3}", _data[i][0].AsInt, EscapeText(_data[i][1].Value), mailMessage, myUpdateTime);
				}
				
				ExecuteNonQuery(builder.ToString());			
			}
		}
		
		return myUpdateTime;
	}
	
	/// <summary>
	/// Writes the access terms for the current GameLanguage to the main database; the lang primary
	/// key keeps one row per language.
	/// </summary>
	public void setAccessTerm(string Personal, string Service, string UpdateDate)
	{
		StringBuilder builder = DataBaseBuilder;
				  
		// Replace is called directly, so a null Personal or Service throws before anything is
		// written.
		Personal = Personal.Replace("'", "''");
		Service = Service.Replace("'", "''");

		// One select with four quoted values: language, personal text, service text, update date.
		builder.AppendFormat("insert or replace into INFO_CLIENT_ACCESS_TERMS select '{0}', '{1}', '{2}', '{3}' ", SingleInstance<GameManager>.Instance.GameLanguage, Personal, Service, EscapeText(UpdateDate));
		
		// Runs on MainDatabase, not on the selected server database.
		MainDatabase.ExecuteNonQuery(builder.ToString());				
	}

	/// <summary>
	/// Fills FLEXIBLE_PAYMENT_KEY; rows replace by (pay_key_no, pay_platform).
	/// </summary>
	private void setPayKeyInfo(JSONNode data)
	{		
		if(data["flexible_payment_key"] != null && data["flexible_payment_key"].Count>0)
		{
			JSONNode _data = data["flexible_payment_key"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into FLEXIBLE_PAYMENT_KEY ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},{1},'{2}',{3}", _data[i][0].AsInt, _data[i][1].AsInt, EscapeText(_data[i][2].Value), _data[i][3].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());				
			}
		}		
	}	
	
	/// <summary>
	/// Fills INFO_RUMBLE_BATTLE with three integers keyed by league_no.
	/// </summary>
	private void setRumbleBattleInfo(JSONNode data)
	{
		if(data["info_rumble_battle"] != null && data["info_rumble_battle"].Count > 0)
		{
			JSONNode _data = data["info_rumble_battle"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_RUMBLE_BATTLE ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},{1},{2}", _data[i][0].AsInt, _data[i][1].AsInt, _data[i][2].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}	
	}

	/// <summary>
	/// Fills INFO_GUILD_ATTEND; rows replace by (attend_no, guild_grade_no).
	/// </summary>
	private void setGuildAttendInfo(JSONNode data)
	{				
		if(data["info_guild_attend"] != null && data["info_guild_attend"].Count > 0)
		{
			JSONNode _data = data["info_guild_attend"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_GUILD_ATTEND ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},{1},'{2}'", _data[i][0].AsInt, _data[i][1].AsInt, EscapeText(_data[i][2].Value)); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}
	
	/// <summary>
	/// Fills INFO_GUILD_DONATION; the last two values use AsFloat for the per-coin and per-point
	/// columns.
	/// </summary>
	private void setGuildDonationInfo(JSONNode data)
	{			
		if(data["info_guild_donation"] != null && data["info_guild_donation"].Count > 0)
		{
			JSONNode _data = data["info_guild_donation"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_GUILD_DONATION ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},'{1}',{2},{3},{4},{5}", _data[i][0].AsInt, EscapeText(_data[i][1].Value), _data[i][2].AsInt, _data[i][3].AsInt, _data[i][4].AsFloat, _data[i][5].AsFloat); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}

	/// <summary>
	/// Fills INFO_GUILD_POINT: grade number and upgrade point.
	/// </summary>
	private void setGuildPointInfo(JSONNode data)
	{
		if(data["info_guild_point"] != null && data["info_guild_point"].Count > 0)
		{
			JSONNode _data = data["info_guild_point"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_GUILD_POINT ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},{1}", _data[i][0].AsInt, _data[i][1].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}
	
	/// <summary>
	/// Fills FLEXIBLE_GUILD_REGION_MAIN: region_no and is_active.
	/// </summary>
	private void setGuildRegionMainInfo(JSONNode data)
	{		
		if(data["flexible_guild_region_main"] != null && data["flexible_guild_region_main"].Count > 0)
		{
			JSONNode _data = data["flexible_guild_region_main"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into FLEXIBLE_GUILD_REGION_MAIN ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},{1}", _data[i][0].AsInt, _data[i][1].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}	
		}
	}
	
	/// <summary>
	/// Fills FLEXIBLE_GUILD_REGION_SUB; rows replace by (region_no, region_sub_no).
	/// </summary>
	private void setGuildRegionSubInfo(JSONNode data)
	{		
		if(data["flexible_guild_region_sub"] != null && data["flexible_guild_region_sub"].Count > 0)
		{
			JSONNode _data = data["flexible_guild_region_sub"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into FLEXIBLE_GUILD_REGION_SUB ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},{1},{2}", _data[i][0].AsInt, _data[i][1].AsInt, _data[i][2].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}
	
	/// <summary>
	/// Fills INFO_GUILD_SHOP: item_no, quoted item_grade_count, item_tab, beyond_level.
	/// </summary>
	private void setGuildShopInfo(JSONNode data)
	{		
		if(data["info_guild_shop"] != null && data["info_guild_shop"].Count > 0)
		{
			JSONNode _data = data["info_guild_shop"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_GUILD_SHOP ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},'{1}',{2},{3}", _data[i][0].AsInt, EscapeText(_data[i][1].Value), _data[i][2].AsInt, _data[i][3].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}	
		}
	}
	
	/// <summary>
	/// Fills INFO_PIECE with all five columns, including activated.
	/// </summary>
	private void setPieceInfo(JSONNode data)
	{		
		if(data["info_piece"] != null && data["info_piece"].Count > 0)
		{
			JSONNode _data = data["info_piece"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_PIECE ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},'{1}',{2},{3}, {4}", _data[i][0].AsInt, EscapeText(_data[i][1].Value), _data[i][2].AsInt, _data[i][3].AsInt, _data[i][4].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}	
		}
	}

	/// <summary>
	/// Fills INFO_RANDOM_BOX: box_no and quoted box_data.
	/// </summary>
	private void setRandomBoxInfo(JSONNode data)
	{		
		if(data["info_random_box"] != null && data["info_random_box"].Count > 0)
		{
			JSONNode _data = data["info_random_box"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_RANDOM_BOX ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},'{1}'", _data[i][0].AsInt, EscapeText(_data[i][1].Value)); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}
	
	/// <summary>
	/// Fills INFO_QUEST_BEGINER: texts at positions 1 and 3, integers elsewhere.
	/// </summary>
	private void setQuestBeginerInfo(JSONNode data)
	{		
		if(data["info_quest_beginer"] != null && data["info_quest_beginer"].Count > 0)
		{
			JSONNode _data = data["info_quest_beginer"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_QUEST_BEGINER ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},'{1}',{2},'{3}',{4} ,{5}", _data[i][0].AsInt, EscapeText(_data[i][1].Value), _data[i][2].AsInt, EscapeText(_data[i][3].Value), _data[i][4].AsInt, _data[i][5].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());
			}	
		}
	}
	
	/// <summary>
	/// Fills INFO_STAGE_QUEST; rows replace by (stage_main_no, stage_level).
	/// </summary>
	private void setStageQuestInfo(JSONNode data)
	{	
		if(data["info_stage_quest"] != null && data["info_stage_quest"].Count > 0)
		{
			JSONNode _data = data["info_stage_quest"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_STAGE_QUEST ");				
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					// stage_level is written quoted; the column has integer affinity, so SQLite
					// stores a quoted number such as '5' as the integer 5.
					builder.AppendFormat("select {0},'{1}',{2}", _data[i][0].AsInt, _data[i][1].AsInt, _data[i][2].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());
			}
		}
	}
	
	/// <summary>
	/// Fills INFO_CREATURE_COSTUME with nine values in the order of the 1.1.9 layout: six integers,
	/// buy_type, option, then enabled.
	/// </summary>
	private void setCreatureCostumeInfo(JSONNode data)
	{	
		if(data["info_creature_costume"] != null && data["info_creature_costume"].Count > 0)
		{
			JSONNode _data = data["info_creature_costume"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_CREATURE_COSTUME ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},{1},{2},{3},{4},{5},'{6}','{7}',{8}", _data[i][0].AsInt, _data[i][1].AsInt, _data[i][2].AsInt, _data[i][3].AsInt, _data[i][4].AsInt, _data[i][5].AsInt, EscapeText(_data[i][6].Value), EscapeText(_data[i][7].Value), _data[i][8].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}
	
	/// <summary>
	/// Fills INFO_RECYCLE_SHOP: recycle_no, item_no, quoted price_type, price.
	/// </summary>
	private void setRecycleShopInfo(JSONNode data)
	{		
		if(data["info_recycle_shop"] != null && data["info_recycle_shop"].Count > 0)
		{
			JSONNode _data = data["info_recycle_shop"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_RECYCLE_SHOP ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},{1},'{2}',{3}", _data[i][0].AsInt, _data[i][1].AsInt, EscapeText(_data[i][2].Value), _data[i][3].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}
	
	/// <summary>
	/// Fills INFO_OPEN_CONTENT: content_no, quoted content_key, stage main and sub numbers.
	/// </summary>
	private void setOpenContent(JSONNode data)
	{
		if(data["info_open_content"] != null && data["info_open_content"].Count > 0)
		{
			JSONNode _data = data["info_open_content"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into INFO_OPEN_CONTENT ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},'{1}',{2},{3}", _data[i][0].AsInt, EscapeText(_data[i][1].Value), _data[i][2].AsInt, _data[i][3].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}		
	}	
	/// <summary>
	/// Fills FLEXIBLE_CONTENT_CREATURE; the start and end dates are passed as quoted text,
	/// replacing the column defaults.
	/// </summary>
	private void setContentCreature(JSONNode data)
	{		
		if(data["flexible_content_creature"] != null && data["flexible_content_creature"].Count > 0)
		{
			JSONNode _data = data["flexible_content_creature"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into FLEXIBLE_CONTENT_CREATURE ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},{1},'{2}','{3}'", _data[i][0].AsInt, _data[i][1].AsInt, EscapeText(_data[i][2].Value), EscapeText(_data[i][3].Value)); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}	
		}		
	}
	
	/// <summary>
	/// Fills FLEXIBLE_CONTENT_CREATURE_COSTUME; the third value is end_new_date, a column only the
	/// 1.1.9 rebuild adds.
	/// </summary>
	private void setContentCreatureCostume(JSONNode data)
	{		
		if(data["flexible_content_creature_costume"] != null && data["flexible_content_creature_costume"].Count > 0)
		{
			JSONNode _data = data["flexible_content_creature_costume"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into FLEXIBLE_CONTENT_CREATURE_COSTUME ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},{1},'{2}'", _data[i][0].AsInt, _data[i][1].AsInt, EscapeText(_data[i][2].Value)); 						
				}
				
				ExecuteNonQuery(builder.ToString());
			}
		}
	}
	
	/// <summary>
	/// Fills FLEXIBLE_CONTENT_STAGE; rows replace by (stage_main_no, stage_sub_no).
	/// </summary>
	private void setContentStage(JSONNode data)
	{		
		if(data["flexible_content_stage"] != null && data["flexible_content_stage"].Count > 0)
		{
			JSONNode _data = data["flexible_content_stage"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into FLEXIBLE_CONTENT_STAGE ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},{1},{2}", _data[i][0].AsInt, _data[i][1].AsInt, _data[i][2].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}
	}	
	
	/// <summary>
	/// Fills FLEXIBLE_CONTENT_BOOK_ETC: book_no and active.
	/// </summary>
	private void setContentBook(JSONNode data)
	{		
		if(data["flexible_content_book_etc"] != null && data["flexible_content_book_etc"].Count > 0)
		{
			JSONNode _data = data["flexible_content_book_etc"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);	
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into FLEXIBLE_CONTENT_BOOK_ETC ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},{1}", _data[i][0].AsInt, _data[i][1].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());	
			}
		}		
	}
	
	/// <summary>
	/// Fills FLEXIBLE_CONTENT_OPEN: content_no, quoted content_key, enabled.
	/// </summary>
	private void setFlexibleContentOpen(JSONNode data)
	{
		if(data["flexible_content_open"] != null && data["flexible_content_open"].Count > 0)
		{
			JSONNode _data = data["flexible_content_open"];
			List<JSONArray> splitted = splitOnLimitLength(_data, 500);
			
			for(int j=0; j<splitted.Count; j++)
			{	
				_data = splitted[j];
				
				StringBuilder builder = DataBaseBuilder;
				builder.AppendFormat("insert or replace into FLEXIBLE_CONTENT_OPEN ");
				for(int i = 0; i < _data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}
					builder.AppendFormat("select {0},'{1}',{2}", _data[i][0].AsInt, EscapeText(_data[i][1].Value), _data[i][2].AsInt); 						
				}
				
				ExecuteNonQuery(builder.ToString());				
			}
		}
	}	
	/// <summary>
	/// Takes the text node itself rather than a parent payload; each element gives its Key as the
	/// text key and its Value as the text, stored under the given locale and type in the main
	/// database.
	/// </summary>
	public void setLocaleData(JSONNode data, string locale, string type )
	{
		// Unlike the other setters there is no null check, so data must not be null.
		if(data.Count > 0)
		{
			List<JSONArray> splitted = splitOnLimitLength(data, 500);

			for(int j = 0; j < splitted.Count; j++)
			{	
				// Reuses the parameter for the current chunk.
				data = splitted[j];

				StringBuilder builder = DataBaseBuilder;
				// Lists four columns so id is assigned by SQLite.
				builder.AppendFormat("insert or replace into LOCALE_DATA(locale, type, key, text) ");

				for(int i = 0; i < data.Count; i++)
				{
					if(i > 0)
					{
						builder.AppendFormat(" UNION ");
					}												
					string text = data[i].Value.Replace("'", "''");
					// All four values are quoted; a repeated (locale, type, key) replaces the
					// earlier row through locale_index.
					builder.AppendFormat("select '{0}','{1}','{2}','{3}'", EscapeText(locale), EscapeText(type), EscapeText(data[i].Key), text);
				}
				
				// Runs on MainDatabase, so locale text is shared by both servers.
				MainDatabase.ExecuteNonQuery(builder.ToString());
			}
		}
	}

	/// <summary>
	/// Stores the time as its decimal string under the given key through ClientDataManager.
	/// </summary>
	public void setUpdatedTimeInfo(string Key, int Time)
	{
		SingleInstance<ClientDataManager>.Instance.setUserClientData(Key, Time.ToString());
	}

	/// <summary>
	/// Doubles single quotes so the text stays inside one SQL string literal: "it's" becomes
	/// "it''s". Null is returned as null, which AppendFormat writes as nothing, so a missing field
	/// ends up as ''.
	/// </summary>
	private static string EscapeText(string text)
	{
		return text == null ? text : text.Replace("'", "''");
	}

	//split
	private List<JSONArray> splitOnLimitLength(JSONNode jsonNode, int limitLength = 500)
	{
		// Copies the elements of jsonNode into new JSONArray chunks of at most limitLength each,
		// in order; an empty node yields an empty list, so callers build no statement. Each caller
		// passes 500, which keeps every statement at or below SQLite's default limit of 500 terms
		// in a compound select.
		List<JSONArray> splits = new List<JSONArray>();
		int start = 0;

		// Split.
		while(start < jsonNode.Count) 
		{
			JSONArray eachSplit = new JSONArray();			
			// Stops early on the last chunk: with 1203 elements the third pass starts at 1000 and
			// breaks at 1203 after 203 adds.
			for(int j = start; j < start + limitLength; j++) 
			{
				if(j < jsonNode.Count){										
					// Added with an empty key; chunks are read back by index only.
					eachSplit.Add(string.Empty, jsonNode[j]);
				}
				else{
					break;
				}
			}

			splits.Add(eachSplit);
			// Advances by the number actually added; limitLength must be positive, since with 0
			// nothing is added, start never moves and the loop does not end.
			start += eachSplit.Count;
		}	
		
		return splits;
	}	

	//Info Data 업데이트
	public void setInfoData(JSONNode data)
	{
		// Runs every table setter against the selected server database in a fixed order; each
		// setter skips its table when the payload lacks that key, so a partial payload updates
		// only what it carries.
		setCreatureInfo(data);
		
		setCreatureInfoStatus(data);
		
		setCreatureInfoTransmission(data);				
						
		setCreatureInfoTransmissionLimit(data);
		
		setItemInfo(data);		
				
		setEquipInfo(data);
		
		setCombineInfo(data);
		
		//Client
		setClientInfo(data);		
		
		//stage
				
		setStageInfo(data);
		
		setStageDataInfo(data);
		
		setStageAreaInfo(data);
		
		//Quest
				
		setQuestInfo(data);		
		
		setBookEtcInfo(data);

		setScenarioInfo(data);
		
		setRarityPullInfo(data);
		
		setSeasonRewardInfo(data);
		
		setAttendInfo(data);
		
		setGiantInfo(data);
		
		setUserLevelRewardInfo(data);
		
		setBuffInfo(data);	
		
		setShopInfo(data);
		
		setCurrencyShopInfo(data);	
		
		setFlexibleCurrencyShopInfo(data);	
		
		setTutorialInfo(data);
		
		setGateDefenceInfo(data);
		
		setGateDefenceRewardInfo(data);
		
		setCreatureSummonInfo(data);
		
		setPayKeyInfo(data);
		
		setRumbleBattleInfo(data);
		
		setGuildAttendInfo(data);
		
		setGuildDonationInfo(data);		
		
		setGuildPointInfo(data);

		setGuildRegionMainInfo(data);
		
		setGuildRegionSubInfo(data);

		setGuildShopInfo(data);		
		
		setPieceInfo(data);
		
		setRandomBoxInfo(data);
		
		setQuestBeginerInfo(data);
		
		setCreatureCostumeInfo(data);
		
		setStageQuestInfo(data);
		
		setINFO_DAYDUNGEON(data);
		
		setRecycleShopInfo(data);
		
		setInfoCashBonus(data);
		
		setOpenContent(data);
		
		setFlexibleClientInfo(data);
		
		setContentBook(data);
		
		setContentCreature(data);
		
		setContentCreatureCostume(data);
		
		setContentStage(data);
		
		setFlexibleContentOpen(data);	
		
		// Releases the shared buffer, which may have grown large while building bulk inserts; the
		// next DataBaseBuilder read creates a new one.
		_DataBaseBuilder = null;
	}
	
	/// <summary>
	/// Resets play state and destroys the managers of the signed-in session; with IsDeleteToken it
	/// first puts four user settings back to their starting values.
	/// </summary>
	public void logOut(bool IsDeleteToken)
	{
		if(IsDeleteToken)
		{
			// These writes go through ClientDataManager and come before that manager is destroyed
			// further down.
			SingleInstance<ClientDataManager>.Instance.setUserClientData("BattleAutoSkill", "off");
			SingleInstance<ClientDataManager>.Instance.setUserClientData("BattleSpeed", "1");
			SingleInstance<ClientDataManager>.Instance.setUserClientData("ChatNotiStatus", string.Empty);
			SingleInstance<ClientDataManager>.Instance.setUserClientData("ChatSystemStatus", string.Empty);
		}
		// Clears auto mode before the battle managers are destroyed.
		SingleInstance<GameManager>.Instance.IsAutoStatus = false;
		SingleInstance<PlayGameManager>.Instance.DestroyBattleManagers();
		
		MonoSingleInstance<ScenarioManager>.Instance.Destroy();
		
		SingleInstance<TutorialManager>.Instance.Destroy();
		
		SingleInstance<ClientDataManager>.Instance.Destroy();
		// Called after ClientDataManager.Destroy, so it runs once the client data manager has been
		// torn down.
		SingleInstance<PlayGameManager>.Instance.initDatas();
		MonoSingleInstance<AccountManager>.Instance.Destroy();
		MonoInstanceControl.AllDestroy();

		MonoSingleInstance<AlarmManager>.Instance.Destroy();

		MonoSingleInstance<TimerManager>.Instance.Destroy();
		SingleInstance<GuildManager >.Instance.Destroy();
		SingleInstance<NetworkManager>.Instance.Destroy();
		MonoSingleInstance<QuestBeginerManager>.Instance.Destroy();
		SingleInstance<SpecialDungeonMgr>.Instance.Destroy();
		// Chat is closed and its data cleared only when a connection is open.
		if(SocketMonoInstance<ChatManager>.Instance.IsConnected)
		{
			SocketMonoInstance<ChatManager>.Instance.Close();
			SocketMonoInstance<ChatManager>.Instance.ClearChatDatas();
		}
		// Sets Unity's time scale back to normal speed, whatever BattleSpeed left it at.
		Time.timeScale = 1;
	}
}

// Stands in for the Unity player: starts the game server stand-in, builds the game's scenes, runs frames and plays a player's commands from standard input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
	// Each scene is the UI root with its camera and the object that carries the scene's script, built as Resources.Load builds prefabs.
	static readonly Dictionary<string, string> Scenes = new Dictionary<string, string> { { "IntroScene", "Intro_Animation" }, { "GameScene", "Scene" } };
	// The game's prefabs as far as its code needs more of them than Resources builds from their names and fields: the script of a
	// prefab not named after it (or of a folder's prefabs), then the scripts beside a script on its object, or on the object that a
	// script's field holds ("<script>.<field>", each element of an array field), a comma between them.
	static readonly Dictionary<string, string> Prefabs = new Dictionary<string, string>
	{
		{ "Prefabs/UI/Popup/Common/Popup_Panel", "PopupScript" },
		{ "Prefabs/UI/Popup/Common/Popup_Bg", "UISprite" },
		{ "SpineAni/ChaSkeletonAnimation", "SkeletonAnimation" },
		{ "Prefabs/Particle/", "ParticleControl" },
		{ "Prefabs/UI/Common/Cell_ItemDefault", "Cell_ItemDefaultInfo" },
		{ "Prefabs/UI/Popup/Popup_Guild/GuildNew/Cell_GuildMemberSmallData", "Cell_GuildMemberData" },
		{ "Prefabs/UI/Popup/Cell_Shop", "Cell_ShopItem" },
		{ "Prefabs/UI/Popup/Popup_Banner/Popup_BannerPackage", "Popup_BannerPakcage" },
		{ "Prefabs/UI/Popup/Popup_Summon/BannerPrefab", "BannerScript" },
		{ "Prefabs/UI/Popup/Bg_Status", "BgStatusScript" },
		{ "EquipManufacture_Spine", "SkeletonAnimation" },
		{ "CreatureEquipEffect_Obj", "SkeletonAnimation" },
		{ "UI_CreatureUpgrade_Effect", "SkeletonAnimation" },
		{ "Creature_Evolution_Effect", "SkeletonAnimation" },
		{ "Prefabs/Prologue/", "PrologueObj" },
		{ "Prefabs/PlayGame/Stage/StageMaker/", "StageBgEffect" },
		{ "BattleTextEvent_Spine", "SkeletonAnimation" },
		{ "LevelUp_Spine", "SkeletonAnimation" },
		{ "Prefabs/PlayGame/DamageUILabel", "DamageLabelScript" },
		{ "Prefabs/PlayGame/ThrowSpineObject", "ThrowObject" },
		{ "Creature_BreakLimit_Effect_Obj", "SkeletonAnimation" },
		{ "Creature_Equip_Spine", "SkeletonAnimation" },
		{ "UI_EvoStone_Exchange_Effect_Obj", "SkeletonAnimation" },
		{ "Prefabs/UI/Popup/Popup_BattleMode/Cell_battleMode", "Cell_BattleMode" },
		{ "Prefabs/PlayGame/GateDoor/", "GateDefenseDoor" },
		{ "Prefabs/PlayGame/InterfaceCreature_for_Cooperator", "InterfaceCreature" },
		{ "Prefabs/PlayGame/GuildGreatBattle/GuildGreatBattle_Interface_Area", "Interface_GuildGreatBattle" },
		{ "UI_Alarm_Atlas", "UIAtlas" },
		{ "Prefabs/UI/Popup/Popup_AdventDungeon/", "Guardian" },
		{ "Prefabs/PlayGame/Rumble_Interface_Area", "Rumble_Interface" },
	};
	static readonly Dictionary<string, string> Beside = new Dictionary<string, string>
	{
		{ "PopupScript", "UIPanel" },
		{ "Popup_UserNickName", "UIInput" },
		{ "Common_Popup", "UISprite" },
		{ "LobbyScene", "LobbyObj" },
		{ "CreatureSpineInfo", "UIWidget" },
		{ "NewContentsOpen", "SkeletonAnimation" },
		{ "Cell_SkillIcon", "UISprite, UILabel" },
		{ "NewIcon", "UISprite" },
		{ "Popup_GiantInfo", "Cell_GiantInfoSkillInfo" },
		{ "Popup_GiantInfo.GiantStoryWidget", "TweenAlpha" },
		{ "Popup_GiantInfo.GiantStoryTouchTween", "UIWidget" },
		{ "Popup_Guide", "UISprite" },
		{ "CommonPrice", "UIWidget" },
		{ "Cell_Chat", "UIWidget" },
		{ "Cell_ItemDefaultInfo", "UISprite" },
		{ "Cell_Mail", "UIWidget" },
		{ "AttendReward", "UISprite" },
		{ "Cell_Quest", "UIWidget" },
		{ "Cell_SpecialQuest", "UIWidget" },
		{ "Cell_Friend", "UIWidget" },
		{ "FriendLobbyScene", "LobbyObj" },
		{ "GuildLobbyScene", "GuildLobbyObj" },
		{ "Cell_GuildMemberData", "UIWidget" },
		{ "Cell_GuildRequestUserData", "UIWidget" },
		{ "Cell_GuildJoinData", "UIWidget" },
		{ "Popup_GuildMember.ButtonList", "UILabel" },
		{ "Cell_GuildGreatBattleSquad", "UISprite" },
		{ "Popup_GuildGreatBattleSquad.joinButton", "UISprite" },
		{ "Cell_GuildGreatBattleBasic", "UIButton" },
		{ "Cell_CreatureInfo", "UIWidget" },
		{ "UltimateScroll", "UIScrollView" },
		{ "Cell_Summon", "UIWidget" },
		{ "Cell_SummonLucky", "UISprite" },
		{ "Cell_SummonResultItem", "UIWidget" },
		{ "Popup_SummonResult.SpecialCreatureSummonEffect", "CreatureCardShop" },
		{ "Popup_Confirm.PriceBg", "CommonPrice" },
		{ "Cell_Mode", "UIButton" },
		{ "Cell_ShopItem", "UIButton, UIWidget" },
		{ "Cell_LevelSpecialPackage", "UIWidget" },
		{ "BannerScript", "UITexture" },
		{ "Cell_CostumeCard", "UIWidget" },
		{ "Cell_CreatureType", "UIWidget, UIButton" },
		{ "Cell_EquipTypeCheckButton", "UIButton" },
		{ "Cell_RecycleShopItem", "UIWidget" },
		{ "Popup_CreatureInfo", "Cell_CreatureRarity" },
		{ "Popup_CreatureInfo.BgCommentSprite", "TweenAlpha" },
		{ "Popup_CreatureInfo.BgIllustTouchLabel", "TweenAlpha" },
		{ "Popup_CreatureInfo.IllustSprite", "TweenAlpha" },
		{ "Popup_CreatureInfo.CreatureLockBtn", "UISprite" },
		{ "Popup_CreatureBook", "Cell_CreatureRarity" },
		{ "Popup_CreatureBook.BgCommentSprite", "TweenAlpha" },
		{ "Popup_CreatureBook.BgIllustTouchLabel", "TweenAlpha" },
		{ "Popup_CreatureBook.IllustSprite", "TweenAlpha" },
		{ "Popup_CreatureLevelup.bonusTipButton", "Cell_LevelupBonusTip" },
		{ "ParticleControl", "ParticleSystem" },
		{ "Cell_CreatureInfoEquip", "UIButton" },
		{ "Cell_CreatureReview", "UIWidget" },
		{ "Cell_CreatureUpgradeMaterial", "UISprite" },
		{ "Cell_CreatureThum", "UISprite" },
		{ "Popup_ScenarioFocus.ScenarioFocusSprite", "UIButton" },
		{ "WorldMapScene", "WorldMapObj" },
		{ "Cell_AdventDamageRank", "UIWidget" },
		{ "Cell_FriendsAdvent", "UIWidget, TweenPosition" },
		{ "Cell_EventDungeonBanner", "UIWidget" },
		{ "Cell_EventDungeonLevel", "UIWidget" },
		{ "Cell_ItemWithNumber", "UIWidget" },
		{ "Cell_ExchangeEventItem", "UIWidget" },
		{ "Cell_ItemDefaultCtrl", "UIWidget" },
		{ "PlayGameScene", "SceneControlMaker" },
		{ "FollowCamera", "Camera" },
		{ "UIButton", "BoxCollider" },
		{ "SceneControlData.SkillUIObjPrefab", "Cell_SkillIcon" },
		{ "CreatureBasicInfo.AttackObj", "BoxCollider2D" },
		{ "CharacterEnter.stageParentObj", "UIPanel" },
		{ "CreatureBasicInfo.CreatureStand", "BoxCollider2D" },
		{ "WorldMapMapObj", "SkeletonAnimation" },
		{ "WorldMapMapObj.MapWidget", "UIButton" },
		{ "Popup_StageInfo.StageInfoBg", "TweenPosition" },
		{ "Popup_StageInfo.StageListBg", "TweenPosition" },
		{ "Popup_CreatureBreakLimit.weaponButton", "ShakeAnimation" },
		{ "Popup_CreatureBreakLimit.armButton", "ShakeAnimation" },
		{ "Popup_CreatureBreakLimit.accButton", "ShakeAnimation" },
		{ "Popup_TwoPriceConfirm.PriceBgs", "CommonPrice" },
		{ "Cell_BattleMode", "UIWidget, UIButton" },
		{ "Cell_GateDefenceAutoSkill", "UIButton" },
		{ "DungeonWorldMap", "SkeletonAnimation" },
		{ "WorldMapDungeonObj", "UIEventTrigger" },
		{ "tag_atribute_Btn", "UIButton, UISprite, UIToggle" },
		{ "Cell_UIIllust", "UISprite" },
		{ "Cell_DayDungeon_Detail", "UIWidget, UIButton" },
		{ "Ctrl_Cell_CreatureThum", "Cell_CreatureThum, UISprite" },
		{ "GiantText", "UISprite" },
		{ "Cell_Cooperator", "UIWidget" },
		{ "Cell_ExchangeEventItem.goClearMk", "UISprite" },
		{ "Popup_ArenaBattle.BattleBtn", "UISprite" },
		{ "Cell_RumbleBattleRank", "UIWidget" },
		{ "LobbyFocusObj.FocusSprite", "TweenScale, TweenAlpha" },
		{ "TodoNewicon.EffectSprite", "TweenScale, TweenAlpha" },
	};
	// The children that the object of a prefab's field held, or the elements of an array field ("<script>.<field>"), or the object
	// carrying a script ("<script>"): "<name>[:<script>] <field>=<value> ...".
	static readonly Dictionary<string, string[]> Children = new Dictionary<string, string[]>
	{
		{ "LobbyObj", new[] { "ChatStatus:ChatStatus", "AdventLobbyBtn:AdventLobbyBtn dungeonKey=ADVENT_DUNGEON", "EventLobbyBtn:AdventLobbyBtn dungeonKey=EVENT_DUNGEON" } },
		{ "Popup_AdventDungeonResult", new[] { "PointGauge/Point:AdventPoint", "PointGauge/Point/PointLabel:UILabel", "PointGauge/Point/PointLabel/Points:AdventPointUI", "PointGauge:AdventPointAni" } },
		{ "Popup_AdventBossResultBattle", new[] { "WinEffect", "LoseEffect", "RetryButton", "HelpButton", "FriendPoint", "MyPoint" }.Select(k => k + ":StateControlComponent strEnableKey=" + k)
			.Concat(new[] { "My", "Friend" }.SelectMany(p => new[] { p + "Point/Point:AdventPoint m_AmountType=" + p, p + "Point/Point/PointLabel:UILabel", p + "Point/Point/PointLabel/Points:AdventPointUI" })).ToArray() },
		{ "Popup_AdventDamageRank", new[] { "UltiScrol:StateControlComponent strEnableKey=UltiScrol", "UltiScrol/RankScroll:UltimateScrollForPrefab CellPrefab=Prefabs/UI/Popup/Popup_AdventDungeon/Cell_AdventDamageRank" } },
		{ "Popup_AdventBossEnter", new[] { "BossInfo:AdventDungeonBossInfo" } },
		{ "Popup_AdventCoinShop", new[] { "BtnGatcha:StateControlComponent strEnableKey=BtnGatcha" } },
		{ "Cell_FriendsAdvent", new[] { "btn_Record", "btn_ReadyBattleGray", "btn_ReadyBattle", "btn_GetReward", "btn_RemoveIndex" }.Select(k => k + ":StateControlComponent strEnableKey=" + k)
			.Append("BossInfo:AdventDungeonBossInfo").ToArray() },
		{ "Popup_EventDungeonLevelSelect", new[] { "Illust:UISprite", "Illust:Cell_UIIllust", "EnterBtn:UIButton" } },
		{ "Popup_EventDungeonLevelSelect.m_enterWidget", new[] { "EnterBtn/BtnSprite:UISprite" } },
		{ "Popup_DayDungeonResult", new[] { "PointReward:PointReward", "PointReward/Point:EventPrice" } },
		{ "Popup_ExchangeItemConfirm", new[] { "Count:CountChecker" } },
		{ "Popup_ExchangeShop", new[] { "Points:EventPrice" } },
		{ "Popup_SpecialDungeonSelect", new[] { "EventDungeon:SpecialDungeon_Selector", "AdventDungeon:SpecialDungeon_Selector" } },
		{ "Popup_AdventDungeon", new[] { "AdventBossAltar:SkeletonAnimation" }
			.Concat(new[] { "Nothing", "Towers", "EnterBoss", "ReciveReward", "ReciveReward_Fail" }.Select(k => "AdventBossAltar/" + k + ":StateControlComponent strEnableKey=" + k))
			.Concat(new[] { "fire", "forest", "water" }.SelectMany(a => Enumerable.Range(1, 3).SelectMany(l => new[] { "AdventBossAltar/Towers/" + a + l + ":SkeletonAnimation",
				"AdventBossAltar/Towers/" + a + l + ":AdventTower _myAtribute=" + a + " _myLevel=" + l })))
			.Concat(new[] { "AdventBossAltar:AdventBossAltar", "MyPoint:AdventPoint m_AmountType=My bEnableUse=True", "MyPoint/PointLabel:UILabel", "MyPoint/PointLabel/Points:AdventPointUI",
				"FriendPoint:AdventPoint m_AmountType=Friend bEnableUse=True", "FriendPoint/PointLabel:UILabel", "FriendPoint/PointLabel/Points:AdventPointUI" }).ToArray() },
		{ "Cell_Summon.SummonBtn", new[] { "CommonPrice:CommonPrice" } },
		{ "Cell_Summon.Summon10Btn", new[] { "CommonPrice:CommonPrice" } },
		{ "Popup_SummonResult.OneMoreButton", new[] { "CommonPrice:CommonPrice" } },
		{ "Popup_SummonResult.mGoSpecialSummonLabel", new[] { "SkeletonAnimation:SkeletonAnimation" } },
		{ "Popup_SummonResult.starGradeGrid", Enumerable.Range(1, 6).Select(i => "Star" + i + ":UISprite").ToArray() },
		{ "Cell_GuildGreatBattleSquad.addButtonContainer", new[] { "NumberLabel:UILabel" } },
		{ "Popup_GuildGreatBattleSquad.joinButton", new[] { "Label:UILabel" } },
		{ "Popup_GuildGreatBattle", new[] { "LeftContainer:UIWidget", "RightContainer:UIWidget", "ResultContainer:UIWidget" } },
		{ "Popup_GuildGreatBattle.recordsParent1", new[] { "Wins:UILabel", "WinMark:UILabel text=W", "Losses:UILabel", "LossMark:UILabel text=L" } },
		{ "Popup_GuildGreatBattle.recordsParent2", new[] { "Wins:UILabel", "WinMark:UILabel text=W", "Losses:UILabel", "LossMark:UILabel text=L" } },
		{ "Popup_ShopMode", new[] { "UltimateScroll:UltimateScroll Type=LEFT_AND_RIGHT" } },
		{ "Popup_BannerPakcage.BuyBtn", new[] { "BuyBtn1:UIButton", "BuyBtn2:UIButton" } },
		{ "Popup_BannerPakcage.BuyLabel", new[] { "BuyLabel1:UILabel", "BuyLabel2:UILabel" } },
		{ "Popup_SpecialShop.buyBtnArr", new[] { "BuyBtn1:UIButton", "BuyBtn2:UIButton" } },
		{ "Popup_RecycleShop.grid", new[] { "TicketTab:UIButton", "MaterialTab:UIButton", "BuffTicketTab:UIButton" } },
		{ "Popup_CreatureReview", new[] { "UltimateScrollForPrefab:UltimateScrollForPrefab CellPrefab=Prefabs/UI/Popup/Popup_CreatureReview/Cell_CreatureReview" } },
		{ "Popup_EquipUpgradeResult", new[] { "Cell_SummonResultItem:Cell_SummonResultItem" } },
		{ "Popup_CreatureEvolution.skillsBg", Enumerable.Range(1, 5).Select(i => "Skill" + i + ":Cell_SkillIcon").ToArray() },
		{ "Popup_CreatureBook.SkillIconObj", Enumerable.Range(1, 5).Select(i => "Skill" + i + ":Cell_SkillIconDetail").ToArray() },
		{ "Popup_CreatureBreakLimit.CreatureListBg", new[] { "CreatureListScroll:UltimateScroll" } },
		{ "Popup_CreatureTransmission.CreatureListBg", new[] { "CreatureListScroll:UltimateScroll" } },
		{ "Popup_CreatureTransmission.SlotBg", Enumerable.Range(1, 6).SelectMany(i => new[] { "Slot" + i + ":Cell_CreatureUpgradeMaterial", "Slot" + i + "/Lock:UISprite" }).ToArray() },
		{ "Popup_CreatureInfo", new[] { "UpgradeLabelArea/UpgradeLabel:UILabel", "Cell_EquipEquipped:Cell_EquipEquipped EquipType=WEAPON eLimitKey=eNormal",
			"ArmorEquipped:Cell_EquipEquipped EquipType=ARMOR eLimitKey=eNormal", "AccEquipped:Cell_EquipEquipped EquipType=ACC eLimitKey=eNormal" } },
		{ "WorldMapObj.MapScroll", new[] { "Lobby:WorldMapMapObj AreaNo=0", "Area1:WorldMapMapObj AreaNo=1", "DayDungeon:DayDungeonSpine SkeletonAnimation._animationName=CLOSE SkeletonAnimation.loop=True",
			"SpecialDungeon:SpecialDungeonWorldMap SkeletonAnimation._animationName=CLOSE SkeletonAnimation.loop=True" } },
		{ "Popup_StageInfo.StageListBg", new[] { "StageList:UltimateScroll MaxPerLine=1" } },
		{ "Popup_Battle.CreatureTeamBg", new[] { "TeamBg" } },
		{ "PlayGameScene", new[] { "RootBasic", "ObjLayer" } },
		{ "ShineEffect", new[] { "LightSprite:UISprite" } },
		{ "Popup_Guide", new[] { "CallbackBtn1/Label:UILabel", "CallbackBtn2/Label:UILabel" } },
		{ "Popup_Guide.CallbackBtns", new[] { "CallbackBtn1:UIButton", "CallbackBtn2:UIButton" } },
		{ "SceneControlData.EffectPanelTransform", new[] { "EffectObjectArea", "DamageLabelCanvas/Canvas", "ThrowObject", "InfoTextArea", "EtcEffectArea" } },
		{ "SceneControlData.UserBuffGrid", new[] { "BuffSkillUi:UIGrid" } },
		{ "SceneControlData.UITopAnchor", new[] { "StageAutoRepeatButton:StageAutoRepeatButton", "StageAutoRepeatButton/Label:UILabel" } },
		{ "StageBgEffect.Layer1", new[] { "Ground_Grid/Ground:BoxCollider2D layer=Ground size=100000,200 offset=0,-333" } },
		{ "StageBgEffect.Layer5", new[] { "StarEffectArea" } },
		{ "StageBgEffect.Layer2", new[] { "LeftArea/PeopleObj1:UISprite", "LeftArea/PeopleObj2:UISprite", "RightArea/PeopleObj1:UISprite", "RightArea/PeopleObj2:UISprite" } },
		{ "InterfaceCreature.interfaceText", Enumerable.Range(1, 3).Select(i => "Text" + i + ":InfoText").ToArray() },
		{ "InterfaceGiantArea.SkillSpriteArr", new[] { "Action1:UISprite", "Action2:UISprite", "Skill:UISprite" } },
		{ "CreatureBasicInfo.soundVoice", new[] { "Voice1:AudioSource", "Voice2:AudioSource" } },
		{ "Popup_StageResult.expArea", new[] { "ExpBg/ExpGage:UISprite", "LvLabel:UILabel", "NickLabel:UILabel", "ExpValueLabel:UILabel", "ExpLabel:UILabel" } },
		{ "Popup_StageResult.goldArea", new[] { "GoldValueLabel:UILabel", "GoldSprite:UISprite" } },
		{ "Popup_StageResult.starArea", Enumerable.Range(1, 3).SelectMany(i => new[] { "StarBg" + i + "Sprite/StarSprite:UISprite", "StarBg" + i + "Sprite/StarParticle:ParticleControl" }).ToArray() },
		{ "BattleData.Cha1DataInfoLabels", new[] { "Damage", "Critical", "Recover", "Damaged", "Block" }.Select(n => "Cha1" + n + ":UILabel").ToArray() },
		{ "BattleData.Cha2DataInfoLabels", new[] { "Damage", "Critical", "Recover", "Damaged", "Block" }.Select(n => "Cha2" + n + ":UILabel").ToArray() },
		{ "BattleData.Cha3DataInfoLabels", new[] { "Damage", "Critical", "Recover", "Damaged", "Block" }.Select(n => "Cha3" + n + ":UILabel").ToArray() },
		{ "Popup_StageResult.DecoSprite", new[] { "Deco1:UISprite", "Deco2:UISprite" } },
		{ "Popup_StageResult.DecoAction", new[] { "Deco1:Common_Action", "Deco2:Common_Action" } },
		{ "Popup_StageResult.starToolTip", Enumerable.Range(1, 3).Select(i => "Star" + i + ":StageClearStarTooltip").ToArray() },
		{ "Popup_StageResult.BattleDataInfos", Enumerable.Range(0, 4).Select(i => "BattleData" + i + ":Common_Cached").ToArray() },
		{ "BossHpArea.hpEffectList", Enumerable.Range(1, 5).Select(i => "Line" + i + ":UISprite").ToArray() },
		{ "WaveArea.wavePointArr", Enumerable.Range(1, 5).Select(i => "Wave" + i + ":WavePoint").ToArray() },
		{ "WaveArea.waveSpriteArr", Enumerable.Range(1, 5).Select(i => "Wave" + i + "Sprite:UISprite").ToArray() },
		{ "WaveArea.waveWayArr", Enumerable.Range(1, 5).Select(i => "Way" + i + ":UISprite").ToArray() },
		{ "InterFace.interfaceAreaList", new[] { "Area1:InterfaceArea", "Area2:InterfaceArea" } },
		{ "DragonArea.boneSpriteArr", Enumerable.Range(1, 12).Select(i => "Bone" + i + ":UISprite").ToArray() },
		{ "Popup_PriceAnimation.Prices", new[] { "Price:CommonPrice" } },
		{ "Popup_PriceAnimation.Positions", new[] { "Price:TweenPosition" } },
		{ "Popup_PriceAnimation.Alphas", new[] { "Price:TweenAlpha" } },
		{ "Popup_BattleMode", new[] { "UltimateScroll:UltimateScroll Type=LEFT_AND_RIGHT MaxPerLine=1" } },
		{ "Popup_GateDefence", new[] { "AutoSkill:Cell_GateDefenceAutoSkill" } },
		{ "Popup_GateDefenseResult.DecoSprite", new[] { "Deco1:UISprite", "Deco2:UISprite" } },
		{ "ClearEffect.DecoSprite", new[] { "Deco1:UISprite", "Deco2:UISprite" } },
		{ "Popup_DayDungeon", new[] { "tab_bg_fire:tag_atribute_Btn", "tab_bg_forest:tag_atribute_Btn", "tab_bg_water:tag_atribute_Btn", "Illust:Cell_UIIllust" } },
		{ "Popup_DayDungeon.f_ultimateScs", new[] { "fire", "forest", "water" }.Select(a => a + "Levels:UltimateScrollForPrefab CellPrefab=Prefabs/UI/Popup/Popup_DayDungeon/Cell_DayDungeon_Detail").ToArray() },
		{ "Popup_GiantBattle.CreatureTeamBg", new[] { "TeamBg", "TeamBg2" } },
		{ "Popup_Squad.TeamTypeTabObj", new[] { "Team1:UIButton", "Team2:UIButton", "Team3:UIButton" } },
		{ "Popup_GiantBattle.GiantNameObj", new[] { "Label_GiantTitle:UILabel", "Label_GiantName:UILabel" } },
		{ "Popup_GiantBattle.f_ctrl_moveAni", new[] { "FriendList:Obj_FriendList_GiantBattle" } },
		{ "Obj_FriendList_GiantBattle", new[] { "UltimateScrollForPrefab:UltimateScrollForPrefab CellPrefab=Prefabs/UI/Popup/Popup_GiantBattle/Cell_Cooperator" } },
		{ "Cell_Cooperator", new[] { "Thum:Cell_CreatureThum" } },
		{ "GiantText", new[] { "Label:UILabel" } },
		{ "GiantBattle_BurstAlert_ExplainObj", new[] { "Sprite:UISprite" } },
		{ "ClearEffect.DecoAction", new[] { "Deco1:Common_Action", "Deco2:Common_Action" } },
		{ "Popup_Arena.ArenaInBtn", new[] { "CommonPrice:CommonPrice" } },
		{ "Popup_RumbleBattle.BattleTargetTween", Enumerable.Range(1, 3).Select(i => "Target" + i + ":Cell_RumbleBattleTarget").ToArray() },
		{ "Popup_RumbleBattle.TabButtonsContainer", Enumerable.Range(1, 5).Select(i => "League" + i + ":UIButton").ToArray() },
		{ "Cell_RumbleBattleTarget.BattleBtn", new[] { "CommonPrice:CommonPrice" } },
		{ "Rumble_Interface", (from side in new[] { "Aliance", "Enemy" } from i in Enumerable.Range(1, 5) from part in new[] { "Thum_Image:UISprite", "StarGrid:UIGrid",
			"HpBg/Hp:UISprite", "HpBg/HpEffect:UISprite", "BoxBg_Image:UISprite", "LevelLabel:UILabel", "Thum_Cover:UISprite", "Thum_Cover_Circle:UISprite",
			"Thum_Cover_Label:UILabel", "Thum_Combi:UISprite", "Thum_AreaChain:UISprite" } select side + "/" + i + "/" + part).ToArray() },
		{ "Popup_Friend.NullMessageObj", new[] { "Label_FriendNull:UILabel", "Label_SearchNull:UILabel", "Label_AcceptNull:UILabel", "Label_RequestNull:UILabel" } },
		{ "Cell_Friend.FriendObj", new[] { "Visit:UIButton", "Delete:UIButton" } },
		{ "Cell_Friend.RecommandObj", new[] { "Request:UIButton" } },
		{ "Cell_Friend.AcceptObj", new[] { "Accept:UIButton", "Delete:UIButton" } },
		{ "Cell_Friend.RequestObj", new[] { "Delete:UIButton" } },
	};
	// The values that a prefab set on the object of a field ("[<script>.]<member>=<value> ...", a prefab's path for a member that
	// holds one), and the fields that refer to another field's object ("" the script's own, "^" the object above carrying the
	// field's type).
	static readonly Dictionary<string, string> Values = new Dictionary<string, string>
	{
		{ "Popup_CreatureCostumeInfo.c_btnBuy", "name=BtnBuy" },
		{ "Popup_CreatureCostumeInfo.c_btnEquip", "name=BtnEquip" },
		{ "Popup_CostumeShop.m_ultiScroll", "CellPrefab=Prefabs/UI/Popup/Popup_CostumeShop/Cell_CostumeCardInShop" },
		{ "Popup_CreatureCostumeInfo.m_UScrlCostumeCard", "CellPrefab=Prefabs/UI/Popup/Popup_CreatureCostumeInfo/Cell_CostumeCard" },
		{ "Popup_EventDungeonSelector.ultimateScrol", "CellPrefab=Prefabs/UI/Popup/Popup_EventDungeon/Cell_EventDungeonBanner" },
		{ "Popup_EventDungeonLevelSelect.m_ultiScrol", "CellPrefab=Prefabs/UI/Popup/Popup_EventDungeon/Cell_EventDungeonLevel" },
		{ "Popup_EventStampCurrent.m_ultItem", "CellPrefab=Prefabs/UI/Popup/Popup_EventDungeon/Cell_ItemWithNumber" },
		{ "Clear_RewardObj.m_Usc", "CellPrefab=Prefabs/UI/Common/Cell_ItemDefaultCtrl" },
		{ "Popup_ExchangeShop.m_Ulti", "CellPrefab=Prefabs/UI/Popup/Popup_EventDungeon/Cell_ExchangeEventItem" },
		{ "Popup_FriendAdventList.m_ultiScroll", "CellPrefab=Prefabs/UI/Popup/Popup_AdventDungeon/Cell_FriendsAdvent" },
		{ "CreatureBasicInfo.AttackObj", "BoxCollider2D.isTrigger=True" },
		{ "CreatureBasicInfo.CreatureCol", "isTrigger=True" },
		{ "CreatureBasicInfo.CreatureStand", "BoxCollider2D.size=100,100 BoxCollider2D.offset=0,50" },
		{ "CreatureBasicInfo.CharacterGroundCheck", "localPosition=0,-20" },
		{ "ThrowObject.boxCol", "isTrigger=True" },
		{ "ThrowObject.circleCol", "isTrigger=True" },
		{ "Popup_StageResult.ArenaResultSprite", "spriteName=success" },
		{ "Popup_DayDungeon.f_ultiscrollClearReward", "CellPrefab=Prefabs/UI/Common/Cell_ItemDefaultCtrl" },
		{ "ClearEffect.ArenaResultSprite", "spriteName=success" },
		{ "Popup_GiantBattle.f_colliderFriendPopup", "enabled=False" },
		{ "SceneControlData.StagePause", "buttonKind=PAUSE" },
		{ "Remover.groundRemover", "isTrigger=True" },
		{ "Remover.leftRemover", "isTrigger=True" },
		{ "Remover.rightRemover", "isTrigger=True" },
		{ "Popup_RumbleBattle.RankScroll", "MaxPerLine=1" },
	};
	static readonly Dictionary<string, string> SameAs = new Dictionary<string, string>
	{
		{ "CreatureBasicInfo.AttackCol", "AttackObj" },
		{ "CreatureBasicInfo.CreatureCol", "skeletonAnimation" },
		{ "CreatureBasicInfo.PhysicCol", "" },
		{ "CreatureBasicInfo.creatureTransform", "" },
		{ "ThrowObject.boxCol", "" },
		{ "ThrowObject.circleCol", "" },
		{ "ThrowObject.throwPhysicCol", "throwPhysicObj" },
		{ "ThrowObject.thisTransform", "" },
		{ "Popup_CreatureInfo.UpgradeLabel", "UpgradeLabelArea/UpgradeLabel" },
		{ "AdventBossAltar.goTowers", "Towers" },
		{ "AdventBossAltar.mSkAnim", "" },
		{ "AdventTower.mSkAnimBosAltar", "^" },
		{ "AdventPointAni.adPoint", "Point" },
	};
	// The child (by name: one made for a field, else a blank one) of a script's object that holds the object of one of its fields
	// ("<script>.<field>").
	static readonly Dictionary<string, string> Under = new Dictionary<string, string>
	{
		{ "Popup_SummonResult.ConfirmButton", "Buttons" },
		{ "Popup_SummonResult.OneMoreButton", "Buttons" },
		{ "Cell_SpecialShopTab.timeTipLabel", "timeTipBg" },
		{ "Popup_Equip.MakeScroll", "EquipMakeArea" },
		{ "Cell_GuildGreatBattleSquad.numberLabel1", "numberBg" },
		{ "Popup_GuildGreatBattle.ulScrollView1", "LeftContainer" },
		{ "Popup_GuildGreatBattle.ulScrollView2", "RightContainer" },
		{ "Popup_GuildGreatBattle.resultTextSprite", "ResultContainer" },
		{ "Cell_GiantSelect.GiantBuyButton", "GiantLockObj" },
		{ "Cell_GiantSelect.GiantSelectButton", "GiantUnLockObj" },
		{ "Cell_GiantSelect.GiantUsedButton", "GiantUnLockObj" },
		{ "Popup_GateDefenseResult.GateExitButton", "GateButtonTrans" },
		{ "Popup_GateDefenseResult.GateRetryButton", "GateButtonTrans" },
		{ "Popup_GateDefenseResult.retryPrice", "GateButtonTrans/GateRetryButton" },
		{ "Cell_GiantSelect.GiantNeedPieceLabel", "GiantLockObj" },
		{ "Cell_SpecialQuest.processTitleLabel", "processTitle" },
		{ "Intro_Animation._resourceLabel", "_resourceProgressPanel" },
		{ "Intro_Animation._resourceTotalSprite", "_resourceProgressPanel" },
		{ "Intro_Animation._resourceSprite", "_resourceProgressPanel" },
		{ "GlobalNavigation.TitleLabel", "TitleBg" },
		{ "GlobalNavigation.UserNickLabel", "ProfileBg" },
		{ "GlobalNavigation.UserLevelLabel", "ProfileBg" },
		{ "GlobalNavigation.BattlePointLabel", "ProfileBg" },
		{ "GlobalNavigation.PveTeamLabel", "ProfileBg" },
	};
	// How many objects a field held (an array's length, 0 for a field that the prefab left empty).
	static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
	{
		{ "Popup_Setting.SettingTabs", 3 },
		{ "Popup_Setting.SettingObjs", 3 },
		{ "Popup_Setting.LangBtns", 6 },
		{ "Popup_StageRepeat.RepeatCheckArray", 5 },
		{ "Popup_EquipUpgrade.EquipOptionLabel", 3 },
		{ "Popup_EquipUpgrade.EquipOptionValueLabel", 3 },
		{ "Cell_EquipUpgradeMaterialInfo.EquipOptionLabel", 3 },
		{ "Cell_EquipUpgradeMaterialInfo.EquipOptionValueLabel", 3 },
		{ "Cell_EquipInfo.EquipOptionLabel", 3 },
		{ "Cell_EquipInfo.EquipOptionValueLabel", 3 },
		{ "Cell_CreatureInfoEquip.EquipOptionLabel", 3 },
		{ "Cell_CreatureInfoEquip.EquipOptionValueLabel", 3 },
		{ "Cell_EquipMakeInfo.EquipOptionLabel", 3 },
		{ "Cell_EquipMakeInfo.EquipOptionValueLabel", 3 },
		{ "Popup_EquipMakeDetail.EquipOptionLabel", 3 },
		{ "Popup_EquipMakeDetail.EquipOptionValueLabel", 3 },
		{ "Popup_EquipOptionReset.NowOptionLabels", 2 },
		{ "Popup_EquipOptionReset.ResetOptionLabels", 2 },
		{ "Popup_EquipUpgradeResult.OptionNameLabel", 2 },
		{ "Popup_EquipUpgradeResult.OptionBeforeUpgradeLabel", 2 },
		{ "Popup_EquipUpgradeResult.OptionUpgradeObj", 2 },
		{ "Popup_EquipUpgradeResult.OptionArrowSprite", 2 },
		{ "Popup_SummonResult.oldOptionLabelArr", 2 },
		{ "Popup_SummonResult.newOptionLabelArr", 2 },
		{ "Area_GuildShowInfo._GuildButtonArr", 4 },
		{ "Area_GuildShowInfo._ButtonLabelArr", 4 },
		{ "Area_GuildShowInfo._ButtonColliderArr", 4 },
		{ "Popup_GuildShop.Curtains", 2 },
		{ "Popup_GuildMember.ButtonList", 3 },
		{ "Cell_GuildJoinData.Cell_GuildListInfo", 0 },
		{ "Area_GuildMyInfo._DataLabelArr1", 4 },
		{ "Area_GuildMyInfo._DataLabelArr2", 5 },
		{ "Popup_TwoPriceConfirm.PriceBgs", 2 },
		{ "GateDefenseInterface.bossThumbList", 3 },
		{ "Popup_DayDungeonResult.f_boxEffects", 3 },
		{ "Popup_GiantBattle.BattlePointLabels", 2 },
		{ "Popup_GuildGreatBattleReady.badges1", 2 },
		{ "Popup_GuildGreatBattleReady.badges2", 2 },
		{ "Popup_GuildGreatBattleReady.resultBadgeArr", 4 },
		{ "Popup_EventStampCurrent.m_FirstClearItems", 2 },
		{ "Popup_Arena.TeamTypeTabObj", 0 },
		{ "Popup_ArenaDraft.TeamTypeTabObj", 0 },
		{ "Popup_ArenaBattle.TeamTypeTabObj", 0 },
		{ "Popup_RumbleBattle.TeamTypeTabObj", 0 },
		{ "Popup_RumbleBattleDefender.TeamTypeTabObj", 0 },
		{ "Popup_RumbleBattleFight.TeamTypeTabObj", 0 },
		{ "Popup_RumbleBattleFight.AnimationObj", 0 },
		{ "Popup_ArenaResult.DecoSprite", 2 },
		{ "Popup_RumbleBattleResult.DecoSprite", 2 },
		{ "Cell_RumbleBattleRank.RankDecoSprites", 2 },
	};
	// What a script's prefab held beyond its fields: named children (the buttons and labels that the code finds by name or in
	// children), other scripts on its objects and the values set on them.
	static readonly Dictionary<Type, Action<Component>> Held = new Dictionary<Type, Action<Component>>
	{
		{ typeof(GlobalNavigation), c => {
			GlobalNavigation n = (GlobalNavigation)c;
			foreach (Item.ENUM_ITEM_BUY_TYPE t in new[] { Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA, Item.ENUM_ITEM_BUY_TYPE.GARNET, Item.ENUM_ITEM_BUY_TYPE.RECYCLE, Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE,
				Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE1, Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE2, Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE3, Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER1,
				Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER2, Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER3, Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST1, Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST2, Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST3, Item.ENUM_ITEM_BUY_TYPE.EVENT_STAMINA })
			{
				UserResource r = Resources.Child<UserResource>(c.gameObject, t.ToString());
				r.ResourceType = t;
				r.ValueLabel.name = t + "Label";
			}
			n.FriendBtn.gameObject.AddComponent<ScenarioTargetObj>().ScenarioKeys = new[] { "FriendBtn" };
		} },
		{ typeof(LobbyScene), c => {
			TodoNewicon t = Resources.Child<TodoNewicon>(c.gameObject, "TodoNewicon");
			t.gameObject.AddComponent<UISprite>();
			t.gameObject.AddComponent<UIButton>();
			// The summon button, which opens the summons and is a tutorial's target.
			UIButton summon = Resources.Child<UIButton>(c.gameObject, "LobbySummonBtn");
			summon.gameObject.AddComponent<ScenarioTargetObj>().ScenarioKeys = new[] { "LobbySummonBtn" };
			EventDelegate open = new EventDelegate(c.GetComponent<LobbyObj>(), "onClickBtn");
			open.parameters[0].value = "Popup_Summon";
			summon.onClick.Add(open);
		} },
		// The advent dungeon's entry holds the level dungeon's entry, whose start button enters the advent dungeon's battle.
		{ typeof(Popup_AdventDungeonEnter), c => ((Popup_AdventDungeonEnter)c).mLevelDungeonEnter.BattleStartBtn.onClick.Add(new EventDelegate((Popup_AdventDungeonEnter)c, "OnClickEnter")) },
		// The event list's banner cell opens its dungeon's levels.
		{ typeof(Cell_EventDungeonBanner), c => { if (c.transform.parent == null) ((Cell_EventDungeonBanner)c).clickType = Cell_EventDungeonBanner.E_Type.ToDungeon; } },
		{ typeof(Cell_Summon), c => ((Cell_Summon)c).SummonBtn.gameObject.AddComponent<ScenarioTargetObj>().ScenarioKeys = new[] { "SummonBtn" } },
		{ typeof(FriendLobbyScene), c => {
			LobbyObj l = c.GetComponent<LobbyObj>();
			l.Type = LobbyObj.ENUM_LOBBY_CREATURE_TYPE.FRIEND;
			l.NaviParent = Resources.Child<FriendLobbySceneUI>(c.gameObject, "FriendLobbySceneUI");
		} },
		{ typeof(Popup_EquipUpgradeResult), c => {
			foreach (GameObject o in ((Popup_EquipUpgradeResult)c).OptionUpgradeObj) { Resources.Child<UILabel>(o, "UpgradeValue"); Resources.Child<UILabel>(o, "UpgradeAdd"); }
		} },
		// An atlas holds its sprites, blank as the art is missing: one, named after the atlas.
		{ typeof(UIAtlas), c => ((UIAtlas)c).GetSprite(c.name) },
		{ typeof(Cell_Quest), c => Resources.Child<UILabel>(((Cell_Quest)c).MarkBg.gameObject, "MarkLabel") },
		{ typeof(Cell_UserLevelUpNext), c => ((Cell_UserLevelUpNext)c).RewardItem = Enumerable.Range(0, 3).Select(i => Resources.Child<Cell_UserLevelReward>(c.gameObject, "RewardItem")).ToArray() },
		{ typeof(Cell_Friend), c => {
			Cell_Friend f = (Cell_Friend)c;
			f.MedalBtn.name = "Medal";
			f.MedalBtn.AddComponent<UIButton>();
			f.MedalBtn.transform.SetParent(f.FriendObj.transform, false);
			f.MedalMark.transform.SetParent(f.FriendObj.transform, false);
		} },
		{ typeof(ScenarioMaker), c => {
			// The talk's widgets, which its fields name though the inspector hides them, and its buttons, each calling ClickButton with itself.
			foreach (FieldInfo f in typeof(ScenarioMaker).GetFields().Where(f => f.IsDefined(typeof(HideInInspector), false) && typeof(Component).IsAssignableFrom(f.FieldType)))
				f.SetValue(c, typeof(Resources).GetMethod("Child").MakeGenericMethod(f.FieldType).Invoke(null, new object[] { c.gameObject, f.Name }));
			ScenarioMaker m = (ScenarioMaker)c;
			m.passButton.name = "PassButton";
			foreach (UIButton b in new[] { Resources.Child<UIButton>(c.gameObject, "ScreenButton"), Resources.Child<UIButton>(c.gameObject, "AutoButton"), m.passButton })
			{
				EventDelegate click = new EventDelegate(m, "ClickButton");
				click.parameters[0].obj = b.gameObject;
				b.onClick.Add(click);
			}
		} },
		{ typeof(PrologueMaker), c => {
			PrologueMaker m = (PrologueMaker)c;
			m.prologueCoverPanel = Resources.Child<UIPanel>(c.gameObject, "CoverPanel");
			m.prologueCoverSprite = Resources.Child<PrologueObj>(m.prologueCoverPanel.gameObject, "CoverSprite");
			m.ResourceStatusLabel = Resources.Child<PrologueObj>(c.gameObject, "ResourceStatusLabel");
			m.PassButton = Resources.Child<UIButton>(c.gameObject, "PassButton").gameObject;
			m.LabelArea = Resources.Child<Transform>(c.gameObject, "LabelArea").gameObject;
			m.SpriteArea = Resources.Child<Transform>(c.gameObject, "SpriteArea").gameObject;
			// The prologue's scenes, a skeleton each.
			for (int i = 1; i <= 10; i++) Resources.Child<SkeletonAnimation>(c.gameObject, "PrologueScene" + i).gameObject.AddComponent<PrologueScene>();
		} },
	};
	// The project's layer collision matrix: the pairs of layers that do not touch.
	static readonly string[][] IgnoredLayers = { new[] { "PhysicCharacter", "Ground" }, new[] { "PhysicMonster", "Ground" } };
	// The scripts that hold the objects of a scene (each object of their fields built as deep as a prefab of its own); the scene's
	// one-of-a-kind objects, which its other objects refer to; the scripts that the game only makes at run time, which no prefab holds.
	static readonly string[] SceneHolders = { "SceneControlData", "InterFace" };
	static readonly string[] SceneObjects = { "BattleChainEffect", "BattleTimer", "BossHpArea", "CharacterEnter", "ColorEffect", "CutinPlay", "FastButton", "FollowCamera",
		"GiantBehindArea", "GiantCameraAction", "GiantStartEffect", "InterFace", "MonsterInfoAlert", "MonsterSpawn", "Remover", "SkillCameraAction", "SkillRangeEffect",
		"StageTitle" };
	static readonly string[] RuntimeOnly = { "CreatureBasic", "StageBgEffect" };
	/// <summary>
	/// The game server's address without a trailing slash, kept so that Build can hand it to the
	/// NetworkManager each time IntroScene is built.
	/// </summary>
	static string route;

	static void Main()
	{
		GameServer.Server server = null;
		route = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		// With GAME_SERVER_URL set, no local server starts and server stays null, so the Dispose
		// at the end is skipped.
		if (string.IsNullOrEmpty(route)) route = (server = GameServer.Server.Start()).Url;
		route = route.TrimEnd('/');
		Console.WriteLine("Game server: " + route);
		// RegisterPrefabs fills Resources' tables before the first scene is built. Build loads the
		// scene's prefab through Resources.Load, and the placeholders written next include the
		// creature atlases that RegisterPrefabs adds to Prefabs.
		RegisterPrefabs();
		string bundles = System.IO.Path.Combine(Application.persistentDataPath, "AssetBundle");
		System.IO.Directory.CreateDirectory(bundles);
		// The asset bundles of the game's resource packs whose prefabs the screens load (the prefabs named without a path): placeholders
		// in the device's AssetBundle folder, each loading as the prefab of its name.
		foreach (string bundle in Prefabs.Keys.Where(k => !k.Contains('/'))) System.IO.File.WriteAllText(System.IO.Path.Combine(bundles, bundle + ".ab"), "");
		// Unity opens a scene from the build. Here, SceneManager hands each scene name to Build,
		// which makes the scene in code.
		SceneManager.SceneBuilder = Build;
		SceneManager.LoadScene("IntroScene");

		BlockingCollection<string> lines = new BlockingCollection<string>();
		// Standard input is read on a background thread so that frames keep running while no line
		// has come. At the end of input, CompleteAdding lets IsCompleted end the loop once the
		// queued lines are taken.
		new Thread(() => { for (string l; (l = Console.ReadLine()) != null; ) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
		// Frames run in real time while the player thinks; a command runs as soon as its line comes.
		for (string line; !lines.IsCompleted; )
		{
			// Unlike Unity's player, a frame runs only when no line arrives within one step. For
			// example, a step of 1/30 s gives a wait of 33 ms, since the cast drops the fraction.
			if (!lines.TryTake(out line, (int)(Engine.Step * 1000))) { Engine.Frame(); continue; }
			line = line.Trim();
			if (line.Length == 0) continue;
			Console.WriteLine("> " + line);
			// Only the first space splits the line. "tap Popup_Shop.OnClickBuy 2" gives the
			// command "tap" and the argument "Popup_Shop.OnClickBuy 2".
			string[] cmd = line.Split(new[] { ' ' }, 2);
			string arg = cmd.Length > 1 ? cmd[1].Trim() : "";
			if (cmd[0] == "quit") break;
			// Bad input (an unknown name or an unparsable number) prints one line. An exception
			// thrown inside a handler that Tap invoked comes wrapped in a
			// TargetInvocationException, so it reaches the second catch, which logs the inner
			// exception.
			try { Run(cmd[0], arg); }
			catch (Exception e) when (e is ArgumentException || e is FormatException) { Console.WriteLine(cmd[0] + ": " + e.Message); }
			catch (Exception e) { Debug.LogException(e is TargetInvocationException ? e.InnerException : e); }
		}
		if (server != null) server.Dispose();
	}

	// Tells Resources what the game's prefabs carry: a popup's prefab carries the popup's own script, whatever the prefab is named.
	public static void RegisterPrefabs()
	{
		foreach (Type t in typeof(Scene).Assembly.GetTypes())
			if (!t.IsAbstract && !t.ContainsGenericParameters && t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(PopupInstance<>))
			{
				// The class constructor is run first because reading a static field of the generic
				// base does not run the derived type's constructor.
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				string path = (string)t.BaseType.GetField("_PopupName", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
				if (path != null) Resources.Scripts[path] = t;
			}
		// Each creature kind of the data set (its info_creature rows) has its battle picture, an atlas in a bundle of its own.
		foreach (JsonNode kind in GameServer.Server.DataSet()["info"]["info_creature"].AsArray()) Prefabs["IllustBattle_" + (int)kind[0] + "_Atlas"] = "UIAtlas";
		foreach (KeyValuePair<string, string> p in Prefabs) Resources.Scripts[p.Key] = Script(p.Value);
		// Keys with a dot name a script's field and go to FieldBeside; the others name a script.
		// "UIButton, UIWidget" splits into two types.
		foreach (KeyValuePair<string, string> p in Beside)
			if (p.Key.Contains(".")) Resources.FieldBeside[p.Key] = p.Value.Split(", ").Select(Script).ToArray();
			else Resources.Beside[Script(p.Key)] = p.Value.Split(", ").Select(Script).ToArray();
		foreach (KeyValuePair<string, string[]> p in Children) Resources.Children[p.Key] = p.Value;
		foreach (KeyValuePair<string, string> p in Values) Resources.Values[p.Key] = p.Value;
		foreach (KeyValuePair<string, string> p in SameAs) Resources.SameAs[p.Key] = p.Value;
		foreach (KeyValuePair<string, string> p in Under) Resources.Under[p.Key] = p.Value;
		foreach (KeyValuePair<string, int> p in Lengths) Resources.Lengths[p.Key] = p.Value;
		foreach (KeyValuePair<Type, Action<Component>> p in Held) Resources.Held[p.Key] = p.Value;
		foreach (string[] pair in IgnoredLayers) Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(pair[0]), LayerMask.NameToLayer(pair[1]));
		foreach (string s in SceneHolders) Resources.SceneHolders.Add(Script(s));
		foreach (string s in SceneObjects) Resources.SceneObjects.Add(Script(s));
		foreach (string s in RuntimeOnly) Resources.RuntimeOnly.Add(Script(s));
	}

	static Type Script(string name)
	{
		// The game's assembly is searched first, then UnityEngine with its namespace prefixed. An
		// unknown name throws here, while the tables are registered and before any scene is built.
		return typeof(Scene).Assembly.GetType(name) ?? typeof(Camera).Assembly.GetType("UnityEngine." + name, true);
	}

	static void Build(string name)
	{
		if (!Scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded."); return; }
		// A log-out rebuilds the NetworkManager with its own address, so the route is set again with the opening scene.
		if (name == "IntroScene") SingleInstance<NetworkManager>.Instance.ChangeRoute(route);
		GameObject root = new GameObject("UIRoot", typeof(UIRoot));
		GameObject cam = NGUITools.AddChild(root);
		cam.name = "Camera";
		// MainCamera is the tag that Unity's Camera.main looks for.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<UICamera>();
		NGUITools.AddChild(root, (GameObject)Resources.Load(Scenes[name]));
	}

	static void Run(string cmd, string arg)
	{
		switch (cmd)
		{
		case "wait":
			// The invariant culture reads "0.5" as half a second on any system, and a bad number
			// throws a FormatException that Main reports. wait, screen and the help text return
			// early, so they skip the extra second at the end.
			Engine.RunFor(float.Parse(arg, CultureInfo.InvariantCulture));
			return;
		case "tap":
			Tap(arg);
			break;
		case "type":
			string[] part = arg.Split(new[] { ' ' }, 2);
			GameObject go = Find(part[0]);
			UIInput input = go == null ? null : go.GetComponentInChildren<UIInput>();
			if (input == null) throw new ArgumentException("no active input '" + part[0] + "'");
			input.value = part.Length > 1 ? part[1] : "";
			// The input's onSubmit delegates run right after its value is set.
			EventDelegate.Execute(input.onSubmit);
			break;
		case "screen":
			Show();
			return;
		default:
			Console.WriteLine("commands: tap <object path or name>, tap <object>.<handler> [value], type <object> <text>, wait <seconds>, screen, quit");
			return;
		}
		// What a tap or a typed text starts (popups, requests) runs for a second before the next line.
		Engine.RunFor(1f);
	}

	// An active object is clicked; "<object>.<handler> [<text>]" calls the handler that the object's button would call (with the
	// text that the button gave it), where the game's prefab wired a button to it.
	static void Tap(string what)
	{
		GameObject go = Find(what);
		// Only when no object matches the whole text is the text read as a handler call.
		if (go != null) { UICamera.Click(go); return; }
		// A handler that the prefab gave an argument is tapped as "<object>.<handler> <argument>": a value, or the object of that name.
		string[] call = what.Split(new[] { ' ' }, 2);
		// The last dot splits the object from the handler. In "Popup_Shop.OnClickBuy 2", the
		// object is Popup_Shop and the handler is OnClickBuy with one argument; a leading dot
		// finds no object.
		int dot = call[0].LastIndexOf('.');
		go = dot > 0 ? Find(call[0].Substring(0, dot)) : null;
		foreach (MonoBehaviour m in go == null ? new MonoBehaviour[0] : go.GetComponents<MonoBehaviour>())
			for (Type t = m.GetType(); t != null && t.Assembly == typeof(Scene).Assembly; t = t.BaseType)
			{
				MethodInfo handler = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(h => h.Name == call[0].Substring(dot + 1) && h.GetParameters().Length == call.Length - 1);
				if (handler == null) continue;
				Type arg = call.Length > 1 ? handler.GetParameters()[0].ParameterType : null;
				GameObject named = arg == typeof(GameObject) || arg != null && typeof(Component).IsAssignableFrom(arg) ? Find(call[1]) : null;
				// A GameObject or component parameter takes the object named by the text, or its
				// component of that type. Otherwise the text is converted to the parameter's type,
				// so "2" gives an int 2 and "True" gives true.
				handler.Invoke(m, arg == null ? null : new[] { named == null ? Convert.ChangeType(call[1], arg, CultureInfo.InvariantCulture) : arg == typeof(GameObject) ? named : (object)named.GetComponent(arg) });
				return;
			}
		throw new ArgumentException("nothing active to tap named '" + what + "'");
	}

	// By path, else by name: the one in the topmost popup, a button that takes a touch before one that is off, then the newest
	// ("<name>#<n>": the n-th of that popup's, oldest first).
	static GameObject Find(string what)
	{
		// A path goes to GameObject.Find, which in Unity finds active objects only.
		if (what.Contains("/")) return GameObject.Find(what);
		int hash = what.LastIndexOf('#'), n = 0;
		// "Label#2" asks for the second Label. A text after # that is not a number leaves the name
		// whole, and n stays 0.
		if (hash > 0 && int.TryParse(what.Substring(hash + 1), out n)) what = what.Substring(0, hash);
		// Unity names instantiated copies with "(Clone)" appended, so both spellings match.
		GameObject[] found = Object.FindObjectsOfType<Transform>().Where(t => t.name == what || t.name == what + "(Clone)").Select(t => t.gameObject).Reverse().OrderByDescending(Depth)
			.ThenBy(g => g.GetComponent<UIButton>() != null && !g.GetComponent<UIButton>().isEnabled).ToArray();
		if (n < 1 || found.Length == 0) return found.FirstOrDefault();
		return found.Where(g => Depth(g) == Depth(found[0])).Reverse().Skip(n - 1).FirstOrDefault();
	}

	static int Depth(GameObject go)
	{
		PopupScript popup = NGUITools.FindInParents<PopupScript>(go);
		// Objects outside any popup get -1, so they sort after popups whose depth is zero or more.
		return popup == null ? -1 : popup.popupDepth;
	}

	// The Unity scene, the game's scenes, then the popups from the bottom up, each with the text of its active labels.
	static void Show()
	{
		// The null owner collects labels that lie under neither a popup nor a SceneParent, because
		// the lookup keys such labels to null.
		List<Component> owners = new List<Component> { null };
		owners.AddRange(Object.FindObjectsOfType<SceneParent>());
		owners.AddRange(Object.FindObjectsOfType<Common_Popup>().OrderBy(p => Depth(p.gameObject)));
		ILookup<Component, UILabel> labels = Object.FindObjectsOfType<UILabel>().Where(l => l.text.Length > 0)
			.ToLookup(l => (Component)NGUITools.FindInParents<Common_Popup>(l.gameObject) ?? NGUITools.FindInParents<SceneParent>(l.gameObject));
		foreach (Component owner in owners)
		{
			// A SceneParent without a SceneName is shown by its object's name.
			Console.WriteLine(owner == null ? "scene " + SceneManager.GetActiveScene().name : owner is SceneParent s ? "scene " + (s.SceneName ?? s.name) : "popup " + owner.GetType().Name);
			foreach (UILabel l in labels[owner]) Console.WriteLine("  " + l.name + ": " + l.text.Replace("\n", " "));
		}
	}
}

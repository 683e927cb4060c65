using UnityEngine;

public class Cell_CreatureInfo : Cell_CreatureNameAndType
{
    public UILabel CreatureLevelLabel;
    public UILabel CreatureUpgrade;
    public UISprite CreatureLock;
    public UISprite CreatureExp;
    public UISprite CreatureJoin;
    public UISprite CreatureUpgradeBg;
    public UISprite NewIcon;
    public UISprite CreaturePreventIcon;
    public UISprite CreatureNewIcon;

    [SerializeField]
    private UILabel transBuffLabel = default(UILabel);

    [HideInInspector]
    public bool IsCreatureAlert = false;

    [HideInInspector]
    public bool IsJoinCover = true;
    
    

    public bool IsJoin
    {
        get
        {
            return CreatureJoin.cachedGameObject.activeSelf;
        }
    }

    static string TeamLangAtlas = "UI_Creature_Join_{0}_Atlas";
    static string TeamAtlas = "UI_Creature_Join_Atlas";
    static string Team1JoinString = "icon_1team";
    static string Team2JoinString = "icon_2team";
    static string Team3JoinString = "icon_3team";

    static string ChowallJoinString = "icon_chowall";
    
    static string JoinString = "icon_join";
    static string DisableString = "icon_off";

    public override ENUM_TEAM_TYPE TeamType 
    {
        get
        { 
            return base.TeamType;
        }
        set
        {
            base.TeamType = value;
            if (CreatureJoin != null && UserCreature != null)
            {
                if (IsJoinCover)
                {
                    switch (TeamType)
                    {
                        case ENUM_TEAM_TYPE.PVE_1:
                        case ENUM_TEAM_TYPE.PVE_2:
                        case ENUM_TEAM_TYPE.PVE_3:
                            {
                                ENUM_TEAM_TYPE type = ENUM_TEAM_TYPE.PVE_1;
                                bool isMainParty = false;

                                if (UserCreature.IsParty(ENUM_TEAM_TYPE.PVE_1))
                                {
                                    isMainParty = true;
                                    type = ENUM_TEAM_TYPE.PVE_1;
                                }
                                else if (UserCreature.IsParty(ENUM_TEAM_TYPE.PVE_2))
                                {
                                    isMainParty = true;
                                    type = ENUM_TEAM_TYPE.PVE_2;
                                }
                                else if (UserCreature.IsParty(ENUM_TEAM_TYPE.PVE_3))
                                {
                                    isMainParty = true;
                                    type = ENUM_TEAM_TYPE.PVE_3;
                                }

                                if (isMainParty)
                                {
                                    setCreatureJoin(isMainParty, type);
                                }
                                else
                                {
                                    setCreatureJoin(false, TeamType);
                                }
                                break;
                            }
                        default:
                            {
                                if (UserCreature.IsParty(TeamType))
                                {

                                    setCreatureJoin(true, TeamType);
                                }
                                else
                                {
                                    setCreatureJoin(false, TeamType);
                                }
                                break;
                            }
                    }
                }
                else
                {
                    CreatureJoin.cachedGameObject.SetActive(false);
                }
            }
        }

    }


    private void setCreatureJoin(bool data, ENUM_TEAM_TYPE TeamType)
    {
        CreatureJoin.cachedGameObject.SetActive(data);
        
        
        bool isLang = false;

        if (data)
        {
            switch (TeamType)
            {
                case ENUM_TEAM_TYPE.PVE_1: CreatureJoin.spriteName = Team1JoinString; break;
                case ENUM_TEAM_TYPE.PVE_2: CreatureJoin.spriteName = Team2JoinString; break;
                case ENUM_TEAM_TYPE.PVE_3: CreatureJoin.spriteName = Team3JoinString; break;
                default:
                    isLang = true;
                    CreatureJoin.spriteName = JoinString;
                    break;
            }
        }

        if (isLang)
        {
            string atlasName = CommonNew.StrBuilder.AppendFormat(TeamLangAtlas, SingleInstance<GameManager>.Instance.GameLanguage).ToString();
            CreatureJoin.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(atlasName, atlasName, true, false);
        }
        else
        {
            CreatureJoin.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(TeamAtlas, TeamAtlas, true, false);
        }
    }
    
    protected override void onInit()
    {
        base.onInit();
        
        GradeScale = 0.75f;
        ActiveButton(true);
        setPreventCreature(false);
        if (transBuffLabel != null)
        {
            transBuffLabel.cachedGameObject.SetActive(false);
        }
    }
    
    public override Creature UserCreature
    {
        get
        {
            return base.UserCreature;
        }
        set
        {
            base.UserCreature = value;
            if (UserCreature != null)
            { 
                CreatureExp.fillAmount = (float)UserCreature.mLevel.NowExp / UserCreature.mLevel.MaxExp;
      
                SingleInstance<GameManager>.Instance.setCreatureLevelLabel(CreatureLevelLabel, UserCreature);
                
                CreatureUpgradeBg.cachedGameObject.SetActive(false);
                CreatureLock.cachedGameObject.SetActive(UserCreature.IsLock);
                TeamType = TeamType;
                
                if (NewIcon != null)
                {
                    NewIcon.cachedGameObject.SetActive(IsCreatureAlert && (CreatureInfoNewIcon.IsResult(UserCreature, CreatureInfoNewIcon.ENUM_CREATUREINFO_TYPE.REBIRTH) ||
                        (UserCreature.IsEnableInfoNewIcon && (CreatureInfoNewIcon.IsResult(UserCreature, CreatureInfoNewIcon.ENUM_CREATUREINFO_TYPE.EQUIP_ACC_HIGHER) ||
                        CreatureInfoNewIcon.IsResult(UserCreature, CreatureInfoNewIcon.ENUM_CREATUREINFO_TYPE.EQUIP_ARMOR_HIGHER) ||
                        CreatureInfoNewIcon.IsResult(UserCreature, CreatureInfoNewIcon.ENUM_CREATUREINFO_TYPE.EQUIP_WEAPON_HIGHER)))));
                }
                if (CreatureNewIcon != null)
                {
                    CreatureNewIcon.cachedGameObject.SetActive(IsCreatureAlert && MonoSingleInstance<AccountManager>.Instance.Player.NewBookList.Find(target => target == UserCreature.mInfo.CharNo) > 0);
                }
            }
        }
    }

    public void setPreventCreature(bool data)
    {
        if (CreaturePreventIcon != null)
        {
            CreaturePreventIcon.cachedGameObject.SetActive(data);
        }
    }

    public void setTransBuffUI(bool isOn = true)
    {
#if UNITY_EDITOR
        if (LocalTime.IsUseDebugTimer == true)
            return;
#endif

        if (isOn == false)
        {
            if (CreatureType.cachedGameObject.activeSelf == false)
            {
                CreatureType.cachedGameObject.SetActive(true);
            }

            if (CreatureAttribute.cachedGameObject.activeSelf == false)
            {
                CreatureAttribute.cachedGameObject.SetActive(true);
            }

            if (transBuffLabel != null)
                transBuffLabel.text = string.Empty;
            return;
        }

        if (transBuffLabel == null)
            return;

        if(UserCreature.TransmissionType == Creature.Transmission.ENUM_TRANSMISSION_TYPE.NONE)
        {
            transBuffLabel.text = string.Empty;
            return;
        }

        if (CreatureType.cachedGameObject.activeSelf == true)
        {
            CreatureType.cachedGameObject.SetActive(false);
        }

        if (CreatureAttribute.cachedGameObject.activeSelf == true)
        {
            CreatureAttribute.cachedGameObject.SetActive(false);
        }

        string typeStr = string.Empty;

        switch (UserCreature.TransmissionType)
        {
            case Creature.Transmission.ENUM_TRANSMISSION_TYPE.BLOCK:
                typeStr = SingleInstance<StringManager>.Instance.getString("EquipOption6");
                break;
            case Creature.Transmission.ENUM_TRANSMISSION_TYPE.COOLDOWN:
                typeStr = SingleInstance<StringManager>.Instance.getString("EquipOption2");
                break;
            case Creature.Transmission.ENUM_TRANSMISSION_TYPE.CRITICAL:
                typeStr = SingleInstance<StringManager>.Instance.getString("EquipOption3");
                break;
            case Creature.Transmission.ENUM_TRANSMISSION_TYPE.DROP_UP:
                typeStr = SingleInstance<StringManager>.Instance.getString("EquipOption8");
                break;
            case Creature.Transmission.ENUM_TRANSMISSION_TYPE.PVP_ATT:
                typeStr = SingleInstance<StringManager>.Instance.getString("EquipOption9");
                break;
            case Creature.Transmission.ENUM_TRANSMISSION_TYPE.PVP_DEF:
                typeStr = SingleInstance<StringManager>.Instance.getString("EquipOption7");
                break;
            case Creature.Transmission.ENUM_TRANSMISSION_TYPE.SOUL_CHARGE:
                typeStr = SingleInstance<StringManager>.Instance.getString("EquipOption10");
                break;
        }

        typeStr = CommonNew.StrBuilder.AppendFormat("{0}%\n{1}", UserCreature.TransmissionValue, typeStr).ToString();

        if (transBuffLabel.cachedGameObject.activeSelf == false)
        {
            transBuffLabel.cachedGameObject.SetActive(true);
        }

        transBuffLabel.text = typeStr;
    }
}

/*
 * Picks a random creature whose rarity is above 3 and whose info reports IsEnableNowTime, then
 * fills a loading-screen card with its illustration, rarity stars, name, comment, type sprite,
 * five skill icons and a passive-unlock line. onInit sets IsChainCheckHaveCreature to false on the
 * five skill icons. onStart calls initWiget, which only chooses the creature and assigns it to
 * UserCreature. The property setter does all of the widget work.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cell_SceneLoadingCreature : Common_Init
{
    #region ++++++Inspespector Object: Connect Object

    public Cell_SkillIcon SkillIcon;
    public Cell_SkillIcon ActionIcon;
    public Cell_SkillIcon PassiveIcon;
    public Cell_SkillIcon Combi1Icon;
    public Cell_SkillIcon Combi2Icon;

    public UISprite IllustBgSprite;
    public UISprite IllustCreatureSprite;
    public UISprite CreatureTypeSprite;

    public UILabel CreatureNameLabel;
    public UILabel CreatureCommentLabel;
    public UIGrid RarityGrid;
    public UILabel PassiveLabel;


    #endregion

    /// <summary>
    /// Star sprites returned by InitRarityGrid; the list is rebuilt each time a non-null creature
    /// is assigned.
    /// </summary>
    List<UISprite> GradeStarList;
    #region ++++++Wiget Variable++++++
    /// <summary>
    /// 크리쳐 데이터 입니다.
    /// </summary>
    Creature _UserCreature;
    /// <summary>
    /// Assigning null stores null and leaves every widget as it was; only a non-null value
    /// refreshes the card.
    /// </summary>
    private Creature UserCreature
    {
        get
        {
            return _UserCreature;
        }
        set
        {
            _UserCreature = value;

            if (UserCreature != null)
            {
                //초상화는 여기서 설정해주어야 한다.
                string strBgIllust = CommonNew.StrBuilder.AppendFormat("Creature_Illust_{0}_Bg_Atlas", UserCreature.mInfo.CharBookNo).ToString();
                // The bundle name and the asset name are the same string, built from CharBookNo;
                // for example, CharBookNo 12 gives "Creature_Illust_12_Bg_Atlas" for both.
                IllustBgSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(strBgIllust, strBgIllust);

                //초상화는 여기서 설정해주어야 한다.
                string strIllust = UserCreature.IllustBattleAtlas;
                IllustCreatureSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(strIllust, strIllust);

                GradeStarList = SingleInstance<GameManager>.Instance.InitRarityGrid(RarityGrid, 1.5f);
                for (int i = 0; i < GradeStarList.Count; ++i)
                {
                    // Star i is active only while CharRarity > i, so a rarity-4 creature shows
                    // stars 0 to 3 and hides the rest.
                    GradeStarList[i].cachedGameObject.SetActive(UserCreature.CharRarity > i);
                    SingleInstance<GameManager>.Instance.ChangeStar(GradeStarList[i], UserCreature.CharRarity);
                }
                // Re-lays out the grid after the stars' active states have changed.
                RarityGrid.Reposition();

                CreatureNameLabel.text = UserCreature.mInfo.CharName;
                CreatureCommentLabel.text = UserCreature.mInfo.CharComment;
                CreatureTypeSprite.spriteName = Creature.getTypeSpriteName(UserCreature);

                SkillIcon.setUserCreatureSkill(UserCreature, Skill.ENUM_SKILL_TYPE.SKILL, false);
                ActionIcon.setUserCreatureSkill(UserCreature, Skill.ENUM_SKILL_TYPE.ACTION, false);

                PassiveIcon.setUserCreatureSkill(UserCreature, Skill.ENUM_SKILL_TYPE.PASSIVE, false);
                Combi1Icon.setUserCreatureSkill(UserCreature, Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1, false);
                Combi2Icon.setUserCreatureSkill(UserCreature, Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2, false);

                // Only two slots exist, so only the first two passives' EnableRarity values reach
                // the format string. With one passive the second slot stays null; with three
                // passives the third is ignored.
                object[] objList = new object[2];
                for (int i = 0; i < UserCreature.mPassiveList.Count; ++i)
                {
                    if (i >= objList.Length)
                        break;
                    objList[i] = UserCreature.mPassiveList[i].EnableRarity;
                }

                // The localized "SceneLoadingCreaturePassive" template receives the two values as
                // its format arguments.
                PassiveLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SceneLoadingCreaturePassive"), objList).ToString();
            }
        }
    }
    private void initWiget()
    {
        #region ++++Creature Waiting++++
        // Keeps only book creatures above 3 stars that are currently enabled.
        List<Creature> CreatureList = SingleInstance<ClientDataManager>.Instance.getCreatureBookListData().FindAll
            (
                delegate(Creature target)
                {
                    //4성 이상의 모든 크리쳐를 보여준다.
                    if (target.CharRarity > 3 && target.mInfo.IsEnableNowTime == true)
                        return true;
                    return false;
                }
            );
        // Random.Range with int arguments excludes the upper bound, so index covers every list
        // entry. If the filter leaves no creature, index is 0 and indexing the empty list throws.
        int index = Random.Range(0, CreatureList.Count);

        UserCreature = CreatureList[index];
        #endregion
    }
    #endregion

    #region ++++++Mono Function++++++

    protected override void onInit()
    {
        base.onInit();

        SkillIcon.IsChainCheckHaveCreature = false;
        ActionIcon.IsChainCheckHaveCreature = false;
        PassiveIcon.IsChainCheckHaveCreature = false;
        Combi1Icon.IsChainCheckHaveCreature = false;
        Combi2Icon.IsChainCheckHaveCreature = false;
    }
    
    protected override void onStart()
    {
        base.onStart();

        initWiget();
    }
    #endregion
}

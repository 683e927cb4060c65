/*
 * Builds character and effect GameObjects that render Spine skeletons, pointing each
 * SkeletonAnimation at a SkeletonDataAsset loaded from an asset bundle through AssetBundleManager
 * and then resetting it. Bundle names for characters and thrown effects come from the character
 * number and an optional costume, falling back to the plain character bundle when the costume
 * bundle does not provide the asset. A static dictionary shared by all instances maps keys to
 * skeleton data, while each instance keeps its own subset of keys. Destroy removes that subset
 * from the shared map, and UpdateSpinePermanent moves a key out of or back into the subset.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;
using Spine.Unity;

public class SpineManager : SingleInstance<SpineManager>
{
    /// <summary>
    /// Shared across instances; keys listed in an instance's m_SpineData are removed from here when
    /// that instance is destroyed.
    /// </summary>
    private static Dictionary<string, SkeletonData> m_AllSpineData = new Dictionary<string, SkeletonData>();

    /// <summary>
    /// Keys this instance releases on Destroy; a key taken out of here stays in m_AllSpineData
    /// after the instance is destroyed.
    /// </summary>
    private Dictionary<string, SkeletonData> m_SpineData = null;

    // 생성자
    public SpineManager()
    {
        m_SpineData = new Dictionary<string, SkeletonData>();
    }

    // 파괴
    public override void Destroy()
    {
        base.Destroy();

        // Keys are removed from the static map before the local one is cleared; in the reverse
        // order there would be nothing left to remove.
        foreach( KeyValuePair<string, SkeletonData> entity in m_SpineData )
        { 
            m_AllSpineData.Remove( entity.Key );
        }

        m_SpineData.Clear();
    }

    public GameObject CreateCharacterSpine(int chaNo, int userRarity = 0)
    {
        string mPath = "SpineAni/ChaSkeletonAnimation";

        // Instantiated at the origin; the prefab must carry a SkeletonAnimation component, which
        // ChangeCharacterSpine fetches with GetComponent.
        GameObject  mObject = Object.Instantiate( Resources.Load( mPath ) , new Vector3( 0, 0, 0 ), Quaternion.identity ) as GameObject;

        // 스파인 데이터 가져오기(userRarity 활용됨)
        Creature mAbility   = new Creature( chaNo );
        // CharNo is set explicitly because the bundle name and skeleton file name are read from
        // mInfo.CharNo.
        mAbility.mInfo.CharNo   = chaNo;

        mAbility.CharUserRarity    = userRarity;

        ChangeCharacterSpine( ref mObject, mAbility );

        string mSoundPath = "Prefabs/CreatureInfo/CreatureSound";
        GameObject mSoundObject = Object.Instantiate( Resources.Load( mSoundPath ), new Vector3(0,0,0), Quaternion.identity ) as GameObject;
        // The sound prefab becomes a child, so it moves with the character object and is destroyed
        // with it.
        mSoundObject.transform.parent = mObject.transform;

        return mObject;
    }

    /// <summary>
    /// Same construction as the chaNo overload, but the caller's Creature, including its costume,
    /// decides the bundle.
    /// </summary>
    public GameObject CreateCharacterSpine(Creature chaAbility)
    {
        string mPath = "SpineAni/ChaSkeletonAnimation";

        GameObject  mObject = Object.Instantiate( Resources.Load( mPath ) , new Vector3( 0, 0, 0 ), Quaternion.identity ) as GameObject;

        ChangeCharacterSpine( ref mObject, chaAbility );

        string mSoundPath = "Prefabs/CreatureInfo/CreatureSound";
        GameObject mSoundObject = Object.Instantiate( Resources.Load( mSoundPath ), new Vector3(0,0,0), Quaternion.identity ) as GameObject;
        mSoundObject.transform.parent = mObject.transform;

        return mObject;
    }

    public GameObject CreateSkeletonBody()
    {
        string mPath = "SpineAni/SkeletonBody";

        GameObject  mObject = Object.Instantiate( Resources.Load( mPath ) , new Vector3( 0, 0, 0 ), Quaternion.identity ) as GameObject;

        return mObject;
    }


    //유저 레어도에 따른 스파인 [캐릭터] 가져오기(캐릭터에 대한 모든 AB를 가져옴)
    private string userRaritySpinePath(int chaNo, CreatureCostume costume)
    {
        // Chaining example: chaNo 12 with a SKIN costume numbered 3 gives
        // "CharacterData_12_Skin_3". With no costume, a type that matches neither case, or a
        // bundle that yields no "ChaSkeletonData" asset, the result is "CharacterData_12".
        string mAbString = string.Empty;
        
        if(costume != null)
        {
            #region costumeType
            switch (costume.CostumeType)
            {
                case CreatureCostume.ENUM_COSTUME_TYPE.SKIN:    // 일반의상
                    mAbString = CommonNew.StrBuilder2.AppendFormat("CharacterData_{0}_Skin_{1}", chaNo, costume.CreatureCostumeNo).ToString();
                    break;
                
                case CreatureCostume.ENUM_COSTUME_TYPE.GRADE:   // 등급의상
                    mAbString = CommonNew.StrBuilder2.AppendFormat("CharacterData_{0}_Grade_{1}", chaNo, costume.CreatureCostumeNo).ToString();
                    break; 
            }
            #endregion
        }

        // Costume AB 이름이 없을 경우, chaNo AB 이름으로 다시 조회합니다. 
        if (string.IsNullOrEmpty(mAbString) == true || MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>(mAbString, "ChaSkeletonData") == null)
        {
            // 디폴트 AB 세팅
            mAbString = CommonNew.StrBuilder2.AppendFormat("CharacterData_{0}", chaNo).ToString();
        }

        return mAbString;
    }

    private string userRarityThrowSpinePath( int chaNo, CreatureCostume costume )
    {
        // Same scheme with "ThrowEffect_" names and an "EffectSkeletonData" check; chaNo 12 with
        // GRADE costume 5 gives "ThrowEffect_12_Grade_5", and otherwise "ThrowEffect_12".
        string mAbString = string.Empty;
        
        if(costume != null)
        {
            #region costumeType
            switch (costume.CostumeType)
            {
                case CreatureCostume.ENUM_COSTUME_TYPE.SKIN:    // 일반의상
                    mAbString = CommonNew.StrBuilder2.AppendFormat("ThrowEffect_{0}_Skin_{1}", chaNo, costume.CreatureCostumeNo).ToString();
                    break;
                
                case CreatureCostume.ENUM_COSTUME_TYPE.GRADE:   // 등급의상
                    mAbString = CommonNew.StrBuilder2.AppendFormat("ThrowEffect_{0}_Grade_{1}", chaNo, costume.CreatureCostumeNo).ToString();
                    break; 
            }
            #endregion
        }

        // Costume AB 이름이 없을 경우, chaNo AB 이름으로 다시 조회합니다. 
        if (string.IsNullOrEmpty(mAbString) == true || MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>(mAbString, "EffectSkeletonData") == null)
        {
            // 디폴트 AB 세팅
            mAbString = CommonNew.StrBuilder2.AppendFormat("ThrowEffect_{0}", chaNo).ToString();
        }

        return mAbString;
    }

    public string getSpinePath(Creature ability)
    {
        int mLevel = 0;

        // Reads the character number and costume from the Creature; a null costume selects the
        // default bundle.
        return getSpinePath(ability.mInfo.CharNo, ability.Costume);
    }

    public string getSpinePath(int chaNo, CreatureCostume costume)
    {
        return userRaritySpinePath(chaNo, costume);
    }

    public string getThrowSpinePath( Creature ability )
    {
        int mLevel = 0;

        return getThrowSpinePath( ability.mInfo.CharNo, ability.Costume );
    }

    public string getThrowSpinePath( int chaNo, CreatureCostume costume )
    {
        return userRarityThrowSpinePath( chaNo, costume );
    }

    private void ChangeCharacterSpine(ref GameObject gameObject, Creature ability)
    {
        // The object must have a SkeletonAnimation, since the overload below uses it without a
        // null check.
        SkeletonAnimation   mSkeletonAni = gameObject.GetComponent< SkeletonAnimation >();
        ChangeCharacterSpine( mSkeletonAni, ability );
    }

    public void ChangeCharacterSpine(SkeletonAnimation skeletonAni, Creature ability)
    {
        string pathSpineData;           //SkeletonData and Atlas Ab명
        string skeletonPath = "ChaSkeletonData";      //SkeletonDataAsset 명
        string atlasPath    = "ChaAtlas";      //Atlas 명
        string jsonPath     = CommonNew.StrBuilder.AppendFormat("{0}.skel", ability.mInfo.CharNo).ToString();

        // 등급마다 AB 리소스가 다르므로 구분합니다. 
        pathSpineData = getSpinePath( ability );
       
        // getSpinePath has already fallen back to the default character bundle when needed, so
        // costume and plain characters share this lookup.
        SkeletonDataAsset mDataAsset = MonoSingleInstance< AssetBundleManager >.Instance.getBundleObject< SkeletonDataAsset >( pathSpineData, skeletonPath );
        skeletonAni.skeletonDataAsset = mDataAsset;

        // 스파인 데이터 딕셔러니 등록 
        ChangeSpineData( pathSpineData, mDataAsset );

        // Reset is called after the asset is assigned so the newly assigned skeleton data takes
        // effect.
        skeletonAni.Reset();
    }

    public void ChangeEffectSpine(SkeletonAnimation skeletonAni, string pathSpineData, string jsonPath, string skeletonPath = "EffectSkeletonData", string atlasPath = "EffectAtlas")
    {
        SkeletonDataAsset   skeletonData = MonoSingleInstance< AssetBundleManager >.Instance.getBundleObject< SkeletonDataAsset >( pathSpineData, skeletonPath );
        // When the bundle has no such asset, the animation is left untouched and is not reset.
        if(skeletonData != null)
        {
            skeletonAni.skeletonDataAsset = skeletonData;

            // 스파인 데이터 딕셔러니 등록 
            ChangeSpineData( pathSpineData, skeletonData );

            skeletonAni.Reset();
        }
    }

    public void ChangeThrowEffectSpine(SkeletonAnimation skeletonAni, string pathSpineData, string jsonPath, string skeletonPath = "EffectSkeletonData", string atlasPath = "EffectAtlas")
    {
        SkeletonDataAsset   skeletonData = MonoSingleInstance< AssetBundleManager >.Instance.getBundleObject< SkeletonDataAsset >( pathSpineData, skeletonPath );

        // Unlike ChangeEffectSpine, the lookup result is assigned and the animation reset without
        // a null check.
        skeletonAni.skeletonDataAsset = skeletonData;

        // 스파인 데이터 딕셔러니 등록 
        ChangeSpineData( pathSpineData, skeletonData );

        skeletonAni.Reset();
    }

    public void ChangeSpine(SkeletonAnimation spine, string BundleName, string dataAssetName = "SkeletonData", string initAction = null)
    {
        // The bundle name doubles as the registration key.
        ChangeSpine(spine, BundleName, BundleName, dataAssetName, initAction);
    }

    public void ChangeSpine(SkeletonAnimation spine, string Key, string BundleName, string dataAssetName, string initAction)
    {
        if(spine != null)
        {
            // 스파인 데이터 가져오기
            SkeletonDataAsset   mSkeletonData = MonoSingleInstance< AssetBundleManager >.Instance.getBundleObject< SkeletonDataAsset >( BundleName, dataAssetName );
            // If no data asset is found, the current asset stays in place, but the animation is
            // still reset below.
            if( mSkeletonData != null )
            {
                // 스파인 데이터 딕셔러니 등록 && 스파인 데이터 지정(replcaed)
                spine.skeletonDataAsset = mSkeletonData;
                ChangeSpineData( Key, mSkeletonData );
            }

            // 초기화
            if(string.IsNullOrEmpty(initAction) == false)
            {
                // initAction is passed to Reset when given; otherwise the parameterless Reset
                // runs.
                spine.Reset(initAction);
            }
            else
            {
                spine.Reset();
            }      
        }
    }

    // 스파인 데이터 변경
    private void ChangeSpineData( string key, SkeletonDataAsset dataAsset )
    {
    } 

    // 스파인 데이터 영속성 변경
    public void UpdateSpinePermanent( string key, bool IsPermanent )
    {
        // UpdateSpinePermanent("A", true) drops "A" from this instance's set, so Destroy keeps it
        // in the shared map. UpdateSpinePermanent("A", false) adds it back only if the shared map
        // holds it and the set does not, so repeated calls raise no duplicate-key error.
        if( IsPermanent == true )
        {
            m_SpineData.Remove( key );
        }
        else
        {
            if( m_AllSpineData.ContainsKey( key ) == true && m_SpineData.ContainsKey( key ) == false )
            {
                m_SpineData.Add( key, m_AllSpineData[ key ] );
            }
        }
    }

    // 스파인 데이터 저장 - 산출물 비교 프로그램
    public void SaveSpineData( string BundleName, string dataAssetName, string atlasName, string jsonName )
    { 
        float mTime = Time.realtimeSinceStartup;

        SkeletonDataAsset mSkeletonData = MonoSingleInstance< AssetBundleManager >.Instance.getBundleObject< SkeletonDataAsset >( BundleName, dataAssetName );
        if( mSkeletonData != null )
        {
            // The bundle name is used as the key.
            ChangeSpineData( BundleName, mSkeletonData );
        }
    }
}

/*
 * Pools battle display objects so spawning reuses instantiated copies instead of loading a prefab
 * each time. Each ready method instantiates a Resources prefab, disabled and zero-scaled, under a
 * named child of the scene control's EffectPanelTransform, and appends the copies to a list. The
 * matching getAble method returns a copy whose IsActving is false, activates and marks it, and
 * adds one copy when none is free. Flat pools keep their cursor in an int field; keyed pools are
 * ListWithIndex entries in dictionaries, holding their own cursor and Spine paths. Nothing here
 * resets IsActving, so other code frees copies.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 프리팹 객체들을 한번에 O(1) 할당하기 위하여 최초 게임 시작시 각각 구슬마다 버퍼를 만들어서 리턴한다.
/// </summary>
public class PrefabManager : SingleInstance<PrefabManager>
{
    /// <summary>
    /// 구슬 프리팹 총 객체 생성 수.
    /// 현재 4개의 버퍼가 존재하며 구슬 한번에 터트리는 개수이다.
    /// 기본 24 이상.
    /// </summary>
    int TOTAL_COUNT = 100;

    /// <summary>
    /// Round-robin cursors for the flat pools: the index the matching getAble method tries first.
    /// Each ready method resets its cursor to 0, and getAble moves it one past the item it hands
    /// out, wrapping to 0 after the last item.
    /// </summary>
    private int nextEffectCount;
    private int nextSmokeEffectCount;
    private int nextThrowCount;
    private int nextDamageLabelCount;
    private int nextInfoTextCount;
    private int nextEtcEffectCount;
    /// <summary>
    /// Pool size used when an Init*Dic call passes iEffectNum 0 and when
    /// getAbleEtcEffectObject(eKey) builds a pool for a key that has none. With the default value,
    /// InitThrowDic(key, path, json) prebuilds 5 throw objects.
    /// </summary>
    public int EnemyMaxCnt = 5;

    /// <summary>
    /// Keyed effect pools, one per Common_Cached key; each entry keeps its own cursor in IIndex and
    /// the Spine paths reused when the pool grows by one.
    /// </summary>
    private Dictionary<Common_Cached, ListWithIndex<EffectObject>> Dic_EffectList = new Dictionary<Common_Cached, ListWithIndex<EffectObject>>();
    /// <summary>
    /// Keyed throw pools; getAbleThrowObj(key) reads this with the indexer, so a key must be added
    /// by InitThrowDic first or the lookup throws KeyNotFoundException.
    /// </summary>
    private Dictionary<Common_Cached, ListWithIndex<ThrowObject>> Dic_ThrowList = new Dictionary<Common_Cached, ListWithIndex<ThrowObject>>();
    /// <summary>
    /// Keyed etc effect pools per ENUM_ETC_OPTION; each copy is set up from its key through
    /// InitSpinData_FromEtcOptionKey.
    /// </summary>
    private Dictionary<ENUM_ETC_OPTION, ListWithIndex<EtcEffectObject>> Dic_EtcEffectList = new Dictionary<ENUM_ETC_OPTION, ListWithIndex<EtcEffectObject>>();
    private ListWithIndex<EtcEffectObject> List_EtcEffect = new ListWithIndex<EtcEffectObject>();

    /// <summary>
    /// Flat pools served by the parameterless getAble methods; each list grows through its own
    /// ready method, and its order is the order the cursor walks.
    /// </summary>
    List<EffectObject> smokeEffectList = new List<EffectObject>();
    List<EffectObject> effectList = new List<EffectObject>();
    List<ThrowObject> throwList = new List<ThrowObject>();
    List<DamageLabelScript> damageLabelList = new List<DamageLabelScript>();
    List<InfoText> infoTextlList = new List<InfoText>();
    List<EtcEffectObject> etcEffectList = new List<EtcEffectObject>();

    //구슬마다 ThrowObject (구슬)을 찾기 위해 딕셔너리로 가지고 있는다.
    Dictionary<Collider2D, ThrowObject> throwColDic = new Dictionary<Collider2D, ThrowObject>();

    public PrefabManager()
    {
        TOTAL_COUNT = 100;
    }

    /// <summary>
    /// Returns the live list, not a copy, so callers see items that readyThrowObject appends; after
    /// initThrowObjs replaces the field, a reference fetched earlier still points to the old list.
    /// </summary>
    public List<ThrowObject> ThrowObjectList
    {
        get
        {
            return this.throwList;
        }
    }

    #region -: Radision 같은 간헐적으로 발생하는 스킬들은 Dictionary 안에 data를 넣어 사용 -
    /// <summary>
    /// Builds a keyed effect pool from explicit Spine paths, once per key. The paths are stored on
    /// the ListWithIndex so that getAbleEffectObj(key) can grow the pool later with the same Spine
    /// data.
    /// </summary>
    public void InitEffectDic(Common_Cached CharacterKey, string pathSpineData, string jsonPath, int iEffectNum = 0, string skeletonPath = null, string atlasPath = null)
    {
        // Zero means default: a call with iEffectNum 0 prebuilds EnemyMaxCnt copies, 5 unless the
        // field has been changed.
        if (iEffectNum == 0)
            iEffectNum = this.EnemyMaxCnt;

        // A second call for a registered key does nothing, even with different paths or count; the
        // first registration wins.
        if (!Dic_EffectList.ContainsKey(CharacterKey))
        {
            ListWithIndex<EffectObject> list = new ListWithIndex<EffectObject>();
            list.pathSpineData = pathSpineData;
            list.jsonPath = jsonPath;
            // A null argument leaves the field at whatever a new ListWithIndex starts with, and
            // that value is what ChangeEffectSpine then receives.
            if (skeletonPath != null) list.skeletonPath = skeletonPath;
            if (atlasPath != null) list.atlasPath = atlasPath;
            // Copies are created and added to list.arrays before the list is stored, so the pool
            // is already filled when it becomes visible in the dictionary.
            readyEffectObject_InDic(list.arrays, pathSpineData, jsonPath, list.skeletonPath, list.atlasPath, iEffectNum);
            Dic_EffectList.Add(CharacterKey, list);
        }
    }
    /// <summary>
    /// Same as the path-based overload, but derives the Spine paths from the creature: the skel
    /// file name from its CharNo and the data path from SpineManager.getThrowSpinePath.
    /// </summary>
    public void InitEffectDic(Common_Cached CharacterKey, Creature targetAblility, int iEffectNum = 0, string skeletonPath = null, string atlasPath = null)
    {
        // For example, CharNo 7 gives "throw_7.skel". Both paths are computed before the key
        // check, so they are derived even when the key is already registered and the call changes
        // nothing.
        string jsonPath = CommonNew.StrBuilder2.AppendFormat("throw_{0}.skel", targetAblility.mInfo.CharNo).ToString();

        string pathSpineData = SingleInstance<SpineManager>.Instance.getThrowSpinePath(targetAblility);

        if (iEffectNum == 0)
            iEffectNum = this.EnemyMaxCnt;

        if (!Dic_EffectList.ContainsKey(CharacterKey))
        {
            ListWithIndex<EffectObject> list = new ListWithIndex<EffectObject>();
            list.pathSpineData = pathSpineData;
            list.jsonPath = jsonPath;
            if (skeletonPath != null) list.skeletonPath = skeletonPath;
            if (atlasPath != null) list.atlasPath = atlasPath;
            readyEffectObject_InDic(list.arrays, pathSpineData, jsonPath, list.skeletonPath, list.atlasPath, iEffectNum);
            Dic_EffectList.Add(CharacterKey, list);
        }
    }

    /// <summary>
    /// Builds a keyed throw pool once per key; each copy is also entered in throwColDic under its
    /// box collider, and gets Spine data only when both paths are non-null.
    /// </summary>
    public void InitThrowDic(Common_Cached CharacterKey, string pathSpineData, string jsonPath, int iEffectNum = 0)
    {
        if (iEffectNum == 0)
            iEffectNum = this.EnemyMaxCnt;

        if (!Dic_ThrowList.ContainsKey(CharacterKey))
        {
            ListWithIndex<ThrowObject> list = new ListWithIndex<ThrowObject>();
            list.pathSpineData = pathSpineData;
            list.jsonPath = jsonPath;
            readyThrowObject_InDic(list.arrays, pathSpineData, jsonPath, iEffectNum);
            Dic_ThrowList.Add(CharacterKey, list);
        }
    }

    /// <summary>
    /// Creature-based throw pool setup. With isReset false, jsonPath stays null, so
    /// readyThrowObject_InDic skips ChangeEffectSpine and the copies keep the prefab's skeleton;
    /// pathSpineData is still stored for later growth.
    /// </summary>
    public void InitThrowDic(Common_Cached CharacterKey, Creature targetAblility, int iEffectNum = 0, bool isReset = true)
    {
        string jsonPath = null;

        if (isReset)
            jsonPath = CommonNew.StrBuilder2.AppendFormat("throw_{0}.skel", targetAblility.mInfo.CharNo).ToString();

        string pathSpineData = SingleInstance<SpineManager>.Instance.getThrowSpinePath(targetAblility);

        if (iEffectNum == 0)
            iEffectNum = this.EnemyMaxCnt;

        if (!Dic_ThrowList.ContainsKey(CharacterKey))
        {
            ListWithIndex<ThrowObject> list = new ListWithIndex<ThrowObject>();
            list.pathSpineData = pathSpineData;
            list.jsonPath = jsonPath;
            readyThrowObject_InDic(list.arrays, pathSpineData, jsonPath, iEffectNum);
            Dic_ThrowList.Add(CharacterKey, list);

        }
    }

    /// <summary>
    /// Builds an etc effect pool for one key with 6 copies by default; getAbleEtcEffectObject(eKey)
    /// instead builds EnemyMaxCnt copies for an unregistered key, so calling this first decides the
    /// pool size.
    /// </summary>
    public void InitEtcEffectDic(ENUM_ETC_OPTION rKey, int iEffectNum = 6)
    {
        if (!Dic_EtcEffectList.ContainsKey(rKey))
        {
            ListWithIndex<EtcEffectObject> list = new ListWithIndex<EtcEffectObject>();
            readyEtcEffect_InDic(list.arrays, rKey, iEffectNum);
            Dic_EtcEffectList.Add(rKey, list);
        }
    }
    public void InitEtcEffect(List<ENUM_ETC_OPTION> listEtcOption)
    {
    }
    #endregion

    #region - ThrowColDic : 구슬마다 ThrowObject (구슬)을 찾기 위해 딕셔너리로 가지고 있는다.-

    /// <summary>
    /// Lets code that holds a Collider2D find its ThrowObject. Entries are added by
    /// readyThrowObject and readyThrowObject_InDic; objects brought in by initThrowObjs are not
    /// added, and ClearThrowList and clearThrowObject leave the entries as they are.
    /// </summary>
    public Dictionary<Collider2D, ThrowObject> ThrowColDic
    {
        get
        {
            return this.throwColDic;
        }
    }

    #endregion

    #region ::Destroy

    /// <summary>
    /// QuestController에서의 Destroy.
    /// 던지는 객체들 파괴.
    /// </summary>
    public override void Destroy()
    {
        // Destroys the objects in the throw, damage label, info text and etc effect lists, then
        // only drops references to smoke effects before the base Destroy runs; effectList and the
        // keyed dictionaries are left as they are.
        ClearThrowList();
        ClearDamageLebelList();
        ClearInfoTextList();
        ClearEffectList();
        this.clearSmokeEffectObject();
        base.Destroy();
    }

    private void ClearThrowList()
    {
        // The starting count bounds the loop: it ends after that many passes even if the list is
        // not empty by then.
        int thrwaObjListCnt = this.throwList.Count;
        int arrayChk = 0;

        while (throwList.Count > 0 && arrayChk < thrwaObjListCnt)
        {
            arrayChk++;
            // Takes index 0 and then removes it, so the remaining items shift down and are
            // destroyed in list order.
            this.throwList[0].DestroyObj();
            throwList.RemoveAt(0);
        }
    }


    /// <summary>
    /// Destroys and removes damage labels front to back until the list is empty; unlike
    /// ClearThrowList it has no pass limit.
    /// </summary>
    private void ClearDamageLebelList()
    {
        while (damageLabelList.Count > 0)
        {
            this.damageLabelList[0].DestroyObj();
            damageLabelList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Same front-to-back destroy and remove as ClearDamageLebelList, for info texts.
    /// </summary>
    private void ClearInfoTextList()
    {
        while (infoTextlList.Count > 0)
        {
            this.infoTextlList[0].DestroyObj();
            infoTextlList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Works on etcEffectList, the flat etc effect pool, not on effectList.
    /// </summary>
    private void ClearEffectList()
    {
        while (etcEffectList.Count > 0)
        {
            this.etcEffectList[0].DestroyObj();
            etcEffectList.RemoveAt(0);
        }
    }

    #endregion

    #region ::EffectObject

    /// <summary>
    /// QuestController에서 Ready함.
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public EffectObject readyEffectObject(int count = 1)
    {
        // Resets the cursor to 0 on every call, including the single-copy growth call from
        // getAbleEffectObj, so after growth the next request starts its check at index 0.
        nextEffectCount = 0;

        string path = "Prefabs/PlayGame/EffectObject";
        Vector3 pos;
        pos.x = 0;
        pos.y = 0;
        pos.z = 0;
        // Copies go under EffectObjectArea; if the scene control or that child is missing, the
        // lookup throws a NullReferenceException, so this must run after the battle scene is set
        // up.
        Transform parent = SingleInstance<BattleDataManager>.Instance.getSceneControl().EffectPanelTransform.Find("EffectObjectArea").transform;
        for (int i = 0; i < count; i++)
        {
            // Resources.Load runs for each copy; the as cast yields null if the loaded asset is
            // not a GameObject.
            GameObject obj = Instantiate(Resources.Load(path), pos, Quaternion.identity) as GameObject;
            Transform objTransform = obj.transform;
            // Deactivated right away, so the copy stays idle until a getAble call turns it on.
            obj.SetActive(false);
            objTransform.localScale = new Vector3(0, 0, 0);
            objTransform.position = new Vector3(0, 0, 0);
            objTransform.localRotation = new Quaternion(0, 0, 0, 0);
            // Assigning Transform.parent keeps the world position, so the origin set just above
            // stays the world position under the new parent.
            objTransform.parent = parent;
            EffectObject effectObj = obj.GetComponent<EffectObject>();
            effectList.Add(effectObj);

            string effectName = "CommonEffect_1";
            string jsonName = "battle_effect.skel";
            // Every copy in the flat pool gets the same common effect Spine data, unlike the keyed
            // pools, which take their paths from the key's registration.
            SingleInstance<SpineManager>.Instance.ChangeEffectSpine(effectObj.effectSkeleton, effectName, jsonName, "EffectSkeletonData", "EffectAtlas");

            // Only a request for exactly one copy returns it, on the first pass; count 0 or
            // greater than 1 builds the copies and returns null.
            if (count == 1)
            {
                return effectObj;
            }
        }
        return null;
    }

    /// <summary>
    /// Empties the list without destroying anything; the GameObjects remain under their parent and
    /// the cursor keeps its value.
    /// </summary>
    public void clearEffectObject()
    {
        effectList.Clear();
    }

    /// <summary>
    /// Hands out a free copy from the flat effect pool. Example with 3 copies and cursor 1: if copy
    /// 1 is free it is returned and the cursor becomes 2; if copy 1 is busy, the scan from 0 takes
    /// the first free copy, say copy 2, and the cursor wraps to 0; if all 3 are busy a fourth copy
    /// is created. The result is activated and marked busy before return.
    /// </summary>
    public EffectObject getAbleEffectObj()
    {
        EffectObject effectObject = null;
        // The Count check keeps an empty list from being indexed; the copy at the cursor is tried
        // before any scan.
        if (effectList.Count > 0 && !effectList[nextEffectCount].IsActving)
        {
            effectObject = effectList[nextEffectCount];
            // Wraps the cursor so it stays in range for the next call.
            if (nextEffectCount + 1 == effectList.Count)
            {
                nextEffectCount = 0;
            }
            else
            {
                nextEffectCount++;
            }
        }
        else
        {
            // Fallback scan from index 0; the cursor moves one past the chosen copy, or to 0 when
            // that copy is the last.
            for (int i = 0; i < effectList.Count; i++)
            {
                EffectObject effectObj = effectList[i];
                if (!effectObj.IsActving)
                {
                    effectObject = effectObj;
                    if (i + 1 == effectList.Count)
                    {
                        nextEffectCount = 0;
                    }
                    else
                    {
                        nextEffectCount = i + 1;
                    }
                    break;
                }
            }
        }

        // No free copy: grow the pool by one. readyEffectObject also resets the cursor to 0.
        if (effectObject == null)
        {
            effectObject = readyEffectObject(1);
        }
        // Clears animation left from the copy's previous use; the null check skips copies whose
        // skeleton has no animation state yet.
        if (effectObject.effectSkeleton.state != null) effectObject.effectSkeleton.state.ClearTracks();

        // Activation and the busy flag are set together; the flag is what the next request checks,
        // so the copy stays unavailable until other code clears it.
        effectObject.cachedGameObject.SetActive(true);
        effectObject.IsActving = true;
        return effectObject;
    }

    /// <summary>
    /// Keyed version of the same cursor-and-scan lookup, on the pool of the given key, with the
    /// cursor kept in its IIndex.
    /// </summary>
    public EffectObject getAbleEffectObj(Common_Cached _aadetecter)
    {
        EffectObject effectObject = null;

        // An unknown key gets an empty pool with no stored paths; the first request then grows it
        // through readyEffectObject_InDic with the path values a new ListWithIndex starts with.
        if (!Dic_EffectList.ContainsKey(_aadetecter))
            Dic_EffectList.Add(_aadetecter, new ListWithIndex<EffectObject>());

        ListWithIndex<EffectObject> list = Dic_EffectList[_aadetecter];
        // Works on a local copy of the cursor and writes it back only at the end, after a copy has
        // been found or created.
        int nextCount = list.IIndex;

        List<EffectObject> _effectList = list.arrays;
        if (_effectList.Count > 0 && _effectList[nextCount].IsActving == false)
        {
            effectObject = _effectList[nextCount];
            if (nextCount + 1 == _effectList.Count)
            {
                nextCount = 0;
            }
            else
            {
                nextCount++;
            }
        }
        else
        {
            for (int i = 0; i < _effectList.Count; i++)
            {
                EffectObject effectObj = _effectList[i];
                if (!effectObj.IsActving)
                {
                    effectObject = effectObj;
                    if (i + 1 == _effectList.Count)
                    {
                        nextCount = 0;
                    }
                    else
                    {
                        nextCount = i + 1;
                    }
                    break;
                }
            }
        }

        if (effectObject == null)
        {
            // Growth appends one copy with the key's stored Spine paths; unlike the flat pool,
            // this does not reset the cursor.
            effectObject = readyEffectObject_InDic(_effectList, list.pathSpineData, list.jsonPath, list.skeletonPath, list.atlasPath, 1);
        }

        if (effectObject.effectSkeleton.state != null)
            effectObject.effectSkeleton.state.ClearTracks();

        effectObject.cachedGameObject.SetActive(true);
        effectObject.IsActving = true;
        // Writing the cursor back is what carries the round-robin position from one call for this
        // key to the next.
        list.IIndex = nextCount;
        return effectObject;
    }

    /// <summary>
    /// Keyed throw version of the cursor-and-scan lookup; the key must have been registered through
    /// InitThrowDic, since the indexer below throws KeyNotFoundException for an unknown key.
    /// </summary>
    public ThrowObject getAbleThrowObj(Common_Cached _aadetecter)
    {
        ThrowObject throwObject = null;
        ListWithIndex<ThrowObject> list = Dic_ThrowList[_aadetecter];
        int nextCount = list.IIndex;

        List<ThrowObject> _throwList = list.arrays;
        if (_throwList.Count > 0 && _throwList[nextCount].IsActving == false)
        {
            throwObject = _throwList[nextCount];
            if (nextCount + 1 == _throwList.Count)
            {
                nextCount = 0;
            }
            else
            {
                nextCount++;
            }
        }
        else
        {
            for (int i = 0; i < _throwList.Count; i++)
            {
                ThrowObject throwObj = _throwList[i];
                if (!throwObj.IsActving)
                {
                    throwObject = throwObj;

                    if (i + 1 == _throwList.Count)
                    {
                        nextCount = 0;
                    }
                    else
                    {
                        nextCount = i + 1;
                    }
                    break;
                }
            }
        }

        if (throwObject == null)
        {
            // Growth uses the stored paths; when jsonPath was stored as null the new copy gets no
            // Spine change. The new copy is also added to throwColDic.
            throwObject = readyThrowObject_InDic(_throwList, list.pathSpineData, list.jsonPath, 1);
        }
        if (throwObject.skeletonAnimation.state != null) throwObject.skeletonAnimation.state.ClearTracks();

        throwObject.cachedGameObject.SetActive(true);
        throwObject.IsActving = true;
        list.IIndex = nextCount;
        return throwObject;
    }
    #endregion


    #region ::ThrowObject(구슬)

    /// <summary>
    /// Replaces the flat throw pool with a List built from the scene control's readyThrowArr.
    /// ToList puts the references into a new list, so later additions here leave the array
    /// untouched; these objects are not added to throwColDic.
    /// </summary>
    public void initThrowObjs()
    {
        //스테이지에 있는 구슬의 정보를 스타트시 SceneControl (배틀신 에서 처리)로 부터 가져옴 
        this.throwList = SingleInstance<BattleDataManager>.Instance.getSceneControl().readyThrowArr.ToList();
    }

    /// <summary>
    /// 던지는 객체는 큐에 1개 둔다.
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public ThrowObject readyThrowObject(int count = 1)
    {
        // Cursor reset on every call, including growth from getAbleThrowObj.
        nextThrowCount = 0;

        string path = "Prefabs/PlayGame/ThrowSpineObject";
        Vector3 pos;
        pos.x = 0;
        pos.y = 0;
        pos.z = 0;

        //트렌스폼 받아옴 
        Transform parent = SingleInstance<BattleDataManager>.Instance.getSceneControl().EffectPanelTransform.Find("ThrowObject").transform;
        // Flat throw copies get no Spine change here and keep the skeleton set on the prefab.
        for (int i = 0; i < count; i++)
        {
            GameObject obj = Instantiate(Resources.Load(path), pos, Quaternion.identity) as GameObject;
            Transform objTransform = obj.transform;
            obj.SetActive(false);
            objTransform.localScale = new Vector3(0, 0, 0);
            objTransform.position = new Vector3(0, 0, 0);
            objTransform.localRotation = new Quaternion(0, 0, 0, 0);
            objTransform.parent = parent;
            ThrowObject throwObj = obj.GetComponent<ThrowObject>();
            this.throwList.Add(throwObj);
            // Registers the collider for lookup; Dictionary.Add throws ArgumentException if the
            // same collider is already a key.
            this.throwColDic.Add(throwObj.boxCol, throwObj);
            if (count == 1)
            {
                return throwObj;
            }
        }
        return null;
    }

    /// <summary>
    /// Empties only throwList; throwColDic keeps its entries for the dropped objects, and nothing
    /// is destroyed.
    /// </summary>
    public void clearThrowObject()
    {
        throwList.Clear();
    }

    /// <summary>
    /// Same cursor-then-scan lookup as getAbleEffectObj, over throwList, growing through
    /// readyThrowObject.
    /// </summary>
    public ThrowObject getAbleThrowObj()
    {
        ThrowObject throwObject = null;
        if (throwList.Count > 0 && !throwList[nextThrowCount].IsActving) //배열에 값이 있고  IsActving 이 펄스일떄  
        {

            throwObject = throwList[nextThrowCount];
            if (nextThrowCount + 1 == throwList.Count) //배열이랑 카운트가 같아지면 0으로 초기화
            {
                nextThrowCount = 0;
            }
            else
            {
                nextThrowCount++;//다음 오브젝트를 가져오기 위해 
            }
        }
        else //배열에서 값이 없거나 IsActving 이 트루일때  현시점의 배열을 다 돌리는 반복
        {
            for (int i = 0; i < throwList.Count; i++)
            {
                ThrowObject throwObj = throwList[i];
                if (!throwObj.IsActving)
                {
                    throwObject = throwObj;
                    if (i + 1 == throwList.Count)
                    {
                        nextThrowCount = 0;
                    }
                    else
                    {
                        nextThrowCount = i + 1;
                    }
                    break;
                }
            }
        }

        if (throwObject == null)
        {
            // readyThrowObject(1) appends the copy, enters it in throwColDic and sets
            // nextThrowCount to 0.
            throwObject = readyThrowObject(1);
        }
        if (throwObject.skeletonAnimation.state != null) throwObject.skeletonAnimation.state.ClearTracks();

        throwObject.cachedGameObject.SetActive(true);
        throwObject.IsActving = true;
        return throwObject;
    }

    #endregion

    #region :: DamageLabelObj
    /// <summary>
    /// QuestController에서 처리 .
    /// 대미지 이미지.
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public DamageLabelScript readyDamageLabelObject(int count = 100)
    {
        // Prebuilds 100 labels by default. Unlike the other pools, the copies use a RectTransform
        // under a Canvas and get no rotation reset.
        nextDamageLabelCount = 0;

        string path = "Prefabs/PlayGame/DamageUILabel";
        Vector3 pos;
        pos.x = 0;
        pos.y = 0;
        pos.z = 0;

        Transform parent = SingleInstance<BattleDataManager>.Instance.getSceneControl().EffectPanelTransform.Find("DamageLabelCanvas/Canvas");
        for (int i = 0; i < count; i++)
        {
            GameObject obj = Instantiate(Resources.Load(path), pos, Quaternion.identity) as GameObject;
            obj.SetActive(false);
            RectTransform objTransform = obj.GetComponent<RectTransform>();
            objTransform.localScale = new Vector3(0, 0, 0);
            objTransform.position = new Vector3(0, 0, 0);
            // SetParent with no second argument keeps the world position, like assigning
            // Transform.parent in the other pools.
            objTransform.SetParent(parent);
            DamageLabelScript effectObj = obj.GetComponent<DamageLabelScript>();
            damageLabelList.Add(effectObj);

            if (count == 1)
            {
                return effectObj;
            }
        }
        return null;
    }

    public void clearDamageLabelObject()
    {
        damageLabelList.Clear();
    }

    /// <summary>
    /// Same cursor-then-scan lookup as the other flat pools, for damage labels, but the fallback
    /// scan is stricter.
    /// </summary>
    public DamageLabelScript getAbleDamageLabelObj()
    {
        DamageLabelScript effectObject = null;
        if (damageLabelList.Count > 0 && !damageLabelList[nextDamageLabelCount].IsActving)
        {
            effectObject = damageLabelList[nextDamageLabelCount];
            if (nextDamageLabelCount + 1 == damageLabelList.Count)
            {
                nextDamageLabelCount = 0;
            }
            else
            {
                nextDamageLabelCount++;
            }
        }
        else
        {
            for (int i = 0; i < damageLabelList.Count; i++)
            {
                DamageLabelScript effectObj = damageLabelList[i];
                // The scan needs both an inactive GameObject and a cleared flag, while the cursor
                // check above looks at the flag only; a label whose flag is cleared but whose
                // GameObject is still active is passed over here.
                if (!effectObj.cachedGameObject.activeSelf && !effectObj.IsActving)
                {
                    effectObject = effectObj;
                    if (i + 1 == damageLabelList.Count)
                    {
                        nextDamageLabelCount = 0;
                    }
                    else
                    {
                        nextDamageLabelCount = i + 1;
                    }
                    break;
                }
            }
        }

        if (effectObject == null)
        {
            effectObject = readyDamageLabelObject(1);
        }

        // No Spine reset here, unlike the effect and throw getters; only activation and the busy
        // flag.
        effectObject.cachedGameObject.SetActive(true);
        effectObject.IsActving = true;
        return effectObject;
    }
    #endregion


    #region :: InfoText
    /// <summary>
    /// 정보 텍스트.
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public InfoText readyInfoTextObject(int count = 10)
    {
        // Prebuilds 10 info texts by default under InfoTextArea, with the same cursor reset as the
        // other ready methods.
        nextInfoTextCount = 0;

        string path = "Prefabs/PlayGame/InfoText";
        Vector3 pos;
        pos.x = 0;
        pos.y = 0;
        pos.z = 0;

        Transform parent = SingleInstance<BattleDataManager>.Instance.getSceneControl().EffectPanelTransform.Find("InfoTextArea").transform;
        for (int i = 0; i < count; i++)
        {
            GameObject obj = Instantiate(Resources.Load(path), pos, Quaternion.identity) as GameObject;
            obj.SetActive(false);
            Transform objTransform = obj.transform;
            objTransform.localScale = new Vector3(0, 0, 0);
            objTransform.position = new Vector3(0, 0, 0);
            objTransform.parent = parent;
            InfoText infoText = obj.GetComponent<InfoText>();
            infoTextlList.Add(infoText);
            if (count == 1)
            {
                return infoText;
            }
        }
        return null;
    }

    public void clearInfoTextObject()
    {
        infoTextlList.Clear();
    }

    public InfoText getAbleInfoTextObj()
    {
        InfoText infoText = null;
        if (infoTextlList.Count > 0 && !infoTextlList[nextInfoTextCount].IsActving)
        {
            infoText = infoTextlList[nextInfoTextCount];
            if (nextInfoTextCount + 1 == infoTextlList.Count)
            {
                nextInfoTextCount = 0;
            }
            else
            {
                nextInfoTextCount++;
            }
        }
        else
        {
            for (int i = 0; i < infoTextlList.Count; i++)
            {
                InfoText infoTextObj = infoTextlList[i];
                // As for damage labels, the fallback scan also requires the GameObject to be
                // inactive.
                if (!infoTextObj.cachedGameObject.activeSelf && !infoTextObj.IsActving)
                {
                    infoText = infoTextObj;
                    if (i + 1 == infoTextlList.Count)
                    {
                        nextInfoTextCount = 0;
                    }
                    else
                    {
                        nextInfoTextCount = i + 1;
                    }
                    break;
                }
            }
        }

        if (infoText == null)
        {
            infoText = readyInfoTextObject(1);
        }

        infoText.cachedGameObject.SetActive(true);
        infoText.IsActving = true;
        return infoText;
    }
    #endregion

    #region :: EtcEffectObject

    /// <summary>
    /// 에너미 이펙트, 텍스트.
    /// QuestController에서 Ready함.
    /// </summary>
    public void initEtcEffectObjs()
    {
    }

    /// <summary>
    /// 스킬이 있는 몬스터 이펙트용으로 잠시 제작.
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public EtcEffectObject readyEtcEffectObject(int count = 1)
    {
        // Cursor reset, as in the other ready methods. Setup goes through the component's
        // cachedGameObject and cachedTransform rather than the raw GameObject.
        nextEtcEffectCount = 0;

        string path = "Prefabs/PlayGame/EtcEffectObject";
        Vector3 pos;
        pos.x = 0;
        pos.y = 0;
        pos.z = 0;
        Transform parent = SingleInstance<BattleDataManager>.Instance.getSceneControl().EffectPanelTransform.Find("EtcEffectArea").transform;
        for (int i = 0; i < count; i++)
        {
            GameObject obj = Instantiate(Resources.Load(path), pos, Quaternion.identity) as GameObject;
            EtcEffectObject objScript = obj.GetComponent<EtcEffectObject>();
            objScript.cachedGameObject.SetActive(false);
            objScript.cachedTransform.localScale = new Vector3(0, 0, 0);
            objScript.cachedTransform.position = new Vector3(0, 0, 0);
            objScript.cachedTransform.localRotation = new Quaternion(0, 0, 0, 0);
            objScript.cachedTransform.parent = parent;
            etcEffectList.Add(objScript);
            if (count == 1)
            {
                return objScript;
            }
        }
        return null;
    }

    public void clearEtcEffectObject()
    {
        etcEffectList.Clear();
    }

    /// <summary>
    /// Flat etc effect lookup; a grown copy comes from readyEtcEffectObject and, unlike the keyed
    /// version, is not set up from any option key.
    /// </summary>
    public EtcEffectObject getAbleEtcEffectObject()
    {
        EtcEffectObject etcEffectObject = null;
        if (etcEffectList.Count > 0 && !etcEffectList[nextEtcEffectCount].IsActving)
        {
            etcEffectObject = etcEffectList[nextEtcEffectCount];
            if (nextEtcEffectCount + 1 == etcEffectList.Count)
            {
                nextEtcEffectCount = 0;
            }
            else
            {
                nextEtcEffectCount++;
            }
        }
        else
        {
            for (int i = 0; i < etcEffectList.Count; i++)
            {
                EtcEffectObject etcEffect = etcEffectList[i];
                if (!etcEffect.IsActving)
                {
                    etcEffectObject = etcEffect;
                    if (i + 1 == etcEffectList.Count)
                    {
                        nextEtcEffectCount = 0;
                    }
                    else
                    {
                        nextEtcEffectCount = i + 1;
                    }
                    break;
                }
            }
        }

        if (etcEffectObject == null)
        {
            etcEffectObject = readyEtcEffectObject(1);
        }

        etcEffectObject.cachedGameObject.SetActive(true);
        etcEffectObject.IsActving = true;
        return etcEffectObject;
    }

    /// <summary>
    /// Keyed etc effect lookup. An unknown key is built on the spot with EnemyMaxCnt copies set up
    /// for that key, so the first request for a key pays the instantiation cost.
    /// </summary>
    public EtcEffectObject getAbleEtcEffectObject(ENUM_ETC_OPTION eKey)
    {
        if (!Dic_EtcEffectList.ContainsKey(eKey))
        {
            ListWithIndex<EtcEffectObject> list = new ListWithIndex<EtcEffectObject>();
            readyEtcEffect_InDic(list.arrays, eKey, this.EnemyMaxCnt);
            Dic_EtcEffectList.Add(eKey, list);
        }

        EtcEffectObject etcEffectObject = null;
        ListWithIndex<EtcEffectObject> tmpEtcEffectList = Dic_EtcEffectList[eKey];
        int nextCount = tmpEtcEffectList.IIndex;
        // This local shadows the etcEffectList field, so everything below works on the key's pool,
        // not the flat one.
        List<EtcEffectObject> etcEffectList = tmpEtcEffectList.arrays;
        if (etcEffectList.Count > 0 && !etcEffectList[nextCount].IsActving)
        {
            etcEffectObject = etcEffectList[nextCount];
            if (nextCount + 1 == etcEffectList.Count)
            {
                nextCount = 0;
            }
            else
            {
                nextCount++;
            }
        }
        else
        {
            for (int i = 0; i < etcEffectList.Count; i++)
            {
                EtcEffectObject etcEffect = etcEffectList[i];
                if (!etcEffect.IsActving)
                {
                    etcEffectObject = etcEffect;
                    if (i + 1 == etcEffectList.Count)
                    {
                        nextCount = 0;
                    }
                    else
                    {
                        nextCount = i + 1;
                    }
                    break;
                }
            }
        }

        if (etcEffectObject == null)
        {
            // Growth appends one copy set up from the same key; the cursor is not reset.
            etcEffectObject = readyEtcEffect_InDic(etcEffectList, eKey, 1);
        }

        etcEffectObject.cachedGameObject.SetActive(true);
        etcEffectObject.IsActving = true;

        // Stores the cursor so the next request for this key starts where this one left off.
        tmpEtcEffectList.IIndex = nextCount;
        return etcEffectObject;
    }

    #endregion

    /// <summary>
    /// Shared builder for keyed effect pools: same setup as readyEffectObject, but it appends to
    /// the given list, takes the Spine paths as arguments and leaves every cursor alone.
    /// </summary>
    private EffectObject readyEffectObject_InDic(List<EffectObject> _effectList, string pathSpineData, string jsonPath, string skeletonPath, string atlasPath, int count)
    {
        string path = "Prefabs/PlayGame/EffectObject";
        Vector3 pos;
        pos.x = 0;
        pos.y = 0;
        pos.z = 0;
        Transform parent = SingleInstance<BattleDataManager>.Instance.getSceneControl().EffectPanelTransform.Find("EffectObjectArea").transform;
        for (int i = 0; i < count; i++)
        {
            GameObject obj = Instantiate(Resources.Load(path), pos, Quaternion.identity) as GameObject;
            Transform objTransform = obj.transform;
            obj.SetActive(false);
            objTransform.localScale = new Vector3(0, 0, 0);
            objTransform.position = new Vector3(0, 0, 0);
            objTransform.localRotation = new Quaternion(0, 0, 0, 0);
            objTransform.parent = parent;
            EffectObject effectObj = obj.GetComponent<EffectObject>();
            _effectList.Add(effectObj);
            // Each copy gets the caller's Spine data; skeletonPath and atlasPath come straight
            // from the ListWithIndex and may be its initial values.
            SingleInstance<SpineManager>.Instance.ChangeEffectSpine(effectObj.effectSkeleton, pathSpineData, jsonPath, skeletonPath, atlasPath);

            if (count == 1)
            {
                return effectObj;
            }
        }
        return null;
    }

    /// <summary>
    /// Shared builder for keyed throw pools; appends to the given list, registers each collider in
    /// throwColDic and applies Spine data only when both paths are set.
    /// </summary>
    private ThrowObject readyThrowObject_InDic(List<ThrowObject> arrays, string pathSpineData, string jsonPath, int count)
    {
        string path = "Prefabs/PlayGame/ThrowSpineObject";
        Vector3 pos;
        pos.x = 0;
        pos.y = 0;
        pos.z = 0;
        Transform parent = SingleInstance<BattleDataManager>.Instance.getSceneControl().EffectPanelTransform.Find("ThrowObject").transform;
        for (int i = 0; i < count; i++)
        {
            GameObject obj = Instantiate(Resources.Load(path), pos, Quaternion.identity) as GameObject;
            Transform objTransform = obj.transform;
            obj.SetActive(false);
            objTransform.localScale = new Vector3(0, 0, 0);
            objTransform.position = new Vector3(0, 0, 0);
            objTransform.localRotation = new Quaternion(0, 0, 0, 0);
            objTransform.parent = parent;
            ThrowObject throwObj = obj.GetComponent<ThrowObject>();
            arrays.Add(throwObj);
            this.throwColDic.Add(throwObj.boxCol, throwObj);
            // Example: InitThrowDic with isReset false stores a null jsonPath, so this test fails
            // and the copy keeps the prefab's skeleton.
            if (pathSpineData != null && jsonPath != null)
                SingleInstance<SpineManager>.Instance.ChangeEffectSpine(throwObj.skeletonAnimation, pathSpineData, jsonPath, "EffectSkeletonData", "EffectAtlas");
            if (count == 1)
            {
                return throwObj;
            }
        }
        return null;
    }

    /// <summary>
    /// Shared builder for keyed etc effect pools; the loop runs iEffectNum times, and each copy is
    /// set up for eKey before it is appended.
    /// </summary>
    private EtcEffectObject readyEtcEffect_InDic(List<EtcEffectObject> arrays, ENUM_ETC_OPTION eKey, int iEffectNum)
    {
        string path = "Prefabs/PlayGame/EtcEffectObject";
        Vector3 pos;
        pos.x = 0;
        pos.y = 0;
        pos.z = 0;
        Transform parent = SingleInstance<BattleDataManager>.Instance.getSceneControl().EffectPanelTransform.Find("EtcEffectArea").transform;
        for (int i = 0; i < iEffectNum; i++)
        {
            GameObject obj = Instantiate(Resources.Load(path), pos, Quaternion.identity) as GameObject;
            EtcEffectObject objScript = obj.GetComponent<EtcEffectObject>();
            objScript.cachedGameObject.SetActive(false);
            objScript.cachedTransform.localScale = new Vector3(0, 0, 0);
            objScript.cachedTransform.position = new Vector3(0, 0, 0);
            objScript.cachedTransform.localRotation = new Quaternion(0, 0, 0, 0);
            objScript.cachedTransform.parent = parent;
            objScript.InitSpinData_FromEtcOptionKey(eKey);
            arrays.Add(objScript);
            // Returns the copy only when exactly one was requested; InitEtcEffectDic and the
            // auto-build path in getAbleEtcEffectObject discard the null result.
            if (iEffectNum == 1)
            {
                return objScript;
            }
        }
        return null;
    }

    #region ::SmokeEffectObject

    /// <summary>
    /// QuestController에서 Ready함.
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public EffectObject readySmokeEffectObject(int count = 1)
    {
        // Smoke pool: same pattern as readyEffectObject, also under EffectObjectArea, but with the
        // dust Spine data and its own list and cursor.
        nextSmokeEffectCount = 0;

        string path = "Prefabs/PlayGame/EffectObject";
        Vector3 pos;
        pos.x = 0;
        pos.y = 0;
        pos.z = 0;
        Transform parent = SingleInstance<BattleDataManager>.Instance.getSceneControl().EffectPanelTransform.Find("EffectObjectArea").transform;
        for (int i = 0; i < count; i++)
        {
            GameObject obj = Instantiate(Resources.Load(path), pos, Quaternion.identity) as GameObject;
            Transform objTransform = obj.transform;
            obj.SetActive(false);
            objTransform.localScale = new Vector3(0, 0, 0);
            objTransform.position = new Vector3(0, 0, 0);
            objTransform.localRotation = new Quaternion(0, 0, 0, 0);
            objTransform.parent = parent;
            EffectObject effectObj = obj.GetComponent<EffectObject>();
            smokeEffectList.Add(effectObj);

            string effectName = "CommonEffect_DustEffect";
            string jsonName = "dust.skel";
            SingleInstance<SpineManager>.Instance.ChangeEffectSpine(effectObj.effectSkeleton, effectName, jsonName, "EffectSkeletonData", "EffectAtlas");

            if (count == 1)
            {
                return effectObj;
            }
        }
        return null;
    }

    /// <summary>
    /// Drops references only; nothing is destroyed and the cursor keeps its value. Destroy calls
    /// this, so smoke copies are not destroyed there.
    /// </summary>
    public void clearSmokeEffectObject()
    {
        smokeEffectList.Clear();
    }

    /// <summary>
    /// Same cursor-then-scan lookup as getAbleEffectObj, over smokeEffectList, growing through
    /// readySmokeEffectObject.
    /// </summary>
    public EffectObject getAbleSmokeEffectObj()
    {
        EffectObject effectObject = null;
        if (smokeEffectList.Count > 0 && !smokeEffectList[nextSmokeEffectCount].IsActving)
        {
            effectObject = smokeEffectList[nextSmokeEffectCount];
            if (nextSmokeEffectCount + 1 == smokeEffectList.Count)
            {
                nextSmokeEffectCount = 0;
            }
            else
            {
                nextSmokeEffectCount++;
            }
        }
        else
        {
            for (int i = 0; i < smokeEffectList.Count; i++)
            {
                EffectObject effectObj = smokeEffectList[i];
                if (!effectObj.IsActving)
                {
                    effectObject = effectObj;
                    if (i + 1 == smokeEffectList.Count)
                    {
                        nextSmokeEffectCount = 0;
                    }
                    else
                    {
                        nextSmokeEffectCount = i + 1;
                    }
                    break;
                }
            }
        }

        if (effectObject == null)
        {
            effectObject = readySmokeEffectObject(1);
        }
        // Clears leftover animation before reuse, as in getAbleEffectObj.
        if (effectObject.effectSkeleton.state != null) effectObject.effectSkeleton.state.ClearTracks();

        effectObject.cachedGameObject.SetActive(true);
        effectObject.IsActving = true;
        return effectObject;
    }
    #endregion

}

/*
 * Shows a stage's reward boxes as item cells in a grid and animates them in. On enable it looks up
 * a reward list by key. PlayEffect hides the object when that list is empty; otherwise it fills
 * the cells and then runs the SetBoxEffect coroutine. Cells are created only when needed, kept in
 * DropItemList and reused on later plays, with surplus cells deactivated. The coroutine animates
 * only active cells and uses shared singletons for sound, popup depth and the player's focused
 * item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoxEffect : MonoBehaviour
{
    public bool bOnEnable = false;
    bool bDid = false;

    public GetInterface<List<StageRewardBox>> IUseStageReward;
    public string key;

    public UIGrid DropGrid;

    List<Cell_ItemDefaultInfo> ClearRewardItemList = new List<Cell_ItemDefaultInfo>();
    List<Cell_ItemDefaultInfo> DropItemList = new List<Cell_ItemDefaultInfo>();

    GameObject ItemCellObj;

    void OnEnable()
    {
        // A new lookup is built on every enable, so a changed key takes effect the next time the
        // object is enabled. The effect plays only when Get is non-null.
        IUseStageReward = new GetInterface<List<StageRewardBox>>(this, key);
        if (IUseStageReward.Get != null)
        {
            PlayEffect(IUseStageReward.Find());
        }

        if (bOnEnable || (bDid == false))
        {
            bDid = true;
        }
    }

    public IEnumerator SetBoxEffect()
    {
        // Stops tweens still running on this object from an earlier play before new ones start.
        iTween.Stop(this.gameObject);

        /// 아이템 효과
        float itemTime = 0.4f;
        float delayTime = 0f;

        float waitTum = 0f;

        Hashtable scaleItemHash = new Hashtable();
        scaleItemHash.Add("looptype", iTween.LoopType.none);
        scaleItemHash.Add("islocal", true);
        scaleItemHash.Add("easetype", iTween.EaseType.easeOutElastic);
        scaleItemHash.Add("delay", 0);
        scaleItemHash.Add("time", itemTime);
        scaleItemHash.Add("ignoretimescale", true);
        scaleItemHash.Add("scale", new Vector3(0.9f, 0.9f, 0.9f));

        Hashtable moveItemHash = new Hashtable();
        moveItemHash.Add("looptype", iTween.LoopType.none);
        moveItemHash.Add("islocal", true);
        moveItemHash.Add("easetype", iTween.EaseType.easeOutElastic);
        moveItemHash.Add("time", itemTime);
        moveItemHash.Add("delay", 0);
        moveItemHash.Add("ignoretimescale", true);

        // First pass: each active cell scales to 0.9 and rises 50 units from below to its original
        // local position, with a sound. The pass waits 0.4 s per cell (itemTime plus zero delay),
        // so three active cells take about 1.2 s.
        for (int i = 0; i < DropItemList.Count; i++)
        {
            if (!DropItemList[i].cachedGameObject.activeSelf)
                continue;

            if (DropItemList.Count > i)
            {
                iTween.ScaleTo(DropItemList[i].cachedGameObject, scaleItemHash);
                Vector3 v = DropItemList[i].cachedTransform.localPosition;
                DropItemList[i].cachedTransform.localPosition = v - new Vector3(0, 50, 0);

                // Cloned per cell so each MoveTo gets its own target position. Adding "position"
                // to the shared table would throw on the second cell, because Hashtable.Add
                // rejects duplicate keys.
                Hashtable h = (Hashtable)moveItemHash.Clone();
                h.Add("position", v);
                iTween.MoveTo(DropItemList[i].cachedGameObject, h);
                SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Reward", "get_item");
            }

            yield return new WaitForSeconds(itemTime + delayTime);
        }

        yield return new WaitForSeconds(waitTum);

        /// 보상
        {
            Hashtable scaleHash1 = new Hashtable();
            scaleHash1.Add("looptype", iTween.LoopType.none);
            scaleHash1.Add("islocal", true);
            scaleHash1.Add("easetype", iTween.EaseType.easeOutBack);
            scaleHash1.Add("delay", 0);
            scaleHash1.Add("time", 0.2f);
            scaleHash1.Add("scale", new Vector3(0.9f, 0.9f, 0.9f));

            // Second pass: for each active cell, spawn a star particle, collapse the cell to zero
            // scale, wait 0.1 s, then scale it back to 0.9 and redraw its item info.
            for (int i = 0; i < DropItemList.Count; i++)
            {
                Cell_ItemDefaultInfo targetItem = DropItemList[i];
                if (!targetItem.cachedGameObject.activeSelf)
                    continue;
                {
                        GameObject particle1 = Resources.Load("Prefabs/Particle/BattleFinishStar") as GameObject;
                        particle1 = NGUITools.AddChild(targetItem.cachedGameObject, particle1);
                        ParticleControl particleControl = particle1.GetComponent<ParticleControl>();
                        particleControl.cachedTransform.localPosition = new Vector3(0, 0, 0);
                        particleControl.cachedTransform.localScale = new Vector3(1, 1, 1);

                        // The particle is sorted one above the current popup depth so it draws
                        // over the popup.
                        particleControl.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

                        targetItem.cachedTransform.localScale = new Vector3(0f, 0f, 0f);

                        yield return new WaitForSeconds(0.1f);

                    iTween.ScaleTo(targetItem.cachedGameObject, scaleHash1);

                    targetItem.UserObj = targetItem.UserObj;
                    targetItem.setItemInfo(true);;

                    var targetMakeItem = targetItem.UserObj as Item;
                    // When this reward matches the player's focused item number, the focus is
                    // reset to 0. A later cell with the same item number then does not get a
                    // second highlight particle.
                    if (targetMakeItem != null && targetMakeItem.ItemNo == SingleInstance<PlayGameManager>.Instance.userFocusItemNo)
                    {
                        SingleInstance<PlayGameManager>.Instance.userFocusItemNo = 0;
                        GameObject focusParticle = Resources.Load("Prefabs/Particle/StageResultItemParticle") as GameObject;
                        focusParticle.transform.localPosition = new Vector3(0, 0, 0);

                        ParticleControl focusParticleControl = NGUITools.AddChild(targetItem.cachedGameObject, focusParticle).GetComponent<ParticleControl>();
                        focusParticleControl.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth, 9, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                    }
                }
            }
        }

        yield return new WaitForSeconds(waitTum);
    }
    #region 보상 박스
    public void PlayEffect(List<StageRewardBox> _stageRewardItems)
    {
        // An empty list hides the whole effect object and skips both cell setup and animation.
        if (_stageRewardItems.Count == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        setRewardItemInfo(_stageRewardItems);

        // Runs after setRewardItemInfo because the coroutine animates the cells that call fills
        // in.
        StartCoroutine("SetBoxEffect");
    }

    void setRewardItemInfo(List<StageRewardBox> _stageRewardItems)
    {
        /// DropGrid에 넣어줄 프리팹 설정
        ItemCellObj = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;

        /// 아이템 셀 생성
        MakeCellFromItemList(_stageRewardItems);
    }
    #region 보상 셀 표시 관련
    /// 보상 아이템 목록을 표시하기 위한 ItemCell 생성
    void MakeCellFromItemList(List<StageRewardBox> _stageRewardItems)
    {
        if (_stageRewardItems.Count == 0)
            return;

        /// 아이템 갯수에 맞게 생성
        {
            // Only the shortfall is created: with 2 pooled cells and 5 rewards the loop adds 3,
            // and with more cells than rewards it adds none.
            int count = DropItemList.Count;

            for (int i = 0; i < _stageRewardItems.Count - count; i++)
            {
                Cell_ItemDefaultInfo newObject = getRewardBox(ItemCellObj, DropGrid.cachedGameObject);
                DropItemList.Add(newObject);
            }
        }

        /// 설정
        for (int i = 0; i < DropItemList.Count; i++)
        {
            // Cells beyond the reward count are deactivated rather than destroyed. Both animation
            // passes skip them, and a later, longer list can reuse them.
            if (_stageRewardItems.Count > i)
            {
                DropItemList[i].cachedGameObject.SetActive(true);
                DropItemList[i].UserObj = _stageRewardItems[i].Reward;
                DropItemList[i].BoxParty(_stageRewardItems[i].BoxType);
            }
            else
            {
                DropItemList[i].cachedGameObject.SetActive(false);
            }
        }

        DropGrid.Reposition();
    }

    Cell_ItemDefaultInfo getRewardBox(GameObject PrefabObj, GameObject ParentObj)
    {
        GameObject obj = NGUITools.AddChild(ParentObj, PrefabObj);
        Cell_ItemDefaultInfo script = obj.GetComponent<Cell_ItemDefaultInfo>();

        // New cells start at zero scale, so they stay invisible until an animation scales them up.
        script.cachedTransform.localScale = new Vector3(0, 0, 0);

        return script;
    }
    #endregion
    #endregion
}

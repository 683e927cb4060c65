/*
 * Shows a burst gauge only in giant battles and refreshes the sprite's fill from GiantBattleData
 * every half second.
 */
using UnityEngine;
using System.Collections;

public class GiantBurstGuage : Common_Cached
{
    UISprite m_sp;
	
	void Start()
    {
        bool IsGiantStage = (SingleInstance<BattleStageManager>.Instance.stageMode == BattleStageMode.GIANT_BATTLE);

        this.cachedGameObject.SetActive(SingleInstance<BattleStageManager>.Instance.stageMode == BattleStageMode.GIANT_BATTLE);

        if(IsGiantStage == false)
            return;

        m_sp = this.GetComponent<UISprite>();

        StartCoroutine(FillGauge());
    }

    IEnumerator FillGauge()
    {
        while (true)
        {
            // The loop ends for good once the sprite or the burst data is null, and nothing here
            // starts it again.
            if (m_sp == null || SingleInstance<GiantBattleData>.Instance.m_GiantBurstData == null)
                break;

            m_sp.fillAmount = SingleInstance<GiantBattleData>.Instance.m_GiantBurstData.fCurrentRate;
            yield return new WaitForSeconds(0.5f);
        }
    }
}

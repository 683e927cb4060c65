/// <summary>
/// Runs a burst gauge for a giant battle and keeps shared battle state. The gauge fills by frame
/// time up to the charge time, stays full for the keep time, then empties; power-down clicks drain
/// it while it is not full. InitData clears the shared instance, and SetJson_From_BattleStart adds
/// a gauge.
/// </summary>
public class GiantBurstData
{
    public float m_fChargeTime;
    public float m_PowerDown;
    public float m_Power_Weight;
    public float m_fCurrentTime;

    const float fAlertRate = 0.8f;
    
    public CommonStruct.TimeChecker m_TimeChecker;

    public float m_fSkillCool_Rate = 1;

    public bool m_bCalledDead;
    
    public GiantBurstData(SimpleJSON.JSONNode data)
    {
        m_bCalledDead = false;

        // Without a burst node every value keeps its default: skill cool rate 1, everything else
        // 0.
        if (data["burst"] != null)
        {
            data = data["burst"];

            m_fSkillCool_Rate = data["skill_cool_rate"].AsFloat;
            m_fChargeTime = data["charge_time"].AsFloat;
            m_PowerDown = data["power_down"].AsFloat;
            m_Power_Weight = data["power_weight"].AsFloat;
            m_TimeChecker.fTimeLimit = data["keep_time"].AsFloat;

            m_fCurrentTime = 0f;
        }
    }

    public void Update()
    {
        m_fCurrentTime += UnityEngine.Time.deltaTime;

        if (m_fCurrentTime >= m_fChargeTime)
            m_fCurrentTime = m_fChargeTime;

        // While the gauge is full the keep timer runs; when its Update returns true the gauge
        // restarts from zero.
        if (fCurrentRate >= 1f)
        {
            if (m_TimeChecker.Update(UnityEngine.Time.deltaTime) == true)
            {
                m_fCurrentTime = 0;
            }
        }
    }

    public void Init()
    {
        m_fCurrentTime = 0f;
    }
    
    #region 외부 인터페이스
    
    /// <summary>
    /// 시간 / 차징타임
    /// </summary>
    public float fCurrentRate
    {
        get
        {
            return m_fCurrentTime / m_fChargeTime;
        }
    }
    
    /// <summary>
    /// RateData.fCurrentRate >= 1 이면 버스트 사용 가능
    /// </summary>
    public bool isMax => m_fCurrentTime >= m_fChargeTime;

    internal void OnClickPowerDown()
    {
        if (fCurrentRate >= 1)
            return;

        // Removes power_down as a share of the charge time, clamped at zero: charge 10, power_down
        // 0.1 and current 5 give 4; current 0.5 gives 0.
        m_fCurrentTime -= m_fChargeTime * m_PowerDown;

        if (m_fCurrentTime < 0)
            m_fCurrentTime = 0;
    }

    public bool IsOverAlert
    {
        get
        {
            // True in the last fifth before full, unless m_bCalledDead is set: with charge 10,
            // from 8 up to but not including 10.
            return fCurrentRate >= fAlertRate && m_bCalledDead == false && isMax == false;
        }
    }
    #endregion
}

public class GiantBattleData : SingleInstance<GiantBattleData> {

    public int m_iAddedReward;

    public GiantBurstData m_GiantBurstData;
    
    public User_Cooper m_SelectedUser;
    public CreatureBasic m_CreatureBasic;

	public GiantBattleData() { }

    public Creature MascotFrom_SelectUser
    {
        get
        {
            if (m_SelectedUser == null)
                return null;

            return m_SelectedUser.m_user.MascotCreature;
        }
    }

    public int Cooper_No
    {
        get
        {
            if (m_SelectedUser == null)
                return -1;

            return m_SelectedUser.m_user.No;
        }
    }
    
    internal void SetJson_From_BattleStart(SimpleJSON.JSONNode data)
    {
        // Without a burst node the previous gauge is kept, so InitData has to run first to drop
        // one from an earlier battle.
        if (data["burst"] != null)
        {
            m_GiantBurstData = new GiantBurstData(data);
        }
    }

    public void InitData()
    {
        m_iAddedReward = 0;
        m_GiantBurstData = null;
        m_SelectedUser = null;
        m_CreatureBasic = null;
	}
}

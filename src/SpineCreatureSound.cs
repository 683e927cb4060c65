/*
 * Replaces the generic sound handling with per-creature voices. Sound events play through
 * SoundManager by creature number, but only when CountryVoiceManager accepts the event name. The
 * start of certain animations plays a voice clip from the creature's bundle.
 */
using UnityEngine;
using Spine;

public class SpineCreatureSound : SpineBasicSound
{
    /// <summary>
    /// Stays -1 until assigned, and both handlers use it, so set it before animations start.
    /// </summary>
    private int m_iCreatureNo = -1;
    public int iCreatureNo
    {
        get
        {
            return m_iCreatureNo;
        }
        set
        {
            m_iCreatureNo = value;
        }
    }

    protected override void EventFunc(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        string eventName = e.ToString();

        if (eventName.Contains("sound/") && CountryVoiceManager.PlayGameBasicSoundEvent(eventName))
        {
            SingleInstance<SoundManager>.Instance.playSoundEvent(iCreatureNo, eventName);
        }
    }

    /// <summary>
    /// 스킬 사용 및 Scream 모션 사용
    /// </summary>
    protected override void EventStartFunc(Spine.AnimationState state, int trackIndex)
    {
        string strAction = state.GetCurrent(trackIndex).animation.name;
        PlaySoundCountryEvent(strAction);
    }

    private void PlaySoundCountryEvent(string strAction)
    {
        string strBundle = CountryVoiceManager.CharacterSoundBundle(m_iCreatureNo);

        switch (strAction)
        {
            case "attack1":
                // Random.Range with ints excludes the upper bound, so this picks attack_1,
                // attack_2 or attack_3.
                SingleInstance<SoundManager>.Instance.playEffectOne(strBundle, CommonNew.StrBuilder2.AppendFormat("attack_{0}", UnityEngine.Random.Range(1, 4)).ToString(), 1.0f);
                break;

            case "action1":
                SingleInstance<SoundManager>.Instance.playEffectOne(strBundle, "action_1", 1.0f);
                break;

            // These three animations share the damage_1 clip. Animation names not listed here play
            // nothing.
            case "groggy1":
            case "down1":
            case "damage_1":
                SingleInstance<SoundManager>.Instance.playEffectOne(strBundle, "damage_1", 1.0f);
                break;

            case "skill_ready":
                // Picks one of skill_ready_0 to skill_ready_3.
                SingleInstance<SoundManager>.Instance.playEffectOne(strBundle, CommonNew.StrBuilder2.AppendFormat("skill_ready_{0}", UnityEngine.Random.Range(0, 4)).ToString(), 1.0f);
                break;

            default:
                break;
        }
    }
}

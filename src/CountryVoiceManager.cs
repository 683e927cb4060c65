/*
 * Chooses between country-voice and basic sound bundles for characters and plays localized
 * scenario and tutorial voice lines. PlayGameBasicSoundEvent is the shared switch: the other
 * methods read its false result as "use the country voice assets". CountryScenarioTalk builds a
 * bundle and asset name from the scenario state, restarts the given audio source with that clip
 * and lowers the background volume.
 */
using UnityEngine;

public class CountryVoiceManager  {

	static string StrVoice="voice";    
	
	/// <summary>
	/// Returns false only when the event name contains "voice" and SoundManager's IsVoice is on;
	/// every other case returns true. With the default "voice" argument the result simply follows
	/// IsVoice: true gives false.
	/// </summary>
	public static bool PlayGameBasicSoundEvent(string strEvent="voice")
	{
		bool bPlay = true;
		if( strEvent.Contains(StrVoice) == true )
            bPlay = false;
        if (SingleInstance<SoundManager>.Instance.IsVoice == false) bPlay = true;
		return bPlay;
	}

    /// <summary>
    /// A false switch, meaning voice is on, picks the CharacterCountry bundle for this character
    /// number; otherwise it picks the plain Character bundle.
    /// </summary>
    public static string CharacterSoundBundle(Creature targetAbility)
    {
        if(PlayGameBasicSoundEvent("voice") == false)
            return CommonNew.StrBuilder2.AppendFormat("Sound_GamePlay_CharacterCountry_{0}", targetAbility.mInfo.CharNo).ToString();
        else
            return CommonNew.StrBuilder.AppendFormat("Sound_GamePlay_Character_{0}", targetAbility.mInfo.CharNo).ToString();
    }

    /// <summary>
    /// Same choice as the Creature overload, taking the character number directly.
    /// </summary>
    public static string CharacterSoundBundle(int iNo)
    {
        if(PlayGameBasicSoundEvent("voice") == false)
            return CommonNew.StrBuilder2.AppendFormat("Sound_GamePlay_CharacterCountry_{0}", iNo).ToString();
        else
            return CommonNew.StrBuilder.AppendFormat("Sound_GamePlay_Character_{0}", iNo).ToString();
    }

    /// <summary>
    /// A null source returns without playing anything. The asset suffix is scenarioTalkCount - 1,
    /// so scenarioNo 3, step 2 and talk count 4 give bundle "Sound_Scenario_CountrySound_Talk_3_2"
    /// and asset "Scenario_3_2_3". A tutorialtalkNo other than zero switches both names to the
    /// Tutorial pattern, which adds that number before the suffix.
    /// </summary>
    public static void CountryScenarioTalk(AudioSource audioSource, ScenarioMakerInfo makerInfo)
    {
        if (audioSource == null)
            return;

        string bundlePath = string.Empty;
        string assetName = string.Empty;
        if (makerInfo.tutorialtalkNo == 0) // 시나리오 말풍선
        {
            bundlePath = CommonNew.StrBuilder.AppendFormat("Sound_Scenario_CountrySound_Talk_{0}_{1}",
                    makerInfo.scenarioNo, makerInfo.scenarioStep).ToString();
            assetName = CommonNew.StrBuilder.AppendFormat("Scenario_{0}_{1}_{2}",
                    makerInfo.scenarioNo, makerInfo.scenarioStep, makerInfo.scenarioTalkCount - 1).ToString();
        }
        else // 튜토리얼 말풍선
        {
            bundlePath = CommonNew.StrBuilder.AppendFormat("Sound_Tutorial_CountrySound_Talk_{0}_{1}",
                    makerInfo.scenarioNo, makerInfo.scenarioStep).ToString();
            assetName = CommonNew.StrBuilder.AppendFormat("Tutorial_{0}_{1}_{2}_{3}",
                    makerInfo.scenarioNo, makerInfo.scenarioStep, makerInfo.tutorialtalkNo, makerInfo.scenarioTalkCount - 1).ToString();
        }

        if (audioSource.isPlaying)
            audioSource.Stop();

        // Any clip already on the source was stopped just above, so only this line plays. The
        // background volume is then set to 0.4 while it plays.
        SingleInstance<SoundManager>.Instance.playEffect(audioSource, bundlePath, assetName, true, 1f);
        SingleInstance<SoundManager>.Instance.SetBgVolumeControl(0.4f);
    }

}

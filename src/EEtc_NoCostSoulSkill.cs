using UnityEngine;
/// <summary>
/// 겅속보주기
/// </summary>
public class EEtc_NoCostSoulSkill : ExcuteEtc {
	// Update is called once per frame
	void Update () {
	
	}


}

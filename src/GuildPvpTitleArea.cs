using UnityEngine;

// The title band of a guild battle: both guild names, then the ready and fight animations.
public class GuildPvpTitleArea : Common_Cached
{
	public GameObject nameArea;
	public GameObject readyArea;
	public SkeletonAnimation fightSpine;
	User myUser;
	User enemyUser;

	public void SetGuildDataInfo(User myInfo, User enemyInfo)
	{
		myUser = myInfo;
		enemyUser = enemyInfo;
	}

	public void StartPvpName(bool isShow) { nameArea.SetActive(isShow); }
	public void StartPvpReady(bool isShow) { readyArea.SetActive(isShow); }
	public void readyPvpFightSpine() { fightSpine.gameObject.SetActive(false); }
	public void playPvpFightSpine() { fightSpine.gameObject.SetActive(true); }
}

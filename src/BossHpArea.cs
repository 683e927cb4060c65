/*
 * Shows a boss HP bar split into one or five colored lines. updateRator polls boss HP every frame,
 * finds which line the HP falls in, and queues fill steps in bossHpInfoList.
 * ExecuteBossHpInfoListRator plays those steps in order, animating each line and a trailing
 * hpSprite behind it. SetBossHpStart must run first: it builds the queue, starts both coroutines
 * and slides the panel in. When the boss dies, SetBossHpOut stops polling and slides the panel
 * out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossHpArea : Common_Cached
{
	/// <summary>
	/// One queued step: the sprite to change, its target fill from 0 to 1, and its line number.
	/// </summary>
	private struct BossHpInfo
	{
		public UISprite targetSprite;

		public float toAmount;

		public int targetLine;
	}

	private List<BossHpInfo> bossHpInfoList;

	public List<UISprite> hpEffectList;

	public UISprite hpBgSprite;

	public UISprite hpSprite;

	public UILabel nameLabel;

	public EtcOptionViewer etcOptionViewer;

	public UISprite bossThumb;

	public bool IsHpTypeGiant;

	public CreatureBasic bossCreature;

	private float prevHpAmount;

	private int nowLine;

	private int useColorCount;

	private string strValueInfo1 = "{0}/{1}";

	/// <summary>
	/// Needs at least five entries in hpEffectList. Lines from index useColorCount up are hidden
	/// with zero alpha, and nowLine starts at the top line.
	/// </summary>
	private void initHpData(int toUserCount = 1)
	{
		useColorCount = toUserCount;
		bossHpInfoList = new List<BossHpInfo>();
		prevHpAmount = 1f;
		nowLine = useColorCount;
		hpSprite.fillAmount = 1f;
		hpEffectList[0].color = new Color(1f, 0f, 0f);
		hpEffectList[1].color = new Color(1f, 148f / 255f, 54f / 255f);
		hpEffectList[2].color = new Color(1f, 228f / 255f, 0f);
		hpEffectList[3].color = new Color(89f / 255f, 218f / 255f, 80f / 255f);
		hpEffectList[4].color = new Color(67f / 255f, 116f / 255f, 217f / 255f);
		int i = useColorCount;
		for (int count = hpEffectList.Count; i < count; i++)
		{
			hpEffectList[i].alpha = 0f;
		}
	}

	public void SetBossHpStart(CreatureBasic targetCreature)
	{
		// Giant creatures always get five lines; other creatures get five only when IsHpTypeGiant
		// is set, and one otherwise.
		if (targetCreature.isGiantCreature)
		{
			initHpData(5);
		}
		else
		{
			int toUserCount = 1;
			if (IsHpTypeGiant)
			{
				toUserCount = 5;
			}
			initHpData(toUserCount);
		}
		bossCreature = targetCreature;
		etcOptionViewer.SetInfos(bossCreature);
		SetUpdateHpStatus();
		StopCoroutine("updateRator");
		StartCoroutine("updateRator");
		StopCoroutine("ExecuteBossHpInfoListRator");
		StartCoroutine("ExecuteBossHpInfoListRator");
		Hashtable hashtable = new Hashtable();
		hashtable.Add("looptype", iTween.LoopType.none);
		hashtable.Add("islocal", true);
		hashtable.Add("easetype", iTween.EaseType.easeOutQuart);
		hashtable.Add("time", 1f);
		hashtable.Add("delay", 0);
		hashtable.Add("ignoretimescale", true);
		hashtable.Add("position", new Vector3(35f, -70f, 0f));
		iTween.MoveTo(cachedGameObject, hashtable);
		SingleInstance<GameManager>.Instance.setStageThumImage(bossThumb, targetCreature.ability, false);
	}

	private void SetUpdateHpStatus()
	{
		nameLabel.text = CommonNew.StrBuilder1.AppendFormat(strValueInfo1, bossCreature.battleOrigin.hp, bossCreature.battleOrigin.hpTotal).ToString();
	}

	private IEnumerator updateRator()
	{
		// Each line covers totalHp / useColorCount, and the top bound is set to totalHp so the
		// truncated remainder falls in the top line. Example: 1000 HP over 5 lines gives 200 per
		// line and bounds 200, 400, 600, 800, 1000.
		int totalHp = bossCreature.battleOrigin.hpTotal;
		int lineHpTotal = (int)((float)totalHp / (float)useColorCount);
		List<int> linePerHpRange = new List<int>();
		for (int i = 1; i <= useColorCount; i++)
		{
			if (i == useColorCount)
			{
				linePerHpRange.Add(totalHp);
			}
			else
			{
				linePerHpRange.Add(lineHpTotal * i);
			}
		}
		while (true)
		{
			// Work happens only when hpAmount changes; prevHpAmount starts at 1, so nothing is
			// queued until hpAmount differs from that.
			if (prevHpAmount != bossCreature.battleOrigin.hpAmount)
			{
				prevHpAmount = bossCreature.battleOrigin.hpAmount;
				SetUpdateHpStatus();
				int num = useColorCount;
				for (int j = 1; j < useColorCount; j++)
				{
					if (bossCreature.battleOrigin.hp <= linePerHpRange[j - 1])
					{
						num = j;
						break;
					}
				}
				if (num == nowLine)
				{
					BossHpInfo item = default(BossHpInfo);
					item.targetSprite = hpEffectList[nowLine - 1];
					// Fill is the HP above the lower lines divided by one line's share: (450 -
					// 2*200) / 200 = 0.25.
					float num2 = bossCreature.battleOrigin.hp - (nowLine - 1) * lineHpTotal;
					item.toAmount = num2 / (float)lineHpTotal;
					item.targetLine = nowLine;
					bossHpInfoList.Add(item);
				}
				else if (num > nowLine)
				{
					// HP rose past a line: the lines from nowLine up to the new line are queued
					// full, then the new line gets its partial fill.
					for (int k = nowLine; k < num; k++)
					{
						BossHpInfo item2 = default(BossHpInfo);
						item2.targetSprite = hpEffectList[k - 1];
						item2.toAmount = 1f;
						item2.targetLine = nowLine;
						bossHpInfoList.Add(item2);
					}
					BossHpInfo item3 = default(BossHpInfo);
					item3.targetSprite = hpEffectList[num - 1];
					float num3 = bossCreature.battleOrigin.hp - (num - 1) * lineHpTotal;
					item3.toAmount = num3 / (float)lineHpTotal;
					item3.targetLine = num;
					bossHpInfoList.Add(item3);
				}
				else
				{
					for (int num4 = nowLine; num4 > num; num4--)
					{
						BossHpInfo item4 = default(BossHpInfo);
						item4.targetSprite = hpEffectList[num4 - 1];
						item4.toAmount = 0f;
						item4.targetLine = nowLine;
						bossHpInfoList.Add(item4);
					}
					BossHpInfo item5 = default(BossHpInfo);
					item5.targetSprite = hpEffectList[num - 1];
					float num5 = bossCreature.battleOrigin.hp - (num - 1) * lineHpTotal;
					item5.toAmount = num5 / (float)lineHpTotal;
					item5.targetLine = num;
					bossHpInfoList.Add(item5);
				}
				nowLine = num;
				// Death ends polling and slides the bar away; steps already queued still play out.
				if (bossCreature.IsDead)
				{
					SetBossHpOut();
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Eases hpSprite to endValue over 0.5 s of unscaled time with a sine ease-out, and sets the
	/// exact value on the last frame.
	/// </summary>
	private IEnumerator HpEffectRator(float endValue)
	{
		float currentLerpTime = 0f;
		float lerpTime = 0.5f;
		float startValue = hpSprite.fillAmount;
		while (true)
		{
			bool isFinish = false;
			currentLerpTime += Time.unscaledDeltaTime;
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}
			float t = currentLerpTime / lerpTime;
			t = Mathf.Sin(t * Mathf.PI * 0.5f);
			float value = Mathf.Lerp(startValue, endValue, t);
			hpSprite.fillAmount = value;
			if (isFinish)
			{
				hpSprite.fillAmount = endValue;
				break;
			}
			yield return null;
		}
	}

	private IEnumerator ExecuteBossHpInfoListRator()
	{
		string strHpEffectRator = "HpEffectRator";
		while (true)
		{
			if (bossHpInfoList.Count > 0)
			{
				BossHpInfo bossInfo = bossHpInfoList[0];
				bossHpInfoList.RemoveAt(0);
				float currentLerpTime = 0f;
				float startValue = bossInfo.targetSprite.fillAmount;
				float endValue = bossInfo.toAmount;
				float lerpTime = 0.1f;
				// hpSprite sits one depth below the current line, so it shows behind it as a
				// trailing bar.
				hpSprite.depth = bossInfo.targetSprite.depth - 1;
				StopCoroutine(strHpEffectRator);
				// A target above the trailing bar makes the bar jump up at once; otherwise it
				// eases down, so damage drops the line instantly while the trailing bar catches
				// up.
				if (endValue > hpSprite.fillAmount)
				{
					hpSprite.fillAmount = endValue;
				}
				else
				{
					StartCoroutine(strHpEffectRator, endValue);
				}
				if (endValue > startValue)
				{
					while (true)
					{
						bool isFinish = false;
						currentLerpTime += Time.unscaledDeltaTime;
						if (currentLerpTime > lerpTime)
						{
							currentLerpTime = lerpTime;
							isFinish = true;
						}
						float t = currentLerpTime / lerpTime;
						t = Mathf.Sin(t * Mathf.PI * 0.5f);
						float value = Mathf.Lerp(startValue, endValue, t);
						bossInfo.targetSprite.fillAmount = value;
						if (isFinish)
						{
							bossInfo.targetSprite.fillAmount = endValue;
							break;
						}
						yield return null;
					}
				}
				else
				{
					bossInfo.targetSprite.fillAmount = endValue;
				}
				// No yield here: snapped steps run back to back in one frame, and each restart of
				// HpEffectRator cancels the one before, so only the last ease remains.
				continue;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Stops only the poller while the queue consumer keeps running; the move to (0, 250) starts
	/// after a one-second delay.
	/// </summary>
	private void SetBossHpOut()
	{
		StopCoroutine("updateRator");
		Hashtable hashtable = new Hashtable();
		hashtable.Add("looptype", iTween.LoopType.none);
		hashtable.Add("islocal", true);
		hashtable.Add("easetype", iTween.EaseType.easeInBack);
		hashtable.Add("time", 0.5f);
		hashtable.Add("delay", 1f);
		hashtable.Add("position", new Vector3(0f, 250f, 0f));
		iTween.MoveTo(cachedGameObject, hashtable);
	}

	public void StopAllRator()
	{
		StopAllCoroutines();
	}
}

/*
 * Shows the fixed-rarity start benefit of a summon, with a countdown to the benefit's end. The
 * setter activates the object, and leaves it active only when the summon has a positive
 * StartBenefitFixedRarity and the player's SummonBenefit is enabled. TimeRoutine refreshes the
 * remaining time every 10 seconds. When the end date passes, it reassigns UserSummon so the setter
 * runs its check again.
 */
using UnityEngine;
using System.Collections;

public class Cell_SummonFixedRarity : Common_Init
{
	[SerializeField]
	private UISprite BgSprite;
	[SerializeField]
	private UILabel FixedRarityLabel;
	[SerializeField]
	private UILabel TimeLabel;

	private Summon _UserSummon;
	public Summon UserSummon{
		get{
			return _UserSummon;
		}
		set{
			_UserSummon = value;
			bool isActive = false;
			// The object is activated first because Unity cannot start a coroutine on an inactive
			// GameObject.
			cachedGameObject.SetActive(true);
			if(UserSummon != null
			   && UserSummon.StartBenefitFixedRarity > 0
			   && MonoSingleInstance<AccountManager>.Instance.Player.SummonBenefit.IsEnable)
			{
				TimeLabel.cachedGameObject.SetActive(false);
				isActive = true;
				// Stopping by name before starting keeps repeated assignments from stacking
				// countdowns.
				StopCoroutine("TimeRoutine");
				string tempStr = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SummonStartBenefitRarityFixed"),
				                                                   UserSummon.StartBenefitFixedRarity).ToString();
				
				
				FixedRarityLabel.cachedTransform.localPosition = new Vector3(0,
				                                                             80,
				                                                             0);
				BgSprite.height = 118;
				StartCoroutine("TimeRoutine");
				setText(tempStr);
			}
			
			cachedGameObject.SetActive(isActive);
		}
	}

	void setText(string FixedRarityText)
	{
		FixedRarityLabel.text = FixedRarityText;
		// The background width fits the wider of the two labels plus 60.
		BgSprite.width = Mathf.Max(FixedRarityLabel.width + 60,
		                           TimeLabel.width + 60);
	}


	IEnumerator TimeRoutine()
	{
		TimeLabel.cachedGameObject.SetActive(true);

		while(true)
		{
			System.DateTime EndDate = MonoSingleInstance<AccountManager>.Instance.Player.SummonBenefit.EndDateTime;


			// The loop ends only once NowDate is past EndDate; at an exactly equal time it still
			// shows a zero span.
			if(System.DateTime.Compare(SingleInstance<GameManager>.Instance.NowDate, EndDate) > 0)
			{
				break;
			}
			else
			{
				System.TimeSpan EndSpan = EndDate - SingleInstance<GameManager>.Instance.NowDate;
				TimeLabel.text = SingleInstance<GameManager>.Instance.getTimeString(EndSpan);
			}

			yield return new WaitForSeconds(10.0f);
		}
		TimeLabel.cachedGameObject.SetActive(false);
		// Assigning the property to itself reruns the setter, which hides the cell if the benefit
		// is no longer enabled.
		UserSummon = UserSummon;
	}
}

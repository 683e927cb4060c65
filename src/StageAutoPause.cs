/*
 * Drives one of two battle buttons chosen by buttonKind: AUTO toggles automatic skill use, and
 * PAUSE halts the battle and opens the stop popup. Start adapts each button to the stage mode. The
 * auto state in isAutoOn mirrors GameManager.IsAutoStatus, and AutoControl can save it as "on" or
 * "off" under the client data key "BattleAutoSkill", which UpdateAutoSkillStatus reads back. A
 * coroutine keeps the button's glow effect in step with whether the battle is actually running.
 */
using UnityEngine;
using System.Collections;

public class StageAutoPause : Common_Cached
{
	public enum ButtonKind
	{
		AUTO,
		PAUSE,
	};

	bool isAutoOn = false;
	public UISprite ButtonLock;
	public ButtonKind buttonKind = ButtonKind.AUTO;
	public GameObject stageStopPopup;

	public ButtonOnEffect buttonOnEffect;

	/// <summary>
	/// Tracks whether buttonOnEffect is currently playing, so the glow is only started or stopped
	/// when the state changes.
	/// </summary>
	bool isButtonStatus = false;

	public UIButton thisButton;
	public BoxCollider thisCollider;

	GameObject thisGameObject;

	public StageTitle    stitle;

	void Start()
	{
		thisGameObject = cachedGameObject;

		// During the scenario tutorial the pause button is hidden entirely and skips all further
		// setup.
		if (buttonKind == ButtonKind.PAUSE && SingleInstance<GameManager>.Instance.IsScenarioTutorialOn == true)
		{
			cachedGameObject.SetActive(false);
			return;
		}

		if (ButtonLock != null) ButtonLock.cachedGameObject.SetActive(false);

		switch (SingleInstance<BattleStageManager>.Instance.stageMode)
		{
			case BattleStageMode.DEMO_CREATURE:
			case BattleStageMode.TEST_MODE:
                // In demo and test modes the pause button becomes an exit button with a larger
                // collider and a new position.
                if (buttonKind == ButtonKind.PAUSE)
                {
					thisButton.normalSprite = "v1_exit_btn";
					thisCollider.size = new Vector3(100, 100, 0);
					cachedTransform.localPosition = new Vector3(-30, -30, 0);
                }
                break;
			case BattleStageMode.GATE_DEFENSE:
                // The lock overlay is shown while gate auto skill is not enabled.
                if (ButtonLock != null) ButtonLock.cachedGameObject.SetActive(SingleInstance<PlayGameManager>.Instance.IsEnableGateAutoSkill == false);
                break;
			case BattleStageMode.RUMBLE_BATTLE:
				if (ButtonLock != null)
				{
					ButtonLock.cachedGameObject.SetActive(true);
				}
				break;
			default:
				// The global auto state is applied only when it is on; when it is off, the button
				// keeps its default sprite.
				if (SingleInstance<GameManager>.Instance.IsAutoStatus && buttonKind == ButtonKind.AUTO)
				{
					isAutoOn = SingleInstance<GameManager>.Instance.IsAutoStatus;
					setAutoImg(isAutoOn);
				}
				break;
		}
	}

	public void UpdateAutoSkillStatus()
	{
		string saveStatus = SingleInstance<ClientDataManager>.Instance.getUserClientData("BattleAutoSkill");
		bool   isAutoOn = false;

		// Any value other than exactly "on", including a missing one, means off.
		if (string.IsNullOrEmpty(saveStatus) == false && saveStatus.CompareTo(strOnStatus) == 0)
		{
			isAutoOn = true;
		}

		SingleInstance<GameManager>.Instance.IsAutoStatus = isAutoOn;

		setAutoImg(isAutoOn);
		this.isAutoOn = isAutoOn;
	}

	public void AutoControl(bool isAutoStatus, bool isSaveDB = false, bool isUpdateImage = true)
	{
		isAutoOn = isAutoStatus;
		SingleInstance<GameManager>.Instance.IsAutoStatus = isAutoOn;
		if (isUpdateImage == true)
		{
			setAutoImg(isAutoOn);
		}

		// Without saving, only the in-memory and global state change.
		if (isSaveDB == false)
		{
			return;
		}

		string onOffStatus = strOnStatus;
		if (isAutoStatus == false)
		{
			onOffStatus = strOffStatus;
		}

		SingleInstance<ClientDataManager>.Instance.setUserClientData("BattleAutoSkill", onOffStatus);
	}

	string strOnStatus = "on";
	string strOffStatus = "off";
	private void setAutoImg(bool isOn)
	{
		if(buttonKind == ButtonKind.AUTO)
		{
			// The field is set here as well, so passing a local value keeps the button in sync.
			isAutoOn = isOn;

			if (isAutoOn)
			{
				thisButton.normalSprite = "v1_auto_btn_on";

				buttonOnEffect.StartEffect();
				isButtonStatus = true;
			}
			else
			{
				thisButton.normalSprite = "v1_auto_btn_off";

				buttonOnEffect.StopEffect();
				isButtonStatus = false;
			}
		}
	}

	private void StopObjects()
	{
		SingleInstance<BattleDataManager>.Instance.SetAllStop(true);
	}

	private void OnEnable()
	{
		// Unity stops coroutines when the object is deactivated, so the watcher is restarted each
		// time the object is enabled.
		StopCoroutine("checkButtonOnEffect");
		StartCoroutine("checkButtonOnEffect");
	}

	public bool isAbleClick()
	{
		if (thisGameObject != null && thisGameObject.activeSelf == false)
		{
			return false;
		}

		if (SingleInstance<BattleStageManager>.Instance.isPlayGamePause || SingleInstance<BattleDataManager>.Instance.isBattleStatus == false)
		{
			return false;
		}

		return true;
	}

	private void OnClick()
	{
        if (isAbleClick() == false)
        {
			return;
        }

		if ( buttonKind == ButtonKind.AUTO )
		{
			bool isAutoStatus = true;
			// A click flips the current state and always saves it.
			if (isAutoOn)
			{
				isAutoStatus = false;
			}

			AutoControl(isAutoStatus, true, true);
		}
		else if(buttonKind == ButtonKind.PAUSE)
		{
			ClickInfoPause();
		}
	}
	private void ClickInfoPause()
	{
		switch (SingleInstance<BattleStageManager>.Instance.stageMode)
		{
			case BattleStageMode.TEST_MODE:
			case BattleStageMode.DEMO_CREATURE:
				SingleInstance<PlayGameManager>.Instance.SetPlayGameExit();
				break;
			default:
				// The battle is halted before the popup is shown.
				StopObjects();

				PopupInstance<StageStopPopup>.Show();
                break;
		}
	}

	IEnumerator checkButtonOnEffect()
	{
		while(true)
		{
			if (buttonOnEffect != null)
			{
				// A time scale of zero or below counts as paused, the same as having no active
				// battle.
				if (SingleInstance<BattleDataManager>.Instance.isBattleStatus == false || Time.timeScale <= 0)
				{
					if (isAutoOn == true && isButtonStatus == true)
					{
						isButtonStatus = false;
						buttonOnEffect.StopEffect();
					}
				}
				else
				{
					if (isAutoOn == true && isButtonStatus == false)
					{
						isButtonStatus = true;
						buttonOnEffect.StartEffect();
					}
				}
			}

			yield return null;
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		switch (SingleInstance<BattleStageManager>.Instance.stageMode)
		{
		// In guild great battles, sending the app to the background does not pause the game.
		case BattleStageMode.GUILD_GREAT_BATTLE:
			break;
		default:
			if ( buttonKind == ButtonKind.PAUSE )
			{
				// Only going into the background triggers a pause, and OnClick still applies the
				// isAbleClick checks.
				if (pauseStatus)
				{
				  OnClick();
				}
			}
			break;
		}
	}

	void OnDisable()
	{
		// Lets the stage title reposition itself when this button is disabled.
		if(stitle != null) stitle.CheckPosition();
	}
}

/*
 * Shows one user battle mode entry in a scroll cell. Assigning Mode casts it to UserBattleMode.
 * When the cast works, the setter resets the label positions, decides the new icon and detail
 * label for the mode type, and refreshes content enablement. IsEnableContent gates the two known
 * mode types through tutorial checks. StartLabelAni slides the title and detail labels in from the
 * left screen edge. It uses their current positions as the end points, so the Mode setter (through
 * initWiget) must have placed them first.
 */
using System.Collections;

public class Cell_UserBattleMode : Cell_Mode {

	#region UnityMethod
	#endregion UnityMethod

	#region PrivateMethod

    /// <summary>
    /// Only written by the Mode setter. It is null whenever the assigned mode is not a
    /// UserBattleMode.
    /// </summary>
    UserBattleMode _BattleMode;

    public UserBattleMode BattleMode
    {
        get { return _BattleMode; }
    }
    #endregion PrivateMethod

    public UISprite LockSprite;
    public UISprite newIcon;

    /// <summary>
    /// Returns false for a null mode and for any type other than ARENA and ROYAL_RUMBLE. Those two
    /// pass only if TutorialManager.IsAbleContent accepts the ids 12 and 9.
    /// </summary>
    protected override bool IsEnableContent
    {
        get
        {
            if (BattleMode != null)
            {
                switch (BattleMode.ModeType)
                {
                    case UserBattleMode.ENUM_USER_BATTLE_MODE_TYPE.ARENA:
                        return SingleInstance<TutorialManager>.Instance.IsAbleContent(12);

                    case UserBattleMode.ENUM_USER_BATTLE_MODE_TYPE.ROYAL_RUMBLE:
                        return SingleInstance<TutorialManager>.Instance.IsAbleContent(9);
                }
            }
            return false;
        }
    }

    public override CommonMode Mode
    {
        get
        {
            return base.Mode;
        }
        set
        {
            base.Mode = value;
            // The "as" cast gives null for other mode types. That skips all setup below, but
            // UpdateContentEnable still runs.
            _BattleMode = Mode as UserBattleMode;
            if(BattleMode != null)
            {
                initWiget();
                switch (BattleMode.ModeType)
                {
                    case UserBattleMode.ENUM_USER_BATTLE_MODE_TYPE.ARENA:
                        // The arena icon shows only when IsAbleContentDay is true and the player's
                        // UserArenaCount is zero.
                        bool Enable = _BattleMode.IsAbleContentDay;
                        if(Enable) Enable = MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.UserArenaCount == 0;
                        newIcon.enabled = Enable;

                        ModeDetail.cachedGameObject.SetActive(true);
                        break;
                    case UserBattleMode.ENUM_USER_BATTLE_MODE_TYPE.ROYAL_RUMBLE:
                        ModeDetail.cachedGameObject.SetActive(true);
                        break;
                }

                // Applied after the switch so that a disabled mode never shows the new icon,
                // whatever the arena case chose.
                if (!IsEnableContent)
                    newIcon.enabled = false;
            }

            UpdateContentEnable();
        }
    }
    /// <summary>
    /// Restores both labels to fixed resting positions and stops any running tweens on them. A
    /// slide cut short earlier then cannot leave a label off-screen before the next StartLabelAni.
    /// </summary>
    void initWiget()
    {
        ModeTitle.cachedTransform.localPosition = new UnityEngine.Vector3(-649, 20, 0);
        ModeDetail.cachedTransform.localPosition = new UnityEngine.Vector3(-649, -60, 0);
        iTween.Stop(ModeTitle.cachedGameObject);
        iTween.Stop(ModeDetail.cachedGameObject);
    }
    /// <summary>
    /// Each label jumps to x = -ScreenSize.x and tweens back to its saved position over 0.5 s with
    /// easeOutQuart. The detail label starts 0.2 s after the title; for example, Delay 0.3 starts
    /// the title at 0.3 s and the detail at 0.5 s.
    /// </summary>
    public void StartLabelAni(float Delay)
    {
        float Width;
        Width = SingleInstance<PopupManager>.Instance.ScreenSize.x;
        UnityEngine.Vector3 TargetPos = ModeTitle.cachedTransform.localPosition;

        ModeTitle.cachedTransform.localPosition = new UnityEngine.Vector3(-Width, ModeTitle.cachedTransform.localPosition.y, ModeTitle.cachedTransform.localPosition.z);

        Hashtable args = new Hashtable();
        args.Add("looptype", iTween.LoopType.none);
        args.Add("islocal", true);
        args.Add("easetype", iTween.EaseType.easeOutQuart);
        args.Add("delay", Delay);
        args.Add("time", 0.5f);
        args.Add("position", TargetPos);
        iTween.MoveTo(ModeTitle.cachedGameObject, args);

        UnityEngine.Vector3 TargetPos2 = ModeDetail.cachedTransform.localPosition;

        ModeDetail.cachedTransform.localPosition = new UnityEngine.Vector3(-Width, ModeDetail.cachedTransform.localPosition.y, ModeDetail.cachedTransform.localPosition.z);

        Hashtable args2 = new Hashtable();
        args2.Add("looptype", iTween.LoopType.none);
        args2.Add("islocal", true);
        args2.Add("easetype", iTween.EaseType.easeOutQuart);
        args2.Add("delay", 0.2f + Delay);
        args2.Add("time", 0.5f);
        args2.Add("position", TargetPos2);
        iTween.MoveTo(ModeDetail.cachedGameObject, args2);
    }
}

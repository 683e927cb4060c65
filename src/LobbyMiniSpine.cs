/*
 * Drives a small Spine character that wanders left and right across the lobby without end.
 * Assigning UserGiant loads that creature's mini skeleton and starts its looping idle, or hides
 * the skeleton object when the value is null. onStart pins the object to the local origin and
 * records its start position and scale. onEnter then starts a coroutine that alternates between a
 * turn pass, which flips the direction, and a walk pass. The walk picks a random target x and
 * moves one unit per frame towards it, while drifting up and down within 30 units of the start
 * height and mirroring the x scale to face the way it walks.
 */
using System;
using System.Collections;
using UnityEngine;

public class LobbyMiniSpine : Common_Init
{
    private enum ENUM_MOVE_DIRECTION
    {
        LEFT = 0,
        RIGHT = 1,
    }

    private int MaxPosX;
    private int MovePos = 1;
    private int MaxPosY = 20;
    /// <summary>
    /// True when the next pass of the routine should reverse direction instead of walking. It
    /// starts true, so the very first pass turns RIGHT into LEFT.
    /// </summary>
    private bool IsMoveTurn = true;
    public SkeletonAnimation GiantMiniSpine;
    private UnityEngine.Vector3 StartPos;
    private UnityEngine.Vector3 StartScale;
    private Giant _UserGiant;
    /// <summary>
    /// Starts as RIGHT so that, after the first turn, the first walk heads left.
    /// </summary>
    private ENUM_MOVE_DIRECTION Type = ENUM_MOVE_DIRECTION.RIGHT;

    public Giant UserGiant
    {
        get
        {
            return this._UserGiant;
        }
        set
        {
            this._UserGiant = value;
            // A non-null value loads skeleton data named after the creature's CharNo; for example,
            // CharNo 12 gives "GiantMinimiData_12".
            if (this.UserGiant != null)
            {
                SingleInstance<SpineManager>.Instance.ChangeSpine(this.GiantMiniSpine, CommonNew.StrBuilder.AppendFormat("GiantMinimiData_{0}", this.UserGiant.UserCreature.mInfo.CharNo).ToString(), "SkeletonData", null);
                this.GiantMiniSpine.state.SetAnimation(0, "idle", true);
            }
            else
            {
                this.GiantMiniSpine.cachedGameObject.SetActive(false);
            }
        }
    }

    protected override void onInit()
    {
        base.onInit();
        this.MaxPosX = SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth / 2 - 400;
    }

    protected override void onStart()
    {
        base.onStart();
        // Zeroing the position before capturing StartPos makes the vertical wander always centre
        // on y = 0 of the parent.
        base.cachedTransform.localPosition = Vector3.zero;
        this.StartPos = base.cachedTransform.localPosition;
        this.StartScale = base.cachedTransform.localScale;
    }

    protected override void onEnter()
    {
        base.onEnter();
        // The routine has no exit of its own; it runs until the object is deactivated or
        // destroyed.
        base.StartCoroutine(this.MoveGiantRoutine());
    }

    private IEnumerator MoveGiantRoutine()
    {
        while (true)
        {
            // Turn and walk passes alternate: each finished walk sets IsMoveTurn, and the next
            // frame's pass flips Type and clears the flag.
            if (this.IsMoveTurn)
            {
                this.IsMoveTurn = false;
                switch (this.Type)
                {
                    case ENUM_MOVE_DIRECTION.LEFT:
                        this.Type = ENUM_MOVE_DIRECTION.RIGHT;
                        break;
                    case ENUM_MOVE_DIRECTION.RIGHT:
                        this.Type = ENUM_MOVE_DIRECTION.LEFT;
                        break;
                }
            }
            else
            {
                int FinalPosX = 0;
                switch (this.Type)
                {
                    case ENUM_MOVE_DIRECTION.LEFT:
                        // Facing left mirrors the x scale, and walking right restores the original
                        // scale.
                        base.cachedTransform.localScale = new Vector3(-this.StartScale.x, this.StartScale.y, this.StartScale.z);
                        // Left targets fall between -50 and -(half screen width - 300), because
                        // the int Range excludes its max. With a width of 1280 that is -50 to
                        // -339, while right targets reach up to 439.
                        FinalPosX = -UnityEngine.Random.Range(50, SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth / 2 - 300);
                        break;
                    case ENUM_MOVE_DIRECTION.RIGHT:
                        FinalPosX = UnityEngine.Random.Range(50, SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth / 2 - 200);
                        base.cachedTransform.localScale = this.StartScale;
                        break;
                }
                // The vertical goal lies within ±30 of the start height.
                float DesPosY = UnityEngine.Random.Range(this.StartPos.y - 30f, this.StartPos.y + 30f);
                float PosYDelayTime = 1f;
                // Real time is used, so the vertical re-roll timer ignores Time.timeScale.
                float PosYStartTime = Time.realtimeSinceStartup;
                float PosYWaitTime = 0f;
                while (true)
                {
                    bool IsBreak = false;
                    int PosX = 0;
                    float PosY = 0f;
                    // PosYWaitTime was measured on the previous frame. Once more than one second
                    // has elapsed, a new vertical goal is rolled and the timer restarts.
                    if (PosYWaitTime > PosYDelayTime)
                    {
                        DesPosY = UnityEngine.Random.Range(this.StartPos.y - 30f, this.StartPos.y + 30f);
                        PosYStartTime = Time.realtimeSinceStartup;
                        PosYWaitTime = 0f;
                    }
                    // The object moves a fixed 0.3 units per frame towards DesPosY. On reaching
                    // the goal it swings back and forth by 0.3 around it until the next re-roll.
                    if (DesPosY > base.cachedTransform.localPosition.y)
                    {
                        PosY = 0.3f;
                    }
                    else
                    {
                        PosY = -0.3f;
                    }
                    switch (this.Type)
                    {
                        case ENUM_MOVE_DIRECTION.LEFT:
                            Vector3 leftPos = base.cachedTransform.localPosition;
                            // The exit check runs before the step, so the walk ends on the first
                            // frame x reaches or passes FinalPosX. If x already starts past it, no
                            // step is taken.
                            IsBreak = (leftPos.x <= (float)FinalPosX);
                            PosX = -1;
                            break;
                        case ENUM_MOVE_DIRECTION.RIGHT:
                            Vector3 rightPos = base.cachedTransform.localPosition;
                            IsBreak = (rightPos.x >= (float)FinalPosX);
                            PosX = 1;
                            break;
                    }
                    if (IsBreak)
                    {
                        break;
                    }
                    PosYWaitTime = Time.realtimeSinceStartup - PosYStartTime;
                    // Moves one unit per frame horizontally, so speed follows the frame rate; z is
                    // forced to 0.
                    base.cachedTransform.localPosition = new Vector3(base.cachedTransform.localPosition.x + (float)PosX, base.cachedTransform.localPosition.y + PosY, 0f);
                    yield return null;
                }
                this.IsMoveTurn = true;
            }
            yield return null;
        }
    }
}

/*
 * Holds a CommentMgr.BtnType value and a bIsLeftTap flag as component data, with no behavior of
 * its own.
 */
using UnityEngine;

public class Btn_CreatureReview : MonoBehaviour
{
    public CommentMgr.BtnType _btnType;

    public bool bIsLeftTap;
}

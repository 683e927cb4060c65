/*
 * Forwards action, skill-event and action-event notifications for a creature to that creature's
 * AutoActionDetecter, picking the detecter call from an action status.
 */
using UnityEngine;

public class ActiveActionManager : SingleInstance<ActiveActionManager>
{
    public ActiveActionManager()
    {
    }

    public override void Destroy()
    {
        base.Destroy();
    }

    public void setThrowObjectTrigger( CreatureBasic pCreatureBasic, string clipName, string triggerInfo )
    {
    }


    public void setPhysicObjectTrigger( CreatureBasic pCreatureBasic, NoteActionInfo pAction,UnityEngine.GameObject dectedObject, int triggerInfo )
    {
    }

    /// <summary>
    /// Each status maps to one detecter call. The five ready statuses share BasicActionReadyFunc
    /// and pass the status along so it can tell them apart, and any other status does nothing.
    /// </summary>
    public void setAction( CreatureBasic pCreatureBasic, NoteActionInfo pAction, BattleInfos.EnumActionStatus pStatus )
    {
        // pCreatureBasic and its actionDector must be non-null; nothing here checks them.
        AutoActionDetecter pDetecter = pCreatureBasic.actionDector;
        switch( pStatus )
        {
            case BattleInfos.EnumActionStatus.toStart:
                pDetecter.BasicActionStartFunc( pAction );
            break;
            case BattleInfos.EnumActionStatus.toDone:
                // Only the done step passes the action by ref, so the detecter may reassign it,
                // but that reassignment stays local to this method because pAction came in by
                // value.
                pDetecter.BasicActionDoneFunc( ref pAction );
                break;
            case BattleInfos.EnumActionStatus.toFinish:
                pDetecter.BasicActionFinishFunc( pAction );
                break;
            case BattleInfos.EnumActionStatus.toReady1:
            case BattleInfos.EnumActionStatus.toReady2:
            case BattleInfos.EnumActionStatus.toReady3:
            case BattleInfos.EnumActionStatus.toReady4:
            case BattleInfos.EnumActionStatus.toReady5:
                pDetecter.BasicActionReadyFunc( pAction, pStatus );
                break;
        }
    }

    public void setSkillEvent( CreatureBasic pCreatureBasic, string[] strEvent )
    {
        pCreatureBasic.actionDector.BasicSkillEventFunc( strEvent );
    }

    public void setActionEvent( CreatureBasic pCreatureBasic, NoteActionInfo pAction, string[] strEvent )
    {
        pCreatureBasic.actionDector.BasicActionEventFunc(pAction, strEvent);
    }
}

/*
 * Scripts a scenario character event keyed by main number 2 and sub number 7. EventFunc is the
 * static entry called with a talk count and an event string. It opens the popup at count 0,
 * forwards counts 6 and 12 to the already active popup, and reports whether it handled the step.
 * StartEvent builds the stage for "play": a background, seven spine characters shifted sideways
 * and three invisible illustration sprites. ScenarioEventExecute is the coroutine that animates
 * each handled step, then hands control back through CheckScenarioRator or finishes the scenario.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScenarioCharacterEvent_2_7 : ScenarioCharacterEvent 
{

    static ScenarioCharacterEvent_2_7()
    {
        _PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_7";
    }

    public ScenarioCharacterEvent_2_7()
    {


    }

    protected override void onInit()
    {
        base.onInit ();
    }

    public override void OnStart()
    {
        base.OnStart();

    }

    /// <summary>
    /// Returns true only for steps this event handles: any count 0 or 6, or count 12 with "talk" or
    /// "finish"; e.g. count 12 with "skip" or count 3 returns false.
    /// </summary>
    public static bool EventFunc( int talkCount , string strEventInfo ) 
    {
        int mainNo = 2 ;
        int subNo = 7 ;
        bool isRetValue = true ;
        switch( talkCount )
        {
            case 0:{
                // _PopupName is a static field this class inherits, so it is shared with other
                // event classes, which may have changed it since the static constructor ran; it is
                // set again just before Show.
                _PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_7";
                // Count 0 creates the popup and passes the event string along; counts 6 and 12
                // expect that popup to still be active.
                PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent( mainNo , subNo , talkCount , strEventInfo ) ;
            }break ;

            case 6:{
                PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent( mainNo , subNo , talkCount ) ;
            }break ;

            case 12:{
               switch( strEventInfo )
               {
                   case "talk":{
                       PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent( mainNo , subNo , talkCount ,"talk" );
                    }break ;

                   case "finish":{
                       PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent( mainNo , subNo , talkCount , "finish" );
                   }break ;

                   default:{
                       isRetValue = false ;
                   }break ;
               }
            }break ;

            default:{
                isRetValue = false ;
            }break ;
        }

        return isRetValue ;
    }


    /// <summary>
    /// Only the "play" event string sets up the stage; any other value goes straight to the base
    /// implementation.
    /// </summary>
    protected override void StartEvent()
    {
        switch( scEventInfo )
        {
            case "play":
        {
            ReadyBg(2 , 2); // 배경이미지 넣어줄때 호출  
            // Registers seven spine characters under ids 1 to 7, the ids that GetCharacterData
            // looks them up by here and in ScenarioEventExecute.
            ReadySpineAdd(1 , 4 , 1 , 0 , 1.0f ) ;
            ReadySpineAdd(2 , 5 , 3 , 0 , 1.0f ) ;
            ReadySpineAdd(3 , 1303 , 2 , 0 , 1.0f ) ;
            ReadySpineAdd(4 , 2104 , 2 , 0 , 1.0f ) ;
            ReadySpineAdd(5 , 2101 , 1 , 0 , 1.0f ) ;
            ReadySpineAdd(6 , 2103 , 2 , 0 , 1.0f ) ;
            ReadySpineAdd(7 , 2202 , 3 , 0 , 1.0f ) ;

            // Characters 1 to 4 shift left by 700 to 850 and face right, while 5 to 7 shift right
            // by 1000 and face left, so the moves at talk counts 0 and 6 bring them in from
            // opposite sides.
            SetTargetPosition( GetCharacterData( 1 ) , new Vector3( -700.0f, 0.0f , 0.0f ) , ScenarioMoveType.moveBy , ScenarioFace.right  ) ;
            SetTargetPosition( GetCharacterData( 2 ) , new Vector3( -750.0f, 0.0f , 0.0f ) , ScenarioMoveType.moveBy , ScenarioFace.right  ) ;
            SetTargetPosition( GetCharacterData( 3 ) , new Vector3( -800.0f, 0.0f , 0.0f ) , ScenarioMoveType.moveBy , ScenarioFace.right  ) ;
            SetTargetPosition( GetCharacterData( 4 ) , new Vector3( -850.0f, 0.0f , 0.0f ) , ScenarioMoveType.moveBy , ScenarioFace.right  ) ;
            SetTargetPosition( GetCharacterData( 5 ) , new Vector3( 1000.0f, 0.0f , 0.0f ) , ScenarioMoveType.moveBy , ScenarioFace.left ) ;
            SetTargetPosition( GetCharacterData( 6 ) , new Vector3( 1000.0f, 0.0f , 0.0f ) , ScenarioMoveType.moveBy , ScenarioFace.left ) ;
            SetTargetPosition( GetCharacterData( 7 ) , new Vector3( 1000.0f, 0.0f , 0.0f ) , ScenarioMoveType.moveBy , ScenarioFace.left ) ;

            // Created with alpha 0, so they stay invisible until talk count 6 sets alpha to 1.
            this.GetAbleSprite("IllustBattle_2101_Atlas", "illust_battle", false, 10, 1).ThisSprite.alpha = 0.0f;
            this.GetAbleSprite("IllustBattle_2103_Atlas", "illust_battle", false, 11, 2).ThisSprite.alpha = 0.0f;
            this.GetAbleSprite("IllustBattle_2202_Atlas", "illust_battle", false, 12, 3).ThisSprite.alpha = 0.0f;
        }break;

        }
        
        // Runs after the stage is prepared, for every event string.
        base.StartEvent();
    }

    protected override IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo)
    {
        base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);

        switch ( talkCount )
        {
            case 0 :
            {
                // At count 0 only "play" animates; any other string skips straight to
                // SetOrderInfos without handing back control.
                switch( strEventInfo )
                {
                    case "play":{
                        // Characters 1 to 4 walk to fixed x positions, keeping their current y,
                        // over 2.1 to 2.7 seconds; the 3.5 second wait outlasts the longest move
                        // before control returns through CheckScenarioRator.
                        SetMoveTo( this.GetCharacterData(1), new Vector3(-300.0f, this.GetCharacterData(1).spineTransform.localPosition.y, 0.0f) , 2.5f , ScenarioEaseType.linear , true ) ;
                        SetMoveTo( this.GetCharacterData(2), new Vector3(-500.0f, this.GetCharacterData(2).spineTransform.localPosition.y, 0.0f) , 2.2f , ScenarioEaseType.linear , true ) ;
                        SetMoveTo( this.GetCharacterData(3), new Vector3(-400.0f, this.GetCharacterData(3).spineTransform.localPosition.y, 0.0f) , 2.1f , ScenarioEaseType.linear , true ) ;
                        SetMoveTo( this.GetCharacterData(4), new Vector3(0.0f , this.GetCharacterData(4).spineTransform.localPosition.y, 0.0f) , 2.7f , ScenarioEaseType.linear , true ) ;
                        
                        yield return new WaitForSeconds(3.5f);
                        
                        ScenarioManager.Instance.CheckScenarioRator();    
                    }break ;
                }
            }break ;
        
            case 6 :
            {
                // Called with false here and with true at the end of this step, bracketing the
                // whole animation.
                ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(false , false) ;
                
                // Characters 5 to 7 walk in over at most 2.5 seconds; the 3 second wait lets them
                // finish before the illustrations appear.
                SetMoveTo( this.GetCharacterData(5), new Vector3(300.0f , this.GetCharacterData(5).spineTransform.localPosition.y, 0.0f) , 2.5f , ScenarioEaseType.linear , true ) ;
                SetMoveTo( this.GetCharacterData(6), new Vector3(500.0f , this.GetCharacterData(6).spineTransform.localPosition.y, 0.0f) , 2.2f , ScenarioEaseType.linear , true ) ;
                SetMoveTo( this.GetCharacterData(7), new Vector3(400.0f , this.GetCharacterData(7).spineTransform.localPosition.y, 0.0f) , 2.1f , ScenarioEaseType.linear , true ) ;
                
                yield return new WaitForSeconds(3.0f);

                // Fetches the three illustrations by tags 1 to 3.
                var illust1 = this.GetUsedObjectTag(tag:1);
                var illust2 = this.GetUsedObjectTag(tag:2);
                var illust3 = this.GetUsedObjectTag(tag:3);

                illust1.ThisSprite.alpha = 1.0f;
                illust2.ThisSprite.alpha = 1.0f;
                illust3.ThisSprite.alpha = 1.0f;
                
                // With a bottom pivot and y at -800, each illustration rises by 800, so its bottom
                // edge ends at y 0.
                illust1.ThisSprite.pivot = UIWidget.Pivot.Bottom;
                illust2.ThisSprite.pivot = UIWidget.Pivot.Bottom;
                illust3.ThisSprite.pivot = UIWidget.Pivot.Bottom;
                
                illust1.cachedTransform.localPosition = new Vector3(-450.0f, -800.0f, 0.0f);
                illust2.cachedTransform.localPosition = new Vector3(   0.0f, -800.0f, 0.0f);
                illust3.cachedTransform.localPosition = new Vector3( 450.0f, -800.0f, 0.0f);
                
                illust1.cachedTransform.localScale = new Vector3(1.5f , 1.5f , 1.0f) ;
                illust2.cachedTransform.localScale = new Vector3(1.5f , 1.5f , 1.0f) ;
                illust3.cachedTransform.localScale = new Vector3(1.5f , 1.5f , 1.0f) ;
                
                // The three rises start 0.2 seconds apart and each lasts 0.5 seconds, so they
                // overlap in a staggered wave.
                illust1.ThisCommonAction.ActionMove( ActionKind.move, ActionType.actionBy, ActionEaseType.easeOut, illust1, new Vector3( 0.0f, 800.0f, 0.0f ), 0.0f , 0.5f , null , false , true) ;
                yield return new WaitForSeconds(0.2f);

                illust2.ThisCommonAction.ActionMove( ActionKind.move, ActionType.actionBy, ActionEaseType.easeOut, illust2, new Vector3( 0.0f, 800.0f, 0.0f ), 0.0f , 0.5f , null , false , true) ;
                yield return new WaitForSeconds(0.2f);

                illust3.ThisCommonAction.ActionMove( ActionKind.move, ActionType.actionBy, ActionEaseType.easeOut, illust3, new Vector3( 0.0f, 800.0f, 0.0f ), 0.0f , 0.5f , null , false , true) ;
                
                {
                    // Each block loads the same particle prefab and attaches a copy under an
                    // illustration, two on the first, one on the second and two on the third, each
                    // at its own local offset.
                    GameObject obj=null;
                    string resourceAddress =  "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air" ;
                    obj = Resources.Load(resourceAddress) as GameObject;
                    obj = NGUITools.AddChild( illust1.cachedGameObject , obj);
                    
                    ParticleControl particle = obj.GetComponent<ParticleControl>();
                    particle.cachedTransform.localScale = new Vector3(1.0f , 1.0f, 1.0f) ;
                    particle.cachedTransform.localPosition = new Vector3( -5.0f , 141.0f , 0.0f ) ;
                    // Sorting order is the character panel's order plus 11, 12 or 13, one step per
                    // illustration, giving each illustration's particles a higher order than the
                    // previous one's.
                    particle.SetSortingOrder(characterAreaPanel.sortingOrder + 11 , 0 ,  NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT ) ;
                }

                {
                    GameObject obj=null;
                    string resourceAddress =  "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air" ;
                    obj = Resources.Load(resourceAddress) as GameObject;
                    obj = NGUITools.AddChild( illust1.cachedGameObject , obj);
                    
                    ParticleControl particle = obj.GetComponent<ParticleControl>();
                    particle.cachedTransform.localScale = new Vector3(1.0f , 1.0f, 1.0f) ;
                    particle.cachedTransform.localPosition = new Vector3( 42.0f , 133.0f , 0.0f ) ;
                    particle.SetSortingOrder(characterAreaPanel.sortingOrder + 11 , 0 ,  NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT ) ;
                }
                
                {
                    GameObject obj=null;
                    string resourceAddress =  "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air" ;
                    obj = Resources.Load(resourceAddress) as GameObject;
                    obj = NGUITools.AddChild( illust2.cachedGameObject , obj);
                    
                    ParticleControl particle = obj.GetComponent<ParticleControl>();
                    particle.cachedTransform.localScale = new Vector3(1.0f , 1.0f, 1.0f) ;
                    particle.cachedTransform.localPosition = new Vector3( 60.0f , 110.0f , 0.0f ) ;
                    particle.SetSortingOrder(characterAreaPanel.sortingOrder + 12 , 0 ,  NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT ) ;
                }

                {
                    GameObject obj=null;
                    string resourceAddress =  "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air" ;
                    obj = Resources.Load(resourceAddress) as GameObject;
                    obj = NGUITools.AddChild( illust3.cachedGameObject , obj);
                    
                    ParticleControl particle = obj.GetComponent<ParticleControl>();
                    particle.cachedTransform.localScale = new Vector3(1.0f , 1.0f, 1.0f) ;
                    particle.cachedTransform.localPosition = new Vector3( 3.0f , -14.0f , 0.0f ) ;
                    particle.SetSortingOrder(characterAreaPanel.sortingOrder + 13 , 0 ,  NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT ) ;
                }
                
                {
                    GameObject obj=null;
                    string resourceAddress =  "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air" ;
                    obj = Resources.Load(resourceAddress) as GameObject;
                    obj = NGUITools.AddChild( illust3.cachedGameObject , obj);
                    
                    ParticleControl particle = obj.GetComponent<ParticleControl>();
                    particle.cachedTransform.localScale = new Vector3(1.0f , 1.0f, 1.0f) ;
                    particle.cachedTransform.localPosition = new Vector3( 43.0f , -11.0f , 0.0f ) ;
                    particle.SetSortingOrder(characterAreaPanel.sortingOrder + 13 , 0 ,  NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT ) ;
                }

                // Holds the illustrations in place for 2.5 seconds before they drop back.
                yield return new WaitForSeconds(2.5f);
                
                // Each illustration moves down by 800 over 0.3 seconds, again 0.2 seconds apart;
                // the final 0.5 second wait covers the last drop before control returns.
                illust1.ThisCommonAction.ActionMove( ActionKind.move, ActionType.actionBy, ActionEaseType.easeOut, illust1, new Vector3( 0.0f, -800.0f, 0.0f ), 0.0f , 0.3f , null , false , true) ;
                yield return new WaitForSeconds(0.2f);

                illust2.ThisCommonAction.ActionMove( ActionKind.move, ActionType.actionBy, ActionEaseType.easeOut, illust2, new Vector3( 0.0f, -800.0f, 0.0f ), 0.0f , 0.3f , null , false , true) ;
                yield return new WaitForSeconds(0.2f);

                illust3.ThisCommonAction.ActionMove( ActionKind.move, ActionType.actionBy, ActionEaseType.easeOut, illust3, new Vector3( 0.0f, -800.0f, 0.0f ), 0.0f , 0.3f , null , false , true) ;

                yield return new WaitForSeconds(0.5f);

                // Control is handed back and view control is restored in the same frame, with no
                // wait between them.
                ScenarioManager.Instance.CheckScenarioRator();    
                ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl(true , false) ;
            }break ;
            
            case 12 :
            {
                // At count 12, "talk" hands back control at once and "finish" waits one second,
                // then ends the scenario; other strings do neither.
                switch( strEventInfo )
                {
                    case "talk" :
                        ScenarioManager.Instance.CheckScenarioRator();    
                        break ; 
                        
                    case "finish" :
                    {
                        yield return new WaitForSeconds(1.0f);    
                        SetScenarioFinish();
                    }break ;
                }
            }break ;   
        }
        
        // Runs after every step, handled or not, once that step's waits are done, followed by a
        // one-frame yield.
        SetOrderInfos();
        yield return null;
    }
}

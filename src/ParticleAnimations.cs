/*
 * Plays a two-stage particle effect. StartForeWork moves this object from a start to an end local
 * position with iTween while obj1's particle systems loop. When the move completes, the tween's
 * callback shows obj2 and turns obj1's looping off.
 */
using UnityEngine;
using System.Collections;

public class ParticleAnimations : MonoBehaviour
{
    public enum ParticleType
    {
        FireWork,
    }

    public ParticleControl obj1;
    public ParticleControl obj2;
    public ParticleControl obj3;
    public ParticleControl obj4;
    public ParticleControl obj5;

    public ParticleType type;
    
    void Start()
    {

    }

    void Update()
    {

    }

    public void StartForeWork( int depth, Vector3 startPos, Vector3 endPos, float flyDuration, Color flyColor, Color fireColor )
    {
        obj1.cachedGameObject.SetActive( false );
        obj2.cachedGameObject.SetActive( false );

	    obj1.cachedGameObject.SetActive( true );
	    obj2.cachedGameObject.SetActive( true );

        gameObject.transform.localPosition = startPos;

        obj1.SetColor( true, flyColor );
        obj2.SetColor( true, fireColor );

        foreach( ParticleSystem comp in obj1.GetComponentsInChildren<ParticleSystem>() )
        {
            comp.loop = true;
        }

        // obj2 gets its color while active, then stays hidden until the flight ends.
        obj2.cachedGameObject.SetActive( false );

        Hashtable args = new Hashtable();
        args.Add("looptype", iTween.LoopType.none);
        args.Add("islocal", true);
        args.Add("easetype", iTween.EaseType.easeInOutQuart);
        args.Add("time", flyDuration);
        args.Add("position", endPos);
        // iTween calls StartForeWorkFlyDone by name on this object when the move finishes, so
        // renaming that method silently drops the second stage. islocal makes endPos a local
        // position, matching the startPos assignment above.
        args.Add("oncompletetarget", gameObject);
        args.Add("oncomplete", "StartForeWorkFlyDone");
        iTween.MoveTo(gameObject, args);
    }

    void StartForeWorkFlyDone()
    {
        obj2.cachedGameObject.SetActive( true );

        foreach( ParticleSystem comp in obj1.GetComponentsInChildren<ParticleSystem>() )
        {
            comp.loop = false;
        }
    }
}

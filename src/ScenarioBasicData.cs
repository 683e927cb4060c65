/*
 * Holds the camera, Spine objects and depth data for one scenario character and drives its
 * animation. `initData` must run once `spineSkeleton` is set, because it resets the skeleton and
 * subscribes `AniEvent` to its events. `SetAnimation` stores a repeat count and a fallback action.
 * `AniEvent` counts down on each "actFinish" event and switches to the fallback once a counted
 * action is done. It also turns sound off when a sound count runs out.
 */
using UnityEngine;
using Spine.Unity;

public class ScenarioBasicData
{
    public int unickNo;

    public Camera	camera;
    public Transform spineTransform;
	public GameObject spineGameobj;
    public SkeletonAnimation spineSkeleton;
    public int spineSortingOrder;

    public NGUIDepth nguiDepth;

    public ScenarioCharSpineData characterData;

	public Common_Action commonAction;
	public Common_Cached commonCached;

	public SpineSoundEvent soundEvent;

    ~ScenarioBasicData()
    {
    }
	
	private int _spineEventSoundCount;
	private int animationCount;
	private string isReoverAction;
	private bool isRecoverLoop;
	private bool isLoop;
	
	public ScenarioBasicData ()
	{
		isReoverAction = string.Empty;
		animationCount = 0;
	}

	public void initData ()
	{
		spineSkeleton.Reset ();
		spineSkeleton.state.events.Clear (true);
		spineSkeleton.state.Event += AniEvent;

		// Each helper component is added only when the object lacks it, so repeated calls do not
		// stack components.
		commonAction = spineSkeleton.cachedGameObject.AddMissingComponent<Common_Action> ();
		commonCached = spineSkeleton.cachedGameObject.AddMissingComponent<Common_Cached> ();
	}
	
	/// <summary>
	/// A count of 0 loops forever, 1 plays once without looping, and above 1 loops and relies on
	/// actFinish events to stop. Example: count 3 with the default "idle" plays until the third
	/// actFinish, then loops idle.
	/// </summary>
	public void SetAnimation (string toAction, int count = 0, string recoverAction = "idle", bool recoverLoop = true, int spineEventSoundCount = -1) 
    {
        animationCount = count;

        isLoop = false;
        if (animationCount == 0)
        {
            isLoop = true;
        }

		// A missing or empty action name leaves the current animation running, but the counters
		// and fallback settings are still replaced.
		if(!string.IsNullOrEmpty(toAction) && spineSkeleton.state.isExistAnimation(toAction) != null) 
        {
            spineSkeleton.state.SetAnimation(0, toAction, isLoop || animationCount > 1);
        }

		isReoverAction = recoverAction;
		isRecoverLoop = recoverLoop;
		_spineEventSoundCount = spineEventSoundCount;
	}
	
    public void AniEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
		string currentAction = state.GetCurrent(trackIndex).Animation.Name;
        switch(e.ToString())
        {
			case "actFinish" :
				if(animationCount > 0)
				{
					animationCount--;
				}
				
				// A sound count of -1 never reaches zero, so sound is never turned off. A count of
				// 2 turns it off at the third actFinish.
				if(_spineEventSoundCount == 0)
				{
					soundEvent.SetSoundStatus(false);
				}
				
				if(_spineEventSoundCount > 0)
				{
					_spineEventSoundCount--;
				}
				
				// If the fallback name does not exist, the count still resets and the last
				// animation keeps playing.
				if(!isLoop && animationCount <= 0)
				{
					animationCount = 0;
					
					//reserved animation
					if(spineSkeleton.state.isExistAnimation(isReoverAction) != null)
					{
					    spineSkeleton.state.SetAnimation(0, isReoverAction, isRecoverLoop);
						
						
					}
				}
				break;
        }
    }
}

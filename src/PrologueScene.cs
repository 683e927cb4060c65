/*
 * Plays one prologue cut as a Spine animation and keeps at most one cut visible through the static
 * currentAnim. The object starts hidden. PlayAnimation hides the previous cut, shows this one and
 * plays "play" once. Spine events containing "sound/" load a clip from a folder chosen by the
 * index, and completion either hides the cut or switches it to a looping "loop" animation.
 */
using UnityEngine;
using Spine;
using Common;

public class PrologueScene : Common_Init {

	static private PrologueScene currentAnim = null;

	private SkeletonAnimation c_skel;

	private int m_iIndex;
	private int iIndexAnim = 0;
	public bool bIsAfterLoof = false;

	void Awake()
	{
		c_skel = GetComponent<SkeletonAnimation>();
		// The handlers are subscribed before the object deactivates itself, so they are already
		// attached for the first PlayAnimation.
		c_skel.state.Complete += CompleteDelegate;
		c_skel.state.Event += EventDelegate;
		cachedGameObject.SetActive(false);
	}

	void EventDelegate(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		string eventName = e.ToString();
		if( eventName.Contains("sound/") )
		{
			string[] splitStr = eventName.Split('/');
			SingleInstance<SoundManager>.Instance.SetBgVolumeControl(1);
			// For example, after SetIndex(2) an event "sound/voice01" loads
			// "Sound/Prologue3/voice01" from Resources.
			string temp = CommonNew.StrBuilder1.AppendFormat("Sound/Prologue{0}/{1}", m_iIndex, splitStr[1]).ToString();
			AudioClip clip = Resources.Load(temp, typeof (AudioClip)) as AudioClip;
			// Cut 8 plays its sound as background music; every other cut plays it as an effect.
			if( m_iIndex == 8 ) 
			{
				SingleInstance<SoundManager>.Instance.playBackGround( clip, false, true, temp );
			}
			else
			{
				SingleInstance<SoundManager>.Instance.playEffect( clip, true );
			}
		}
	}


	void CompleteDelegate(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// The first completion raises iIndexAnim from 0 to 1 and starts "loop". From then on,
		// completions return early while the loop keeps repeating.
		if ( bIsAfterLoof ) 
		{
			if(iIndexAnim == 1)
			{
				return;
			}
			else
			{
				iIndexAnim++;
			}
			
			c_skel.state.SetAnimation(0, "loop", true);
		}
		else
		{
			cachedGameObject.SetActive(false);
		}
	}

	public void PlayAnimation()
	{
		if( c_skel == null ) return;

		if( currentAnim != this )
		{
			if( currentAnim != null ) 
			{
				currentAnim.cachedGameObject.SetActive(false);
			}
			currentAnim = this;
		}
		cachedGameObject.SetActive(true);
		c_skel.state.SetAnimation(0, "play", false);
		c_skel.Update();
	}

	internal void SetIndex(int i)
	{
		// Stored one-based, and it selects the sound folder.
		m_iIndex = i + 1;
	}
}

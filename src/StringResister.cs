/*
 * Shows queued strings one at a time on a label, fading each in and out. ResistStr queues text and
 * sets the maker's IsTextingStatus. Update steps a state machine with the elapsed time: START
 * takes the next string, IN fades in, WAIT holds, and OUT fades out. END returns to START while
 * strings remain, and otherwise clears IsTextingStatus. Skip shortens whichever phase is current.
 */
using System.Collections.Generic;
using UnityEngine;
using CommonStruct;
using Common;

public class StringResister
{
	private enum LabelStatus
	{
		E_START = 0,
		E_IN = 1,
		E_WIAT = 2,
		E_OUT = 3,
		E_END = 4,
	}

	private PrologueMaker g_pm;
	private UILabel m_label;
	private Queue<string> strContainer = new Queue<string>();

	private StringResister.LabelStatus m_LabelStatus;
	private TimeChecker m_alphaTime = new TimeChecker(0.5f);
	private TimeChecker m_waitTime = new TimeChecker(0);
	private int m_iSpeedPerSec = 2;
	public float Devined = 8;
	private bool m_bSkipOn = false;

	public StringResister(UILabel _label, PrologueMaker _pm)
	{
		this.m_label = _label;
		this.g_pm	 = _pm;
	}

	public void Update(float fTime)
	{
		CheckStatusN_Update (fTime);
	}

	private void CheckStatusN_Update(float fTime)
	{
		switch( m_LabelStatus )
		{
		case StringResister.LabelStatus.E_START:
			if (strContainer.Count != 0) 
			{
				m_label.text = strContainer.Dequeue();
			}
			SetNextStatus(StringResister.LabelStatus.E_IN);
			// The hold grows with text length: with Devined at 8, a 40-character line waits 5
			// seconds. If the queue was empty, the previous text is faded in again.
			m_waitTime.fTimeLimit = (float) m_label.text.Length / Devined;
			break;
		case StringResister.LabelStatus.E_IN:
		{
			UpdateAlpha(fTime, StringResister.LabelStatus.E_WIAT);
		}
		break;

		case StringResister.LabelStatus.E_WIAT:
			if (m_waitTime.Update(fTime)) 
			{
				SetNextStatus(StringResister.LabelStatus.E_OUT);
			}
			break;
		case StringResister.LabelStatus.E_OUT:
		{
			UpdateAlpha(fTime, StringResister.LabelStatus.E_END);
		}
		break;
		case StringResister.LabelStatus.E_END:
		{
			if( strContainer.Count != 0 )
			{
				SetNextStatus( StringResister.LabelStatus.E_START );
			}
			else
			{
				g_pm.IsTextingStatus = false;
			}
			break;
		}
		}
	}

	private void UpdateAlpha( float fTime, LabelStatus nextStatus )
	{
		// The sign of m_iSpeedPerSec sets the direction: +2 fades in over 0.5 seconds. It flips
		// each time alpha hits a bound, so the next call fades the other way.
		m_label.alpha += (m_iSpeedPerSec * fTime);
		
		if (m_label.alpha >= 1 || m_label.alpha <= 0)
		{
			if (m_label.alpha >= 1)
			{
				m_label.alpha = 1;
			}
			else if(m_label.alpha < 0)
			{
				m_label.alpha = 0;
			}
			m_LabelStatus = nextStatus;
			m_iSpeedPerSec *= -1;
		}
		
	}

	private void SetNextStatus(StringResister.LabelStatus _next)
	{
		m_LabelStatus = _next;
	}

	public void ResistStr(string _str)
	{
		g_pm.IsTextingStatus = true;
		strContainer.Enqueue(_str);
	}

	public void Skip()
	{
		switch( m_LabelStatus )
		{
			case StringResister.LabelStatus.E_IN:
			{
				// Setting alpha to full means the next UpdateAlpha sees alpha >= 1, clamps it and
				// moves on to WAIT.
				m_label.alpha = 1;
			}
			break;
			
			case StringResister.LabelStatus.E_WIAT:
			{
				// Adds all but 0.5 seconds of the hold limit to the elapsed time, leaving only a
				// short remainder of the hold.
				m_waitTime.fTimeAcc += (m_waitTime.fTimeLimit - 0.5f);
			}
			break;
			
			case StringResister.LabelStatus.E_OUT:
			{
				// The next UpdateAlpha drives alpha below 0, clamps it and moves on to END.
				m_label.alpha = 0;
			}
			break;
			
			case StringResister.LabelStatus.E_END:
			{
				if( strContainer.Count != 0 )
				{
					SetNextStatus( StringResister.LabelStatus.E_START );
				}
				else
				{
					g_pm.IsTextingStatus = false;
				}
			}
			break;
		}
	}
}

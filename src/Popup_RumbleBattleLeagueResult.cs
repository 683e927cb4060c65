/*
 * Shows the league result popup: SetValue looks up the title text and emblem sprite from the
 * league rank, then plays one of two icon animations. A rank-up chains three iTween scale steps
 * through iconEffectComplete1, iconEffectComplete2 and iconEffectComplete3 on this popup's
 * GameObject. A drop bounces the emblem down from above while a separate value tween fades in the
 * title and the up/down text. Both paths end in iconEffectComplete3, which opens the exit gate
 * that onClickExit checks.
 */
using System.Collections;
using UnityEngine;

public class Popup_RumbleBattleLeagueResult : PopupInstance<Popup_RumbleBattleLeagueResult>
{
	public UILabel LeagueResultTitle;

	public UISprite LeagueResultIcon;

	public UISprite LeagueResultUpDown;

	public UISprite EffectRotate1;

	public UISprite EffectRotate2;

	/// <summary>
	/// Set only by iconEffectComplete3 and cleared after an accepted exit, so clicks during the
	/// animation are ignored and the base exit runs once per animation.
	/// </summary>
	private bool enableExit;

	static Popup_RumbleBattleLeagueResult()
	{
		PopupInstance<Popup_RumbleBattleLeagueResult>._IsBg = false;
		PopupInstance<Popup_RumbleBattleLeagueResult>._IsBgExit = true;
		PopupInstance<Popup_RumbleBattleLeagueResult>._IsPreventTouch = true;
		PopupInstance<Popup_RumbleBattleLeagueResult>._PopupName = "Prefabs/UI/Popup/Popup_RumbleBattle/Popup_RumbleBattleLeagueResult";
	}

	public void SetValue(int leagueRank, bool rankUp)
	{
		// The key and sprite name are built by appending the rank. For example, rank 3 gives the
		// string key "RumbleBattleLeague3" and the sprite "emblem_03".
		LeagueResultTitle.text = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.Append("RumbleBattleLeague").Append(leagueRank).ToString());
		LeagueResultIcon.spriteName = CommonNew.StrBuilder.Append("emblem_0").Append(leagueRank).ToString();
		LeagueResultUpDown.spriteName = ((!rankUp) ? "text_down" : "text_up");
		// The rotating effect sprites show only on a rank-up.
		EffectRotate1.cachedGameObject.SetActive(rankUp);
		EffectRotate2.cachedGameObject.SetActive(rankUp);
		if (rankUp)
		{
			// The emblem starts at 10x and shrinks to 0.7 in 0.3 s. The callbacks then overshoot
			// to 1.2 in 0.1 s and settle at 1 in 0.05 s, which gives a 10 → 0.7 → 1.2 → 1 stamp.
			LeagueResultIcon.cachedTransform.localScale = new Vector3(10f, 10f, 1f);
			LeagueResultIcon.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
			// On a rank-up the text is fully visible at once with a yellow-to-orange gradient.
			LeagueResultTitle.alpha = 1f;
			LeagueResultUpDown.alpha = 1f;
			LeagueResultTitle.gradientTop = new Color(1f, 0.972549f, 0f, 1f);
			LeagueResultTitle.gradientBottom = new Color(1f, 0.5568628f, 0f, 1f);
			Hashtable hashtable = new Hashtable();
			hashtable.Add("scale", new Vector3(0.7f, 0.7f, 1f));
			hashtable.Add("time", 0.3f);
			hashtable.Add("easetype", iTween.EaseType.easeInCubic);
			hashtable.Add("oncomplete", "iconEffectComplete1");
			// iTween calls the completion method by name on this target, so renaming any
			// iconEffectComplete method silently breaks the chain and leaves exit disabled.
			hashtable.Add("oncompletetarget", cachedGameObject);
			iTween.ScaleTo(LeagueResultIcon.cachedGameObject, hashtable);
		}
		else
		{
			LeagueResultIcon.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			// The emblem starts 520 units above its resting spot. It bounces down to y 0 over 0.6
			// s after a 0.2 s delay, so it lands at 0.8 s.
			LeagueResultIcon.cachedTransform.localPosition = new Vector3(0f, 520f, 0f);
			// On a drop the text starts hidden with a white-to-grey gradient and is faded in by
			// the value tween below.
			LeagueResultTitle.alpha = 0f;
			LeagueResultUpDown.alpha = 0f;
			LeagueResultTitle.gradientTop = new Color(1f, 1f, 1f, 1f);
			LeagueResultTitle.gradientBottom = new Color(0.54901963f, 0.54901963f, 0.54901963f, 1f);
			Hashtable hashtable2 = new Hashtable();
			hashtable2.Add("y", 0);
			hashtable2.Add("time", 0.6f);
			hashtable2.Add("delay", 0.2f);
			hashtable2.Add("easetype", iTween.EaseType.easeOutBounce);
			hashtable2.Add("oncomplete", "iconEffectComplete3");
			hashtable2.Add("oncompletetarget", cachedGameObject);
			iTween.MoveTo(LeagueResultIcon.cachedGameObject, hashtable2);
			// Tweens 0 → 1 over 0.3 s after a 0.7 s delay, ending at 1.0 s. Each step is passed to
			// onupdateFadeIn.
			Hashtable hashtable3 = new Hashtable();
			hashtable3.Add("from", 0);
			hashtable3.Add("to", 1);
			hashtable3.Add("time", 0.3f);
			hashtable3.Add("delay", 0.7f);
			hashtable3.Add("onupdate", "onupdateFadeIn");
			hashtable3.Add("onupdatetarget", cachedGameObject);
			iTween.ValueTo(cachedGameObject, hashtable3);
		}
	}

	private void iconEffectComplete1()
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("scale", new Vector3(1.2f, 1.2f, 1f));
		hashtable.Add("time", 0.1f);
		hashtable.Add("easetype", iTween.EaseType.easeInQuad);
		hashtable.Add("oncomplete", "iconEffectComplete2");
		hashtable.Add("oncompletetarget", cachedGameObject);
		iTween.ScaleTo(LeagueResultIcon.cachedGameObject, hashtable);
	}

	private void iconEffectComplete2()
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("scale", Vector3.one);
		hashtable.Add("time", 0.05f);
		hashtable.Add("easetype", iTween.EaseType.easeInQuad);
		hashtable.Add("oncomplete", "iconEffectComplete3");
		hashtable.Add("oncompletetarget", cachedGameObject);
		iTween.ScaleTo(LeagueResultIcon.cachedGameObject, hashtable);
	}

	private void iconEffectComplete3()
	{
		enableExit = true;
	}

	/// <summary>
	/// Applies the tweened value to both labels, so they fade together.
	/// </summary>
	private void onupdateFadeIn(float value)
	{
		LeagueResultTitle.alpha = value;
		LeagueResultUpDown.alpha = value;
	}

	protected override void onClickExit()
	{
		if (enableExit)
		{
			base.onClickExit();
			enableExit = false;
		}
	}
}

/*
 * Shows one creature slot in a rumble battle lineup. A placeholder sprite is shown while the slot
 * has no creature, and a pulsing selection sprite is shown while it is being picked.
 * StartAnimation swaps in a new creature: it squashes the cell to zero width, onFinishScaleZero
 * assigns the creature while the cell is invisible, and then the cell grows back to the scale
 * saved in onStart.
 */
using UnityEngine;
using System.Collections;

public class Cell_RumbleBattleCreatureThum : Cell_CreatureThum
{
	/// <summary>
	/// Placeholder sprite names: the first is for the player's own empty box, the second for an
	/// opponent's.
	/// </summary>
	static private string UserCreatureNullName = "add_off";
	static private string TargetCreatureNullName = "que";

	public UISprite CreatureSelectSprite;
	public UISprite CreatureNullSprite;

	public TweenAlpha CreatureSelectingAlpha;

	private Vector3 OriginScale;

	override public Creature UserCreature
	{
		set
		{
			base.UserCreature = value;
			// The placeholder is visible exactly while no creature is assigned; the getter reads
			// back through the base class.
			CreatureNullSprite.cachedGameObject.SetActive(null == UserCreature);
		}
		get { return base.UserCreature; }
	}
	
	protected override void onInit()
	{
		base.onInit();
		
		// Assigning through the property, not the base, is what switches the placeholder on at
		// start.
		UserCreature = null;
	}

	protected override void onStart()
	{
		base.onStart();
		// Saved after the base start so the second half of the swap animation can restore it;
		// StartAnimation needs onStart to have run first.
		OriginScale = cachedTransform.localScale;
	}

	public bool IsUserCreatureBox { set {
			if(value)
				CreatureNullSprite.spriteName = UserCreatureNullName;
			else
				CreatureNullSprite.spriteName = TargetCreatureNullName;
		} }

	public bool IsSelecting { set {
			CreatureSelectSprite.cachedGameObject.SetActive(value);

			// Selecting hides the placeholder and restarts the fade from its start; setting false
			// only hides the selection sprite and leaves the placeholder as it was.
			if(value)
			{
				CreatureNullSprite.cachedGameObject.SetActive(false);
				CreatureSelectingAlpha.ResetToBeginning();
				CreatureSelectingAlpha.Play();
			}
		} }

	public void StartAnimation(Creature Creature)
	{
		Hashtable args = new Hashtable();
		args.Add("islocal", true);
		// Width goes to 0 while height grows by 0.1, for example (1,1,1) to (0,1.1,1) over 0.3
		// seconds.
		args.Add("scale", new Vector3(0, cachedTransform.localScale.y + 0.1f, cachedTransform.localScale.z));
		args.Add("time", 0.3f);
		args.Add("easetype", iTween.EaseType.easeInOutQuart);
		args.Add("oncompletetarget", this.cachedGameObject);
		// iTween calls this method by name on the target object and passes it the creature, so the
		// name must match the method below.
		args.Add("oncomplete", "onFinishScaleZero");
		args.Add("oncompleteparams", Creature);
		iTween.ScaleTo(this.cachedGameObject, args);
	}

	private void onFinishScaleZero(Creature Creature)
	{

		UserCreature = Creature;
	
		Hashtable args = new Hashtable();
		args.Add("islocal", true);
		args.Add("scale", OriginScale);
		args.Add("time", 0.3f);
		args.Add("easetype", iTween.EaseType.easeInOutQuart);
		iTween.ScaleTo(this.cachedGameObject, args);
	}
}

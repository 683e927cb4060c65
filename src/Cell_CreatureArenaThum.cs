/*
 * Extends the creature thumbnail for arena use with an HP fill bar and two overlays. The death
 * background shows when HP is exactly zero; otherwise the join background shows when the creature
 * is in the ARENA_BATTLE team. An empty slot hides both overlays, both when it is assigned and
 * when it is entered.
 */
using UnityEngine;

public class Cell_CreatureArenaThum : Cell_CreatureThum
{
	public UISprite JoinBg;
	public UISprite DeathBg;
	public UISprite HpSprite;

	public override Creature UserCreature {
		get 
		{ 
			return base.UserCreature;
		}
		set 
		{ 
			base.UserCreature = value;
			
			if( UserCreature != null )
			{
				HpSprite.fillAmount = UserCreature.NowHpPercent;

				if( UserCreature.NowHpPercent == 0 )
				{
					DeathBg.cachedGameObject.SetActive( true );
					JoinBg.cachedGameObject.SetActive( false );
				}
				else
				{
					DeathBg.cachedGameObject.SetActive( false );
					JoinBg.cachedGameObject.SetActive( UserCreature.IsParty( ENUM_TEAM_TYPE.ARENA_BATTLE ) );
				}
			}
			else
			{
				DeathBg.cachedGameObject.SetActive( false );
				JoinBg.cachedGameObject.SetActive( false );
			}
		} 
	}

	protected override void onEnter()
	{
		base.onEnter();

		if( UserCreature == null )
		{
			DeathBg.cachedGameObject.SetActive( false );
			JoinBg.cachedGameObject.SetActive( false );
		}
	}
}

/*
 * Spins a sprite while the effect is on. Update adds speed times direction times unscaled frame
 * time to the angle, so the sprite still turns while time is paused. Stopping keeps the angle, so
 * a restart continues from it.
 */
using UnityEngine;

public class ButtonOnEffect : Common_Cached
{
	public UISprite EffectSprite;
	float Speed;
	int Direction;
	float Angle;

	public void StartEffect(int Speed = 30, int Direction = -1)
	{
		this.Speed = Speed;
		this.Direction = Direction;
		EffectSprite.cachedGameObject.SetActive(true);
	}

	public void StopEffect()
	{
		Speed = 0;
		EffectSprite.cachedGameObject.SetActive(false);
	}

	void Update()
	{
		if (Speed > 0)
		{
			Angle += Speed * Direction * Time.unscaledDeltaTime;
			EffectSprite.cachedTransform.localRotation = Quaternion.Euler(0f, 0f, Angle);
		}
	}
}

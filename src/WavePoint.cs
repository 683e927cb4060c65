/*
 * Sets a wave marker's sprite by its position on the bar (start, middle or end), always at 70 ×
 * 70, and fetches the UISprite lazily when none is assigned.
 */
using UnityEngine;

public class WavePoint : Common_Cached
{
	public UISprite sprite;

	public void setWavePoint(ENUM_WAVE_POINT type)
	{
		if (sprite == null)
		{
			sprite = GetComponent<UISprite>();
		}

		// Any other kind leaves the sprite unchanged.
		switch (type)
		{
			case ENUM_WAVE_POINT.START:
				sprite.spriteName = "v1_map_box1";
				sprite.width = 70;
				sprite.height = 70;
				break;

			case ENUM_WAVE_POINT.MIDDLE:
				sprite.spriteName = "v1_map_box2";
				sprite.width = 70;
				sprite.height = 70;
				break;

			case ENUM_WAVE_POINT.END:
				sprite.spriteName = "v1_map_box3";
				sprite.width = 70;
				sprite.height = 70;
				break;
		}
	}
}

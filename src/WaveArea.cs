/*
 * Lays out a battle wave progress bar: one point per wave spread evenly over 350 units, a way
 * between each pair of neighbouring points, and a pulsing guide marker that setMoveNextArea slides
 * one step per call. setWaveArea must run first, since it sets the step size the move uses.
 */
using UnityEngine;
using System.Collections;

public class WaveArea : Common_Cached
{
	public WavePoint[] wavePointArr;
	public UISprite[] waveSpriteArr;
	public UISprite[] waveWayArr;
	public UISprite GuideObj;

	float waveTotalSize;
	float waveOneSize;
	int totalwaveCount;
	int wideSize = 350;
	int nowWaveCount = 1;

	public void setWaveArea()
	{
		totalwaveCount = SingleInstance<BattleStageManager>.Instance.TotalWaveCount;

		if (totalwaveCount > 1)
		{
			waveTotalSize = 350f;
			// Points span −175 to +175; with 3 waves the step is 175 and the points sit at −175, 0
			// and 175.
			waveOneSize = waveTotalSize / (totalwaveCount - 1);

			GuideObj.cachedTransform.localPosition = new Vector3(waveTotalSize * -0.5f, 0, 0);

			// 웨이브 포인트 배치
			for (int i = 0; i < totalwaveCount; i++)
			{
				// The arrays must hold at least totalwaveCount points and sprites and
				// totalwaveCount − 1 ways.
				WavePoint point = wavePointArr[i];

				if (i == 0)
				{
					point.setWavePoint(ENUM_WAVE_POINT.START);
					waveSpriteArr[i].cachedGameObject.SetActive(false);
				}
				else if (i == totalwaveCount - 1)
				{
					point.setWavePoint(ENUM_WAVE_POINT.END);
				}
				else
				{
					point.setWavePoint(ENUM_WAVE_POINT.MIDDLE);
					waveSpriteArr[i].cachedGameObject.SetActive(false);
				}

				point.cachedTransform.localPosition = new Vector3(i * waveOneSize, 0, 0) - new Vector3(waveTotalSize * 0.5f, 0, 0);
			}

			for (int i = totalwaveCount; i < wavePointArr.Length; i++)
			{
				wavePointArr[i].cachedGameObject.SetActive(false);
			}

			// 포인트 사이 길 배치
			for (int i = 0; i < totalwaveCount - 1; i++)
			{
				WavePoint fromPoint = wavePointArr[i];
				WavePoint toPoint = wavePointArr[i + 1];

				float distance = toPoint.cachedTransform.localPosition.x - fromPoint.cachedTransform.localPosition.x;

				Vector3 wayPos = fromPoint.cachedTransform.localPosition;
				wayPos.x += distance * 0.5f;

				waveWayArr[i].cachedTransform.localPosition = wayPos;
				// Fills the gap between point edges plus 2; with 70-wide points and a step of 175
				// this is 175 − 70 + 2 = 107. It relies on setWavePoint having sized the points
				// above.
				waveWayArr[i].width = (int)(distance - fromPoint.sprite.width) + 2;
			}

			for (int i = totalwaveCount - 1; i < waveWayArr.Length; i++)
			{
				waveWayArr[i].cachedGameObject.SetActive(false);
			}

			Hashtable scaleHash = new Hashtable();
			scaleHash.Add("looptype", iTween.LoopType.pingPong);
			scaleHash.Add("islocal", true);
			scaleHash.Add("easetype", iTween.EaseType.easeInOutQuad);
			scaleHash.Add("delay", 0);
			scaleHash.Add("time", 1);
			float scale = 1.3f;
			scaleHash.Add("scale", new Vector3(scale, scale, 1f));
			// The guide grows to 1.3 over 1 s and shrinks back, repeating for as long as it
			// exists.
			iTween.ScaleTo(GuideObj.cachedGameObject, scaleHash);
		}
		else
		{
			// With one wave or none, the whole bar is hidden.
			cachedGameObject.SetActive(false);
		}
	}

	public void setMoveNextArea()
	{
		nowWaveCount++;

		float moveTime = 1.2f;

		Hashtable moveHash = new Hashtable();
		moveHash.Add("looptype", iTween.LoopType.none);
		moveHash.Add("islocal", true);
		moveHash.Add("easetype", iTween.EaseType.easeInOutQuart);
		moveHash.Add("delay", 0);
		moveHash.Add("time", moveTime);
		// The target is one step to the right of wherever the guide is at call time.
		moveHash.Add("position", GuideObj.cachedTransform.localPosition + new Vector3(waveOneSize, 0, 0));
		iTween.MoveTo(GuideObj.cachedGameObject, moveHash);
	}
}

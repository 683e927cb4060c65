/*
 * Dims the screen and points an arrow at a spot. All three sprites start invisible, and
 * SetGuideFocus sets the backdrop alpha, shows the effect and arrow, and moves both to a world
 * position.
 */
using UnityEngine;

public class GuideArea : MonoBehaviour 
{
	private UISprite BgSprite;
	private UISprite GuideEffect;
	private UISprite GuideArrow;

	void Start() 
	{
		BgSprite = transform.Find ("BgSprite").GetComponent<UISprite>();
		GuideEffect = transform.Find ("GuideEffectSprite").GetComponent<UISprite>();
		GuideArrow = transform.Find ("GuideSprite").GetComponent<UISprite>();

		BgSprite.alpha = 0;
		GuideEffect.alpha = 0;
		GuideArrow.alpha = 0;
	}

	public void SetGuideFocus (float toBgAlpha, Vector3 guidePos)
	{
		BgSprite.alpha = toBgAlpha;
		GuideEffect.alpha = 1f;
		GuideArrow.alpha = 1f;
		GuideEffect.transform.position = guidePos;
		GuideArrow.transform.position = guidePos;
	}
}

/*
 * Every waitTime seconds, copies GetAmount from the nearest IUseFill_Amount on this object or a
 * parent into the sprite's fillAmount. Both references are looked up once in Awake, and nothing is
 * written when either is missing.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UISprite))]
public class Fill_Amount : MonoBehaviour {
	private IUseFill_Amount _fillAmount;
	private UISprite _sprite;
	public float waitTime = 0.3f;

	void Awake()
	{
		_sprite = GetComponent<UISprite> ();
		_fillAmount = GetComponentInParent<IUseFill_Amount> ();
	}
	void OnEnable()
	{
		StartCoroutine (UpdateCorutine ());
	}
	IEnumerator UpdateCorutine()
	{
		while (true) {
			if (_fillAmount != null && _sprite != null) {
				_sprite.fillAmount = _fillAmount.GetAmount ();
			}
			yield return new WaitForSeconds (waitTime);
		}
	}
}

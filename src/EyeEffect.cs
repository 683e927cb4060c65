/*
 * Plays a full-screen eyelid transition on an overlay that persists across scene loads. ShowEffect
 * builds the overlay from a prefab, whose Awake fills the static sprite and label arrays, and
 * SetEyeEffect then runs one of two coroutines through StaticCoroutine. The start effect fades the
 * black sprites in and fires the stored callback. The end effect can show scenario captions, dims
 * and darkens the screen again, then lifts the black while the eye sprites slide apart. All state
 * is static, so the class drives a single overlay, and EndEffectFinishCall tears it down and
 * resets the statics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 동공 부리기
public class EyeEffect : Common_Cached
{
	public enum EyeEffectKind
	{
		StartEffect,
		EndEffect
	}

	/// <summary>
	/// Containers set on the prefab; Awake collects their child widgets into the static arrays
	/// below.
	/// </summary>
	[HideInInspector]
	public GameObject blackArea;
	[HideInInspector]
	public GameObject eyeArea;
	[HideInInspector]
	public GameObject labelArea;

	/// <summary>
	/// Filled by the prefab instance's Awake and read by the static coroutines; they keep pointing
	/// at the widgets of the last instance that woke.
	/// </summary>
	static UISprite[] blackSprite;
	static UISprite[] eyeSprite;
	static UILabel[] eventLabel;

	/// <summary>
	/// Root of the overlay; while it is non-null an effect is in place, and only
	/// EndEffectFinishCall destroys it.
	/// </summary>
	static GameObject parentObject = null;

	/// <summary>
	/// The start fade clears this after calling it, and InitStaticValue clears it after the end
	/// effect, so a given callback runs at most once per overlay.
	/// </summary>
	static System.Action finishCall;
	static bool isPreventTouch = false;

	/// <summary>
	/// True from the ShowEffect call that builds the overlay until the end effect finishes; a start
	/// effect on its own leaves it true.
	/// </summary>
	public static bool isRunning = false;
	/// <summary>
	/// Picks the caption sequence in SetEyeEndEffect, where 1 and 2 are handled; only 1 also
	/// resumes the scenario in EndEffectFinishCall.
	/// </summary>
	static int eventType;

	/// <summary>
	/// Runs when ShowEffect instantiates the prefab, before SetEyeEffect reads the arrays.
	/// </summary>
	void Awake()
	{
		blackSprite = blackArea.GetComponentsInChildren<UISprite>();
		eyeSprite = eyeArea.GetComponentsInChildren<UISprite>();
		eventLabel = labelArea.GetComponentsInChildren<UILabel>();
	}

	/// <summary>
	/// Only the first call builds the overlay; a call while it exists restarts the effect and
	/// replaces the event type, but not the callback or touch flag.
	/// </summary>
	public static void ShowEffect(EyeEffectKind kind, System.Action call, bool isPrevent, int eventInfo = 0)
	{
		// Only this branch records the callback, touch flag and event type; on later calls the
		// coroutines reuse the widgets captured earlier.
		if (parentObject == null)
		{
			isRunning = true;
			finishCall = call;
			isPreventTouch = isPrevent;
			eventType = eventInfo;

			// 광클 방지
			if (isPreventTouch)
			{
				// The block is lifted only by EndEffectFinishCall, so the end effect must run for
				// touch to return.
				Popup_Prevent.Show();
			}

			parentObject = new GameObject();
			// Matching UIRoot's scale lines the overlay's units up with the UI; the object stays a
			// scene root, which DontDestroyOnLoad requires.
			parentObject.transform.localScale = UIRoot.list[0].transform.localScale;
			parentObject.layer = 11;
			parentObject.name = "EteEffectObject";

			GameObject parent = UIRoot.list[0].gameObject;

			// 무대 변경 연출
			GameObject effectPrefab = Resources.Load("Prefabs/Scenario/EyeEffect") as GameObject;
			GameObject eyeEffect	= NGUITools.AddChild(parentObject, effectPrefab);

			Transform t = eyeEffect.transform;
			// Ties the prefab's size to the main camera's orthographic size; with a size of 1 the
			// prefab keeps its authored scale.
			float size = Camera.main.orthographicSize;
			t.localScale = new Vector3(size, size, size);
			
			UIPanel panel = eyeEffect.GetComponent<UIPanel>();
			// Draws this panel above panels that have lower sorting orders.
			panel.sortingOrder = 1000;

			DontDestroyOnLoad(parentObject);
		}
		else
		{
			// Only the event type changes here, so an EndEffect call made after a StartEffect can
			// still choose its caption sequence.
			eventType = eventInfo;
		}

		SetEyeEffect(kind);
	}

	static void SetEyeEffect(EyeEffectKind kind)
	{
		switch (kind)
		{
			case EyeEffectKind.StartEffect:

				// Black sprites start transparent at the centre, 1700 × 1500, so the fade begins
				// from a known layout whatever an earlier run left.
				for (int i = 0; i < blackSprite.Length; i++)
				{
					UISprite black = blackSprite[i];
					black.alpha = 0;
					black.transform.localPosition = new Vector3(0, 0, 0);
					black.transform.localScale = new Vector3(1f, 1f, 1f);
					black.width = 1700;
					black.height = 1500;
				}

				// The methods are static and have no MonoBehaviour of their own, so the coroutine
				// runs on StaticCoroutine.
				StaticCoroutine.Instance.startStaticCoroutine(SetStartEffect());
				break;

			case EyeEffectKind.EndEffect:
				// End starts fully opaque, the state the start effect finishes in, so it can also
				// run without a start effect before it.
				for (int i = 0; i < blackSprite.Length; i++)
				{
					UISprite black = blackSprite[i];
					black.alpha = 1f;
					black.transform.localPosition = new Vector3(0, 0, 0);
					black.transform.localScale = new Vector3(1f, 1f, 1f);
					black.width = 1700;
					black.height = 1500;
				}

				StaticCoroutine.Instance.startStaticCoroutine(SetEyeEndEffect());
				break;

			default:
				break;
		}
	}

	static IEnumerator SetStartEffect()
	{
		// Fades the black sprites from alpha 0 to 1 over two seconds on an ease-in curve, then
		// fires the callback.
		float timer = 0;
		{
			float duration = 2f;
			{
				float startAlpha = 0f;
				{
					float endAlpha = 1.0f;

					while (true)
					{
						bool isFinish = false;

						timer += Time.deltaTime;
						// Clamping the timer makes the last frame land exactly on t = 1, so alpha
						// ends at 1 and not just short of it.
						if (timer > duration)
						{
							timer = duration;
							isFinish = true;
						}
						{
							float t = (timer / duration);
							// Ease-in 1 − cos(t·π/2): at a timer of 1 s, t = 0.5 gives 1 −
							// cos(π/4) ≈ 0.29, so most of the fade happens late.
							t = 1 - Mathf.Cos(t * Mathf.PI * 0.5f);

							float toValue = Mathf.Lerp(startAlpha, endAlpha, t);

							for (int i = 0; i < blackSprite.Length; i++)
							{
								blackSprite[i].alpha = toValue;
							}

							if (isFinish)
								break;

							yield return null;
						}
					}
				}
			}
		}
		// Runs after the final alpha is set; it clears the callback, so the end effect cannot fire
		// it again.
		StartEffectFinishCall();
	}

	static IEnumerator SetEyeEndEffect()
	{
		// Case 1 shows two captions and case 2 one, each after a 1.5 s pause; any other event type
		// goes straight to the dimming phases.
		switch (eventType)
		{
			case 1:
				yield return new WaitForSeconds(1.5f);

				// 라벨 텍스트 세팅
				for (int i = 0; i < 2; i++)
				{
					// eventLabel must hold at least two labels here; the texts come from the keys
					// ScenarioComment1 and ScenarioComment2.
					eventLabel[i].text = StringManager.Instance.getString("ScenarioComment" + (i + 1));
				}
				{
					// 라벨 알파값, depth 셋팅
					for (int i = 0; i < 2; i++)
					{
						eventLabel[i].alpha = 0;
						eventLabel[i].depth = 1;
					}
					//위치 셋팅
					eventLabel[0].transform.localPosition = new Vector3(0, 100, 0);
					eventLabel[1].transform.localPosition = new Vector3(0, -50, 0);
					{
						// 라벨 움직이게 할 액션
						Common_Action[] labelAction = new Common_Action[2];
						// AddMissingComponent reuses an action attached by an earlier run instead
						// of adding another.
						labelAction[0] = NGUITools.AddMissingComponent<Common_Action>(eventLabel[0].gameObject);
						labelAction[1] = NGUITools.AddMissingComponent<Common_Action>(eventLabel[1].gameObject);
						{
							// Captions are staggered: label 0 starts at once and label 1 half a
							// second later, and their fade-outs keep the same 0.5 s offset.
							labelAction[0].ActionAlpha(ActionType.actionTo,
															ActionEaseType.easeInOut,
															eventLabel[0],
															1.0f, 0,1.0f, null);
							yield return new WaitForSeconds(0.5f);

							labelAction[1].ActionAlpha(ActionType.actionTo,
										   ActionEaseType.easeInOut,
											eventLabel[1],
											1.0f, 0, 1.0f, null);
							yield return new WaitForSeconds(1.5f);

							labelAction[0].ActionAlpha(ActionType.actionTo,
											ActionEaseType.easeInOut,
											eventLabel[0],
											0, 0, 1.3f, null);
							yield return new WaitForSeconds(0.5f);
							labelAction[1].ActionAlpha(ActionType.actionTo,
											ActionEaseType.easeInOut,
											eventLabel[1],
											0, 0, 1.3f, null);

						}
					}
				}
				// Case 1 reaches this wait 5.5 s after the coroutine starts (1.5 + 0.5 + 1.5 + 0.5
				// + 1.5).
				yield return new WaitForSeconds(1.5f);
				break;

			case 2:
				yield return new WaitForSeconds(1.5f);

				// 텍스트 맞추기
				eventLabel[0].text = StringManager.Instance.getString("ScenarioComment3");

				// 라벨 알파값, depth 셋팅
				eventLabel[0].alpha = 0;
				eventLabel[0].depth = 1;

				// 위치 셋팅
				eventLabel[0].transform.localPosition = new Vector3(0, 100, 0);
				{
					// 라벨 움직이게 할 액션
					Common_Action labelAction1 = NGUITools.AddMissingComponent<Common_Action>(eventLabel[0].gameObject);
					{
						// 액션 발동
						labelAction1.ActionAlpha(ActionType.actionTo,
														ActionEaseType.easeInOut,
														eventLabel[0],
														1.0f, 0, 0.5f, null);

						yield return new WaitForSeconds(1.5f);

						labelAction1.ActionAlpha(ActionType.actionTo,
										   ActionEaseType.easeInOut,
											eventLabel[0],
											0, 0, 1.3f, null);
					}
				}
				// Case 2 reaches here 3.5 s after the coroutine starts (1.5 + 1.5 + 0.5).
				yield return new WaitForSeconds(0.5f);
				break;

			default:
				break;
		}

		// Three phases follow: dim from 1 to 0.65, darken back to 1, then lift the black while the
		// eyelids open.
		yield return new WaitForSeconds(0.5f);
		{
			// 암전 시간 설정
			float startDuration = 1.5f; {
				float timer = 0f; {
					float duration = startDuration; {
						// 부드러운 커브 (6t^5 - 15t^4 + 10t^3)
						// 처음 암전 값 설정
						float startAlpha = 1f; {
							//마지막 밝기
							float endAlpha = 0.65f;

							while (true)
							{
								bool isFinish = false;

								timer += Time.deltaTime;
								if (timer > duration)
								{
									timer = duration;
									isFinish = true;
								}
								{
									// 암전값 설정
									float t = (timer / duration);
									// At t = 0.5 this gives 0.125 × (0.5 × (3 − 15) + 10) = 0.5,
									// so alpha is 1 − 0.35 × 0.5 = 0.825.
									t = t * t * t * (t * (6f * t - 15f) + 10f);
									//화면 밝기 설정
									float toValue = Mathf.Lerp(startAlpha, endAlpha, t);

									//화면 밝기 표현
									for (int i = 0; i < blackSprite.Length; i++)
									{
										blackSprite[i].alpha = toValue;
									}

									// 시간이 다 되면 암전 효과 종료
									if (isFinish)
										break;

									yield return null;
								}
							}

							// 암전 시간 설정 - 여기부터 시작
							timer = 0f;
							duration = 1.5f;

							// 암전 값 재설정
							startAlpha = blackSprite[0].alpha;
							endAlpha = 1f;

							while (true)
							{
								bool isFinish = false;

								timer += Time.deltaTime;
								if (timer > duration)
								{
									timer = duration;
									isFinish = true;
								}

								float t = (timer / duration);
								t = 1 - Mathf.Cos(t * Mathf.PI * 0.5f);
								float toValue = Mathf.Lerp(startAlpha, endAlpha, t);

								// 최종 밝기 표현
								for (int i = 0; i < blackSprite.Length; i++)
								{
									blackSprite[i].alpha = toValue;
								}
								// 시간이 다 되면 암전 효과 종료
								if (isFinish)
									break;

								yield return null;
							}
							// 이후 눈 뜨는 효과
							timer = 0f;
							// In the last phase the black fades to 0 over 3 s while the eye
							// sprites part over 2.8 s, both driven by one loop.
							duration = 3f;

							// 암전 값 재설정
							startAlpha = blackSprite[0].alpha;
							endAlpha = 0;

							// 눈 뜨는 판 위치 설정
							Vector3 startPos = new Vector3(0, 0, 0);
							Vector3 endPos = new Vector3(0, 500, 0);

							// 눈 뜨는 판 사이즈 조정
							for (int i = 0; i < eyeSprite.Length; i++)
							{
								UISprite eyeTemp = eyeSprite[i];
								eyeTemp.alpha = 1f;
								eyeTemp.width = 1700;
								eyeTemp.height = 500;
								eyeTemp.depth = 1;

								// Index 0 hangs up from its position and the others down from
								// theirs: at position 0 the two 500-high sprites meet at the
								// centre and cover 1000 units, and the gap grows to 1000 when they
								// reach ±500.
								if (i == 0)
								{
									eyeTemp.pivot = UIWidget.Pivot.Bottom;
								}
								else
								{
									eyeTemp.pivot = UIWidget.Pivot.Top;
								}
							}

							float eyeTimer = 0f;
							float eyeDuration = 2.8f;

							bool isFinishBlack = false;
							bool isFinishEye = false;

							while (true)
							{
								// 눈판 뜨기
								if (!isFinishBlack)
								{
									timer += Time.deltaTime;
									if (timer > duration)
									{
										timer = duration;
										isFinishBlack = true;
									}

									float t = (timer / duration);
									t = 1 - Mathf.Cos(t * Mathf.PI * 0.5f);
									float toValue = Mathf.Lerp(startAlpha, endAlpha, t);

									// 최종 밝기 표현
									for (int i = 0; i < blackSprite.Length; i++)
									{
										blackSprite[i].alpha = toValue;
									}
								}

								// 눈판 위아래로 이동
								if (!isFinishEye)
								{
									eyeTimer += Time.deltaTime;
									if (eyeTimer > eyeDuration)
									{
										eyeTimer = eyeDuration;
										isFinishEye = true;
									}
									float t = (eyeTimer / eyeDuration);
									// Ease-out sin(t·π/2): at t = 0.5 it already gives about 0.71,
									// so y ≈ 354 halfway through.
									t = Mathf.Sin(t * Mathf.PI * 0.5f);

									Vector3 toValue = Vector3.Lerp(startPos, endPos, t);

									for (int i = 0; i < eyeSprite.Length; i++)
									{
										UISprite eyeTemp = eyeSprite[i];
										if (i == 0)
										{
											eyeTemp.transform.localPosition = toValue;
										}
										else
										{
											// The negation acts on the shared toValue, so index 1
											// moves to −y and each later index flips the sign
											// again.
											toValue.y = toValue.y * -1;
											eyeTemp.transform.localPosition = toValue;
										}
									}
								}

								// The eye motion ends at 2.8 s, and the frames up to 3 s only
								// update the black.
								if (isFinishBlack && isFinishEye)
									break;
								
								yield return null;
							}
						}
					}
				}
			}
		}

		// Teardown and the callback happen only after the last frame of the lid animation.
		EndEffectFinishCall();
		yield return null;
	}

	/// <summary>
	/// Called only by the start fade; it leaves the overlay, isRunning and the touch block in place
	/// for a later EndEffect.
	/// </summary>
	static void StartEffectFinishCall()
	{
		if (finishCall != null)
		{
			finishCall();
			finishCall = null;
		}
	}

	static void EndEffectFinishCall()
	{
		isRunning = false;

		switch (eventType)
		{
			case 1:
				// With event type 1 the scenario resumes through ScenarioManager before the
				// overlay is destroyed.
				MonoSingleInstance<ScenarioManager>.Instance.PlayScenarioStepForEyeEffect();
				break;

			default:
				break;
		}

		if (isPreventTouch == true)
		{
			PopupInstance<Popup_Prevent>.Hide();
		}
		
		// Destroy is deferred to the end of the frame; after that, Unity's overloaded == reports
		// parentObject as null, which is how the next ShowEffect knows to build a new overlay.
		Destroy(parentObject);

		if (finishCall != null)
		{
			// Reached with a non-null callback only when no start fade has already consumed it.
			finishCall();
		}

		InitStaticValue();
	}

	/// <summary>
	/// eventType is not reset; the next ShowEffect overwrites it.
	/// </summary>
	static void InitStaticValue()
	{
		finishCall = null;
		isPreventTouch = false;
		isRunning = false;
	}
}

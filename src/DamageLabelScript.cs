/*
 * Shows one floating combat number for a creature. setDamageLabelInfos chooses the text, colour,
 * font size and scales from the damage kind, jitters the position, then runs a scale tween and a
 * short upward move. When the move finishes, a coroutine waits 0.2 s of unscaled time, and
 * endLabel clears the text and deactivates the object. Critical, evade and block hits also post a
 * banner to the ally or enemy action name area of the battle scene.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class DamageLabelScript : PrefabBasic
{
	[SerializeField]
	private Text damageLabel;

	[SerializeField]
	private Image effectSprite;

	private RectTransform effectSpriteTransform;

	public Common_Action targetAction;

	private Sprite criticalSprite;

	private Sprite blockSprite;

	private float moveTime;

	private Vector3 toBasicScale;

	private Vector3 toScale;

	private Vector3 toMovePos;

	private RectTransform thisTransform;

	private string strValue1 = string.Empty;

	private string strValue2 = "{0}";

	private string strValue3 = "0";

	private string strValue4 = "critical";

	private string strValue5 = "block";

	public string Text
	{
		get
		{
			return this.damageLabel.text;
		}
		set
		{
			this.damageLabel.text = value;
		}
	}

	/// <summary>
	/// Caches the transforms and fixes the label size at 150 x 100. That width later places the
	/// effect sprite. In 3D conversion mode the label is tilted 15 degrees about x.
	/// </summary>
	protected override void BasicAwake()
	{
		base.BasicAwake();
		this.criticalSprite = Resources.Load<Sprite>("UI/PlayGame/BattleText/critical");
		this.blockSprite = Resources.Load<Sprite>("UI/PlayGame/BattleText/block");
		this.effectSpriteTransform = this.effectSprite.rectTransform;
		this.thisTransform = base.GetComponent<RectTransform>();
		this.thisTransform.sizeDelta = new Vector2(150f, 100f);
		if (CreatureBasic.Is3DConverting)
		{
			this.thisTransform.rotation = Quaternion.Euler(new Vector3(15f, 0f, 0f));
		}
		else
		{
			this.thisTransform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		}
	}

	protected override void BasicStart()
	{
		base.BasicStart();
	}

	public void setDamageLabelInfos(CreatureBasic creatureBasic, Vector3 Pos, DamageInfo damageInfo, AttackInfos attInfos)
	{
		int damage = damageInfo.damage;
		float actionTime = 0.3f;
		this.initLabel();
		StringBuilder strBuilder = CommonNew.StrBuilder2;
		int fontSize = 22;
		float moveDistance = 60f;
		float offsetX = 0f;
		float offsetY = 0f;
		// toScale becomes the starting scale and toBasicScale the scale tweened to. Vector3 is a
		// value type, so later changes to one do not affect the other.
		this.toScale = new Vector3(1.5f, 1.5f, 1f);
		this.toBasicScale = this.toScale;
		float alpha = 1f;
		Color color = Color.white;
		// An ally-origin creature's label starts red. NORMAL, CRITICAL and EVADE keep that colour,
		// and the other listed kinds replace it.
		if (creatureBasic.isOriginAliance())
		{
			color = new Color(0.94509804f, 0.37254903f, 0.37254903f);
		}
		Vector3 addScale = new Vector3(0f, 0f, 0f);
		string resourceName = this.strValue1;
		int effectDepth = 100;
		this.effectSpriteTransform.pivot = new Vector2(0.5f, 0.5f);
		this.damageLabel.alignment = TextAnchor.MiddleCenter;
		offsetX = (float)UnityEngine.Random.Range(20, 30);
		DamageInfo.DAMAGE_KIND kind = damageInfo.kind;
		// Colours per kind: TANKER_GUARD_DAMAGE yellow, DOT purple, BLOCK cyan, HEAL green,
		// SOULGAGE white. NORMAL, CRITICAL and BLOCK raise the tween target from 1.5 to 2.0, while
		// the other kinds tween to 1.5.
		if (kind != DamageInfo.DAMAGE_KIND.TANKER_GUARD_DAMAGE)
		{
			if (kind == DamageInfo.DAMAGE_KIND.NORMAL)
			{
				strBuilder.AppendFormat(this.strValue2, damage);
				this.toBasicScale.x = this.toBasicScale.x + 0.5f;
				this.toBasicScale.y = this.toBasicScale.y + 0.5f;
			}
			else if (kind == DamageInfo.DAMAGE_KIND.CRITICAL)
			{
				resourceName = this.strValue4;
				effectDepth = 80;
				this.effectSpriteTransform.pivot = new Vector2(1f, 0.5f);
				this.damageLabel.alignment = TextAnchor.MiddleCenter;
				this.effectSpriteTransform.localPosition = new Vector3(0f, 0f, 0f);
				strBuilder.AppendFormat(this.strValue2, damage);
				offsetX = (float)UnityEngine.Random.Range(70, 100);
				this.toBasicScale.x = this.toBasicScale.x + 0.5f;
				this.toBasicScale.y = this.toBasicScale.y + 0.5f;
				// The CRITICAL banner goes to the attacker's side, whereas EVADE and BLOCK use the
				// side of the creature this label is for.
				if (attInfos.attackerCreature.isOriginAliance())
				{
					SingleInstance<BattleDataManager>.Instance.getSceneControl().actionNameAreaAliance.SetActionName(attInfos.attackerCreature.ability, "CRITICAL!!", 0);
				}
				else
				{
					SingleInstance<BattleDataManager>.Instance.getSceneControl().actionNameAreaEnemy.SetActionName(attInfos.attackerCreature.ability, "CRITICAL!!", 0);
				}
			}
			else if (kind != DamageInfo.DAMAGE_KIND.DOT)
			{
				if (kind == DamageInfo.DAMAGE_KIND.EVADE)
				{
					// Evade shows the literal "0" instead of the damage value.
					strBuilder.AppendFormat(this.strValue2, this.strValue3);
					if (creatureBasic.isOriginAliance())
					{
						SingleInstance<BattleDataManager>.Instance.getSceneControl().actionNameAreaAliance.SetActionName(creatureBasic.ability, "EVADE!!", 0);
					}
					else
					{
						SingleInstance<BattleDataManager>.Instance.getSceneControl().actionNameAreaEnemy.SetActionName(creatureBasic.ability, "EVADE!!", 0);
					}
				}
				else if (kind == DamageInfo.DAMAGE_KIND.BLOCK)
				{
					resourceName = this.strValue5;
					effectDepth = 80;
					this.effectSpriteTransform.pivot = new Vector2(1f, 0.5f);
					this.damageLabel.alignment = TextAnchor.MiddleCenter;
					strBuilder.AppendFormat(this.strValue2, damage);
					color = new Color(0f, 0.84705883f, 1f, 1f);
					this.toBasicScale.x = this.toBasicScale.x + 0.5f;
					this.toBasicScale.y = this.toBasicScale.y + 0.5f;
					if (creatureBasic.isOriginAliance())
					{
						SingleInstance<BattleDataManager>.Instance.getSceneControl().actionNameAreaAliance.SetActionName(creatureBasic.ability, "BLOCK!!", 0);
					}
					else
					{
						SingleInstance<BattleDataManager>.Instance.getSceneControl().actionNameAreaEnemy.SetActionName(creatureBasic.ability, "BLOCK!!", 0);
					}
				}
				else if (kind == DamageInfo.DAMAGE_KIND.HEAL)
				{
					fontSize = 30;
					strBuilder.AppendFormat("+{0}", damage);
					color = Color.green;
					// Non-giant HEAL example: start scale (1.5 + 0.2 + 0.5) + 2.2 = 4.4, tweening
					// down to 1.5.
					this.toScale.x = this.toScale.x + 0.2f;
					this.toScale.y = this.toScale.y + 0.2f;
					addScale.x = 2.2f;
					addScale.y = 2.2f;
				}
				else if (kind == DamageInfo.DAMAGE_KIND.SOULGAGE)
				{
					strBuilder.AppendFormat(this.strValue2, damage);
					color = Color.white;
				}
			}
			else
			{
				strBuilder.AppendFormat(this.strValue2, damage);
				color = new Color(0.5019608f, 0.25490198f, 0.8509804f);
			}
		}
		else
		{
			strBuilder.AppendFormat(this.strValue2, damage);
			color = Color.yellow;
		}
		// Giant NORMAL example: toScale 1.5 + 2 = 3.5 plus addScale 1.5 gives a start scale of
		// 5.0, tweening to 2.0. Non-giant NORMAL starts at 2.0 with a target of 2.0, so only the
		// move is visible.
		if (creatureBasic.isGiantCreature)
		{
			this.toScale.x = this.toScale.x + 2f;
			this.toScale.y = this.toScale.y + 2f;
			addScale.x = addScale.x + 1.5f;
			addScale.y = addScale.y + 1.5f;
		}
		else
		{
			this.toScale.x = this.toScale.x + 0.5f;
			this.toScale.y = this.toScale.y + 0.5f;
		}
		this.Text = strBuilder.ToString();
		// The integer overload of Random.Range excludes its upper bound, so x shifts by -10 to 9
		// and y by 0 to 9.
		Pos.x += (float)UnityEngine.Random.Range(-10, 10);
		Pos.y += (float)UnityEngine.Random.Range(0, 10);
		this.thisTransform.localPosition = Pos;
		// z stays 1, because toScale.z is 1 and addScale.z is 0.
		this.thisTransform.localScale = this.toScale + addScale;
		this.damageLabel.fontSize = fontSize;
		this.damageLabel.color = new Color(color.r, color.g, color.b, alpha);
		// Overrides any position set in the branches. The effect sprite sits half the label width
		// plus 10 left of centre: -75 - 10 = -85.
		this.effectSpriteTransform.localPosition = new Vector3(-this.thisTransform.sizeDelta.x * 0.5f - 10f, 0f, 0f);
		this.moveTime = 0.3f;
		this.initAction();
		Vector3 moveOffset = new Vector3(0f, 10f, 0f);
		ActionFinishDelegate finishCallback = new ActionFinishDelegate(this.finishToAlphaOut);
		// Scale runs for 0.3 * 0.8 = 0.24 s with no callback. The 10-unit rise takes 0.15 s and
		// its finish starts the 0.2 s wait, so the label hides about 0.35 s after this call.
		this.targetAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeOut, this, this.toBasicScale, 0f, this.moveTime * 0.8f, null, true, 1f);
		this.targetAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeOut, this, Pos + moveOffset, 0f, this.moveTime * 0.5f, finishCallback, true, true, 1f);
	}

	private void finishToAlphaOut(GameObject targetObj)
	{
		// Stopping by name before starting keeps one pending hide per label. The string form is
		// needed because StopCoroutine with a name only stops coroutines started by that name.
		base.StopCoroutine("finishToAlphaOutRator");
		base.StartCoroutine("finishToAlphaOutRator");
	}

	/// <summary>
	/// Unscaled time keeps the delay running even when the game's time scale is 0.
	/// </summary>
	private IEnumerator finishToAlphaOutRator()
	{
		float timer = 0f;
		for (;;)
		{
			timer += Time.unscaledDeltaTime;
			if (timer >= 0.2f)
			{
				break;
			}
			yield return null;
		}
		this.endLabel();
		yield break;
	}

	private void initAction()
	{
		// Stops move, alpha and scale actions left over from an earlier call so they do not run
		// alongside the new tweens.
		this.targetAction.StopMoveAction();
		this.targetAction.StopAlphaAction();
		this.targetAction.StopScaleAction();
	}

	private void initLabel()
	{
		this.thisTransform.localScale = new Vector3(0.2f, 0.2f, 1f);
		this.thisTransform.localPosition = new Vector3(0f, 0f, 0f);
	}

	/// <summary>
	/// Empties the text and deactivates the object. setDamageLabelInfos sets every displayed value
	/// again on the next use.
	/// </summary>
	private void endLabel()
	{
		this.Text = this.strValue1;
		this.IsActving = false;
		this.cachedGameObject.SetActive(false);
	}

	/// <summary>
	/// Stops coroutines, including a pending hide, before destroying the object.
	/// </summary>
	public override void DestroyObj()
	{
		base.StopAllCoroutines();
		UnityEngine.Object.Destroy(this.cachedGameObject);
	}
}

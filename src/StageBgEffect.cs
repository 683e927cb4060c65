/*
 * Builds a layered stage background, keeps its layers scrolling against a camera every frame, and
 * plays fade, slide and blackout effects on them. Awake caches the layer transforms, their
 * starting positions and two clipping panels. Start picks the camera and clip sizes and launches
 * the per-frame loop. SetStageInfo should then supply the mode, stage and skin, because both its
 * one-time layout tweaks and every later parallax step branch on those values. The tween, alpha
 * and blackout coroutines all run on this component, so StopAllRator ends every one of them, the
 * scrolling loop included.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageBgEffect : Common_Cached
{
	/// <summary>
	/// Pins one transform to a fixed local position; the per-frame update writes these after the
	/// parallax step, so they override it.
	/// </summary>
	[Serializable]
	public struct LayerPos
	{
		public Transform trLayer;

		public Vector3 vecPos;
	}

	/// <summary>
	/// Not read anywhere in this class.
	/// </summary>
	public bool DesingeTool;

	/// <summary>
	/// These flags freeze a layer's parallax only in the branches that test them: flags 1, 2, 4 and
	/// 5 in the stage 2, skin 1 branch, and flags 2 to 5 in the fallback branch for other stage
	/// numbers. The fixed per-mode branches ignore them.
	/// </summary>
	public bool bDontMove1Layer;

	public bool bDontMove2Layer;

	public bool bDontMove3Layer;

	public bool bDontMove4Layer;

	public bool bDontMove5Layer;

	/// <summary>
	/// May be null, which skips the pinning step; each entry needs a non-null trLayer, since the
	/// loop dereferences it every frame.
	/// </summary>
	public StageBgEffect.LayerPos[] LayerPoss;

	/// <summary>
	/// Set in Start; the per-frame update reads only its localPosition.x as the parallax source.
	/// </summary>
	private Transform viewCameraTramsform;

	private BattleStageMode stageMode;

	/// <summary>
	/// Left at zero until SetStageInfo runs; the default parallax branch and
	/// StartStageBgEffectCustom branch on these two numbers.
	/// </summary>
	private int BigStageNo;

	private int SkinNo;

	private UIPanel bgPanel;

	private UIPanel frontPanel;

	public GameObject Front;

	public GameObject Layer1;

	public GameObject Layer2;

	public GameObject Layer3;

	public GameObject Layer4;

	public GameObject Layer5;

	private Transform FrontTrans;

	private Transform LayerTrans1;

	private Transform LayerTrans2;

	private Transform LayerTrans3;

	private Transform LayerTrans4;

	private Transform LayerTrans5;

	/// <summary>
	/// Positions from Awake, used as the return targets after a slide-down and as the base that
	/// slide is offset from, not the layers' current positions.
	/// </summary>
	private Vector3 saveOriginPosLayer2;

	private Vector3 saveOriginPosLayer3;

	private Vector3 saveOriginPosLayer4;

	private Vector3 saveOriginPosLayer5;

	/// <summary>
	/// Read only once in Start, so it must be set before the first frame to pick the scenario
	/// camera and clip sizes.
	/// </summary>
	private bool isScenarioBg;

	public UIPanel BgPanel
	{
		get
		{
			return bgPanel;
		}
	}

	public UIPanel FrontPanel
	{
		get
		{
			return frontPanel;
		}
	}

	public bool IsScenarioBg
	{
		get
		{
			return isScenarioBg;
		}
		set
		{
			isScenarioBg = value;
		}
	}

	/// <summary>
	/// All six layer objects must be assigned, since each is dereferenced here. AddMissingComponent
	/// reuses a UIPanel that is already present, so this panel setup runs without duplicating one.
	/// </summary>
	private void Awake()
	{
		FrontTrans = Front.transform;
		LayerTrans1 = Layer1.transform;
		LayerTrans2 = Layer2.transform;
		LayerTrans3 = Layer3.transform;
		LayerTrans4 = Layer4.transform;
		LayerTrans5 = Layer5.transform;
		saveOriginPosLayer2 = LayerTrans2.localPosition;
		saveOriginPosLayer3 = LayerTrans3.localPosition;
		saveOriginPosLayer4 = LayerTrans4.localPosition;
		saveOriginPosLayer5 = LayerTrans5.localPosition;
		bgPanel = NGUITools.AddMissingComponent<UIPanel>(cachedGameObject);
		frontPanel = NGUITools.AddMissingComponent<UIPanel>(Front);
		bgPanel.clipping = UIDrawCall.Clipping.SoftClip;
		frontPanel.clipping = UIDrawCall.Clipping.SoftClip;
	}

	/// <summary>
	/// Runs after Awake, so the panels already exist. The 3D-convert check comes after the size
	/// choice and replaces both regions with 5000 by 3500 whatever the branch.
	/// </summary>
	private void Start()
	{
		if (isScenarioBg)
		{
			bgPanel.baseClipRegion = new Vector4(0f, 0f, 5000f, 2000f);
			frontPanel.baseClipRegion = new Vector4(0f, 0f, 5000f, 1000f);
			if (CreatureBasic.Is3DConverting)
			{
				frontPanel.baseClipRegion = new Vector4(0f, 0f, 5000f, 3500f);
				bgPanel.baseClipRegion = new Vector4(0f, 0f, 5000f, 3500f);
			}
			// Scenario backgrounds start with the front panel hidden.
			frontPanel.alpha = 0f;
			// Needs a camera tagged MainCamera; otherwise Camera.main is null and the first frame
			// of the loop throws.
			viewCameraTramsform = Camera.main.transform;
		}
		else
		{
			bgPanel.baseClipRegion = new Vector4(0f, 0f, 2500f, 1500f);
			frontPanel.baseClipRegion = new Vector4(0f, 0f, 2500f, 1000f);
			if (CreatureBasic.Is3DConverting)
			{
				frontPanel.baseClipRegion = new Vector4(0f, 0f, 5000f, 3500f);
				bgPanel.baseClipRegion = new Vector4(0f, 0f, 5000f, 3500f);
			}
			viewCameraTramsform = SingleInstance<BattleDataManager>.Instance.getSceneControl().followCamera.cachedTransform;
		}
		// Started by name so StopBgUpdateRator can stop it by the same string; a coroutine started
		// from an IEnumerator cannot be stopped that way.
		StartCoroutine("UpdateRator");
	}

	/// <summary>
	/// Stores this component on the battle scene's follow camera.
	/// </summary>
	public void SetViewCamera()
	{
		WeakReference weakReference = new WeakReference(this);
		SingleInstance<BattleDataManager>.Instance.getSceneControl().followCamera.stageBgEffect = (weakReference.Target as StageBgEffect);
	}

	/// <summary>
	/// Uses the cached layer transforms, so it must run after Awake. Children are looked up by
	/// path, and a missing child makes Find return null and the call throw.
	/// </summary>
	public void SetStageInfo(BattleStageMode mode, int bigNo, int skin)
	{
		stageMode = mode;
		BigStageNo = bigNo;
		SkinNo = skin;
		BattleStageMode battleStageMode = stageMode;
		switch (battleStageMode)
		{
		case BattleStageMode.ADVENTURE:
		case BattleStageMode.DAY_DUNGEON_BATTLE:
			switch (BigStageNo)
			{
			case 2:
				// Stage 2, skin 1 stretches the ground grid and lifts the single grid to y 330.
				if (SkinNo == 1)
				{
					LayerTrans1.Find("Ground_Grid").transform.localScale = new Vector3(1.8f, 2f, 1f);
					LayerTrans2.Find("SingleGrid").transform.localPosition = new Vector3(0f, 330f, 0f);
				}
				break;
			case 3:
				// Hides the boss sprite; StartStageBgEffectCustom fades it back in when a boss
				// appears in a wave.
				if (SkinNo == 2)
				{
					LayerTrans1.Find("BossObj").GetComponent<UISprite>().alpha = 0f;
				}
				break;
			case 6:
				// Skins 1 and 3 share one particle prefab and 2 and 4 the other; any other skin
				// adds nothing. The particle is parented under layer 5 at y 300 and follows game
				// time because ignoreTimeScale is false.
				switch (SkinNo)
				{
				case 1:
				case 3:
				{
					string text3 = "Prefabs/Particle/StageBg/Stage6/1/Stage6_1_particle";
					GameObject original3 = Resources.Load(text3) as GameObject;
					original3 = NGUITools.AddChild(LayerTrans5.gameObject, original3);
					ParticleControl component3 = original3.GetComponent<ParticleControl>();
					component3.cachedTransform.localPosition = new Vector3(0f, 300f, 0f);
					component3.ignoreTimeScale = false;
					break;
				}
				case 2:
				case 4:
				{
					string text2 = "Prefabs/Particle/StageBg/Stage6/2/Stage6_2_particle";
					GameObject original2 = Resources.Load(text2) as GameObject;
					original2 = NGUITools.AddChild(LayerTrans5.gameObject, original2);
					ParticleControl component2 = original2.GetComponent<ParticleControl>();
					component2.cachedTransform.localPosition = new Vector3(0f, 300f, 0f);
					component2.ignoreTimeScale = false;
					break;
				}
				}
				break;
			}
			break;
		case BattleStageMode.GUILD_GREAT_BATTLE:
		{
			UISprite twoObj = LayerTrans2.Find("LeftArea/PeopleObj1").gameObject.GetComponent<UISprite>();
			UISprite twoObj2 = LayerTrans2.Find("LeftArea/PeopleObj2").gameObject.GetComponent<UISprite>();
			UISprite twoObj3 = LayerTrans2.Find("RightArea/PeopleObj1").gameObject.GetComponent<UISprite>();
			UISprite twoObj4 = LayerTrans2.Find("RightArea/PeopleObj2").gameObject.GetComponent<UISprite>();
			// Starts an endless loop swapping the crowd sprites; only StopAllRator ends it.
			StartCoroutine(GuildGreatBattleEffectRator(twoObj, twoObj2, twoObj3, twoObj4));
			break;
		}
		case BattleStageMode.ARENA_BATTLE:
			LayerTrans1.localScale = new Vector3(1.5f, 1.2f, 1f);
			LayerTrans1.Find("Ground_Grid").transform.localScale = new Vector3(1f, 2.3f, 1f);
			LayerTrans4.localScale = new Vector3(1.5f, 1.4f, 1f);
			break;
		case BattleStageMode.GATE_DEFENSE:
		{
			LayerTrans1.localScale = new Vector3(1f, 1.1f, 1f);
			LayerTrans4.localScale = new Vector3(1f, 1.1f, 1f);
			// Copies each position so only y changes to 50 while x and z keep their values; x is
			// rewritten by the parallax every frame anyway.
			Vector3 localPosition = LayerTrans1.transform.localPosition;
			localPosition.y = 50f;
			Vector3 localPosition2 = LayerTrans4.transform.localPosition;
			localPosition2.y = 50f;
			LayerTrans1.localPosition = localPosition;
			LayerTrans4.localPosition = localPosition2;
			LayerTrans5.localScale = new Vector3(1.2f, 1.2f, 1f);
			break;
		}
		case BattleStageMode.GIANT_BATTLE:
		{
			// Enlarges and raises the star effect area on layer 5.
			GameObject gameObject = LayerTrans5.Find("StarEffectArea").gameObject;
			gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
			gameObject.transform.localPosition = new Vector3(0f, 400f, 0f);
			break;
		}
		}
	}

	/// <summary>
	/// Runs every frame until stopped, so layer positions always track the camera once Start has
	/// run.
	/// </summary>
	private IEnumerator UpdateRator()
	{
		while (true)
		{
			UpdateStagePos();
			yield return null;
		}
	}

	/// <summary>
	/// Each layer's x is camera x times a per-layer rate plus an offset; y is always kept. Most
	/// branches reset z to 0, while the fallback branch for other stage numbers keeps each layer's
	/// z. Layers a branch does not name keep their last position.
	/// </summary>
	private void UpdateStagePos()
	{
		Vector3 localPosition = viewCameraTramsform.localPosition;
		switch (stageMode)
		{
		// With camera x 1000, layer 1 goes to 400 - 2000 = -1600, layers 2 to 4 to 800 - 750 = 50,
		// and layer 5 to 1050. The front layer is not moved in this mode.
		case BattleStageMode.GUILD_GREAT_BATTLE:
		{
			if (LayerTrans1 != null)
			{
				Transform layerTrans = LayerTrans1;
				float x = localPosition.x * 0.4f - 2000f;
				Vector3 localPosition4 = LayerTrans1.localPosition;
				layerTrans.localPosition = new Vector3(x, localPosition4.y, 0f);
			}
			if (LayerTrans2 != null)
			{
				Transform layerTrans2 = LayerTrans2;
				float x2 = localPosition.x * 0.8f - 750f;
				Vector3 localPosition5 = LayerTrans2.localPosition;
				layerTrans2.localPosition = new Vector3(x2, localPosition5.y, 0f);
			}
			if (LayerTrans3 != null)
			{
				Transform layerTrans3 = LayerTrans3;
				float x3 = localPosition.x * 0.8f - 750f;
				Vector3 localPosition6 = LayerTrans3.localPosition;
				layerTrans3.localPosition = new Vector3(x3, localPosition6.y, 0f);
			}
			if (LayerTrans4 != null)
			{
				Transform layerTrans4 = LayerTrans4;
				float x4 = localPosition.x * 0.8f - 750f;
				Vector3 localPosition7 = LayerTrans4.localPosition;
				layerTrans4.localPosition = new Vector3(x4, localPosition7.y, 0f);
			}
			if (LayerTrans5 != null)
			{
				Transform layerTrans5 = LayerTrans5;
				float x5 = localPosition.x * 1f + 50f;
				Vector3 localPosition8 = LayerTrans5.localPosition;
				layerTrans5.localPosition = new Vector3(x5, localPosition8.y, 0f);
			}
			break;
		}
		case BattleStageMode.RUMBLE_BATTLE:
		{
			if (FrontTrans != null)
			{
				Transform frontTrans = FrontTrans;
				// The front layer runs against the camera: camera x 100 puts it at -110.
				float x6 = localPosition.x * 1.1f * -1f;
				Vector3 localPosition12 = FrontTrans.localPosition;
				frontTrans.localPosition = new Vector3(x6, localPosition12.y, 0f);
			}
			if (LayerTrans1 != null)
			{
				Transform layerTrans6 = LayerTrans1;
				float x7 = localPosition.x * 0.4f - 1700f;
				Vector3 localPosition13 = LayerTrans1.localPosition;
				layerTrans6.localPosition = new Vector3(x7, localPosition13.y, 0f);
			}
			if (LayerTrans2 != null)
			{
				Transform layerTrans7 = LayerTrans2;
				float x8 = localPosition.x * 0.8f - 750f;
				Vector3 localPosition14 = LayerTrans2.localPosition;
				layerTrans7.localPosition = new Vector3(x8, localPosition14.y, 0f);
			}
			if (LayerTrans3 != null)
			{
				Transform layerTrans8 = LayerTrans3;
				float x9 = localPosition.x * 0.8f - 750f;
				Vector3 localPosition15 = LayerTrans3.localPosition;
				layerTrans8.localPosition = new Vector3(x9, localPosition15.y, 0f);
			}
			if (LayerTrans4 != null)
			{
				Transform layerTrans9 = LayerTrans4;
				float x10 = localPosition.x * 0.8f - 750f;
				Vector3 localPosition16 = LayerTrans4.localPosition;
				layerTrans9.localPosition = new Vector3(x10, localPosition16.y, 0f);
			}
			if (LayerTrans5 != null)
			{
				Transform layerTrans10 = LayerTrans5;
				float x11 = localPosition.x * 1f + 50f;
				Vector3 localPosition17 = LayerTrans5.localPosition;
				layerTrans10.localPosition = new Vector3(x11, localPosition17.y, 0f);
			}
			break;
		}
		// Layers 2 and 3 are not moved in this mode.
		case BattleStageMode.ARENA_BATTLE:
		{
			if (FrontTrans != null)
			{
				Transform frontTrans2 = FrontTrans;
				float x12 = localPosition.x * 1.1f * -1f;
				Vector3 localPosition18 = FrontTrans.localPosition;
				frontTrans2.localPosition = new Vector3(x12, localPosition18.y, 0f);
			}
			if (LayerTrans1 != null)
			{
				Transform layerTrans11 = LayerTrans1;
				float x13 = localPosition.x * 0.5f - 1000f;
				Vector3 localPosition19 = LayerTrans1.localPosition;
				layerTrans11.localPosition = new Vector3(x13, localPosition19.y, 0f);
			}
			if (LayerTrans4 != null)
			{
				Transform layerTrans12 = LayerTrans4;
				float x14 = localPosition.x * 0.8f - 760f;
				Vector3 localPosition20 = LayerTrans4.localPosition;
				layerTrans12.localPosition = new Vector3(x14, localPosition20.y, 0f);
			}
			if (LayerTrans5 != null)
			{
				Transform layerTrans13 = LayerTrans5;
				float x15 = localPosition.x * 1f;
				Vector3 localPosition21 = LayerTrans5.localPosition;
				layerTrans13.localPosition = new Vector3(x15, localPosition21.y, 0f);
			}
			break;
		}
		case BattleStageMode.GATE_DEFENSE:
		{
			if (FrontTrans != null)
			{
				Transform frontTrans3 = FrontTrans;
				// Here the front layer follows at 0.4 with a -1800 offset; layers 2 and 3 stay
				// put.
				float x16 = localPosition.x * 0.4f - 1800f;
				Vector3 localPosition22 = FrontTrans.localPosition;
				frontTrans3.localPosition = new Vector3(x16, localPosition22.y, 0f);
			}
			if (LayerTrans1 != null)
			{
				Transform layerTrans14 = LayerTrans1;
				float x17 = localPosition.x * 0.5f - 1800f;
				Vector3 localPosition23 = LayerTrans1.localPosition;
				layerTrans14.localPosition = new Vector3(x17, localPosition23.y, 0f);
			}
			if (LayerTrans4 != null)
			{
				Transform layerTrans15 = LayerTrans4;
				float x18 = localPosition.x * 0.8f - 760f;
				Vector3 localPosition24 = LayerTrans4.localPosition;
				layerTrans15.localPosition = new Vector3(x18, localPosition24.y, 0f);
			}
			if (LayerTrans5 != null)
			{
				Transform layerTrans16 = LayerTrans5;
				float x19 = localPosition.x * 1f;
				Vector3 localPosition25 = LayerTrans5.localPosition;
				layerTrans16.localPosition = new Vector3(x19, localPosition25.y, 0f);
			}
			break;
		}
		// No offsets: rates climb from 0.02 for the front to 1 for layer 5, so layer 5 moves with
		// the camera and the front barely moves.
		case BattleStageMode.GIANT_BATTLE:
			if (FrontTrans != null)
			{
				Transform frontTrans4 = FrontTrans;
				float x20 = localPosition.x * 0.02f;
				Vector3 localPosition9 = FrontTrans.localPosition;
				frontTrans4.localPosition = new Vector3(x20, localPosition9.y, 0f);
			}
			if (LayerTrans1 != null)
			{
				Transform layerTrans17 = LayerTrans1;
				float x21 = localPosition.x * 0.3f;
				Vector3 localPosition26 = LayerTrans1.localPosition;
				layerTrans17.localPosition = new Vector3(x21, localPosition26.y, 0f);
			}
			if (LayerTrans2 != null)
			{
				Transform layerTrans18 = LayerTrans2;
				float x22 = localPosition.x * 0.5f;
				Vector3 localPosition27 = LayerTrans2.localPosition;
				layerTrans18.localPosition = new Vector3(x22, localPosition27.y, 0f);
			}
			if (LayerTrans3 != null)
			{
				Transform layerTrans19 = LayerTrans3;
				float x23 = localPosition.x * 0.65f;
				Vector3 localPosition28 = LayerTrans3.localPosition;
				layerTrans19.localPosition = new Vector3(x23, localPosition28.y, 0f);
			}
			if (LayerTrans4 != null)
			{
				Transform layerTrans20 = LayerTrans4;
				float x24 = localPosition.x * 0.7f;
				Vector3 localPosition29 = LayerTrans4.localPosition;
				layerTrans20.localPosition = new Vector3(x24, localPosition29.y, 0f);
			}
			if (LayerTrans5 != null)
			{
				Transform layerTrans21 = LayerTrans5;
				float x25 = localPosition.x;
				Vector3 localPosition30 = LayerTrans5.localPosition;
				layerTrans21.localPosition = new Vector3(x25, localPosition30.y, 0f);
			}
			break;
		default:
			// Modes without their own branch scroll by stage number.
			switch (BigStageNo)
			{
			// Layer 1 is not moved for these stages.
			case 1:
			case 3:
			case 4:
				if (FrontTrans != null)
				{
					Transform frontTrans5 = FrontTrans;
					float x26 = localPosition.x * 0.02f;
					Vector3 localPosition31 = FrontTrans.localPosition;
					frontTrans5.localPosition = new Vector3(x26, localPosition31.y, 0f);
				}
				if (LayerTrans2 != null)
				{
					Transform layerTrans23 = LayerTrans2;
					float x28 = localPosition.x * 0.5f;
					Vector3 localPosition33 = LayerTrans2.localPosition;
					layerTrans23.localPosition = new Vector3(x28, localPosition33.y, 0f);
				}
				if (LayerTrans3 != null)
				{
					Transform layerTrans24 = LayerTrans3;
					float x29 = localPosition.x * 0.65f;
					Vector3 localPosition34 = LayerTrans3.localPosition;
					layerTrans24.localPosition = new Vector3(x29, localPosition34.y, 0f);
				}
				if (LayerTrans4 != null)
				{
					Transform layerTrans25 = LayerTrans4;
					float x30 = localPosition.x * 0.7f;
					Vector3 localPosition35 = LayerTrans4.localPosition;
					layerTrans25.localPosition = new Vector3(x30, localPosition35.y, 0f);
				}
				if (LayerTrans5 != null)
				{
					Transform layerTrans26 = LayerTrans5;
					float x31 = localPosition.x * 0.9f;
					Vector3 localPosition36 = LayerTrans5.localPosition;
					layerTrans26.localPosition = new Vector3(x31, localPosition36.y, 0f);
				}
				break;
			case 2:
				// Skins other than 1 and 2 move no layer.
				switch (SkinNo)
				{
				case 1:
					// Skin 1 leaves the front and layer 3 alone and is the only branch that
					// honours bDontMove1Layer.
					if (LayerTrans1 != null && !bDontMove1Layer)
					{
						Transform layerTrans27 = LayerTrans1;
						float x33 = localPosition.x * 0.3f;
						Vector3 localPosition38 = LayerTrans1.localPosition;
						layerTrans27.localPosition = new Vector3(x33, localPosition38.y, 0f);
					}
					if (LayerTrans2 != null && !bDontMove2Layer)
					{
						Transform layerTrans28 = LayerTrans2;
						float x34 = localPosition.x * 0.5f;
						Vector3 localPosition39 = LayerTrans2.localPosition;
						layerTrans28.localPosition = new Vector3(x34, localPosition39.y, 0f);
					}
					if (LayerTrans4 != null && !bDontMove4Layer)
					{
						Transform layerTrans29 = LayerTrans4;
						float x35 = localPosition.x * 0.5f;
						Vector3 localPosition40 = LayerTrans4.localPosition;
						layerTrans29.localPosition = new Vector3(x35, localPosition40.y, 0f);
					}
					if (LayerTrans5 != null && !bDontMove5Layer)
					{
						Transform layerTrans30 = LayerTrans5;
						float x36 = localPosition.x * 0.9f;
						Vector3 localPosition41 = LayerTrans5.localPosition;
						layerTrans30.localPosition = new Vector3(x36, localPosition41.y, 0f);
					}
					break;
				case 2:
					if (FrontTrans != null)
					{
						Transform frontTrans7 = FrontTrans;
						float x37 = localPosition.x * 0.3f;
						Vector3 localPosition42 = FrontTrans.localPosition;
						frontTrans7.localPosition = new Vector3(x37, localPosition42.y, 0f);
					}
					if (LayerTrans1 != null)
					{
						Transform layerTrans31 = LayerTrans1;
						float x38 = localPosition.x * 0.3f;
						Vector3 localPosition43 = LayerTrans1.localPosition;
						layerTrans31.localPosition = new Vector3(x38, localPosition43.y, 0f);
					}
					if (LayerTrans2 != null)
					{
						Transform layerTrans32 = LayerTrans2;
						float x39 = localPosition.x * 0.5f;
						Vector3 localPosition44 = LayerTrans2.localPosition;
						layerTrans32.localPosition = new Vector3(x39, localPosition44.y, 0f);
					}
					if (LayerTrans3 != null)
					{
						Transform layerTrans33 = LayerTrans3;
						float x40 = localPosition.x * 0.65f;
						Vector3 localPosition45 = LayerTrans3.localPosition;
						layerTrans33.localPosition = new Vector3(x40, localPosition45.y, 0f);
					}
					if (LayerTrans4 != null)
					{
						Transform layerTrans34 = LayerTrans4;
						float x41 = localPosition.x * 0.7f;
						Vector3 localPosition46 = LayerTrans4.localPosition;
						layerTrans34.localPosition = new Vector3(x41, localPosition46.y, 0f);
					}
					if (LayerTrans5 != null)
					{
						Transform layerTrans35 = LayerTrans5;
						float x42 = localPosition.x * 0.9f;
						Vector3 localPosition47 = LayerTrans5.localPosition;
						layerTrans35.localPosition = new Vector3(x42, localPosition47.y, 0f);
					}
					break;
				}
				break;
			case 5:
			case 6:
				if (FrontTrans != null)
				{
					Transform frontTrans8 = FrontTrans;
					float x43 = localPosition.x * 0.02f;
					Vector3 localPosition48 = FrontTrans.localPosition;
					frontTrans8.localPosition = new Vector3(x43, localPosition48.y, 0f);
				}
				if (LayerTrans1 != null)
				{
					Transform layerTrans36 = LayerTrans1;
					float x44 = localPosition.x * 0.3f;
					Vector3 localPosition49 = LayerTrans1.localPosition;
					layerTrans36.localPosition = new Vector3(x44, localPosition49.y, 0f);
				}
				if (LayerTrans2 != null)
				{
					Transform layerTrans37 = LayerTrans2;
					float x45 = localPosition.x * 0.5f;
					Vector3 localPosition50 = LayerTrans2.localPosition;
					layerTrans37.localPosition = new Vector3(x45, localPosition50.y, 0f);
				}
				if (LayerTrans3 != null)
				{
					Transform layerTrans38 = LayerTrans3;
					float x46 = localPosition.x * 0.65f;
					Vector3 localPosition51 = LayerTrans3.localPosition;
					layerTrans38.localPosition = new Vector3(x46, localPosition51.y, 0f);
				}
				if (LayerTrans4 != null)
				{
					Transform layerTrans39 = LayerTrans4;
					float x47 = localPosition.x * 0.7f;
					Vector3 localPosition52 = LayerTrans4.localPosition;
					layerTrans39.localPosition = new Vector3(x47, localPosition52.y, 0f);
				}
				if (LayerTrans5 != null)
				{
					Transform layerTrans40 = LayerTrans5;
					float x48 = localPosition.x;
					Vector3 localPosition53 = LayerTrans5.localPosition;
					layerTrans40.localPosition = new Vector3(x48, localPosition53.y, 0f);
				}
				break;
			// Other stage numbers keep z and leave layer 1 alone; layers 2 to 5 honour their
			// bDontMove flags.
			default:
				if (FrontTrans != null)
				{
					FrontTrans.localPosition = new Vector3(localPosition.x * 0.02f, FrontTrans.localPosition.y, FrontTrans.localPosition.z);
				}
				if (LayerTrans2 != null && !bDontMove2Layer)
				{
					LayerTrans2.localPosition = new Vector3(localPosition.x * 0.5f, LayerTrans2.localPosition.y, LayerTrans2.localPosition.z);
				}
				if (LayerTrans3 != null && !bDontMove3Layer)
				{
					LayerTrans3.localPosition = new Vector3(localPosition.x * 0.65f, LayerTrans3.localPosition.y, LayerTrans3.localPosition.z);
				}
				if (LayerTrans4 != null && !bDontMove4Layer)
				{
					LayerTrans4.localPosition = new Vector3(localPosition.x * 0.7f, LayerTrans4.localPosition.y, LayerTrans4.localPosition.z);
				}
				if (LayerTrans5 != null && !bDontMove5Layer)
				{
					LayerTrans5.localPosition = new Vector3(localPosition.x, LayerTrans5.localPosition.y, LayerTrans5.localPosition.z);
				}
				break;
			}
			break;
		}
		// Applied last each frame, so a pinned layer stays at vecPos whatever the parallax
		// computed.
		if (LayerPoss != null)
		{
			LayerPos[] layerPoss = LayerPoss;
			foreach (LayerPos layerPos in layerPoss)
			{
				layerPos.trLayer.localPosition = layerPos.vecPos;
			}
		}
	}

	/// <summary>
	/// True fades layers 4 and 5 out over 0.5 s and slides layers 2 to 5 down 2000 units over 0.7
	/// s, easing in. False fades them in over 2 s and slides them back to the Awake positions over
	/// 1.2 s, easing out. Tweens ignore time scale.
	/// </summary>
	public void StartStageBgLayerEffect(bool isStart)
	{
		SetStageAlphaLayer(isStart, 4);
		SetStageAlphaLayer(isStart, 5);
		float num = 2000f;
		float time = 0.7f;
		if (!isStart)
		{
			time = 1.2f;
		}
		Hashtable hashtable = new Hashtable();
		hashtable.Add("looptype", iTween.LoopType.none);
		hashtable.Add("islocal", true);
		hashtable.Add("time", time);
		hashtable.Add("ignoretimescale", true);
		if (Layer2 != null)
		{
			// Each layer gets its own clone, because Hashtable.Add throws on a key that is already
			// present, and the shared base must stay free of easetype and position.
			Hashtable hashtable2 = (Hashtable)hashtable.Clone();
			if (isStart)
			{
				hashtable2.Add("easetype", iTween.EaseType.easeInQuart);
				// With a saved origin of (0, 100, 0), the start target is (0, -1900, 0).
				hashtable2.Add("position", saveOriginPosLayer2 + new Vector3(0f, 0f - num, 0f));
			}
			else
			{
				hashtable2.Add("easetype", iTween.EaseType.easeOutQuart);
				hashtable2.Add("position", saveOriginPosLayer2);
			}
			iTween.MoveTo(Layer2, hashtable2);
		}
		if (Layer3 != null)
		{
			Hashtable hashtable3 = (Hashtable)hashtable.Clone();
			if (isStart)
			{
				hashtable3.Add("easetype", iTween.EaseType.easeInQuart);
				hashtable3.Add("position", saveOriginPosLayer3 + new Vector3(0f, 0f - num, 0f));
			}
			else
			{
				hashtable3.Add("easetype", iTween.EaseType.easeOutQuart);
				hashtable3.Add("position", saveOriginPosLayer3);
			}
			iTween.MoveTo(Layer3, hashtable3);
		}
		if (Layer4 != null)
		{
			Hashtable hashtable4 = (Hashtable)hashtable.Clone();
			if (isStart)
			{
				hashtable4.Add("easetype", iTween.EaseType.easeInQuart);
				hashtable4.Add("position", saveOriginPosLayer4 + new Vector3(0f, 0f - num, 0f));
			}
			else
			{
				hashtable4.Add("easetype", iTween.EaseType.easeOutQuart);
				hashtable4.Add("position", saveOriginPosLayer4);
			}
			iTween.MoveTo(Layer4, hashtable4);
		}
		if (Layer5 != null)
		{
			Hashtable hashtable5 = (Hashtable)hashtable.Clone();
			if (isStart)
			{
				hashtable5.Add("easetype", iTween.EaseType.easeInQuart);
				hashtable5.Add("position", saveOriginPosLayer5 + new Vector3(0f, 0f - num, 0f));
			}
			else
			{
				hashtable5.Add("easetype", iTween.EaseType.easeOutQuart);
				hashtable5.Add("position", saveOriginPosLayer5);
			}
			iTween.MoveTo(Layer5, hashtable5);
		}
	}

	/// <summary>
	/// Layer numbers 0 to 5 map to front and layers 1 to 5; any other number, an unassigned layer
	/// or an inactive one starts no fade.
	/// </summary>
	private void SetStageAlphaLayer(bool isStart, int layerNo)
	{
		GameObject gameObject = null;
		switch (layerNo)
		{
		case 0:
			gameObject = Front;
			break;
		case 1:
			gameObject = Layer1;
			break;
		case 2:
			gameObject = Layer2;
			break;
		case 3:
			gameObject = Layer3;
			break;
		case 4:
			gameObject = Layer4;
			break;
		case 5:
			gameObject = Layer5;
			break;
		}
		if (gameObject == null || !gameObject.activeSelf)
		{
			return;
		}
		float num = 0.5f;
		if (!isStart)
		{
			num = 2f;
		}
		StartCoroutine(LayerAlphaEffect(isStart, gameObject, num));
	}

	/// <summary>
	/// Sprites are gathered once at the start, so sprites added later are not faded. Time is
	/// unscaled, so the fade continues while the game is paused. Mathf.Lerp clamps its factor, so
	/// alpha reaches exactly the end value and the loop ends. With duration 0.5, speed is 2 and
	/// after 0.25 s alpha is 0.5.
	/// </summary>
	private IEnumerator LayerAlphaEffect(bool isStart, GameObject targetLayer, float duration)
	{
		UISprite[] layerSprites = targetLayer.GetComponentsInChildren<UISprite>();
		float timer = 0f;
		float StartVal = 1f;
		float EndVal = 0f;
		float speed = 1f / duration;
		if (!isStart)
		{
			StartVal = 0f;
			EndVal = 1f;
		}
		while (true)
		{
			timer += Time.unscaledDeltaTime * speed;
			float toAmount = Mathf.Lerp(StartVal, EndVal, timer);
			for (int num = 0; num < layerSprites.Length; num++)
			{
				layerSprites[num].alpha = toAmount;
			}
			if (isStart)
			{
				if (toAmount <= 0f)
				{
					break;
				}
			}
			else if (toAmount >= 1f)
			{
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Stops only the scrolling loop; fades and the crowd loop keep running.
	/// </summary>
	public void StopBgUpdateRator()
	{
		StopCoroutine("UpdateRator");
	}

	/// <summary>
	/// Everything is stopped first, so the blackout started next is not cancelled. The mode comes
	/// from BattleStageManager, not from this component's stageMode.
	/// </summary>
	public void StopAllRator()
	{
		StopAllCoroutines();
		if (SingleInstance<BattleStageManager>.Instance.stageMode != BattleStageMode.GATE_DEFENSE)
		{
			BlackOutBackArea(3f, 2f);
		}
	}

	private void BlackOutBackArea(float delay, float duration)
	{
		StartCoroutine(blackOutBackAreaRator(delay, duration));
	}

	/// <summary>
	/// Needs a UIPanel on the parent transform. WaitForSeconds and Time.deltaTime follow game time,
	/// so a time scale of 0 stalls the blackout.
	/// </summary>
	private IEnumerator blackOutBackAreaRator(float delay, float duration)
	{
		yield return new WaitForSeconds(delay);
		UIPanel bgAreaPanel = base.transform.parent.GetComponent<UIPanel>();
		float lerpTime = duration;
		float currentLerpTime = 0f;
		while (true)
		{
			currentLerpTime += Time.deltaTime;
			float t = currentLerpTime / lerpTime;
			// A sine ease-out: with duration 2 and 1 s elapsed, t is 0.5, sin(pi/4) is about
			// 0.707, and alpha is about 0.293.
			t = Mathf.Sin(t * (float)Math.PI * 0.5f);
			float toValue = Mathf.Lerp(1f, 0f, t);
			bgAreaPanel.alpha = toValue;
			// Alpha reaches 0.1 once the eased value hits 0.9, about 71 percent of the duration
			// (about 1.43 s of 2). The loop exits there and the line after it snaps alpha to 0.
			if (toValue <= 0.1f)
			{
				break;
			}
			yield return null;
		}
		bgAreaPanel.alpha = 0f;
	}

	/// <summary>
	/// Does anything only for stage 3, skin 2, whatever the mode. It shows the boss sprite for the
	/// first boss in the wave's monster list; a wave without a boss leaves the sprite as it was.
	/// </summary>
	public void StartStageBgEffectCustom(int waveNo)
	{
		if (BigStageNo == 3 && SkinNo == 2)
		{
			List<CreatureBasic> listMonster = SingleInstance<CreateCharacterManager>.Instance.getListMonster(waveNo);
			for (int i = 0; i < listMonster.Count; i++)
			{
				CreatureBasic creatureBasic = listMonster[i];
				if (creatureBasic.creatureMonsterScript.isBoss)
				{
					UISprite component = Layer1.transform.Find("BossObj").GetComponent<UISprite>();
					// Fades the boss sprite to full alpha over 0.5 s.
					TweenAlpha.Begin(component.cachedGameObject, 0.5f, 1f);
					// The boss's local position is copied into the sprite's local space, shifted
					// 150 right and set to y -90, with z kept.
					Vector3 localPosition = creatureBasic.cachedTransform.localPosition;
					localPosition.x += 150f;
					localPosition.y = -90f;
					component.transform.localPosition = localPosition;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Every second it swaps which crowd sprite on each side is visible: left1 and right2 show
	/// together, then left2 and right1. It loops until StopAllRator stops it.
	/// </summary>
	private IEnumerator GuildGreatBattleEffectRator(UISprite left1, UISprite left2, UISprite right1, UISprite right2)
	{
		while (true)
		{
			left1.alpha = 0f;
			left2.alpha = 1f;
			right1.alpha = 1f;
			right2.alpha = 0f;
			yield return new WaitForSeconds(1f);
			left1.alpha = 1f;
			left2.alpha = 0f;
			right1.alpha = 0f;
			right2.alpha = 1f;
			yield return new WaitForSeconds(1f);
		}
	}
}

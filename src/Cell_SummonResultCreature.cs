/*
 * Drives one summon-result card for a creature. The card is a cover that sweeps in, is opened by a
 * click to show the creature's art, and after opening shows the creature's book popup. InitCard
 * resets it to hidden with the button off, StartCardEvent fills the cover in, and ActiveCardOpen
 * allows clicks; OpenCover opens the card from code. Below rarity 5, opening drains the cover in
 * about a second. Rarity 5 takes two tries: the first only shakes the card, and the second
 * enlarges, flips and returns it. Both paths end in onFinishCover, and all timing runs through
 * iTween tweens that call this object's methods by name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class Cell_SummonResultCreature : Cell_CreatureRarity
{
  public UISprite IllustSprite;
  public UILabel CreatureNameLabel;
  public UISprite CoverSprite;
  public UISprite CoverLightSprite;
  public UISprite CoverFrontLightSprite;
  public UnityEngine.GameObject CardViewObj;
  public Transform LightScaleEffect;
  /// <summary>
  /// Cached game object of LightScaleEffect, switched on by onUpdateScaleLight and off by InitCard.
  /// </summary>
  GameObject LightScaleEffectObj;

  /// <summary>
  /// Set by StartCardEvent and called once the cover's fill-in finishes, before the card face is
  /// shown.
  /// </summary>
  System.Action _CardAniEndCallback;
  UIButton CardBtn;

  ParticleControl EffectParticle;
  ParticleControl EffectParticleSpread;
  ParticleControl EffectBackParticle;
  /// <summary>
  /// Number of open attempts on a rarity-5 card: 0 makes the next click only shake the card, and 1
  /// makes it shake and open; onFinishCover puts it back to 0.
  /// </summary>
  public int TryOpenCount;
  ParticleControl EffectParticleBoom;

  const float effectScale = 1.4f;

  /// <summary>
  /// Card position saved by shakeWithOpen before it moves the card to the centre, so it can be
  /// brought back.
  /// </summary>
  Vector3 originalPos;

  UISprite CreatureNameLabelBg;
  UISprite DimBg;
  UIWidget CardWidget;

  public GameObject go5GradePs;
  public GameObject go4GradePs;

  bool IsCardOpen { get; set; }
  /// <summary>
  /// True for rarity 4 and above, false when no creature is set; selects the white cover and the
  /// scale-light sweep.
  /// </summary>
  bool IsUnique
  {
    get
    {
            if (UserCreature != null && UserCreature.CharRarity >= 4)
                return true;

      return false;
    }
  }
  /// <summary>
  /// True for rarity 5 and above; selects the two-click shake opening and the burst particle.
  /// </summary>
  public bool IsGreaterUnique
  {
    get
    {
      if (UserCreature != null && UserCreature.CharRarity >= 5)
        return true;

      return false;
    }
  }

  /// <summary>
  /// Extra wait in seconds before shakeWithOpen starts; reset to zero after each shake and after
  /// opening.
  /// </summary>
  public float DelayOpenTime;

  /// <summary>
  /// Adds the four card particle prefabs as children and hooks the illustration's button to
  /// onClickCreature. It also puts the rising particle's start on the cover's bottom edge: for a
  /// cover 300 high, EffectStartPos is (0, -150, 0).
  /// </summary>
  protected override void onInit()
  {
    base.onInit();

    LightScaleEffectObj = LightScaleEffect.gameObject;

    GradeScale = 1;
    AddGradeDepth = 3;

    CardBtn = IllustSprite.GetComponent<UIButton>();
    EventDelegate param = new EventDelegate();
    param.Set(this, "onClickCreature");
    // This fills the bool argument of onClickCreature, so clicks pass true while OpenCover passes
    // false.
    param.parameters[0].value = true;
    CardBtn.onClick.Add(param);
    CardBtn.IsPlayButtonEffect = false;

    CardWidget = GetComponent<UIWidget>();

    var effect = Resources.Load("Prefabs/Particle/CardEffect2") as GameObject;
    EffectParticle = NGUITools.AddChild(cachedGameObject, effect).GetComponent<ParticleControl>();

    var effect2 = Resources.Load("Prefabs/Particle/CardEffect") as GameObject;
    EffectParticleSpread = NGUITools.AddChild(cachedGameObject, effect2).GetComponent<ParticleControl>();

    var effect3 = Resources.Load("Prefabs/Particle/CardEffect5") as GameObject;
    EffectBackParticle = NGUITools.AddChild(cachedGameObject, effect3).GetComponent<ParticleControl>();

    var effect4 = Resources.Load("Prefabs/Particle/CardEffect4") as GameObject;
    EffectParticleBoom = NGUITools.AddChild(cachedGameObject, effect4).GetComponent<ParticleControl>();

    CreatureNameLabelBg = CardViewObj.transform.FindChild("Bg").GetComponent<UISprite>();
    DimBg = cachedTransform.parent.FindChild("DimBg").GetComponent<UISprite>();
    CachedEffectTrans = EffectParticle.cachedTransform;
    EffectStartPos = new Vector3(0, -CoverSprite.height / 2, 0);
  }

  protected override void onEnter()
  {
    base.onEnter();

    // Every particle system draws one sorting order above the card's panel, so it shows in front
    // of the card's widgets.
    EffectParticleSpread.SetSortingOrder(CardWidget.panel.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
    EffectParticle.SetSortingOrder(CardWidget.panel.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
    EffectBackParticle.SetSortingOrder(CardWidget.panel.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
    EffectParticleBoom.SetSortingOrder(CardWidget.panel.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

    // Puts back a position saved by shakeWithOpen; a saved x or y of exactly zero leaves the
    // current position as it is.
    if (originalPos.x != 0 && originalPos.y != 0)
      cachedTransform.localPosition = originalPos;

    // Grade particles stay hidden until onFinishCover turns on the one that matches the rarity.
    go5GradePs.SetActive(false);
    go4GradePs.SetActive(false);
  }

  public override Creature UserCreature
  {
    get
    {
      return base.UserCreature;
    }
    // Refreshes the cover and face on assignment: rarity 4 and up gets a white cover, and lower
    // rarities get a black one. The illustration atlas comes from the asset bundle named by the
    // costume. Assigning null only updates the base value.
    set
    {
      base.UserCreature = value;

      if (UserCreature != null)
      {
        CoverSprite.alpha = 1;
        if (IsUnique)
          CoverSprite.color = Color.white;
        else
          CoverSprite.color = Color.black;

        CreatureNameLabel.text = UserCreature.mInfo.CharName;
        System.String illustAtlas = UserCreature.Costume.IllustAtlas;
        IllustSprite.atlas =
          MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(illustAtlas, illustAtlas);
      }
    }
  }

  CommonObj _UserObj;
  System.Action _OpenCallback;

  public System.Action OpenCallback
  {
    get
    {
      return _OpenCallback;
    }
    set
    {
      _OpenCallback = value;
    }
  }

  public CommonObj UserObj
  {
    get
    {
      return _UserObj;
    }
    set
    {
      _UserObj = value;

      // Only creature objects are forwarded to UserCreature; any other type leaves the previously
      // shown creature in place.
      if (UserObj != null)
      {
        switch (UserObj.Type)
        {
          case CommonObj.ENUM_COMMON_TYPE.CREATURE:
            {
              UserCreature = UserObj as Creature;
            }
            break;
          default:
            break;
        }
      }
    }
  }

  /// <summary>
  /// Resets the card to a closed, invisible state. It stops tweens on this object, hides the face
  /// and particles, and zeroes every cover fill so nothing is drawn. The button stays off until
  /// ActiveCardOpen.
  /// </summary>
  public void InitCard()
  {
    iTween.Stop(cachedGameObject);

    IsCardOpen = false;
    CardViewObj.SetActive(false);
    EffectParticle.Stop();
    EffectParticleSpread.Stop();
    EffectBackParticle.Stop();
    EffectParticleBoom.Stop();

    LightScaleEffectObj.SetActive(false);
    CachedEffectTrans.localPosition = EffectStartPos;

    CardBtn.isEnabled = false;
    CardViewObj.SetActive(false);
    CoverFrontLightSprite.fillAmount = 0;
    CoverFrontLightSprite.alpha = 1;
    CoverLightSprite.alpha = 1;
    CoverLightSprite.fillAmount = 0;
    CoverSprite.fillAmount = 0;
  }
  /// <summary>
  /// Opens the card the same way a click does, but does nothing while the card is open or the
  /// button is disabled, e.g. before ActiveCardOpen or during an opening.
  /// </summary>
  public void OpenCover()
  {
    if (IsCardOpen == false && CardBtn.isEnabled == true)
      onClickCreature(false);
  }
  /// <summary>
  /// With delay d, the cover fills from 0 to 1 over d to d+1. The front light fades from 1 to 0
  /// over d+0.3 to d+1.5 and then calls onFinishStartEvent. For rarity 4 and up, the scale light
  /// runs over d+0.64 to d+0.94. IsReverse sets the fill direction of all three cover sprites.
  /// </summary>
  public void StartCardEvent(float delay, bool IsReverse, System.Action CardAniEndCallback)
  {
    CoverSprite.cachedGameObject.SetActive(true);
    CoverLightSprite.cachedGameObject.SetActive(true);

    cachedTransform.localScale = new Vector3(1, 1, 0);

    _CardAniEndCallback = CardAniEndCallback;
    CoverSprite.invert = IsReverse;
    CoverLightSprite.invert = IsReverse;
    CoverFrontLightSprite.invert = IsReverse;
    Hashtable hash = new Hashtable();
    hash.Add("looptype", iTween.LoopType.none);
    hash.Add("easetype", iTween.EaseType.easeInOutQuart);
    hash.Add("time", 1f);
    hash.Add("delay", delay);
    hash.Add("onupdatetarget", cachedGameObject);
    hash.Add("onupdate", "onUpdateStartEvent");
    hash.Add("from", 0f);
    hash.Add("to", 1f);
    iTween.ValueTo(cachedGameObject, hash);

    Hashtable hash2 = new Hashtable();
    hash2.Add("looptype", iTween.LoopType.none);
    hash2.Add("easetype", iTween.EaseType.easeInOutQuart);
    hash2.Add("time", 1.2f);
    hash2.Add("delay", 0.3f + delay);
    hash2.Add("onupdatetarget", cachedGameObject);
    hash2.Add("onupdate", "onUpdateFrontCoverLight");
    hash2.Add("from", 1f);
    hash2.Add("to", 0f);
    hash2.Add("oncompletetarget", cachedGameObject);
    hash2.Add("oncomplete", "onFinishStartEvent");
    iTween.ValueTo(cachedGameObject, hash2);

    if (IsUnique)
    {
      Hashtable hash3 = new Hashtable();
      hash3.Add("looptype", iTween.LoopType.none);
      hash3.Add("easetype", iTween.EaseType.linear);
      hash3.Add("time", 0.3f);
      hash3.Add("delay", 0.64f + delay);
      hash3.Add("onupdatetarget", cachedGameObject);
      hash3.Add("onupdate", "onUpdateScaleLight");
      hash3.Add("from", 0f);
      hash3.Add("to", 2f);
      iTween.ValueTo(cachedGameObject, hash3);
    }
  }
  void onUpdateStartEvent(float value)
  {
    CoverSprite.fillAmount = value;
    CoverFrontLightSprite.fillAmount = value;
    CoverLightSprite.fillAmount = value;
  }
  void onUpdateFrontCoverLight(float value)
  {
    CoverFrontLightSprite.alpha = value;
  }
  /// <summary>
  /// Plays the light bar in two halves. For values 0 to 1 it stretches vertically to 7 while x
  /// stays 1; for 1 to 2 it widens to 7 as its height falls back to 0. At 1.5 the scale is (3.5,
  /// 3.5, 1).
  /// </summary>
  void onUpdateScaleLight(float value)
  {
    if (value <= 1.0f)
    {
      if (LightScaleEffectObj.activeSelf == false)
        LightScaleEffectObj.SetActive(true);
      LightScaleEffect.localScale = new Vector3(1, 7 * value, 1);
    }
    else
    {
      // The back particle starts only while its object is inactive, so later updates in the second
      // half do not restart it.
      if (EffectBackParticle.cachedGameObject.activeSelf == false && IsUnique)
        EffectBackParticle.Play();
      LightScaleEffect.localScale = new Vector3(7 * (value - 1), 7 * (2 - value), 1);
    }
  }
  /// <summary>
  /// Ends the start sweep by firing the caller's callback first, then showing the card face behind
  /// the cover. All cover sprites are then set to inverted fill, so the opening drain runs in one
  /// fixed direction whatever IsReverse was.
  /// </summary>
  void onFinishStartEvent()
  {
    if (_CardAniEndCallback != null)
      _CardAniEndCallback();

    CardViewObj.SetActive(true);
    CoverSprite.invert = true;
    CoverLightSprite.invert = true;
    CoverFrontLightSprite.invert = true;
  }

  public void ActiveCardOpen()
  {
    CardBtn.isEnabled = true;
  }

  /// <summary>
  /// A click on a closed card starts opening and disables the button so it cannot restart; a click
  /// on an open card shows the creature book popup. IsOneShot is passed on to the open sound.
  /// </summary>
  void onClickCreature(bool IsOneShot)
  {
    if (IsCardOpen == false)
    {
      SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Summon", "summon_card_open", IsOneShot);

      CardBtn.isEnabled = false;
            // Below rarity 5, or with no creature, the cover drains from 1 to 0 over 1 s and then
            // calls onFinishCover, while the cover light fades out between 0.3 s and 1.5 s.
            if (IsGreaterUnique == false)
            {
                EffectParticle.Play();
                Hashtable hash = new Hashtable();
                hash.Add("looptype", iTween.LoopType.none);
                hash.Add("easetype", iTween.EaseType.easeInOutQuart);
                hash.Add("time", 1f);
                hash.Add("delay", 0f);
                hash.Add("onupdatetarget", cachedGameObject);
                hash.Add("onupdate", "onUpdateCover");
                hash.Add("from", 0f);
                hash.Add("to", 1f);
                hash.Add("oncompletetarget", cachedGameObject);
                hash.Add("oncomplete", "onFinishCover");
                iTween.ValueTo(cachedGameObject, hash);

                Hashtable hash2 = new Hashtable();
                hash2.Add("looptype", iTween.LoopType.none);
                hash2.Add("easetype", iTween.EaseType.easeInOutQuart);
                hash2.Add("time", 1.2f);
                hash2.Add("delay", 0.3f);
                hash2.Add("onupdatetarget", cachedGameObject);
                hash2.Add("onupdate", "onUpdateCoverLight");
                hash2.Add("from", 1f);
                hash2.Add("to", 0f);
                iTween.ValueTo(cachedGameObject, hash2);
            }
            else
            {
                // Rarity 5 needs two clicks: the first only shakes and the second shakes and
                // opens. Each coroutine re-enables the button or finishes the opening itself; a
                // count other than 0 or 1 starts nothing.
                if (TryOpenCount == 0)
                {
                    StartCoroutine(shakeWithOutOpen());
                }
                else if (TryOpenCount == 1)
                {
                    StartCoroutine(shakeWithOpen());
                }
            }
    }
    else
    {
      PopupInstance<Popup_CreatureBook>.Show().setPopup(UserCreature);
    }
  }

  /// <summary>
  /// Drains the cover and moves the glow particle up with the draining edge. For a cover 300 high,
  /// the particle goes from y -150 at value 0 to 0 at 0.5 and 150 at 1. The spread particle starts
  /// once the value reaches 0.7.
  /// </summary>
  void onUpdateCover(float value)
  {
    CoverSprite.fillAmount = 1.0f - value;
    CachedEffectTrans.localPosition = EffectStartPos + new Vector3(0, CoverSprite.height * value, 0);

    if (value >= 0.7f && EffectParticleSpread.cachedGameObject.activeSelf == false)
      EffectParticleSpread.Play();
  }

  /// <summary>
  /// Start position of EffectParticle on the cover's bottom edge, set in onInit and restored by
  /// InitCard.
  /// </summary>
  Vector3 EffectStartPos;
  Transform CachedEffectTrans;

  /// <summary>
  /// Shared end of both opening paths. It marks the card open and re-enables the button so the next
  /// click shows the book. It then shows the rarity 4 or rarity 5 particle and clears the two-click
  /// state.
  /// </summary>
  void onFinishCover()
  {
    IsCardOpen = true;
    CardBtn.isEnabled = true;
    EffectParticle.Stop();

    if (OpenCallback != null)
      OpenCallback();

    go5GradePs.SetActive(UserCreature.CharRarity >= 5);
    go4GradePs.SetActive(UserCreature.CharRarity == 4);

    TryOpenCount = 0;
    DelayOpenTime = 0;
  }

  void onUpdateCoverLight(float value)
  {
    CoverLightSprite.alpha = value;
  }

  /// <summary>
  /// First rarity-5 click: shakes the card left and right by 1 to 3 degrees every 0.03 s for about
  /// 0.15 s, then levels it and re-enables the button.
  /// </summary>
  IEnumerator shakeWithOutOpen()
  {
    bool playParticle = false;
    {
      float shakeTime = 0.15f;
      float dir = 1;

      while (true)
      {
        if (shakeTime <= 0)
          break;

        float angle = UnityEngine.Random.Range(1.0f, 3.0f);
        angle *= dir;

        cachedTransform.localRotation = Quaternion.Euler(0, 0, angle);
        yield return new WaitForSeconds(0.03f);

        dir *= -1;
        // The timer loses Time.deltaTime rather than the 0.03 s waited, so the number of steps
        // depends on frame time; with steady 0.02 s frames it runs 8 steps.
        shakeTime -= Time.deltaTime;

        // The back particle starts once, when 0.10 s or less remains.
        if(shakeTime <= 0.10f && playParticle == false)
        {
          EffectBackParticle.Play();
          playParticle = true;
        }
      }
    }
    cachedTransform.localRotation = Quaternion.Euler(0, 0, 0);
    CardBtn.isEnabled = true;
    // Moves the count to 1 so the next click runs shakeWithOpen.
    TryOpenCount++;
    DelayOpenTime = 0;
  }

  /// <summary>
  /// Second rarity-5 click. After an optional DelayOpenTime wait it shows Popup_Prevent and shakes
  /// harder, 2 to 6 degrees for about 0.3 s. It then moves to the centre at double scale as the dim
  /// rises to 0.8 (0.2 s) and squashes x to 0.1 (0.4 s). It hides the cover, plays the burst,
  /// widens back (0.2 s plus a 1 s hold) and returns (0.15 s), ending in onFinishCover.
  /// </summary>
  IEnumerator shakeWithOpen()
  {
    if(DelayOpenTime > 0)
      yield return new WaitForSeconds(DelayOpenTime);

    PopupInstance<Popup_Prevent>.Show();
    EffectBackParticle.Play();

    {
      float shakeTime = 0.3f;
      float dir = 1;

      while (true)
      {
        if (shakeTime <= 0)
          break;

        float angle = UnityEngine.Random.Range(2.0f, 6.0f);
        angle *= dir;

        cachedTransform.localRotation = Quaternion.Euler(0, 0, angle);
        yield return new WaitForSeconds(0.03f);

        dir *= -1;
        shakeTime -= Time.deltaTime;
      }
    }
    TryOpenCount++;
    cachedTransform.localRotation = Quaternion.Euler(0, 0, 0);

    // Lifts the card's widgets 100 depth above neighbouring cards while it is enlarged; the
    // matching -100 at the end brings them back.
    changeDepthOfCard(100);

    // Saved before the move so onUpdateMoveToOriginalPos and onEnter can bring the card back.
    originalPos = cachedTransform.localPosition;
    {
      float time = 0.2f;
      float largeScale = 2f;
      {
        Hashtable moveTo = new Hashtable();
        moveTo.Add("looptype", iTween.LoopType.none);
        moveTo.Add("easetype", iTween.EaseType.easeOutCubic);
        moveTo.Add("time", time);
        moveTo.Add("position", new Vector3(0, 0, 0));
        iTween.MoveTo(cachedGameObject, moveTo);

        {
          Hashtable ScaleHash = new Hashtable();
          ScaleHash.Add("time", time);
          ScaleHash.Add("islocal", true);
          ScaleHash.Add("scale", new Vector3(largeScale, largeScale, 0));
          ScaleHash.Add("easetype", iTween.EaseType.easeOutQuart);
          iTween.ScaleTo(cachedGameObject, ScaleHash);

          DimBg.alpha = 0;
          Hashtable ValueTo = new Hashtable();
          ValueTo.Add("looptype", iTween.LoopType.none);
          ValueTo.Add("easetype", iTween.EaseType.easeInQuart);
          ValueTo.Add("time", time);
          ValueTo.Add("onupdatetarget", cachedGameObject);
          ValueTo.Add("onupdate", "onUpdateDimBg");
          ValueTo.Add("from", 0.0f);
          ValueTo.Add("to", 0.8f);

          iTween.ValueTo(cachedGameObject, ValueTo);

          yield return new WaitForSeconds(time);

          time = 0.4f;
          ScaleHash = new Hashtable();
          ScaleHash.Add("time", time);
          ScaleHash.Add("islocal", true);
          ScaleHash.Add("x", 0.1f);
          ScaleHash.Add("easetype", iTween.EaseType.easeInQuart);
          iTween.ScaleTo(cachedGameObject, ScaleHash);

          yield return new WaitForSeconds(time);

          time = 0.2f;
          // Hiding the cover while x is squashed to 0.1 lets the face appear as the card widens
          // again, like a flip.
          CoverSprite.cachedGameObject.SetActive(false);
          CoverLightSprite.cachedGameObject.SetActive(false);

          PlayParticelBoom();

          ScaleHash = new Hashtable();
          ScaleHash.Add("time", time);
          ScaleHash.Add("islocal", true);
          ScaleHash.Add("x", largeScale);
          ScaleHash.Add("easetype", iTween.EaseType.easeOutQuart);
          iTween.ScaleTo(cachedGameObject, ScaleHash);

          // The extra second holds the enlarged, opened card in view before it returns.
          yield return new WaitForSeconds(time + 1f);

          time = 0.15f;
          ValueTo = new Hashtable();
          ValueTo.Add("looptype", iTween.LoopType.none);
          ValueTo.Add("easetype", iTween.EaseType.easeOutQuart);
          ValueTo.Add("time", time);
          ValueTo.Add("onupdatetarget", cachedGameObject);
          ValueTo.Add("onupdate", "onUpdateMoveToOriginalPos");
          ValueTo.Add("from", 0.0f);
          ValueTo.Add("to", 1.0f);

          // These three tweens share the same 0.15 s, so position, dim and scale return together.
          iTween.ValueTo(cachedGameObject, ValueTo);

          ValueTo = new Hashtable();
          ValueTo.Add("looptype", iTween.LoopType.none);
          ValueTo.Add("easetype", iTween.EaseType.easeOutQuart);
          ValueTo.Add("time", time);
          ValueTo.Add("onupdatetarget", cachedGameObject);
          ValueTo.Add("onupdate", "onUpdateDimBg");
          ValueTo.Add("from", 0.8f);
          ValueTo.Add("to", 0.0f);

          iTween.ValueTo(cachedGameObject, ValueTo);

          ScaleHash = new Hashtable();
          ScaleHash.Add("time", time);
          ScaleHash.Add("islocal", true);
          ScaleHash.Add("scale", new Vector3(1, 1, 0));
          ScaleHash.Add("easetype", iTween.EaseType.easeOutQuart);
          ScaleHash.Add("oncompletetarget", cachedGameObject);
          // onFinishCover marks the card open and resets TryOpenCount and DelayOpenTime.
          ScaleHash.Add("oncomplete", "onFinishCover");
          iTween.ScaleTo(cachedGameObject, ScaleHash);
        }
      }
      yield return new WaitForSeconds(time);
    }

    changeDepthOfCard(-100);
    PopupInstance<Popup_Prevent>.Hide();
  }

  /// <summary>
  /// Shifts the depth of the face, name, name background, grade stars and the two cover sprites by
  /// the same amount, so their order inside the card is kept. shakeWithOpen passes +100 and later
  /// -100. CoverFrontLightSprite is not shifted.
  /// </summary>
  void changeDepthOfCard(int changeDepth)
  {
    IllustSprite.depth += changeDepth;
    CreatureNameLabel.depth += changeDepth;
    CreatureNameLabelBg.depth += changeDepth;
    for (int i = 0; i < GradeStars.Count; i++)
      GradeStars[i].depth += changeDepth;

    CoverSprite.depth += changeDepth;
    CoverLightSprite.depth += changeDepth;
  }

  void onUpdateDimBg(float value)
  {
    DimBg.alpha = value;
  }

  /// <summary>
  /// Interpolates from the origin, where shakeWithOpen put the card, to originalPos: for
  /// originalPos (200, -100), value 0.5 gives (100, -50). z is always 0.
  /// </summary>
  void onUpdateMoveToOriginalPos(float value)
  {
    cachedTransform.localPosition = new Vector3(originalPos.x * value, originalPos.y * value, 0);
  }

  void flapAnim()
  {
    Hashtable hash = new Hashtable();
    hash.Add("time", 0.1f);
    hash.Add("islocal", true);
    hash.Add("scale", new Vector3(0.1f, 1.2f, 0));
    hash.Add("easetype", iTween.EaseType.easeInQuart);
    hash.Add("oncompletetarget", cachedGameObject);
    hash.Add("oncomplete", "onFinishZeroScale");
    iTween.ScaleTo(cachedGameObject, hash);

    originalPos = cachedTransform.localPosition;

    if (originalPos.x != 0)
    {
      Hashtable hash2 = new Hashtable();
      hash2.Add("looptype", iTween.LoopType.none);
      hash2.Add("easetype", iTween.EaseType.easeInOutQuart);
      hash2.Add("time", 0.4f);

      hash2.Add("onupdatetarget", cachedGameObject);
      hash2.Add("onupdate", "onUpdateMoveBy");
      hash2.Add("from", 0f);
      hash2.Add("to", 1f);
      iTween.ValueTo(cachedGameObject, hash2);
    }
  }
  void onFinishZeroScale()
  {
    CoverSprite.cachedGameObject.SetActive(false);
    CoverLightSprite.cachedGameObject.SetActive(false);

    Hashtable hash = new Hashtable();
    hash.Add("time", 0.2f);
    hash.Add("islocal", true);
    hash.Add("scale", new Vector3(effectScale, effectScale, 0));
    hash.Add("easetype", iTween.EaseType.easeOutQuart);
    hash.Add("oncompletetarget", cachedGameObject);
    hash.Add("oncomplete", "onFinishCover");
    hash.Add("onupdate", "onUpdateScaleRecover");
    hash.Add("onupdatetarget", cachedGameObject);
    iTween.ScaleTo(cachedGameObject, hash);

    PlayParticelBoom();
  }

  void onUpdateMoveBy(float value)
  {
    float move_y = CardWidget.height * (effectScale - 1) * 0.3f * value;
    if (originalPos.y < 0)
      move_y *= -1;

    move_y = originalPos.y + move_y;

    if (move_y > 210)
      move_y = 210;
    else if (move_y < -210)
      move_y = -210;

    cachedTransform.localPosition = new Vector3(originalPos.x, move_y, originalPos.z);
  }

  /// <summary>
  /// Starts the burst only for rarity 5 and up, and only while its object is inactive, so it is not
  /// restarted while playing.
  /// </summary>
  void PlayParticelBoom()
  {
    if (!EffectParticleBoom.cachedGameObject.activeSelf && IsGreaterUnique)
    {
      Debug.Log("EffectParticleBoom play");
      EffectParticleBoom.Play();
    }
  }
}

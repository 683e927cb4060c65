/*
 * Drives one summon-result card for an item. The UserItem setter fills in the name, thumbnail,
 * rarity stars, decoration and equipment badges. StartCoverEvent fades a light cover off the card,
 * and onFinishCover then marks it open, runs the caller's callback and shows the rarity 4 or
 * rarity 5 particle. InitCard resets the open flag and the cover light so the card can be reused,
 * and an opened equipment card shows a tooltip beside it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class Cell_SummonResultItem : Common_Init
{
  public UILabel ItemNameLabel;
  public UISprite ItemThumSprite;
  public UIGrid GradeGrid;
  public UISprite DecoSprite;
  public UISprite CoverLightSprite;
  public UISprite CreatureTypeSprite;
  public UISprite GradeSprite;

  ParticleControl EffectParticleSpread;

  bool IsOpen;
  System.Action _EndCallback;
  UIWidget CardWidget;

  Item _UserItem;

  /// <summary>
  /// Built from GradeGrid on the first item assignment and reused for later items, so the stars'
  /// depth is set only once.
  /// </summary>
  List<UISprite> GradeStars = null;

  public GameObject go5GradePs;
  public GameObject go4GradePs;

  protected override void onInit()
  {
    base.onInit();

    CardWidget = GetComponent<UIWidget>();

    var effect2 = Resources.Load("Prefabs/Particle/CardEffect") as GameObject;
    EffectParticleSpread = NGUITools.AddChild(cachedGameObject, effect2).GetComponent<ParticleControl>();
  }

  protected override void onEnter()
  {
    base.onEnter();

    EffectParticleSpread.SetSortingOrder(CardWidget.panel.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
    if (go5GradePs != null)
    {
      go5GradePs.SetActive(false);
      go4GradePs.SetActive(false);
    }
  }

  public Item UserItem
  {
    get
    {
      return _UserItem;
    }
    set
    {
      _UserItem = value;

      if (UserItem != null)
      {
        ItemNameLabel.text = UserItem.ItemName;
        ItemNameLabel.color = SingleInstance<GameManager>.Instance.getRarityLabelColor(UserItem.ItemRarity);
        SingleInstance<GameManager>.Instance.setItemImage(ItemThumSprite, UserItem);

        if (GradeStars == null)
        {
          GradeStars = SingleInstance<GameManager>.Instance.InitRarityGrid(GradeGrid);
          for (int str_i = 0; str_i < GradeStars.Count; str_i++)
            GradeStars[str_i].depth = ItemThumSprite.depth + 1;
        }

        DecoSprite.spriteName = CommonNew.StrBuilder.AppendFormat("item_card_ef{0}", UserItem.ObjectRarity).ToString();
        // Star i is shown when the rarity exceeds i: rarity 3 shows stars 0, 1 and 2, each
        // restyled for that rarity.
        for (int star_i = 0; star_i < GradeStars.Count; star_i++)
        {
          GradeStars[star_i].cachedGameObject.SetActive(UserItem.ItemRarity > star_i);
          SingleInstance<GameManager>.Instance.ChangeStar(GradeStars[star_i], UserItem.ItemRarity);
        }

        if (UserItem.ItemType == Item.ENUM_ITEM_TYPE.EQUIP)
        {
          Equip equip = UserItem as Equip;
                    // The type badge uses the first entry of EquipEnableCreatureType and is shown
                    // only when Creature.IsEqualType holds for that list.
                    if (Creature.IsEqualType(equip.EquipEnableCreatureType))
                    {
                        CreatureTypeSprite.cachedGameObject.SetActive(true);
                        CreatureTypeSprite.spriteName = Creature.getTypeSpriteNameWithType(equip.EquipEnableCreatureType[0]);
                    }
                    else
                    {
                        CreatureTypeSprite.cachedGameObject.SetActive(false);
                    }
                    // The grade sprite is named after the grade enum value and hidden for NONE.
                    GradeSprite.cachedGameObject.SetActive(equip.EquipGrade != Equip.ENUM_EQUIP_GRADE.NONE);
          GradeSprite.spriteName = equip.EquipGrade.ToString();
        }
        else
        {
          GradeSprite.cachedGameObject.SetActive(false);
        }

        // Re-lays out the grid after the stars' visibility has changed.
        GradeGrid.Reposition();
      }
    }
  }

  public void InitCard()
  {
    IsOpen = false;
    CoverLightSprite.alpha = 1;
    EffectParticleSpread.Stop();
  }

  /// <summary>
  /// After a 0.4 s delay, the cover light fades from 1 to 0 over 0.8 s, and onFinishCover runs at
  /// 1.2 s.
  /// </summary>
  public void StartCoverEvent(System.Action EndCallback = null)
  {
    _EndCallback = EndCallback;
    Hashtable hash = new Hashtable();
    hash.Add("looptype", iTween.LoopType.none);
    hash.Add("easetype", iTween.EaseType.easeInOutQuart);
    hash.Add("time", 0.8f);
    hash.Add("delay", 0.4f);
    hash.Add("onupdatetarget", cachedGameObject);
    hash.Add("onupdate", "onUpdateCoverLight");
    hash.Add("from", 1f);
    hash.Add("to", 0f);
    hash.Add("oncompletetarget", cachedGameObject);
    hash.Add("oncomplete", "onFinishCover");
    iTween.ValueTo(cachedGameObject, hash);
  }

  void onUpdateCoverLight(float value)
  {
    CoverLightSprite.alpha = value;
    // The value falls from 1 to 0, so the spread particle starts near the beginning of the fade,
    // not the end.
    if (value >= 0.7f && EffectParticleSpread.cachedGameObject.activeSelf == false)
      EffectParticleSpread.Play();
  }

  void onFinishCover()
  {
    IsOpen = true;
    if (_EndCallback != null)
      _EndCallback();

    // A set go5GradePs stands for both grade particle objects being present.
    if (go5GradePs != null)
    {
      go5GradePs.SetActive(UserItem.ItemRarity >= 5);
      go4GradePs.SetActive(UserItem.ItemRarity == 4);
    }
  }

  /// <summary>
  /// Tooltip handler, ignored until the card is open and for anything other than equipment. On
  /// show, the tooltip goes right of the card's centre by half its width plus 10, in camera-local
  /// space; a card 200 wide gives +110.
  /// </summary>
  void OnTooltip(bool show)
  {
    if (IsOpen == false)
      return;

    switch (UserItem.ItemType)
    {
      case Item.ENUM_ITEM_TYPE.EQUIP:
        {
          Equip equip = UserItem as Equip;
          if (equip == null)
            return;

          UICamera.IsShowTooltip = show;
          if (show)
          {
            Vector3 targetPos = UICamera.mainCamera.transform.InverseTransformPoint(cachedTransform.position);
            UISprite TargetObj = cachedGameObject.GetComponent<UISprite>();
            targetPos.x += TargetObj.width / 2 + 10;

            Popup_EquipToolTip tooltip = PopupInstance<Popup_EquipToolTip>.Show();
            tooltip.TargetEquip = equip;
            tooltip.PopupPos = targetPos;
          }
          else
            PopupInstance<Popup_EquipToolTip>.Hide();
        }
        break;
      default:
        break;
    }
  }
}

/*
 * Colours a creature's level label with a fixed highlight while the level-exceed content is open
 * and the level is above Creature.MaxLevelWithMaxRarity; otherwise the label's original colour is
 * restored.
 */
using UnityEngine;

/// <summary>
/// 레벨 한계 돌파 시 표시할 레벨 색상 지정.
/// </summary>
public class LevelTextColor : Common_Init
{
    public Creature currentCreature;

    private UILabel _label;
    private Color _labelOriginalColor;

    protected override void onInit()
    {
        base.onInit();

        _label = GetComponent<UILabel>();
        if (_label != null)
        {
            _labelOriginalColor = _label.color;
            // Recolours on every text change, so updating the level text also refreshes its
            // colour.
            _label.callbackChangedText += resetColor;
        }
    }

    public void resetColor()
    {
        // With no creature assigned, text changes leave the colour as it is.
        if (currentCreature != null)
        {
            setLevelExceedColor(SingleInstance<ClientDataManager>.Instance.IsContentOpenLevelExceed() && currentCreature.mLevel.NowLevel > Creature.MaxLevelWithMaxRarity);
        }
    }

    /// <summary>
    /// For callers that have only a level number and no Creature.
    /// </summary>
    public void resetColorWithLevel(int level)
    {
        setLevelExceedColor(SingleInstance<ClientDataManager>.Instance.IsContentOpenLevelExceed() && level > Creature.MaxLevelWithMaxRarity);
    }

    private void setLevelExceedColor(bool isLevelExceed)
    {
        if (_label == null)
            return;

        if (isLevelExceed)
        {
            _label.color = new UnityEngine.Color(0.28627452f, 0.75686276f, 1f);
        }
        else
        {
            _label.color = _labelOriginalColor;
        }
    }
}

/*
 * Draws one gate cell for a scroll list. Assigning UserGate picks the background sprite and the
 * gate-number label from the gate's status. BLOCK and NOW both show the number, each in its own
 * colour, and CLEAR hides the number.
 */
using UnityEngine;

public class Cell_GateInfo : Common_Init
{
    public UILabel GateNumberLabel;
    public UISprite GateBg;

    private GateDefence _UserGate;
    /// <summary>
    /// The setter does all the drawing, so the cell refreshes only when UserGate is assigned. A
    /// null gate, or a status not matched by any case, leaves the previous sprite and label as they
    /// were.
    /// </summary>
    public GateDefence UserGate { get { return _UserGate; } set {
            _UserGate = value;
            if( UserGate != null)
            {
                switch(UserGate.Status)
                {
                    case GateDefence.ENUM_GATE_STATUS.BLOCK:
                        GateBg.spriteName = "bg_step_01";
                        GateNumberLabel.text = UserGate.GateNo.ToString();
                        GateNumberLabel.color = new Color(1, 0.7529412f,0);
                        GateNumberLabel.cachedGameObject.SetActive(true);
                        break;
                    case GateDefence.ENUM_GATE_STATUS.NOW:
                        GateBg.spriteName = "bg_step_03";
                        GateNumberLabel.text = UserGate.GateNo.ToString();
                        GateNumberLabel.color = Color.white;
                        GateNumberLabel.cachedGameObject.SetActive(true);
                        break;

                    case GateDefence.ENUM_GATE_STATUS.CLEAR:
                        GateBg.spriteName = "bg_step_02";
                        GateNumberLabel.cachedGameObject.SetActive(false);
                        break;
                }
            }
    } }
}

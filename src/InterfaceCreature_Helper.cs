/*
 * Slot variant: press-and-hold does nothing, so no range preview or slowdown.
 */
using UnityEngine;

public class InterfaceCreature_Helper : InterfaceCreature {

    public override void SetButtonPushStatus(bool isOn)
    {
        
    }
}

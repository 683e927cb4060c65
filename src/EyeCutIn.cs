/*
 * Holds references to a sprite, particle control and action for an eye cut-in.
 */
using UnityEngine;

public class EyeCutIn : Common_Cached
{
    public UISprite targetSprite;
    public ParticleControl targetParticle;
    public Common_Action targetAction;
}

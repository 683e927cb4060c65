/*
 * A material slot on the upgrade screen that plays a chained consume animation. UpgradeAnimation
 * tweens the slot to MovePos, then RotateRoutine spins it with a rate ramped from 1 to 5.
 * StartFinishEvent then moves it toward a fixed point while shrinking it to zero, and onFinishMove
 * bursts a particle, shakes the popup and runs the caller's callback. The button is off from the
 * start of the chain until its end.
 */
using UnityEngine;
using System.Collections;

public class Cell_EquipUpgradeMaterial : Cell_ItemDefaultInfo
{
    public UISprite AddIcon;

    int Index;
    System.Action _callback;

    public override CommonObj UserObj
    {
        get { return base.UserObj; }
        set
        {
            base.UserObj = value;
            // Any object that is not an Item, including null, counts as empty and shows the add
            // icon.
            this.AddIcon.cachedGameObject.SetActive((this.UserObj as Item) == null);
        }
    }

    ParticleControl MaterialTailParticle;
    ParticleControl MaterialBoomParticle;        

    bool IsCircleEffectSound = false;

    protected override void onInit()
    {
        base.onInit();

        // Both particle children are created once here. onEnter and StopEffect stop them, and the
        // finish stages play them.
        GameObject ParticleObj = Resources.Load("Prefabs/Particle/BattleResultParticle") as GameObject;
        
        MaterialTailParticle = NGUITools.AddChild(cachedGameObject, ParticleObj).GetComponent<ParticleControl>();

        ParticleObj = Resources.Load("Prefabs/Particle/UpgradeBoomEffect") as GameObject;

        MaterialBoomParticle = NGUITools.AddChild(cachedGameObject, ParticleObj).GetComponent<ParticleControl>();

        ButtonActive(true);
    }

    protected override void onEnter()
    {
        base.onEnter();

        MaterialTailParticle.Stop();
        MaterialBoomParticle.Stop();
    }

    public void StopEffect()
    {
        MaterialTailParticle.Stop();
        MaterialBoomParticle.Stop();
        StopCoroutine("RotateRoutine");
    }

    /// <summary>
    /// _Index delays the spin start by 0.3 s per index, so slot 2 waits 0.6 s, and callback runs
    /// once the final move ends.
    /// </summary>
    public void UpgradeAnimation(Vector3 MovePos, Vector3 FinishPos, int _Index, System.Action callback, Color BoomColor)
    {
        ButtonActive(false);

        // The trail takes the current object's rarity colour, so UserObj must be set before this
        // call.
        MaterialTailParticle.GetComponent<ParticleSystem>().startColor = SingleInstance<GameManager>.Instance.getRarityLabelColor(UserObj.ObjectRarity);
        MaterialBoomParticle.GetComponent<ParticleSystem>().startColor = BoomColor;

        Index = _Index;
        _callback = callback;
        Hashtable CircleHash = new Hashtable();

        CircleHash.Add("looptype", iTween.LoopType.none);
        CircleHash.Add("islocal", true);
        CircleHash.Add("easetype", iTween.EaseType.easeOutQuart);
        CircleHash.Add("delay", 0f);
        CircleHash.Add("time", 1f);
        CircleHash.Add("position", MovePos);
        CircleHash.Add("oncompletetarget", cachedGameObject);
        CircleHash.Add("oncomplete", "onFinishMoveEvent");

        iTween.MoveTo(cachedGameObject, CircleHash);
    }

    /// <summary>
    /// iTween calls this by name when the move completes, so the string passed as oncomplete must
    /// match this method's name.
    /// </summary>
    void onFinishMoveEvent()
    {
        // 플레이 사운드
        StartCoroutine("RotateRoutine");

        

    }

    private IEnumerator RotateRoutine()
    {
        IsCircleEffectSound = true;

        yield return new WaitForSeconds(Index * 0.3f);
        Hashtable CircleHash = new Hashtable();
        CircleHash.Add("looptype", iTween.LoopType.none);
        CircleHash.Add("easetype", iTween.EaseType.easeInExpo);
        CircleHash.Add("time", 0.3f);
        CircleHash.Add("delay", 0f);
        CircleHash.Add("onupdatetarget", cachedGameObject);
        CircleHash.Add("onupdate", "onUpdateRotateAcceleration");
        CircleHash.Add("from", 1f);
        CircleHash.Add("to", 5f);

        CircleHash.Add("oncompletetarget", cachedGameObject);
        CircleHash.Add("oncomplete", "onFinishAcceleration");

        // Ramps RotateAcceleration from 1 to 5 over 0.3 s through onUpdateRotateAcceleration, then
        // calls onFinishAcceleration.
        iTween.ValueTo(cachedGameObject, CircleHash);

        float OldTime = Time.realtimeSinceStartup;
        int Count = -1;

        float AllRotate = 0;
        // The loop never exits on its own. It spins until StopEffect stops RotateRoutine by name,
        // or until the GameObject is deactivated or destroyed.
        while (true)
        {
            // The degrees turned this frame are real elapsed seconds times 360 times the rate, so
            // at rate 5 a 0.02 s frame turns 36 degrees regardless of Time.timeScale.
            float Rotate = (Time.realtimeSinceStartup - OldTime) * 360f * RotateAcceleration;
            cachedTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, (cachedTransform.localRotation.eulerAngles.z + Rotate)));
            if (IsCircleEffectSound)
            {
                AllRotate += Rotate;

                // Count starts at -1, so the first frame plays a sound at once. Another plays each
                // time AllRotate crosses 360, 720 and so on, with at most one per frame.
                if(Count != (int)AllRotate / 360)
                {
                    Count++;
                    SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Upgrade", "effect_upgrade_circle");
                }
            }

            OldTime = Time.realtimeSinceStartup;

            

            yield return null;
        }
    }

    float RotateAcceleration = 1;

    void onUpdateRotateAcceleration(float value)
    {
        RotateAcceleration = value;
    }

    void onFinishAcceleration()
    {
        StartCoroutine(StartFinishEvent());
    }

    IEnumerator StartFinishEvent()
    {
        // Half a second after full speed, turn sounds stop while the spin keeps running during the
        // move.
        yield return new WaitForSeconds(0.5f);

        IsCircleEffectSound = false;

        MaterialTailParticle.Play();

        // Passes the target (-495, 167, 0), a randomised Vector2 (current x plus 150-250, y 167
        // plus 20-40), 0.7 and onFinishMove.
        StaticCoroutine.Instance.setPoinyToMove(this, cachedTransform.localPosition, new Vector3(-495, 167, 0), new Vector2(cachedTransform.localPosition.x + UnityEngine.Random.Range(150f, 250f), 167 + UnityEngine.Random.Range(20f, 40f)), 0.7f, onFinishMove);

        Hashtable CircleHash = new Hashtable();        

        CircleHash.Add("looptype", iTween.LoopType.none);
        CircleHash.Add("easetype", iTween.EaseType.easeInCubic);
        CircleHash.Add("time", 0.7f);
        CircleHash.Add("delay", 0f);
        CircleHash.Add("islocal", true);
        // The shrink to zero lasts 0.7 s, matching the duration passed to the move above.
        CircleHash.Add("scale", new Vector3(0, 0, 1));
        iTween.ScaleTo(cachedGameObject, CircleHash);
    }

    void onFinishMove()
    {
        MaterialBoomParticle.Play();
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Upgrade", "effect_upgrade_eletronic");
        SingleInstance<PopupManager>.Instance.SetShakePopup(0.5f, 40);

        // The callback runs before the button is re-enabled, so it executes while input is still
        // off.
        if (_callback != null)
        {
            _callback();
        }

        ButtonActive(true);
    }
}

/*
 * Makes a sprite fall and flicker in an endless loop. setMoveEvent stores the area size and starts
 * the first run. Each run picks a random color, start x, drift, scale and rotation, then tweens a
 * value from 0 to 1. Each update of that value places and squashes the sprite, and completion
 * starts the next run. onInit must have cached the transform before setMoveEvent is called.
 */
using UnityEngine;
using System.Collections;

public class Cell_UserBattleModeArenaEffect : Common_Init {

    Transform CachedTrans;

    float _Width = 0.0f;
    float _Height = 0.0f;
    Vector3 StartPos = Vector3.zero;
    Vector3 MovePos = Vector3.zero;
    float StartScale = 0.0f;
    Vector3 StartRotate = Vector3.zero;
    Vector3 EndRotate = Vector3.zero;

    float SaveValue = 0.0f;

    public UISprite EffectSprite;


    protected override void onInit()
    {
        base.onInit();
        CachedTrans = this.transform;
    }

    public void setMoveEvent(float Width, float Height)
    {
        _Width = Width;
        _Height = Height;

        StartMoveEvent();
    }

    /// <summary>
    /// Every run first snaps to top center; the update callback then moves it along the chosen
    /// path.
    /// </summary>
    void StartMoveEvent()
    {
        CachedTrans.localPosition = new Vector3(0, _Height / 2, 0);

        float R = 0;
        float G = 0;
        float B = 0;

        // One channel is fixed at 184 and another at 36, and the third is random. The int
        // Random.Range excludes its maximum, so the third channel falls in 36..183.
        int Rand = Random.Range(0, 3);

        switch (Rand)
        {
            case 0:
                R = Random.Range(36, 184);
                G = 184;
                B = 36;
                break;
            case 1:
                R = 184;
                G = 36;
                B = Random.Range(36, 184);
                break;
            case 2:
                R = 36;
                G = Random.Range(36, 184);
                B = 184;
                break;
        }

        // The channels are floats, so dividing by 255 maps them into Color's 0..1 range.
        EffectSprite.color = new Color(R / 255, G / 255, B / 255, 1);


        float Width;
        Width = SingleInstance<PopupManager>.Instance.ScreenSize.x / 2;
        // The start x spans the whole screen width at the top edge. The end point is at the
        // bottom, within 100 units left or right of the start x.
        StartPos = new Vector3(Random.Range(-Width, Width), _Height / 2, 0);
        Vector3 EndPos = new Vector3(Random.Range(StartPos.x - 100, StartPos.x + 100), -_Height / 2, 0);

        // The offset is stored as start minus end, so the update subtracts a growing fraction of
        // it and reaches the end at value 1.
        MovePos = StartPos - EndPos;
        StartScale = Random.Range(0.7f, 1);

        StartRotate = new Vector3(0, 0, Random.Range(0, 360));

        // Smaller sprites fall more slowly: scale 1 takes 7 s and scale 0.7 takes 10 s.
        float Duration = 7 / StartScale;

        CachedTrans.localScale = new Vector3(StartScale, StartScale, StartScale);
        // Rotate is relative, so the random angles add up across runs instead of replacing each
        // other.
        CachedTrans.Rotate(StartRotate);

        SaveValue = 0;

        Hashtable arg = new Hashtable();

        arg.Add("looptype", iTween.LoopType.none);
        arg.Add("easetype", iTween.EaseType.linear);
        arg.Add("time", Duration);
        // The random start delay of up to 7 s staggers many instances that start together.
        arg.Add("delay", Random.Range(0, 7.0f));
        arg.Add("onupdatetarget", gameObject);
        arg.Add("onupdate", "onUpdateMoveEvent");
        arg.Add("oncompletetarget", gameObject);
        arg.Add("oncomplete", "onCompleteMoveEvent");
        arg.Add("from", 0f);
        arg.Add("to", 1f);

        iTween.ValueTo(gameObject, arg);
    }

    void onUpdateMoveEvent(float value)
    {
        CachedTrans.localPosition = StartPos - MovePos * value;

        // value×50 mod 2 runs through 0..2 twenty-five times per fall, so the y scale shrinks to 0
        // and grows back 25 times. For example, value 0.01 gives 0.5, which is half height.
        float ScaleValue = (value * 50) % 2;

        if (ScaleValue <= 1)
        {
            CachedTrans.localScale = new Vector3(StartScale, StartScale * (1 - ScaleValue), StartScale);
        }
        else
        {
            CachedTrans.localScale = new Vector3(StartScale, StartScale * (ScaleValue - 1), StartScale);
        }
    }

    /// <summary>
    /// Starting a new run on completion is what makes the loop endless.
    /// </summary>
    void onCompleteMoveEvent()
    {
        StartMoveEvent();
    }
}

/*
 * Slides a side menu between a closed and an open position with a 0.3-second tween. The current x
 * decides the direction of the slide, and an open or close sound plays to match. The menu icon is
 * flipped so it reflects the new state.
 */
using UnityEngine;

public class LobbyLeftMenu : MonoBehaviour
{
    public TweenPosition LeftMenuTween;
    public UISprite MenuSymbolIcon;

    public void onClickLeftMenu()
    {
        Vector3 localPosition = this.LeftMenuTween.cachedTransform.localPosition;
        // Any x at or left of -831 counts as closed, so a click there opens the menu to -571. Any
        // other x, including one caught mid-slide, sends it back to -831.
        if (localPosition.x <= -831f)
        {
            SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Open", false, 1f);
            this.LeftMenuTween.ResetToBeginning();
            // The tween starts from wherever the menu is now, so a click during a slide reverses
            // it without a jump.
            this.LeftMenuTween.from = localPosition;
            this.LeftMenuTween.to = new Vector3(-571f, localPosition.y, localPosition.z);
            this.LeftMenuTween.duration = 0.3f;
            this.LeftMenuTween.Play();
            this.MenuSymbolIcon.flip = UIBasicSprite.Flip.Horizontally;
        }
        else
        {
            SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Close", false, 1f);
            this.LeftMenuTween.ResetToBeginning();
            this.LeftMenuTween.from = localPosition;
            this.LeftMenuTween.to = new Vector3(-831f, localPosition.y, localPosition.z);
            this.LeftMenuTween.duration = 0.3f;
            this.LeftMenuTween.Play();
            this.MenuSymbolIcon.flip = UIBasicSprite.Flip.Nothing;
        }
    }
}

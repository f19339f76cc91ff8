/*
 * Shows a celebratory popup with an icon, two titles, pulsing rings, confetti and a sound, and can
 * reveal a tap-to-hide button later. The delegate given to showPopup is stored and runs only when
 * the player taps hide, after hidePopup has reset the popup.
 */
using UnityEngine;

public class CongratsTextWithIconPopup : MonoBehaviour
{
    #region STANDARD_METHODS

    public UI2DSprite icoSprite;
    public UILabel lBottomTitle;
    public UILabel lTitle;

    public RapidShowScript btnTapToHide;
    public TORVOROStartStopParticleScript playConfeti;

    public TORVOROShowScript pulseOne;
    public TORVOROShowScript pulseTwo;

    private Animator animatorSprite;

    private OnEndParticleSystemDelegate endDelegate;

    public void showPopup(Sprite actionSprite, string bottomTitle, string topTitle, bool isBtnHideEnabled, OnEndParticleSystemDelegate finishDelegate = null)
    {
        gameObject.SetActive(true);

        btnTapToHide.reset();
        btnTapToHide.gameObject.SetActive(false);

        endDelegate = finishDelegate;

        lBottomTitle.text = bottomTitle;
        lTitle.text = topTitle;
        icoSprite.sprite2D = actionSprite;

        pulseOne.playBouncing(new Vector3(0.9f, 0.9f, 1), Vector3.one, 2f);
        pulseTwo.playBouncing(new Vector3(0.87f, 0.87f, 1), Vector3.one, 1.7f);

        // Clears coroutines left from an earlier showing before the new animations start.
        StopAllCoroutines();

        if (animatorSprite == null)
        {
            animatorSprite = icoSprite.gameObject.GetComponent<Animator>();
        }

        // Restarts the unlock animation from its first frame on every showing.
        animatorSprite.Play("showNewUnlockedSpriteAnim", 0, 0f);

        if (isBtnHideEnabled)
        {
            // The hide button fades in after a delay of 1200 run on the GC host, then starts
            // bouncing.
            TORVOROThread.onPostStart(GC.@get(), 1200, () =>
            {
                btnTapToHide.playFadeIn(() =>
                {
                    btnTapToHide.gameObject.SetActive(true);
                    btnTapToHide.playBouncing(Vector3.one, new Vector3(0.9f, 0.9f, 1), 2f);
                });
            });
        }
        
        FactorySound.factory().playFoundNewItem();

        // The confetti is stopped again when its playback reports finished.
        playConfeti.playParticles(() =>
        {
            playConfeti.stopParticles();
        });
    }

    /// <summary>
    /// Overload that always enables the hide button.
    /// </summary>
    public void showPopup(Sprite actionSprite, string bottomTitle, string topTitle, OnEndParticleSystemDelegate finishDelegate = null)
    {
        showPopup(actionSprite, bottomTitle, topTitle, true, finishDelegate);
    }

    public void hidePopup()
    {
        playConfeti.stopParticles();
        gameObject.SetActive(false);
        btnTapToHide.reset();
        pulseOne.reset();
        pulseTwo.reset();

        // The icon scale is zeroed so the next showing's animation starts from hidden.
        icoSprite.transform.localScale = Vector3.zero;
    }

    public void onClickedHidePopup()
    {
        hidePopup();

        if (endDelegate != null)
        {
            endDelegate();
        }
    }

    #endregion
}

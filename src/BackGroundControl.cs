/*
 * Turns the celebration on and off as one unit: both animators get the same ShowPanel flag, and
 * both confetti systems, children included, play or stop together.
 */
using UnityEngine;

public class BackGroundControl : MonoBehaviour
{
    /// <summary>
    /// The parameter name is hashed once here, so each SetBool call skips a string lookup.
    /// </summary>
    private int animShowPanel = Animator.StringToHash("ShowPanel");
    public float AnimationDuration = 4.0f;
    public Animator BackgroundAnimator;
    public Animator BoothAnimator;
    public ParticleSystem ConfettiLeft;
    public ParticleSystem ConfettiRight;

    public void StartTheParty()
    {
        BackgroundAnimator.SetBool(animShowPanel, true);
        BoothAnimator.SetBool(animShowPanel, true);
        ConfettiLeft.Play(true);
        ConfettiRight.Play(true);
    }

    public void StopTheParty()
    {
        BackgroundAnimator.SetBool(animShowPanel, false);
        BoothAnimator.SetBool(animShowPanel, false);
        ConfettiLeft.Stop(true);
        ConfettiRight.Stop(true);
    }
}

/*
 * Moves a flap animation one notch at a time toward the index read from a TGControlAnimator. One
 * second after Start, initFlap measures the clip and starts animarFlaps every 0.1 s. When the
 * target differs and no step is running, animarFlaps moves one notch, plays the clip forward or
 * backward at speed 0.1, and schedules pararFlap for when the clip reaches that notch. pararFlap
 * saves the reached time and clears blocked, and 0.2 s later StopSounds swaps the flap sound for a
 * ding.
 */
using UnityEngine;

public class FlapManager : MonoBehaviour
{
    public float[] flaps;
    public AudioSource flapSound;
    public AudioSource dingSound;

    [HideInInspector]
    public int flapToBe;

    private int flap;
    private int ctd;

    private int qtde;
    private int FLAP_UP = 1;
    private int FLAP_DOWN = 2;
    private int FLAP_EQUAL = 0;
    private float time;
    private float speed = 0.1f;
    /// <summary>
    /// Set while a step plays. New targets wait until pararFlap clears it, so a jump of several
    /// notches takes several steps.
    /// </summary>
    private bool blocked;
    private float length;

    [HideInInspector]
    public TGControlAnimator controlFlaps;
    private Animation animAirplane;
    public string animationName;

    private void Start()
    {
        this.flapToBe = this.flap;
        this.animAirplane = this.gameObject.GetComponentInChildren<Animation>();
        this.controlFlaps = this.gameObject.GetComponentInChildren<TGControlAnimator>();
        this.qtde = this.flaps.Length;
        Invoke("initFlap", 1f);
    }
    private void initFlap()
    {
        // length is the real seconds for the whole clip at speed 0.1. For example, a 2 s clip
        // gives 20 s.
        this.length = this.animAirplane[this.animationName].length / this.speed;
        this.InvokeRepeating("animarFlaps", 0.1f, 0.1f);
    }

    private void animarFlaps()
    {
        this.ctd++;
        int action = this.FLAP_EQUAL;

        this.flapToBe = this.controlFlaps.flapsIndex;
        if (this.flapToBe != this.flap && !this.blocked)
        {
            if (this.flapToBe > this.flap)
            {
                action = this.FLAP_UP;
            }
            else if (this.flapToBe < this.flap)
            {
                action = this.FLAP_DOWN;
            }

            if (action != this.FLAP_EQUAL)
            {

                this.blocked = true;

                var oldFlap = this.flap;


                if (action == this.FLAP_UP)
                {
                    // Up one notch, held at the last index qtde - 1.
                    this.flap = (this.flap + 1 >= this.qtde) ? this.flap : this.flap + 1;
                }
                else
                {
                    this.flap = (this.flap - 1 <= 0) ? 0 : this.flap - 1;
                }




                // Notches are spread evenly over the clip. With qtde 4, notch 2 gives 2 * (1/3) =
                // 0.667.
                float timeToBe = this.flap * (1f / (this.qtde - 1));

                this.CancelInvoke("pararFlap");

                // Stop time is the normalized distance times length. For example, 0.333 * 20 = 6.7
                // s.
                this.Invoke("pararFlap", Mathf.Abs(this.time - timeToBe) * this.length);


                // Leaving the first or last notch starts from the clip's start or end. Other
                // notches start from the time pararFlap saved.
                this.animAirplane[this.animationName].normalizedTime = oldFlap == 0 ? 0 : oldFlap == this.qtde - 1 ? 1 : this.time;

                if (action == this.FLAP_UP)
                {
                    this.animAirplane[this.animationName].speed = this.speed;
                }
                else
                {
                    this.animAirplane[this.animationName].speed = -this.speed;
                }

                this.animAirplane.Play(this.animationName);
                if (!this.flapSound.isPlaying)
                {
                    this.flapSound.Play();
                }

                // A step starting within 0.2 s of the last stop keeps the flap sound going and
                // skips the ding.
                this.CancelInvoke("StopSounds");
            }
        }

        if(!GameCamera.isCameraCockpit)
        {
           this.flapSound.pitch = 1f;
           this.flapSound.volume = 0.6f;
           this.dingSound.volume = this.flapSound.volume;

        } else {
			this.flapSound.pitch = 0.8f;
			this.flapSound.volume = 0.4f;
			this.dingSound.volume = this.flapSound.volume;


        }
    }

    private void StopSounds()
    {
        this.flapSound.Stop();
        this.dingSound.Play();
    }

    public void pararFlap()
    {
        // Saved so the next step starts where this one ended.
        this.time = this.animAirplane[this.animationName].normalizedTime;
        this.animAirplane.Stop(this.animationName);
        this.Invoke("StopSounds", 0.2f);
        this.blocked = false;
    }
}

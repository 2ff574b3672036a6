/*
 * Steps a named clip on a child Animation toward a target taken from elevator input, one of ten
 * positions at a time. Every 0.1 s animarFlaps picks a direction and plays the clip from the last
 * stop. It then schedules pararFlap to stop the clip at the next position, and blocked holds off
 * new steps until that happens.
 */
using UnityEngine;

public class WingManager : MonoBehaviour {

    public string animationName;

    private int flap;
    [HideInInspector]
    public int flapToBe = 0;
    private int ctd;
    private int qtde;
    private int FLAP_UP = 1, FLAP_DOWN = 2, FLAP_EQUAL = 0;
    private float speed = 0.1f;
    private float time = 0;
    private bool blocked = false;
    private float length;
    private Animation animAirplane;
    private AirplaneController airplaneController;
    private TGPlaneControl planeControl;

    void Start()
    {
        flapToBe = flap;
        animAirplane = this.gameObject.GetComponentInChildren<Animation>();
        qtde = 10;
        Invoke("initFlap", 1f);
    }

    private void initFlap()
    {
        // Real seconds to play the whole clip at speed 0.1, so a 1 s clip gives 10.
        length = animAirplane[animationName].length / speed;
        airplaneController = this.GetComponent<AirplaneController>();
        planeControl = this.GetComponent<TGPlaneControl>();
        InvokeRepeating("animarFlaps", 0.1f, 0.1f);
    }

    private void animarFlaps()
    {
        ctd++;

        int flapMov = FLAP_EQUAL;
        // Below 100 IAS the target is 0; otherwise it is elevator input times ten, truncated, so
        // 0.57 gives 5.
        flapToBe = planeControl.IAS < 100 ? 0 : (int)(airplaneController.inputElevator * 10);
        if (flapToBe != this.flap)
        {
            if(!this.blocked)
            {
                if (flapToBe > this.flap)
                {
                    flapMov = FLAP_UP;
                } else if(flapToBe < this.flap)
                {
                    flapMov = FLAP_DOWN;
                }

                if (flapMov != FLAP_EQUAL)
                {
                    this.blocked = true;
                    int oldFlap = this.flap;
                    if (flapMov == FLAP_UP)
                    {
                        // Positions stay between 0 and qtde - 1, which is 9.
                        this.flap = this.flap + 1 >= this.qtde ? this.flap : this.flap + 1;
                    } else
                    {
                        this.flap = this.flap - 1 <= 0 ? 0 : this.flap - 1;
                    }

                    // Normalized clip time of the new position; step 1 of 9 is about 0.111.
                    float tempo = this.flap * (1f / (this.qtde - 1));

                    CancelInvoke("pararFlap");
                    // Stops the clip once it has travelled from the stored time to the new
                    // position; from 0 to 0.111 with length 10, that takes about 1.11 s.
                    Invoke("pararFlap", Mathf.Abs(this.time - tempo) * this.length);

                    // The end positions snap to 0 or 1, and other steps resume where pararFlap
                    // last stopped.
                    animAirplane[animationName].normalizedTime = oldFlap == 0 ? 0 : (oldFlap == this.qtde - 1 ? 1 : this.time);
                    if (flapMov == FLAP_UP)
                    {
                        animAirplane[animationName].speed = speed;
                    }
                    else
                    {
                        animAirplane[animationName].speed = -speed;
                    }
                    animAirplane.Play(animationName);
                }
            }
        }
    }

    public void pararFlap()
    {
        this.time = animAirplane[animationName].normalizedTime;
        animAirplane.Stop(animationName);
        this.blocked = false;
    }
}

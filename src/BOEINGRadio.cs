/*
 * Flips two images back and forth at random intervals of 0.5 to 1.9 s, rescheduling itself each
 * time so every interval is drawn anew.
 */
using UnityEngine;
using UnityEngine.UI;

public class BOEINGRadio : PainelCockpit {

    public Image img0;
    public Image img1;

    void Start () {
        img1.enabled = false;
        Invoke("changeRadioStatus", Random.Range(5, 20) / 10f);
    }

    void changeRadioStatus () {
        
        img0.enabled = !img0.enabled;
        img1.enabled = !img1.enabled;

        Invoke("changeRadioStatus", Random.Range(5, 20) / 10f);
    }

}

/*
 * Scrolls a RawImage's texture sideways by moving its uvRect x offset every frame and wrapping it
 * past 1. randomizeNewPos adds a one-off jump of 0.1–0.5.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundMenuMovement : MonoBehaviour {

    [SerializeField] public RawImage background;
    [SerializeField] public float scrollSpeed = 10;

    private Rect offset;
    private float jump;

	// Use this for initialization
	void Start () {
	    offset = new Rect(0, 0, 1, 1);
        InvokeRepeating("randomMove", 1f,1);

    }

    // Update is called once per frame
    void Update () {
        offset.x += Time.deltaTime * scrollSpeed + jump;
        // Reset after use, so each randomizeNewPos call shifts the image only once.
        jump = 0;
        if (offset.x > 1) {
            offset.x -= 1;
        }

        background.uvRect = offset;
    }

    void randomMove () {
        
    }

    public void randomizeNewPos()
    {
        jump = Random.Range(0.1f, 0.5f);
    }
}

/*
 * Slides a UI element to the right at 4500 canvas units per second and destroys it once its
 * anchored x reaches the canvas width from MenuController, 2560.
 */
using UnityEngine;

public class MoveRightAndDestroy : MonoBehaviour
{

    RectTransform thisTransform;
    float rightScreenSide;

    // Use this for initialization
    void Start()
    {
        thisTransform = GetComponent<RectTransform>();
        var menuController = FindObjectOfType<MenuController>();
        rightScreenSide = menuController.canvasX;
    }

    // Update is called once per frame
    void Update()
    {
        // Scaled by frame time, so at 60 frames a second it moves 75 units per frame.
        thisTransform.anchoredPosition = new Vector3(thisTransform.anchoredPosition.x + (4500 * Time.deltaTime), thisTransform.anchoredPosition.y);
        if (thisTransform.anchoredPosition.x >= rightScreenSide)
        {
            Destroy(gameObject);
        }
    }
}

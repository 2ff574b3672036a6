/*
 * Drives a persistent full-screen GUITexture overlay through a static singleton. Fade ramps alpha
 * from 0 to 1, then at full opacity sends eventTargetFunction to eventTarget and ramps back down.
 * FadeOut starts opaque, sends the message at once, and ramps down. While not idle, OnGUI applies
 * one variation step per call and resizes the overlay to the screen.
 */
using UnityEngine;

public class ScreenFade : MonoBehaviour {

	public 	GUITexture 	currentGUITexture;
	public	GameObject eventTarget;
	public		float 		alphaVariation;
	public		Camera 		currentCamera;
	public		string 		eventTargetFunction;

	private static	ScreenFade	instance;
	private enum 	Status		{idle,fade_in,fade_max,fade_out};
	private 		Status 		status	= Status.idle;
	private 		float 		variation;
	private 		Color 		color;
	private 			float 		speed = 3f;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		instance = this;
		// The overlay starts opaque, since white has alpha 1.
		currentGUITexture.color = Color.white;
	}

	// Use this for initialization
	void Start ()
	{
		SetSize ();
	}
	
	public static void SetDepth(int depth)
	{
		if(instance != null)
		{
			if(instance.currentCamera.depth != depth)
				instance.currentCamera.depth = depth;
		}
	}
	
	public static void FullDark()
	{
		if( instance != null)
		{
			instance.color  				 = Color.white;
			instance.currentGUITexture.color = instance.color;
		}
	}
	
	public static void FadeOut(GameObject eventTarget,string eventTargetFunction,float alphaVariation=0.05f)
	{

		if( instance != null)
		{
			// The step per OnGUI call is the argument times speed: the default 0.05 becomes 0.15,
			// so fading from 1 to 0 takes seven steps.
			alphaVariation *= instance.speed;
			FullDark ();
			instance.alphaVariation					= alphaVariation;
			instance.eventTargetFunction			= eventTargetFunction;
			instance.color 							= Color.white;
			instance.variation 						= -instance.alphaVariation;
			instance.status 						= Status.fade_out;

			// The message goes out before any fading, and the stored eventTarget is left
			// unchanged.
			if(eventTarget != null)
				eventTarget.SendMessage(eventTargetFunction);
		}
	}

	public static void Fade(GameObject eventTarget,string eventTargetFunction,float alphaVariation=0.05f)
	{
		if( instance != null)
		{
			alphaVariation *= instance.speed;
			instance.eventTarget 					= eventTarget;
			instance.alphaVariation					= alphaVariation;
			instance.eventTargetFunction			= eventTargetFunction;
			instance.color 							= Color.white;
			instance.color.a 						= 0;
			instance.variation 						= instance.alphaVariation;
			instance.status 						= Status.fade_in;
		}
	}
	
	void SetSize()
	{
		Rect pixelInset 	= currentGUITexture.pixelInset;
		// Overshoots the screen by 10 pixels and centers the inset: at 1920x1080 it gets x -965, y
		// -545, width 1930, height 1090.
		int width 	= Screen.width + 10;
		int height 	= Screen.height + 10;
		
		pixelInset.x 		= -width/2;
		pixelInset.y 		= -height/2;
		pixelInset.width 	= width;
		pixelInset.height 	= height;
		
		currentGUITexture.pixelInset = pixelInset;
	}

	void OnGUI () 
	{

		if(status != Status.idle)
		{
			color.a += variation;

			if(status == Status.fade_in)
			{
				if(color.a >= 1)
				{
					color.a = 1;
					status = Status.fade_max;
				}
			}
			else
			if(status == Status.fade_max)
			{
				if(eventTarget != null)
				{
					// The callback fires once on reaching full opacity, and the negated step then
					// ramps alpha back down.
					eventTarget.SendMessage( eventTargetFunction );

					variation 	= -variation;
					status 		= Status.fade_out;
				}
			}
			else
			if(status == Status.fade_out )
			{
				if(color.a <= 0)
				{
					color.a = 0;
					status = Status.idle;
				}
			}
			
			currentGUITexture.color = color;
			
			SetSize();
		}
    
	}
}

/*
 * Shows a loading screen while the scene named in SceneToLoad loads asynchronously, so SceneToLoad
 * must be set before this scene starts. Start hides the banner, pauses the game and audio, makes
 * the ScreenFade overlay opaque and raises its camera to depth 99. It then shows the next tip in
 * rotation and updates a percentage readout each frame until loading finishes.
 */
using UnityEngine;
using System.Collections;

public class LoadingScene : MonoBehaviour
{
    public static string SceneToLoad = string.Empty;

    public TextMesh completion;
    public TextMesh tip;

    private float percent = 0;


    static float lastPercent = 0;

    private string[] tipText = {
	"Get ready for the best flight simulator experience!",
	"Use flaps to increase lift. Use max flaps for landings.",
	"The FULL GAME Pack is the best option to save money.\nYou will also earn all future aicrafts we add on updates.",
	"PAPI LIGHTS\n2 yellow and 2 red lights: perfect approach altitude",
	"All airplanes have a 3D, fully functional cockpit.",
	"10.000+ airports for you to choose \non FREE FLIGHT mode.",
	"Local Time on Time and Weather button set your flight \nhour and date to the same as in your device.",
	"You can revive your aircraft in case of an explosion.\nAll you have to do is wait for the end of the video.",
	"Gear up to reduce drag and add more speed to your flight.",
	"You can turn your lights on/off on Light button\nduring the game.",
	"The paid version comes with many aircrafts included!",
	"The updates are done weekly. We have the best\n3D graphics of a real simulation.",
	};

    public float maxXScale = 32f;

	public static string debugger = "";

    IEnumerator Start ()
    {
        // Start loading it:
        // Sempre desligar o banner

        TGMediation.HideBanner ();
		TGMediation.PauseGame ();


        ScreenFade.FullDark ();

        ScreenFade.SetDepth ( 99 );
        // The tip index is kept across loads in PlayerPrefs; a missing key reads as 0, and
        // negative values are clamped to 0.
        int indiceTip = PlayerPrefs.GetInt ( "TIP_INDICE" );
        indiceTip = indiceTip <= 0 ? 0 : indiceTip;
		tip.text = tipText [indiceTip];

		// Advances and wraps the index for the next load: with 12 tips, index 11 stores 0.
		indiceTip = indiceTip+1 >= tipText.Length ? 0 : indiceTip+1;
		PlayerPrefs.SetInt ( "TIP_INDICE" , indiceTip );


        AudioListener.pause = true;
        System.GC.Collect ();

		lastPercent = 0;

        AsyncOperation async = Application.LoadLevelAsync ( SceneToLoad );
        while ( !async.isDone )
        {
			// Keeps the readout from going backwards; lastPercent is reset above so each load
			// starts at 0. A progress of 0.9 shows " 90%".
			percent = async.progress < lastPercent ? lastPercent : async.progress;
            completion.text = " " + (int) ( percent * 100 ) + "%";
			lastPercent = percent;
			yield return null;
        }

        yield return async;

    }


}

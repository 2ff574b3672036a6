using UnityEngine;

/// <summary>
/// Initializes the game-over dialog, ATC HUD and shadow manager at start; each must be present in
/// the scene.
/// </summary>
public class TGForcePlay : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameOverDialog game = FindObjectOfType<GameOverDialog>();
		game.Initialize (null);

		HUDATC hud = FindObjectOfType<HUDATC> ();
		hud.Initialize ();

		ShadowManager shadow_manager = FindObjectOfType<ShadowManager> ();
		shadow_manager.Initialize ();
	}
	
	// Update is called once per frame
	void Update () {
	}
}

// The Loading scene: LoadingScene with its completion and tip texts. The Player prints the tip it shows.
using UnityEngine;

namespace Player.Scenes
{
	public static class Loading
	{
		public static void Build()
		{
			var loading = Scenes.Build.Add<LoadingScene>("LoadingScene");
			loading.completion = Scenes.Build.Add<TextMesh>("Completion", loading.transform);
			loading.tip = Scenes.Build.Add<TextMesh>("Tip", loading.transform);
			loading.gameObject.AddComponent<TipPrinter>();
		}

		// Starts after LoadingScene.Start, which sets the tip.
		class TipPrinter : MonoBehaviour
		{
			void Start() { Debug.Log("Tip: " + GetComponent<LoadingScene>().tip.text.Replace("\n", " ")); }
		}
	}
}

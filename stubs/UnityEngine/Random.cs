// Stand-in for the Unity engine: Random.
namespace UnityEngine {
	public static class Random {
		static readonly System.Random rng = new System.Random();

		/// <summary>
		/// Never 1 here; Unity's value can be 1.
		/// </summary>
		public static float value { get { return rng.NextSingle(); } }

		public static int Range(int min, int max) { return min < max ? rng.Next(min, max) : min; }
		public static float Range(float min, float max) { return min + (max - min) * rng.NextSingle(); }
	}
}

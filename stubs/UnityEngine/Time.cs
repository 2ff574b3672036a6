// Stand-in for the Unity engine: Time, advanced by the player loop.
namespace UnityEngine
{
	public static class Time
	{
		static float frameDelta;
		internal static bool inFixedStep;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		/// <summary>
		/// Unlike Unity, which gives fixedTime here during a fixed step, time ignores inFixedStep.
		/// </summary>
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; private set; }

		internal static void BeginFrame(float dt)
		{
			frameCount++;
			unscaledTime += dt;
			frameDelta = dt * timeScale;
			time += frameDelta;
			timeSinceLevelLoad += frameDelta;
		}

		internal static void Reset()
		{
			frameDelta = 0f; time = 0f; unscaledTime = 0f; timeSinceLevelLoad = 0f;
			timeScale = 1f; fixedDeltaTime = 0.02f; inFixedStep = false;
		}
	}
}

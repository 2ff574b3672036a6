// Stand-in for the Time of Day plug-in: the weather manager holds the cloud and atmosphere settings; nothing is rendered.
using UnityEngine;

public class TOD_WeatherManager : MonoBehaviour
{
	public enum CloudType { None, Few, Scattered, Broken, Overcast }
	public enum AtmosphereType { Clear, Storm }

	public CloudType Clouds = CloudType.None;
	public AtmosphereType Atmosphere = AtmosphereType.Clear;
}

/*
 * Loads the build's publishing settings once, when this component wakes, and keeps them in a
 * static field that any code can read. The settings are a binary-serialized PublishingPlatform
 * read from the "PlatformConfig" resource, and PublishingPlatformBinder limits which types the
 * data may name. The component survives scene loads. The static arrays list the aircraft and
 * cockpit asset names for each edition. DebugPrint reads the loaded settings, so it has to run
 * after Awake has loaded them.
 */
using UnityEngine;
using UnityEngine.UI;

using System.IO;
using System.Runtime.Serialization;
using System.Collections.Generic;              // List
using System.Runtime.Serialization.Formatters.Binary; //This includes BinaryFormatter

/// <summary>
/// BinaryFormatter needs the Serializable attribute, and it stores fields by name. If a field is
/// renamed or removed, the stored data no longer matches that field.
/// </summary>
[System.Serializable]
public class PublishingPlatform
{
	/// <summary>
	/// Enum values are stored as their numbers, so changing an existing number changes what stored
	/// data means.
	/// </summary>
	public enum TextureType
	{
		DontCompress = 0,
		ETC1 = 1,
		ATC = 2,
		PVRTC = 3,
		DXT = 4,
		ASTC = 5,
		ETC2 = 6,
	}
	
	public enum DeviceType
	{
		FAT = 0,
		ARMv7 = 1,
		x86 = 2
	}
	
	public enum PlatformFamily
	{
		AppleIOS = 0,
		AppleMacOSX = 1,
		AndroidGooglePlay = 2,
		AndroidAmazon = 3,
		WindowsPhone = 4,
		Windows10 = 5
	}
	
	public enum PlatformType
	{
		Free = 0,
		Paid = 1,
		Premium = 2,
		Underground = 3
	}
	
	/// <summary>
	/// This initializer applies to instances created with new.
	/// </summary>
	public string platformName = string.Empty;
	public string applicationName;
	public string bundleID;
	public string applicationID;
	public string SKU;
	public string familyPackageName;
	public string applicationVersion;
	public string bundleCodeVersion;
	public string androidPublicKey;
	public string androidKeystorePassword;
	public string applicationIconPath;
	public string scriptingDefineSymbols;
	public string sulfix;
	public PlatformFamily platformFamily;
	public PlatformType platformType;
	public DeviceType deviceType;
	public string googleAnalyticsTrackingCode;
	public TextureType textureType;
	public bool commited;
}

/// <summary>
/// Lets deserialization resolve only PublishingPlatform itself and the enums nested in it. Any
/// other type name throws a SerializationException, which DeserializePlatformConfig catches and
/// logs.
/// </summary>
sealed class PublishingPlatformBinder : SerializationBinder
{
	public override System.Type BindToType(string assemblyName, string typeName)
	{
		// The assembly name is ignored, and the type is looked up in PublishingPlatform's own
		// assembly. Data written under a different assembly name still resolves here.
		System.Type type = typeof(PublishingPlatform).Assembly.GetType(typeName);
		if (type != null && (type == typeof(PublishingPlatform) || type.DeclaringType == typeof(PublishingPlatform)))
			return type;
		throw new SerializationException("Unexpected type in PlatformConfig: " + typeName);
	}
}

public class PublishSettingsController : MonoBehaviour {
	
	/// <summary>
	/// Static arrays are initialized when the class is first used, so these are readable without an
	/// instance and before any Awake runs.
	/// </summary>
	public static string[] freeAirplanesToCopy = {"cezna_172", "foker_dreidcke_1", "fighter_15", "fighter_22", "fighter_117"};
    public static string[] paidAirplanesToCopy = {"arbus_318_asiaarways", "boing_777_200lr_france_air", "embrar_175_azil", "fighter_14", "corair_fu41_world_war_2", "boing_757_200f_dlh", "boing_747_vc25_united_states_of_america", "spitfire_super_world_war_2", "bart_g58", "leerjet_60xl_bombard"};
    public static string[] premiumAirplanesToCopy = {"arbus_319_della_airlines", "arbus_320_usa_airways", "arbus_321_emarites", "arbus_380_700_lifthanza", "arbus_380_800_quanta", "arbus_380_neo_emarites", "boing_747_8i_lifthanza", "boing_747_200_britain_airways", "boing_747_400_della_airlines", "boing_747_cargo_ubs", "boing_747_sac", "boing_747_sofia", "boing_757_200_unified", "boing_757_300_america_airlines", "boing_777_9x_kml_airlines", "boing_777_200_britain_airways", "boing_777_200f_febex", "boing_777_300_america", "cezna_182", "corair_fu41_after_world_war", "drone_mk9_guardian", "drone_mk9_predator", "drone_mk9_reaper", "embrar_170_virgo", "embrar_190_brazil_aero_force", "embrar_195_taw_airlines", "leerjet_70_ambulance_911", "leerjet_75_black_vip", "richtofe_red_baron_war_1", "space_shutler_atantis", "space_shutler_challeng", "space_shutler_columb", "space_shutler_discover", "space_shutler_endvour", "zero_a6_mitshu", "supersonic_concord", "sopwith_kamel", "me_109", "p51"};
    /// <summary>
    /// These cockpit lists are split into free, paid and premium, the same editions as the aircraft
    /// lists above.
    /// </summary>
    public static string[] freeCockpitsToCopy = {"cockpit_cessna", "cockpit_redbaronww2", "cockpit_fighter"};
    public static string[] paidCockpitsToCopy = {"cockpit_airbus", "cockpit_boeing", "cockpit_embraer", "cockpit_corsairf4u1a", "cockpit_spitfire", "cockpit_baron", "cockpit_learjet"};
    public static string[] premiumCockpitsToCopy = {"cockpit_drone", "cockpit_spaceshuttle", "cockpit_ww2_zero", "cockpit_kamel", "cockpit_me109", "cockpit_p51"};

	// Singleton	
	public static PublishingPlatform publishingPlatform;

	/// <summary>
	/// Awake runs before any Start, so the settings are loaded before other components' Start
	/// methods read them.
	/// </summary>
	void Awake()
    {
		DontDestroyOnLoad(gameObject);
		
		// Deserialize Publish Platform Configuration
		DeserializePlatformConfig();
	}

    /// <summary>
    /// publishingPlatform must already be loaded; if it is still null, the first field access
    /// throws.
    /// </summary>
    public static void DebugPrint()
	{ 
		string s = "--------------------------------------------\nPublishSettingsController: DebugPrint()";
		s+= "\nPublishingPlatform.platformName = " + publishingPlatform.platformName;
		s+= "\nPublishingPlatform.applicationName = " + publishingPlatform.applicationName;
		s+= "\nPublishingPlatform.bundleID = " + publishingPlatform.bundleID;
		s+= "\nPublishingPlatform.applicationID = " + publishingPlatform.applicationID;
		s+= "\nPublishingPlatform.SKU = " + publishingPlatform.SKU;
		s+= "\nPublishingPlatform.familyPackageName = " + publishingPlatform.familyPackageName;
		s+= "\nPublishingPlatform.applicationVersion = " + publishingPlatform.applicationVersion;
		s+= "\nPublishingPlatform.bundleCodeVersion = " + publishingPlatform.bundleCodeVersion;
		s+= "\nPublishingPlatform.androidPublicKey = " + publishingPlatform.androidPublicKey;
		// The password is never logged: the line shows eight asterisks when one is set and stays
		// empty when it is not.
		s+= "\nPublishingPlatform.androidKeystorePassword = " + (string.IsNullOrEmpty(publishingPlatform.androidKeystorePassword) ? string.Empty : "********");
		s+= "\nPublishingPlatform.applicationIconPath = " + publishingPlatform.applicationIconPath;
		s+= "\nPublishingPlatform.scriptingDefineSymbols = " + publishingPlatform.scriptingDefineSymbols;
		s+= "\nPublishingPlatform.sulfix = " + publishingPlatform.sulfix;
		s+= "\nPublishingPlatform.platformFamily = " + publishingPlatform.platformFamily.ToString();
		s+= "\nPublishingPlatform.deviceType = " + publishingPlatform.deviceType.ToString();
		s+= "\nPublishingPlatform.platformType = " + publishingPlatform.platformType.ToString();
		s+= "\nPublishingPlatform.googleAnalyticsTrackingCode = " + publishingPlatform.googleAnalyticsTrackingCode;
		s+= "--------------------------------------------\n";
		Debug.Log(s);
	}
	
	/// <summary>
	/// Resources.Load takes the path without its extension, so this reads PlatformConfig.bytes from
	/// a Resources folder. If the file is missing or fails to deserialize, an error is logged and
	/// publishingPlatform keeps its previous value, which is null on the first run.
	/// </summary>
	public void DeserializePlatformConfig()
	{
		TextAsset bindata = Resources.Load("PlatformConfig") as TextAsset;
		// A UnityEngine.Object tests false when it is null, so a missing resource takes the else
		// branch.
		if(bindata) {
			try {
				Stream stream = new MemoryStream(bindata.bytes);
				BinaryFormatter bf = new BinaryFormatter();
				// The binder is set before Deserialize so that every type name in the data passes
				// through BindToType.
				bf.Binder = new PublishingPlatformBinder();
				publishingPlatform = (PublishingPlatform)bf.Deserialize(stream);
				stream.Close();
			}
			catch (System.Exception e) {
				Debug.LogError("PlatformConfig.bytes Exception: "+e.Message);
			}
		} else {
			Debug.LogError("PlatformConfig.bytes not found");
		}
	}
}

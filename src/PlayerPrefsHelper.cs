/*
 * Stores and reads menu progress through PlayerPrefs: mission status, last airplane and city, fuel
 * and purchase receipts.
 */
using UnityEngine;

public class PlayerPrefsHelper
{

    public static void SetMissionStatus(string airplaneName, string missionName, MissionStatus status)
    {
        PlayerPrefs.SetInt(airplaneName + "_" + missionName, (int)status);
    }

    public static MissionStatus GetMissionStatus(string airplaneName, string missionName)
    {
        // The key joins airplane and mission names with "_"; a mission with no saved value reads
        // as status 1.
        return (MissionStatus)PlayerPrefs.GetInt(airplaneName + "_" + missionName, 1);
    }

    public static void SetLastAirplane(string airplaneGroupName, string airplaneName)
    {
        PlayerPrefs.SetString("LASTPLAYEDGROUP", airplaneGroupName);
        PlayerPrefs.SetString("LASTPLAYEDAIRPLANE", airplaneName);
    }

    public static string GetLastAirplaneGroup()
    {
        return PlayerPrefs.GetString("LASTPLAYEDGROUP", string.Empty);
    }

    public static string GetLastAirplane()
    {
        return PlayerPrefs.GetString("LASTPLAYEDAIRPLANE", string.Empty);
    }

    public static void SetLastCity(string city)
    {
        PlayerPrefs.SetString("LASTCITY", city);
    }

    public static string GetLastCity()
    {
        // With no saved city the default "newyork" is returned.
        return PlayerPrefs.GetString("LASTCITY", "newyork");
    }

    /// <summary>
    /// Premium subscribers always get 10; everyone else gets the saved reward count.
    /// </summary>
    public static int GetFuel()
    {
        var premium = PlayerPrefs.GetInt(InAppManager.IAP_PREMIUM_SUBSCRIBE);
        if (premium == 0)
        {
            return TGMediation.GetRewardCount();
        }
        else
            return 10;
    }

    public static void SetItemReceipt(string bundleId, string receipt)
    {
        // Each receipt is kept under its bundle id plus "_receipt", and reading a missing one
        // gives an empty string.
        PlayerPrefs.SetString(bundleId + "_receipt", receipt);
    }

    public static string GetItemReceipt(string bundleId)
    {
        return PlayerPrefs.GetString(bundleId + "_receipt", string.Empty);
    }
}

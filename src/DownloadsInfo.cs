/*
 * Plain data holder for one download: store purchase details, target file and version, the menu
 * buttons it belongs to, download type, link and error count.
 */
using System.Collections.Generic;
using UnityEngine;

public class DownloadsInfo
{
    public string packageName;
    public string productId;
    public string purchaseToken;
    public string store;
    public string file;
    public int version;

    public MenuButtonCity cityButton;
    public MenuButtonFreeFlightCities freeFlightCityButton;
    public MenuButtonAirplane airplaneButton;
    public BundlesDownloader.DownloadType type;
    public string downloadLink;
    public int errorCount;

    public List<MenuButtonAirplane> airplaneButtonForCockpitDownloads;
}

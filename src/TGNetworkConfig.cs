/*
 * Plain data record pairing an ad network and ad type with its settings.
 */
using UnityEngine;

public class TGNetworkConfig
{
    public TGMediation.NetworkType network;
    public TGMediation.AdType adType;
    public int range;
    public string appid;
    public string zoneid;
}

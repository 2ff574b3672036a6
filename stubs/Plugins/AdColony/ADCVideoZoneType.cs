// Stand-in for the AdColony ads plug-in: the video zone kinds.
public enum ADCVideoZoneType { Interstitial, Rewarded }

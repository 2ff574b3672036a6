/*
 * Test that clears Unity's cache, downloads one file with WWW, yields each frame until the request
 * finishes, and logs the error text when one is reported.
 */
using UnityEngine;
using System.Collections;
using System;

public class DownloadTest : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(StartDownload());
	}
	
	IEnumerator StartDownload ()
	{
		Caching.CleanCache();
		string downloadurl = "http://cdn.example/ios/cities/1.0/sidney.bytes?Policy=YOUR_POLICY&Signature=YOUR_SIGNATURE&Key-Pair-Id=YOUR_KEY_PAIR_ID";
		WWW download = new WWW(downloadurl);
		
		while (!download.isDone)
		{
			yield return null;
		}
		
		if (download.isDone && (download.error == null || download.error.Trim().Length == 0))
		{
		}
		else
			Debug.LogError(download.error);
	}
}

/*
 * Makes a menu button step through dawn, day, dusk and night on each click, swapping its sprite to
 * match, and reports the chosen setting as an hour of the day.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonTime : MonoBehaviour
{
	private enum Time
	{
		Dawn,
		Day,
		Dusk,
		Night
	}

	public Sprite dawnImage;
	public Sprite dayImage;
	public Sprite duskImage;
	public Sprite nightImage;

	private UnityEngine.UI.Image myImage;
	private Time currentTime;
	private Dictionary<Time, int> timeValues;

	// Use this for initialization
	void Start()
	{
		currentTime = Time.Day;
		myImage = GetComponent<UnityEngine.UI.Image>();
		// Hour for each setting: dawn 6, day 12, dusk 18, night 0, so GetExpectedTime gives 12
		// right after Start.
		timeValues = new Dictionary<Time, int>(){ { Time.Dawn, 6 }, { Time.Day, 12 }, { Time.Dusk, 18 }, { Time.Night, 0 } };
	}

	public float GetExpectedTime()
	{
		return timeValues[currentTime];
	}

	public void Click()
	{
		// Each click moves one step along Dawn, Day, Dusk, Night and then back to Dawn.
		switch (currentTime)
		{
			case Time.Dawn:
				currentTime = Time.Day;
				myImage.sprite = dayImage;
				break;
			case Time.Day:
				currentTime = Time.Dusk;
				myImage.sprite = duskImage;
				break;
			case Time.Dusk:
				currentTime = Time.Night;
				myImage.sprite = nightImage;
				break;
			case Time.Night:
				currentTime = Time.Dawn;
				myImage.sprite = dawnImage;
				break;
		}
	}
    
    
}

/*
 * Disables the first AudioListener found in the scene just once, retrying each frame until one
 * exists, as long as remove is true.
 */
using UnityEngine;

public class RemoveAudioListerFromScene : MonoBehaviour
{

	public bool remove = true;
	bool alreadyRemoved;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(remove)
		{
			if (alreadyRemoved) return;
			AudioListener toRemove = FindObjectOfType<AudioListener>();
			if(toRemove != null)
			{
				toRemove.enabled = false;
				alreadyRemoved = true;
			}
		}
		
	}
}

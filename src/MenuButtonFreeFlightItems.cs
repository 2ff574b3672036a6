/*
 * Drives a free-flight menu item that shows an image, a label or both, and reports clicks to the
 * free-flight container found in Start. Image and Text components are looked up on first use and
 * cached. Both SetContent branches write to the first Text on this object or its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonFreeFlightItems : MonoBehaviour
{
	[HideInInspector]
	public MenuContainerFreeFlight.FreeFlightSubMenuOption myOption;
	[HideInInspector]
	public MenuContainerFreeFlight.FreeFlightButtonType myType;
	Image myImage;
	Text myText;
	MenuContainerFreeFlight parent;

	void Start()
	{
		parent = FindObjectOfType<MenuContainerFreeFlight>();
	}

	public void SetContent(Sprite image)
	{
		if (myImage == null)
		{
			myImage = GetComponent<Image>();
		}
		myImage.sprite = image;
	}
	
	public void SetContent(string text)
	{
		if (myOption == MenuContainerFreeFlight.FreeFlightSubMenuOption.Runway)
		{
			if (myText == null)
			{
				myText = GetComponentInChildren<Text>();
			}
			myText.text = text;
		}
		else
		{
			if (myText == null)
			{
				myText = GetComponentInChildren<Text>();
			}
			myText.text = text;
		}
	}
	
	public void SetContent(Sprite image, string text)
	{
		SetContent(image);
		SetContent(text);
	}
	
	public void OnClick()
	{
		// parent is assigned in Start, so a click before Start has run finds it null.
		parent.HandleMenuClick(this);
	}
}

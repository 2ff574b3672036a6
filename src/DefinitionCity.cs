/*
 * Holds a city's identity, price and ownership, plus two sets of top, left, right and bottom
 * values, the second set suffixed Meters. All of them are set from data-file entries through
 * SetValue.
 */
using UnityEngine;

public class DefinitionCity : ObjectDefinition {
	public int id;
	public string name;
	/// <summary>
	/// ButtonPlay finds a city by its name, ignoring case and spaces, and shows this displayName in
	/// the mission label.
	/// </summary>
	public string displayName;
	public int menuOrder;
	public bool owned;
	/// <summary>
	/// Stored as text, like an airplane's price.
	/// </summary>
	public string price;

	public float top;
	public float left;
	public float right;
	public float bottom;

	public float topMeters;
	public float leftMeters;
	public float rightMeters;
	public float bottomMeters;


	public override void SetValue (string parameterName, string value)
	{
		// Each entry must name a field exactly, or it throws. Numbers use int.Parse or
		// float.Parse, which throw on bad text; decimals take a point under any culture, so "1.5"
		// reads the same under a comma-decimal culture. Owned is true only for "true", ignoring
		// case and spaces.
		if (parameterName == "id")
			id = int.Parse(value);
		else if(parameterName == "name")
			name = value;
		else if(parameterName == "displayName")
			displayName = value;
		else if(parameterName == "menuOrder")
			menuOrder = int.Parse(value);
		else if(parameterName == "price")
			price = value;
		else if(parameterName == "owned")
			owned = (value.ToLower().Trim() == "true");
		else if(parameterName == "top")
			top = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		else if(parameterName == "left")
			left = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		else if(parameterName == "right")
			right = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		else if(parameterName == "bottom")
			bottom = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		else if(parameterName == "topMeters")
			topMeters = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		else if(parameterName == "leftMeters")
			leftMeters = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		else if(parameterName == "rightMeters")
			rightMeters = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		else if(parameterName == "bottomMeters")
			bottomMeters = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		else
			throw new System.Exception("Variable name : " + parameterName + " not expected.");
	}
}

/*
 * Holds a mission's name, display name, order, runways, destination city, distance and owned flag.
 * Data files fill it through SetValue, and ButtonPlay also builds one directly for free flight.
 */
using UnityEngine;


public class DefinitionMission : ObjectDefinition {
	/// <summary>
	/// Other code splits this on '_': the second part is shown after the city name and the third
	/// part is the city, so a name needs at least three parts.
	/// </summary>
	public string name;
	public string displayName;
	public int menuOrder;

	public string originRunway;
	public string destCity;
	public string destRunway;
	public float distance;
	public bool owned;


	public override void SetValue (string parameterName, string value)
	{
		// Unknown names throw; distance is parsed with float.Parse, and owned is true only for
		// "true", ignoring case and spaces.
		if (parameterName == "name")
			name = value;
		else if(parameterName == "displayName")
			displayName = value;
		else if(parameterName == "menuOrder")
			menuOrder = int.Parse(value);
		else if(parameterName == "originRunway")
			originRunway = value;
		else if(parameterName == "destCity")
			destCity = value;
		else if(parameterName == "destRunway")
			destRunway = value;
		else if(parameterName == "distance")
			distance = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		else if(parameterName == "owned")
			owned = (value.ToLower().Trim() == "true");
		else
			throw new System.Exception("Variable name : " + parameterName + " not expected.");
	}
}

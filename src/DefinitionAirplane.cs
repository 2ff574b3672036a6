/*
 * Holds one aircraft's menu entry and flight settings, filled field by field from data-file
 * entries through SetValue.
 */
using UnityEngine;


public class DefinitionAirplane : ObjectDefinition {
	public string name;
	public string displayName;
	public int menuOrder;
	/// <summary>
	/// Kept as text so it can hold a store price string; ButtonPlay shows "BUY" when it is blank.
	/// </summary>
	public string price;
	public bool owned;
	public bool downloaded;
	public float flyingAltitude;
	public AircraftBuilder.AircraftPadrao airplaneType;
	public string cockpitTexture;
	public float climbRate;
	public float distanceToTakeoff;
	public float turnRadius;


	public override void SetValue (string parameterName, string value)
	{
		// Parameter names must match exactly, including case, and unknown names throw. Booleans
		// are true only for "true", ignoring case and surrounding spaces. Numbers go through
		// int.Parse or float.Parse (decimals with a point, whatever the device's locale), which
		// throw on text that is not a number.
		if (parameterName == "name")
			name = value;
		else if(parameterName == "displayName")
			displayName = value;
		else if(parameterName == "menuOrder")
			menuOrder = int.Parse(value);
		else if(parameterName == "price")
			price = value;
		else if(parameterName == "owned")
			owned = (value.ToLower().Trim() == "true");
		else if(parameterName == "distanceToTakeoff")
			distanceToTakeoff = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		else if(parameterName == "turnRadius")
			turnRadius = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		else if(parameterName == "climbRate")
			climbRate = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		else if(parameterName == "flyingAltitude")
			flyingAltitude = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		else if (parameterName == "airplaneType")
			airplaneType = (AircraftBuilder.AircraftPadrao)(int.Parse (value));
		else if (parameterName == "downloaded")
			downloaded = (value.ToLower ().Trim () == "true");
		else if (parameterName == "cockpitTexture")
			cockpitTexture = value;
		else
			throw new System.Exception("Variable name : " + parameterName + " not expected.");
	}
}

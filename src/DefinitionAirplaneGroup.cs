/*
 * Holds an aircraft group's name, display name, order, price and owned flag, set from data-file
 * entries through SetValue.
 */
using UnityEngine;

public class DefinitionAirplaneGroup : ObjectDefinition {
	public string name;
	public string displayName;
	public int menuOrder;
	public float price;
	public bool owned;


	public override void SetValue (string parameterName, string value)
	{
		// Here price is parsed as a float, so text that is not a number throws; unknown names also
		// throw.
		if (parameterName == "name")
			name = value;
		else if(parameterName == "displayName")
			displayName = value;
		else if(parameterName == "menuOrder")
			menuOrder = int.Parse(value);
		else if(parameterName == "price")
			price = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		else if(parameterName == "owned")
			owned = (value.ToLower().Trim() == "true");
		else
			throw new System.Exception("Variable name : " + parameterName + " not expected.");
	}
}

/*
 * Holds an airport's id, names, menu order and mission flag, set from data-file entries through
 * SetValue.
 */
using UnityEngine;

public class DefinitionAirport : ObjectDefinition {
	public int id;
	public string name;
	public string displayName;
	public int menuOrder;
	public bool missionEnabled;


	public override void SetValue (string parameterName, string value)
	{
		// missionEnabled compares in upper case without trimming, so " true" with spaces reads as
		// false.
		if (parameterName == "id")
			id = int.Parse(value);
		else if(parameterName == "name")
			name = value;
		else if(parameterName == "displayName")
			displayName = value;
		else if(parameterName == "menuOrder")
			menuOrder = int.Parse(value);
		else if(parameterName == "missionEnabled")
			missionEnabled = (value.ToUpper() == "TRUE");
		else
			throw new System.Exception("Variable name : " + parameterName + " not expected.");
	}
}

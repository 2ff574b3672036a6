/*
 * Holds one runway's airport, number, side, name, position, type and length, set from data-file
 * entries through SetValue.
 */
using UnityEngine;

public class DefinitionRunway : ObjectDefinition {
	public int id;
	public string airport;
	public int number;
	public string side;
	public string name;
	public float positionX;
	public float positionY;
	public string type;
	public float length;


	public override void SetValue (string parameterName, string value)
	{
		// Unknown names throw. id and number use int.Parse, the positions and the length use
		// float.Parse, and airport, side, name and type keep the text exactly as given.
		if (parameterName == "id")
			id = int.Parse(value);
		else if(parameterName == "airport")
			airport = value;
		else if(parameterName == "number")
			number = int.Parse(value);
		else if(parameterName == "side")
			side = value;
		else if(parameterName == "name")
			name = value;
		else if(parameterName == "positionX")
			positionX = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		else if(parameterName == "positionY")
			positionY = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		else if(parameterName == "type")
			type = value;
		else if(parameterName == "length")
			length = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		else
			throw new System.Exception("Variable name : " + parameterName + " not expected.");
	}
}

/*
 * Parses a simple tag text into a list of definition objects, passing each name and value pair to
 * the subclass's SetValue.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Reads a flat tag format with no root tag: repeated blocks named by the first tag found, each
/// holding entries like &lt;name="value"/&gt;.
/// </summary>
public abstract class ObjectDefinition
{
    public abstract void SetValue(string name, string value);

    public static void LoadXmlIntoList<T>(string xml, List<T> objectsList) where T : ObjectDefinition, new()
    {
        // The block tag is the text between the first '<' and the first '>', so "<mission>" gives
        // "mission".
        string mainTag = xml.Substring(xml.IndexOf('<') + 1, xml.IndexOf('>') - xml.IndexOf('<') - 1);
		
		while (xml.Length > 0)
        {
            int initPos = xml.IndexOf("<" + mainTag + ">");
            int endPos = xml.IndexOf("</" + mainTag + ">");
            if (initPos == -1 || endPos == -1)
            {
                return;
            }

            T objectDefinition = new T();
            xml = xml.Substring(initPos + mainTag.Length + 2);
            int currentPos = 0;
            // Entries are read until the next '<' falls at or past the closing tag; for
            // <name="A"/> the name is "name" and the value is "A".
            while (currentPos < endPos)
            {
                string name = xml.Substring(xml.IndexOf("<") + 1, xml.IndexOf("=") - xml.IndexOf("<") - 1);
                xml = xml.Substring(xml.IndexOf("\"") + 1);
                string value = xml.Substring(0, xml.IndexOf("\"/"));

                objectDefinition.SetValue(name, value);

                xml = xml.Substring(xml.IndexOf("\"/") + 2);

                currentPos = xml.IndexOf("<");
                endPos = xml.IndexOf("</" + mainTag + ">");
            }

            // Skips past the closing tag, whose length is the tag plus three characters for '<',
            // '/' and '>'.
            xml = xml.Substring(endPos + mainTag.Length + 3);
            objectsList.Add(objectDefinition);
        }
    }
}

/*
 * At start, passes the text asset's contents to the assigned sky, falling back to
 * TOD_Sky.Instance; without an asset nothing loads.
 */
using UnityEngine;

public class TOD_LoadSkyFromFile : MonoBehaviour
{
    public TOD_Sky sky;
    public TextAsset textAsset;

    protected void Start()
    {
        if (!sky)
        {
            sky = TOD_Sky.Instance;
        }

        if (textAsset)
        {
            sky.LoadParameters(textAsset.text);
        }
    }
}

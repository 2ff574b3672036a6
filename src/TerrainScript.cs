/*
 * Swaps the shaders of every descendant's renderer at start. populateChildList first collects all
 * descendants, depth first. Start then checks each one: Geotypic shaders go to the terrain shader
 * with a colour channel read from the old name, and Water shaders go to the water shader. All
 * other shaders are looked up again by their own name.
 */
using UnityEngine;
using System.Collections;

public class TerrainScript : MonoBehaviour {

    private System.Collections.ArrayList childs;

    // Use this for initialization
    void Start()
    {
        populateChildList();
        for (int i = 0; i < childs.Count; i++)
        {

            // The cast holds because namesRecursivelly adds only GameObjects.
            GameObject childGameObject = (GameObject)childs[i];

            MeshRenderer renderer = childGameObject.GetComponent<MeshRenderer>();
            SkinnedMeshRenderer skinRenderer = childGameObject.GetComponent<SkinnedMeshRenderer>();

            if (renderer != null)
            {
                // Reading material gives each renderer its own material instance, so these changes
                // don't reach shared materials.
                if (renderer.material.shader.name.Contains("Geotypic"))
                {
                    // Kept before the swap, because afterwards the shader name no longer carries
                    // the channel.
                    string name = renderer.material.shader.name;
                    renderer.material.shader = Shader.Find("JaldeRex/Geotypic Terrain");
                    // RED is tested first; a name with none of the three leaves _Channel and the
                    // keywords untouched.
                    if (name.Contains("RED"))
                    {
                        renderer.material.SetFloat("_Channel", 0f);
                        renderer.material.EnableKeyword("_CHANNEL_RED");
                    } else if (name.Contains("GREEN"))
                    {
                        renderer.material.SetFloat("_Channel", 1f);
                        renderer.material.EnableKeyword("_CHANNEL_GREEN");
                    }
                    else if (name.Contains("BLUE"))
                    {
                        renderer.material.SetFloat("_Channel", 2f);
                        renderer.material.EnableKeyword("_CHANNEL_BLUE");
                    }
                }
                else if (renderer.material.shader.name.Contains("Water"))
                {
                    renderer.material.shader = Shader.Find("JaldeRex/Water");
                }
                else
                {
                    renderer.material.shader = Shader.Find(renderer.material.shader.name);
                }
            }
            if (skinRenderer != null)
            {
                skinRenderer.material.shader = Shader.Find(skinRenderer.material.shader.name);
            }
        }
    }
    /*
        Searches children in game objects.
        Game objects are separated in two types:
            the ones that are simple, that means that just contains itself as child;
            the others that contains more child; 
    */
    void populateChildList()
    {

        // Calling this again drops the earlier list instead of adding duplicates.
        if (childs != null)
        {
            childs.Clear();
            childs = null;
        }

        childs = new System.Collections.ArrayList();
        namesRecursivelly(gameObject.transform);
    }

    /*
	Searches names of game objects. 
	*/
    public void namesRecursivelly(Transform parent)
    {
        foreach (Transform child in parent)
        {

            // Both branches add the child, and children that have children are also searched, so
            // the root itself is never added.
            if (child.childCount > 0)
            {
                childs.Add(child.gameObject);
                namesRecursivelly(child);
            }
            else
            {
                childs.Add(child.gameObject);
            }
        }
    }

}

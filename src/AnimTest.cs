/*
 * An empty MonoBehaviour: it has no state, and its Start does nothing.
 */
using UnityEngine;

public class AnimTest : MonoBehaviour
{
    public AnimTest() { }
    private void Start() { }
}

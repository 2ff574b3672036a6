// Stand-in for the Detonator explosions plug-in: it holds the explosion size; no explosion is drawn.
using UnityEngine;

public class Detonator : MonoBehaviour
{
	public float size = 10f;
}

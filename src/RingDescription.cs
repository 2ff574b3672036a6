/*
 * Holds a ring's two text labels; destroyMe removes both and disables this script.
 */
using UnityEngine;

public class RingDescription : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}

	public void destroyMe()
	{
		Destroy(this.textMeshTitulo);
		Destroy(this.textMeshValor);
		this.enabled = false;
	}

	public TextMesh textMeshTitulo;
	public TextMesh textMeshValor;
}

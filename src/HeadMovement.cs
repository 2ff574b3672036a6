/*
 * Drifts the object's local rotation slowly along a list of random directions, switching direction
 * every 3 to 5 seconds. Update first calls the MainMovement hook, which subclasses override, then
 * adds 0.01 times the current direction to the Euler angles.
 */
using System;
using UnityEngine;

public class HeadMovement : MonoBehaviour
{
	public Vector3 firstPosition;
	public Vector3 firstRotation;

	private float sp = 0.01f;
	private System.Collections.ArrayList lstMovimentos;
	private bool subindoIndice = true;
	private int indice;

	void Start()
	{

		this.firstPosition = this.gameObject.transform.localPosition;
		this.firstRotation = this.gameObject.transform.localEulerAngles;

		this.lstMovimentos = new System.Collections.ArrayList();

		for (int i = 0; i < 15; i++) {
			Vector3 position = Vector3.zero;
			// Integer Range excludes 30, so each axis lies from -0.30 to 0.29.
			position.x = UnityEngine.Random.Range(-30, 30) / 100f;
			position.y = UnityEngine.Random.Range(-30, 30) / 100f;
			position.z = UnityEngine.Random.Range(-30, 30) / 100f;

			this.lstMovimentos.Add(position);
		}

		// Entries 15 to 29 are the negations of entries 0 to 14.
		for (int i = 0; i < 15; i++) {
			Vector3 v = (Vector3)this.lstMovimentos[i];

			v.x = v.x * -1;
			v.y = v.y * -1;
			v.z = v.z * -1;

			this.lstMovimentos.Add(v);
		}
		this.indice = 0;
		// Integer Range(3, 6) gives 3, 4 or 5 seconds.
		Invoke("reRandom", UnityEngine.Random.Range(3, 6));
	}

	void Update()
	{
		this.MainMovement();
		Vector3 v = (Vector3)this.lstMovimentos[this.indice];

		this.gameObject.transform.localEulerAngles = new Vector3(this.gameObject.transform.localEulerAngles.x + this.sp * v.x,
			this.gameObject.transform.localEulerAngles.y + this.sp * v.y,
			this.gameObject.transform.localEulerAngles.z + this.sp * v.z);


	}

	void reRandom()
	{
		if (this.subindoIndice)
		{

			// The index walks up to 29, then back down to 0, and repeats. At each end it holds for
			// one extra interval.
			this.subindoIndice = (this.indice + 1 >= this.lstMovimentos.Count) ? false : this.subindoIndice;
			this.indice = (this.indice + 1 >= this.lstMovimentos.Count) ? this.indice : this.indice + 1;

		}
		else
		{
			this.subindoIndice = (this.indice - 1 < 0) ? true : this.subindoIndice;
			this.indice = (this.indice - 1 < 0) ? 0 : this.indice - 1;


		}


		Invoke("reRandom", UnityEngine.Random.Range(3, 6));
	}

	protected virtual void MainMovement()
	{

	}

	protected virtual void InitMovement()
	{

	}
}

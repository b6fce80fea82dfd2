/*
 * Shows a floating text label that grows, drifts along z and fades out, and destroys its object
 * four seconds after Start. Growth and drift start together; the fade starts one second later.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class globalTextMeshManager : MonoBehaviour
{
	public Vector3 startingPoint;

	public string textOutput = " ... Killed in retreat";

	private float startingSize = 0.035f;

	private float lifetime = 4f;

	public virtual IEnumerator Start()
	{
		init();
		UnityEngine.Object.Destroy(gameObject, lifetime);
		StartCoroutine_Auto(increaseScale());
		StartCoroutine_Auto(move());
		yield return new WaitForSeconds(1f);
		StartCoroutine_Auto(fadeout());
	}

	public virtual void init()
	{
		startingPoint = transform.position;
		startingPoint.y = 0.5f;
		((TextMesh)GetComponent(typeof(TextMesh))).text = textOutput;
		((TextMesh)GetComponent(typeof(TextMesh))).characterSize = startingSize;
	}

	public virtual IEnumerator increaseScale()
	{
		float t = 0f;
		while (t < 1f)
		{
			t += Time.deltaTime * 1.4f;
			((TextMesh)GetComponent(typeof(TextMesh))).characterSize = startingSize + t / 24f;
			yield return null;
		}
	}

	public virtual IEnumerator move()
	{
		float t = 0f;
		while (t < 3f)
		{
			t += Time.deltaTime * 1f;
			Vector3 position = transform.position;
			// Over its 3 seconds the label moves 2 units along z from its starting z.
			position.z = startingPoint.z + t / 1.5f;
			transform.position = position;
			yield return null;
		}
	}

	public virtual IEnumerator fadeout()
	{
		float t = 0f;
		while (t < 2f)
		{
			t += Time.deltaTime * 1f;
			Color color = GetComponent<Renderer>().material.color;
			// Alpha drops from 1 to 0 between seconds 1 and 3, a second before the object is
			// destroyed.
			color.a = 1f - t / 2f;
			GetComponent<Renderer>().material.color = color;
			yield return null;
		}
	}
}

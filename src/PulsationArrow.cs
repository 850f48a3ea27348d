/*
 * Swings a UI element back and forth along its own right axis around the position given to Init,
 * offset by y * sin(x * elapsed time). With the defaults 6.5 and 25 it moves 25 units each way,
 * roughly once per second.
 */
using UnityEngine;

public class PulsationArrow : MonoBehaviour
{
	float timeLife = 0;

	Vector3 startPos;

	[SerializeField] float x = 6.5f;
	[SerializeField] float y = 25;

	bool isMinigame = false;

	public void Init(Vector3 pos, bool mingame = false)
	{
		isMinigame = mingame;

		if (!mingame)
		{
			GetComponent<RectTransform>().position = pos;
		}
		else
		{
			GetComponent<RectTransform>().position = pos;
		}

		// Update offsets from this anchor; until Init runs, the anchor is the zero vector.
		startPos = pos;
	}



	private void Update()
	{
		timeLife += Time.deltaTime;

		if(isMinigame)
		{
			GetComponent<RectTransform>().position = startPos + Sinusoide(x, y) * GetComponent<RectTransform>().right;
		}
		else
		{
			GetComponent<RectTransform>().position = startPos + Sinusoide(x, y) * GetComponent<RectTransform>().right;
		}
	}



	public float Sinusoide(float x, float y)
	{
		return y * Mathf.Sin(x * timeLife);
	}
}

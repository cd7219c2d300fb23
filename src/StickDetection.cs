/*
 * Makes anything that collides with this object ride along by parenting it here while keeping its
 * world position. Prefab or Enemy tags move their parent instead. On separation those parents go
 * to /Scenery, the player to /Character and anything else to the root.
 */
using DG.Tweening;

using UnityEngine;

public class StickDetection : MonoBehaviour
{
	// Start is called before the first frame update
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}

	private void OnCollisionEnter2D(Collision2D col)
	{
		if (col.gameObject.tag == "Prefab" || col.gameObject.tag == "Enemy")
		{
			col.gameObject.transform.parent.SetParent(gameObject.transform, true);
		}

		else
		{
			col.gameObject.transform.SetParent(gameObject.transform, true);
		}
	}

	private void OnCollisionExit2D(Collision2D col)
	{
		if (col.gameObject.tag == "Prefab" || col.gameObject.tag == "Enemy")
		{
			col.gameObject.transform.parent.SetParent(GameObject.Find("/Scenery").transform);
		}

		else if (col.gameObject.tag == "Player")
		{
			col.gameObject.transform.SetParent(GameObject.Find("/Character").transform);
		}

		else
		{
			col.gameObject.transform.parent = null;
		}
	}
}

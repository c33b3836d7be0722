/*
 * Spawns a copy of cityDownParticle at this object's position. After that particle system's
 * duration plus one second, it destroys both the copy and this object.
 */
using UnityEngine;
using System.Collections;

public class CityTransDown : MonoBehaviour 
{

	public GameObject cityDownParticle;
	private GameObject cityDown;

	// Use this for initialization
	void Start () 
	{
		cityDown = Instantiate(cityDownParticle) as GameObject;
		cityDown.transform.position = transform.position;
		cityDown.SetActive(true);
		StartCoroutine("DestroySelf");

	}

	IEnumerator DestroySelf()
	{
		yield return new WaitForSeconds(cityDown.particleSystem.duration + 1);
		Destroy(cityDown);
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}

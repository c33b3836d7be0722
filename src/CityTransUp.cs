/*
 * From a coroutine, spawns a copy of cityUpParticle at this object's position. After that particle
 * system's duration plus one second, it destroys both the copy and this object.
 */
using UnityEngine;
using System.Collections;

public class CityTransUp : MonoBehaviour 
{
	public GameObject cityUpParticle;

	private GameObject cityUp;

	// Use this for initialization
	void Start () 
	{
		StartCoroutine("RaiseUp");
	}

	IEnumerator RaiseUp()
	{
		yield return new WaitForSeconds(0.0f);
		
		cityUp = Instantiate(cityUpParticle) as GameObject;
		cityUp.transform.position = transform.position;
		cityUp.SetActive(true);
		StartCoroutine("DestroySelf");
	}

	IEnumerator DestroySelf()
	{
		yield return new WaitForSeconds(cityUp.particleSystem.duration + 1);
		Destroy(cityUp);
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}

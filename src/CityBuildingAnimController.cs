/*
 * Destroys its GameObject through a coroutine three seconds after DestroyDelay is called.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 城市动画
/// </summary>
public class CityBuildingAnimController : MonoBehaviour {
	

	IEnumerator DestroyBuildingParticle(float delay) {
		yield return new WaitForSeconds(delay);
		GameObject.Destroy(this.gameObject);
	}
	
	public void DestroyDelay(){
		StartCoroutine(DestroyBuildingParticle(3f));
	}
}

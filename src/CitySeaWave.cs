/*
 * Animates four float properties on the material shared by the child named "Main", running a
 * wave-and-fade cycle whose length is picked at random between minT and maxT. Because the material
 * is shared, every renderer using it changes too.
 */
using UnityEngine;

public class CitySeaWave : MonoBehaviour {
	public float minT = 8;
	public float maxT = 16;

	private float currentT;
	private float timeCounter;

	private Material sharedMaterial;

	void  Start (){
		GameObject main = null;
		foreach (Transform child in transform) {
			if(child.gameObject.name == "Main") {
				main = child.gameObject;
				break;
			}
		}

		if(main){
			Renderer render = main.GetComponent<Renderer>();

			if(render){
				sharedMaterial = main.GetComponent<Renderer>().sharedMaterial;
			}
		}

		ResetTime();
	}

	void  Update (){
		if (!sharedMaterial)
			return;

		float t = currentT;
		// The fraction of the period elapsed, scaled to 0..π. For example, timeCounter 4 in a
		// period of 8 gives 0.5, so v is π/2.
		float v = (timeCounter % t) / t;
		
		v *= Mathf.PI;
		float lastV = v;

        Debug.Log(v);
		// _Wave dips from 0.5 to -0.2 at mid-cycle while _Alpha rises from 0 to 1. The second pair
		// runs opposite: _Wave2 peaks at mid-cycle and _Alpha2 fades out.
		float waveSin = 0.5f - Mathf.Sin(v)*0.7f;
		float alphaCos = 1 - Mathf.Abs(Mathf.Cos(lastV));
		
		float waveSin2 = 0.5f - Mathf.Abs(Mathf.Cos(v))*0.7f;
		float alphaCos2 = 1 - Mathf.Abs(Mathf.Sin(lastV));

        alphaCos = Mathf.Lerp(0, 1, alphaCos);

        sharedMaterial.SetFloat("_Wave", waveSin);
        sharedMaterial.SetFloat("_Alpha", alphaCos);
        sharedMaterial.SetFloat("_Wave2", waveSin2);
        sharedMaterial.SetFloat("_Alpha2", alphaCos2);

        timeCounter += Time.deltaTime;

        // Each new cycle draws a fresh random length.
        if (timeCounter >= currentT)
        {
            ResetTime();
        }
	}

	void ResetTime(){
		currentT = Random.Range(minT, maxT);
		timeCounter = 0;
	}
}

/*
 * Around each render of this camera, switches every pooled object with a LodControl to the highest
 * LOD before culling and back to automatic LOD before rendering.
 */
using UnityEngine;

public class CameraLOD : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Debug.Log("CameraLOD Start");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnPreCull() {
		var objects = PoolManager.GetObjects();
		foreach(var obj in objects) {
			if(obj) {
				LodControl lod = obj.GetComponent<LodControl>();
				if(lod) {
					lod.SetLodLevel(LodLevel.LodHightest);
				}
			}
		}
	}
	
	void OnPreRender() {
		var objects = PoolManager.GetObjects();
		foreach(var obj in objects) {
			if(obj) {
				LodControl lod = obj.GetComponent<LodControl>();
				if(lod) {
					lod.SetLodLevel(LodLevel.LodAuto);
				}
			}
		}
	}
}

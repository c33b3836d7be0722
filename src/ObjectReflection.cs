/*
 * At start, clones the "_LOD2" child of each child that has an LODGroup. Each clone is moved to
 * the OnlyReflect layer with shadows turned off and parented under that child.
 */
using UnityEngine;

public class ObjectReflection : MonoBehaviour {

	void Start () {
		CreateReflectObject();
	}
	
	void CreateReflectObject () {

		foreach (Transform child in gameObject.transform) {
			GameObject obj = child.gameObject;
			LODGroup lod = obj.GetComponent<LODGroup>();
			if (lod) {
				foreach (Transform childLod in obj.transform) {
					GameObject objLod = childLod.gameObject;
					if(objLod.name.EndsWith("_LOD2")) {
						GameObject reflectObj = Instantiate(objLod, objLod.transform.position, objLod.transform.rotation) as GameObject;
						reflectObj.name = "reflectClone";
						
						GameUtils.ChangeLayersRecursively(reflectObj.transform,"OnlyReflect");
						GameUtils.ChangeShadowRecursively(reflectObj.transform, false);
						
						// The clone is never added to the LODGroup's levels, so the group does not
						// switch it.
						reflectObj.transform.parent = obj.transform;
					}
				}
			}
		}
		
	}

	void Update () {
	
	}
}

/*
 * Switches global shader keywords so that water vertex displacement is on while this component is
 * enabled and off while it is disabled.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(WaterBase))]
public class Displace : MonoBehaviour {
	/// <summary>
	/// Applies the current state at load, in the editor too.
	/// </summary>
	public void Awake() {
		if (enabled) {
			OnEnable ();
		}
		else {
			OnDisable ();
		}
	}
	
	public void OnEnable() {
		Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
		Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");	
	}
	
	public void OnDisable() {
		Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
		Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_ON");	
	}    	
}

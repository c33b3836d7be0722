using UnityEngine;

/// <summary>
/// The city water's specular light; forceUpdate applies a change at once.
/// </summary>
public class WaterSpecular : MonoBehaviour
{
	public Transform specularLight;

	/// <summary>
	/// The highlight follows the view: the water's material gets the half vector between the light and the
	/// main camera's view direction.
	/// </summary>
	public void forceUpdate()
	{
		Vector3 half = (-specularLight.forward - Camera.main.transform.forward).normalized;
		renderer.sharedMaterial.SetVector("_SpecularDir", half);
	}
}

/*
 * Manages the culling mask of the Camera on the same object. Start resets the mask to cullingLayer
 * and then adds or removes "OnlyRefract" by device class. Until Start has found the camera, every
 * setter does nothing.
 */
using UnityEngine;
using Prj303.Control;

public class CameraCulling : MonoBehaviour
{
	public LayerMask	cullingLayer;
	private Camera 		camera;
	
	public void ResetCullingMask()
	{
		if( camera )
			camera.cullingMask = ( int ) cullingLayer;
	}
	
	public void SetCullingMaskByQuality() {
		if( GlobalSetting.m_DeviceClass == GlobalSetting.E_DEVICE_CLASS.E_MidEnd_Device )
			AddCullingMask( "OnlyRefract" );
		else
			RemoveCullingMask("OnlyRefract");
	}

	public void AddCullingMask(string layerName)
	{
		if( camera )
			camera.cullingMask |= 1 << ( LayerMask.NameToLayer(layerName) & 31);
	}
	
	public void RemoveCullingMask(string layerName)
	{
		if( camera )
			camera.cullingMask &= ~( 1 << ( LayerMask.NameToLayer(layerName) & 31 ) );
	}
	
	public void SetCullingMask(string layerName)
	{
		if( camera )
			camera.cullingMask = 1 << ( LayerMask.NameToLayer( layerName ) & 31 );
	}
	
	public void SetCullingMask(int mask)
	{
		if( camera )
			camera.cullingMask = mask;
	}
	
	// Use this for initialization
	void Start ()
	{
		camera = GetComponent<Camera>();
		ResetCullingMask();
		SetCullingMaskByQuality();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

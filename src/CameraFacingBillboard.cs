/*
 * Keeps an object turned to the camera's view direction like a billboard, and can lay it flat
 * facing up or down with its top toward where the camera looks. Start caches the transforms and
 * poses it once. While m_needUpdate is set, Update poses it again whenever the camera or the
 * object has turned since the last pose.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
	private GameObject target = null;
	public bool m_isFaceUp = false;
	public bool m_isFaceDown = false;
	public Camera m_Camera;
	public bool m_faceCameraDynamic = false;
	public Mesh m_modelMesh = null;

	private Transform mytransform = null;
	private Transform camtransform = null;
	public bool m_needUpdate = false;

	private Vector3 m_camForward;
	private Vector3 m_selfForward;
	// Pitch of the last camera-facing pose; a face-up or face-down marker lies flat afterwards.
	private float m_faceX;
	
	// Use this for initialization
	void Start ()
	{
		m_Camera = Camera.main;
		if (gameObject.name.Contains("City"))
		{
		}
		mytransform = transform;
		m_faceX = mytransform.rotation.eulerAngles.x;
		camtransform = WorldMapConfig.mainCamera;
		SetForward(m_Camera);
	}

	void SetForward(Camera cam)
	{
		if (cam)
		{	
			// A flattened marker's own pitch no longer matches the camera pose, so the pitch
			// stored from the previous camera-facing step is used instead.
			float lastX = (m_isFaceUp || m_isFaceDown) ? m_faceX : mytransform.rotation.eulerAngles.x;
			if (camtransform == null)
				return;			
			mytransform.LookAt(mytransform.position + camtransform.forward, camtransform.up);
			
			float newX = m_faceX = mytransform.rotation.eulerAngles.x;

			float v = Mathf.DeltaAngle(lastX, newX);
			// Shifts the object in world space by the signed pitch change. Going from 30 to 40
			// degrees moves it 0.06 along x and -0.06 along z, and DeltaAngle makes 350 to 10
			// count as 20.
			mytransform.Translate(new Vector3(v * 0.006f, 0, -v * 0.006f), Space.World);
			
			if (m_isFaceUp)
			{				
				mytransform.LookAt(mytransform.position + Vector3.up, camtransform.forward);	
			}
			else if (m_isFaceDown)
			{
				mytransform.LookAt(mytransform.position + Vector3.down, camtransform.forward);					
			}
			m_camForward = camtransform.forward;
			m_selfForward = mytransform.forward;
		}		
	}

	// Update is called once per frame
	void Update ()
	{
		if (m_needUpdate == false)
		{
			return;
		}

		if (m_Camera == null)
		{
			m_Camera = Camera.main;
			camtransform = WorldMapConfig.mainCamera;
			SetForward(m_Camera);
		}
		else
		{
			if (camtransform == null)
				return;
			if ((m_camForward != camtransform.forward) || (m_selfForward != mytransform.forward))
			{
				SetForward(m_Camera);
			}
		}
	}
}

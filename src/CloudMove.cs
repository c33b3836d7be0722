/*
 * Drifts a cloud along its local x axis by speed units per frame, unscaled by Time.deltaTime.
 * Every 2 seconds, while Game_04_Map is loaded, it checks the cloud against TerrainManager's
 * dataCenter.
 */
using UnityEngine;
using System.Collections;

public class CloudMove : MonoBehaviour 
{
	public float speed;
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(checkDistance());
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.Translate(Vector3.right * speed);
	}
	
	IEnumerator checkDistance()
	{
		while(Application.loadedLevelName == "Game_04_Map")
		{
			yield return new WaitForSeconds(2);
			Vector3 center = new Vector3(TerrainManager.getInstance().dataCenter.x, transform.position.y, TerrainManager.getInstance().dataCenter.y);

			// Only horizontal distance counts, because the centre takes the cloud's own height.
			// Past 20 units the cloud, or its parent if any, leaves m_clouds and is destroyed.
			if (Vector3.Distance(center, transform.position) > 20f)
			{
				//移除cloud
				if(transform.parent != null)
					TerrainManager.getInstance().m_clouds.Remove(transform.parent.gameObject);
				else
					TerrainManager.getInstance().m_clouds.Remove(gameObject);
				TerrainManager.getInstance().ShowMovingObjs();
				
				//销毁cloud
				if(transform.parent != null)
					Destroy(transform.parent.gameObject);
				else
					Destroy(gameObject);
			}
		}
	}
}

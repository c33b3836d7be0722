/*
 * Spawns the LoadNavMesh resource prefab once per run and keeps it alive across scene loads.
 */
using UnityEngine;

public class LoadGameData : MonoBehaviour
{
	/// <summary>
	/// Static, so scene reloads cannot spawn a second copy.
	/// </summary>
	static bool isLoad = false;
	void Awake()
	{
		if(!isLoad) {
		GameObject gameObj = Instantiate(Resources.Load("_GameObject/LoadNavMesh")) as GameObject;
		GameObject.DontDestroyOnLoad(gameObj);
			isLoad = true;
		}
	}
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
}

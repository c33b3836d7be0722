/*
 * Spawns the LoadNavMeshForArt resource prefab once per run and keeps it alive across scene loads.
 */
using UnityEngine;

public class LoadGameDataForArt : MonoBehaviour
{
	/// <summary>
	/// Static, so scene reloads cannot spawn a second copy.
	/// </summary>
	static bool isLoad = false;
	void Awake()
	{
		if(!isLoad) {
		GameObject gameObj = Instantiate(Resources.Load("_GameObject/LoadNavMeshForArt")) as GameObject;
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

/*
 * On Awake, creates an instance of the map prefab found under the name FTE and places it at the
 * world origin.
 */
using UnityEngine;

public class TutorialInit : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        GameObject go = Instantiate(TerrainManager.getInstance().GetMapFTEPrefabByName("FTE")) as GameObject;
        go.transform.position = Vector3.zero;
    }

    void Start()
    {

    }

    void Update()
    {

    }
}

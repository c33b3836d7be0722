/*
 * Keeps one scene-wide SeaMapConfig that gives access to the map prefabs. Awake stores the
 * instance. Unless the loaded scene name contains "orldmap", it then replaces the Inspector values
 * with prefabs looked up by name from TerrainManager. For the two boss prefabs it also keeps
 * hidden, enlarged copies. GetInstance returns null before Awake runs and after OnDestroy.
 */
using UnityEngine;

public class SeaMapConfig : MonoBehaviour {
    public int mapWidth = 1024;
    public int mapHeight = 512;

    public GameObject[] cityMesh;
    public GameObject fortMesh;
    public GameObject monsterMesh;
    public GameObject eliteMesh;
    public GameObject KVEBossPrefab_1;
    public GameObject KVEBossPrefab_2;
    public GameObject KVEBossMesh_1;
    public GameObject KVEBossMesh_2;
    public GameObject resEnergyMesh;
    public GameObject resFisheryMesh;
    public GameObject resOilMesh;
    public GameObject resSteelMesh;
    public GameObject resVillaMesh;
    public GameObject cityDivePrefab;

    static SeaMapConfig s_Instance = null;
	public static SeaMapConfig GetInstance() 
	{
		return s_Instance;
	}

    void Awake()
    {
        // The instance is set before the early return, so scenes whose name matches still expose
        // the Inspector-assigned values.
        s_Instance = this;
        if (Application.loadedLevelName.Contains("orldmap"))
            return;

        // Five headquarter tiers, named Headquarter_T1 through Headquarter_T5.
        cityMesh = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            cityMesh[i] = TerrainManager.getInstance().GetMapResPrefabByName("Headquarter_T" + (i + 1));
        }
        fortMesh = TerrainManager.getInstance().GetMapResPrefabByName("Fortifield");
        monsterMesh = TerrainManager.getInstance().GetMapPvePrefabByName("Monster");
        eliteMesh = TerrainManager.getInstance().GetMapPvePrefabByName("EliteMonster");
        KVEBossPrefab_1 = TerrainManager.getInstance().GetMapPvePrefabByName("KVEBossA");
        KVEBossPrefab_2 = TerrainManager.getInstance().GetMapPvePrefabByName("KVEBossB");
        resEnergyMesh = TerrainManager.getInstance().GetMapResPrefabByName("EnergyFactory");
        resFisheryMesh = TerrainManager.getInstance().GetMapResPrefabByName("Fishery");
        resOilMesh = TerrainManager.getInstance().GetMapResPrefabByName("Oilfield");
        resSteelMesh = TerrainManager.getInstance().GetMapResPrefabByName("SteelWorks");
        resVillaMesh = TerrainManager.getInstance().GetMapResPrefabByName("Villa");
        cityDivePrefab = TerrainManager.getInstance().GetMapPvePrefabByName("CityDive");
        // A copy is made only when the lookup found a prefab; otherwise KVEBossMesh_1 keeps its
        // Inspector value.
        if (KVEBossPrefab_1 != null)
        {
            KVEBossMesh_1 = Instantiate(KVEBossPrefab_1) as GameObject;
            // Copying the name drops the "(Clone)" suffix that Instantiate adds.
            KVEBossMesh_1.name = KVEBossPrefab_1.name;
            KVEBossMesh_1.transform.localScale = KVEBossPrefab_1.transform.localScale * 3.0f;
            // The copy starts inactive.
            KVEBossMesh_1.SetActive(false);
        }
        if (KVEBossPrefab_2 != null)
        {
            KVEBossMesh_2 = Instantiate(KVEBossPrefab_2) as GameObject;
            KVEBossMesh_2.name = KVEBossPrefab_2.name;
            // The second boss copy is scaled by 6 rather than 3.
            KVEBossMesh_2.transform.localScale = KVEBossPrefab_2.transform.localScale * 6.0f;
            KVEBossMesh_2.SetActive(false);
        }
    }

    void Start()
    {
	}

    void Update()
    {
    }

	void OnDestroy()
	{
		// Clears the instance so later GetInstance calls return null instead of a destroyed
		// object.
		s_Instance = null;
	}
}

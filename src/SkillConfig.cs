/*
 * Holds a fixed table of skill effects built in Awake: three skills with indices 101, 201 and 1.
 * Each has a list of particle prefabs fetched by name from TerrainManager, which therefore must be
 * ready when Awake runs. getSkillParticlePrefab looks a prefab up by skill index and by position
 * in that list. The two constants name the skill types that SkillComponent uses to decide how a
 * skill particle is attached and removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillConfig : MonoBehaviour {
	
	public const int skillTypeSingle = 0;
	public const int skillTypeGroup = 1;

    public class Skill
    {
        public int m_skillIndex;
        /// <summary>
        /// Order matters here: the list position is the type argument of getSkillParticlePrefab.
        /// </summary>
        public List<GameObject> m_skillParticlePrefab;
    }

    public List<Skill> m_allSkill;

	void Awake()
    {
        m_allSkill = new List<Skill>();

        Skill s1 = new Skill();
        Skill s2 = new Skill();
        Skill s3 = new Skill();
        s1.m_skillIndex = 101;
        s1.m_skillParticlePrefab = new List<GameObject>();
        s1.m_skillParticlePrefab.Add(TerrainManager.getInstance().GetMapParticlePrefabByName("buff01_loop"));
        s1.m_skillParticlePrefab.Add(TerrainManager.getInstance().GetMapParticlePrefabByName("buff01"));
        s2.m_skillIndex = 201;
        s2.m_skillParticlePrefab = new List<GameObject>();
        s2.m_skillParticlePrefab.Add(TerrainManager.getInstance().GetMapParticlePrefabByName("buff02_loop"));
        s2.m_skillParticlePrefab.Add(TerrainManager.getInstance().GetMapParticlePrefabByName("buff02"));

		
        s3.m_skillIndex = 1;
        s3.m_skillParticlePrefab = new List<GameObject>();
		// This skill has three prefabs, so types 0 to 2 are valid for it, while skills 101 and 201
		// accept only 0 and 1.
		s3.m_skillParticlePrefab.Add(TerrainManager.getInstance().GetMapParticlePrefabByName("FX_fhz_01"));
		s3.m_skillParticlePrefab.Add(TerrainManager.getInstance().GetMapParticlePrefabByName("FX_fhz_002"));
		s3.m_skillParticlePrefab.Add(TerrainManager.getInstance().GetMapParticlePrefabByName("FX_fhz_003"));
		

        m_allSkill.Add(s1);
        m_allSkill.Add(s2);
        m_allSkill.Add(s3);
    }

    public GameObject getSkillParticlePrefab(int skillindex, int type)
    {
        // This is a linear search in which the first skill with the index wins. An unknown index
        // returns null, but a known index with a type outside its list throws.
        for (int i = 0; i < m_allSkill.Count; i++)
        {
            if (skillindex == m_allSkill[i].m_skillIndex)
            {
                return m_allSkill[i].m_skillParticlePrefab[type];
            }
        }
        return null;
    }
	
	
	void Start () {
		
	}
	void Update () {
		
	}
}

/*
 * Swaps the material on a fixed set of objects between a default look and a monster look, and
 * separately between two shield materials. Each method does nothing when the array or its material
 * is null.
 */
using UnityEngine;

public class MonsterChangeMat : MonoBehaviour {

    public Material m_defaultMaterial;
    public Material m_monsterMaterial;
    public Material m_defaultShieldMt;
    public Material m_monsterShieldMt;

    public GameObject[] m_needChangeObj;

    bool isDefault;

	// Use this for initialization
	void Awake () {
	
        isDefault = true;

        // Awake replaces any assigned default with the first object's shared material, so the
        // array needs at least one element.
        m_defaultMaterial = m_needChangeObj[0].renderer.sharedMaterial;

	}

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ChangeToDefaultMat()
    {
        if (m_defaultMaterial == null || m_needChangeObj == null)
            return;

        foreach (GameObject o in m_needChangeObj)
        {
            o.renderer.material = m_defaultMaterial;
        }
        
        isDefault = true;
    }

    public void ChangeToMonsterMat()
    {
        if (m_needChangeObj == null || m_monsterMaterial == null)
            return;

        foreach (GameObject o in m_needChangeObj)
        {
            o.renderer.material = m_monsterMaterial;
        }

        isDefault = false;
    }

    /// <summary>
    /// The shield swaps leave isDefault unchanged, unlike the two swaps above.
    /// </summary>
    public void ChangeToDefaultShield()
    {
        if (m_needChangeObj == null || m_defaultShieldMt == null)
            return;

        foreach (GameObject o in m_needChangeObj)
        {
            o.renderer.material = m_defaultShieldMt;
        }
    }

    public void ChangeToMonsterShield()
    {
        if (m_needChangeObj == null || m_monsterShieldMt == null)
            return;

        foreach (GameObject o in m_needChangeObj)
        {
            o.renderer.material = m_monsterShieldMt;
        }
    }
}

using UnityEngine;

public class MonsterChangeShadow : MonoBehaviour {
	
	public Transform m_atkShadow;
	public Transform m_defShadow;

	// Use this for initialization
	void Awake () {
		
	}

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Only activates a shadow, never hides one; 1 means the attack side, any other value the
	/// defend side.
	/// </summary>
	public void ShowMonsterShadow(int isattack)
	{
		if(isattack == 1)
		{
			m_atkShadow.gameObject.SetActive(true);
		}
		else
		{
			m_defShadow.gameObject.SetActive(true);
		}
	}
}

/*
 * Registers itself as TutorialMgr's tutorial map while it exists, which is what
 * isInTutorialMapBattle checks. Tutorial steps call its public methods to turn scene objects on,
 * to send screen positions to Lua, and to drive the battle camera's Animator.
 * TutorialEnterBattleLua stores the battle index and starts the camera and its follow. The pause
 * methods set the Animator's speed. SetTutorialMapEnd clears the index and destroys the map, and
 * OnDestroy then unregisters it.
 */
using UnityEngine;

/// <summary>
/// The tutorial map (FTE01): its scripted elite, may-day, flag, troop, spy, battles, skill and end.
/// </summary>
public class TutorialMapBattle : MonoBehaviour
{
	public enum index
	{
		SEC_2 = 1,
	}

	public GameObject m_monster;
	public GameObject m_elite;
	public GameObject m_mayDay;
	public GameObject m_cityFlag;
	public GameObject m_troop;
	public GameObject m_spy;
	public GameObject m_skill;
	public Animator m_battleCamera;
	public bool m_cameraFollow;
	private int m_battleIndex = -1;

	void Awake()
	{
		TutorialMgr.getInstance().m_tutorialMap = this;
	}

	void OnDestroy()
	{
		// The map is cleared only if it is still this one, so a newer map that has registered in
		// the meantime stays.
		if (TutorialMgr.getInstance().m_tutorialMap == this)
			TutorialMgr.getInstance().m_tutorialMap = null;
	}

	// While the battle camera follows, the camera rig keeps over the tutorial troop.
	void Update()
	{
		if (m_cameraFollow && Camera.main != null && Camera.main.transform.parent != null)
		{
			Transform rig = Camera.main.transform.parent;
			rig.position = new Vector3(m_troop.transform.position.x, rig.position.y, m_troop.transform.position.z);
		}
	}

	public int GetBattleIndex()
	{
		return m_battleIndex;
	}

	public void SetMonsterDead()
	{
		m_monster.SetActive(false);
	}

	public void SetEliteDead()
	{
		m_elite.SetActive(false);
	}

	public void CreateEliteMonster()
	{
		m_elite.SetActive(true);
	}

	public void ShowMayDay2DPos()
	{
		Send2DPos("ShowMayDay", m_mayDay);
	}

	public void ShowFlag2DPos()
	{
		Send2DPos("ShowCityFlag", m_cityFlag);
	}

	private void Send2DPos(string cmd, GameObject go)
	{
		Vector3 screen = Camera.main.WorldToScreenPoint(go.transform.position);
		// The screen point is turned into the UI layer's x and y, which are sent joined by a \x01
		// separator.
		LuaMessageMgr.SendMessage(cmd, GameUtils.TransTo2DFlashX((int)screen.x) + "\x01" + GameUtils.TransTo2DFlashY((int)screen.y));
	}

	public void TutorialCreateTroop()
	{
		m_troop.SetActive(true);
	}

	public void TutorialCreateSpy()
	{
		m_spy.SetActive(true);
	}

	public void TutorialEnterBattleLua(int battle)
	{
		m_battleIndex = battle;
		m_cameraFollow = true;
		m_battleCamera.enabled = true;
	}

	// The camera reached the battle: the tutorial goes on to its next step.
	public void TutorialEnterBattleCS()
	{
		LuaMessageMgr.SendMessage("SetCSNextStep", string.Empty);
	}

	public void SetResumeFromPause()
	{
		m_battleCamera.speed = 1;
	}

	public void SetResumePauseRound()
	{
		m_battleCamera.speed = 0;
	}

	public void TutorialCastSkill()
	{
		m_skill.SetActive(true);
		m_skill.particleSystem.Play();
	}

	public void SetTutorialMapEnd()
	{
		m_battleIndex = -1;
		Destroy(gameObject);
	}

	public void SetCameraStopFollow()
	{
		m_cameraFollow = false;
	}
}

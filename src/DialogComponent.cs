/*
 * Shows a boat's speech bubble for 3.5 seconds through Lua messages keyed by the CombatComponent's
 * troop ID. One message shows the bubble, a position update follows each frame while it is shown,
 * and a final message hides it. A new ShowDialog first hides any current bubble, and OnDestroy
 * also hides it, so the UI never keeps a bubble for a removed boat.
 */
using UnityEngine;

public class DialogComponent : MonoBehaviour {

    private float m_lifeTime;
    private int m_heroID;
    private int m_contentID;

    private bool m_needShow;

    private CombatComponent m_combat;

	// Use this for initialization
	void Awake () {
        m_combat = transform.GetComponent<CombatComponent>();
        m_lifeTime = -1f;
        m_needShow = false;
	}
	
	void Start () {

	}

    void Update()
    {
        UpdateDialog();
    }

    public void UpdateDialog()
    {
        if(!m_needShow)
        {
            return;
        }

        // The lifetime is decreased after each update, so the last frame still sends a position
        // before the hide.
        if(m_lifeTime <= 0f)
        {
            HideDialog();
            return;
        }

        Vector3 sceneToClient = Camera.main.WorldToScreenPoint(transform.position);
        int x = GameUtils.TransTo2DFlashX((int)(sceneToClient.x));
        int y = GameUtils.TransTo2DFlashY((int)sceneToClient.y);

        LuaMessageMgr.SendMessage("UpdateBoatDialog", m_combat.m_troopID.ToString() + '\u0001' + x + '\u0001' +y + '\u0001');
        m_lifeTime -= Time.deltaTime;
    }

    public void ShowDialog(int heroID, int contentID)
    {
        ForceCheckHideDialog();

        // Without a main camera nothing is shown, although any earlier bubble has already been
        // hidden above.
        if(Camera.main)
        {
            m_lifeTime = 3.5f;
            m_heroID = heroID;
            m_contentID = contentID;
            m_needShow = true;

            Vector3 sceneToClient = Camera.main.WorldToScreenPoint(transform.position);
            int x = GameUtils.TransTo2DFlashX((int) sceneToClient.x);
            int y = GameUtils.TransTo2DFlashY((int)sceneToClient.y);

            LuaMessageMgr.SendMessage("ShowBoatDialog", m_combat.m_troopID.ToString() + '\u0001' + m_heroID + '\u0001' + m_contentID + '\u0001' + x + '\u0001' +y + '\u0001');
        }
    }

    public void HideDialog()
    {
        LuaMessageMgr.SendMessage("HideBoatDialog", m_combat.m_troopID.ToString());
        m_needShow = false;
        // A lifetime of -1 together with m_needShow false marks that no bubble is active.
        m_lifeTime = -1f;
    }

    public bool IsShowDialog()
    {
        return m_needShow;
    }

    private void ForceCheckHideDialog()
    {
        if (m_needShow)
        {
            HideDialog();
        }
    }

    void OnDestroy()
    {
        ForceCheckHideDialog();
    }
}

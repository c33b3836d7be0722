/*
 * Tracks a base's map coordinate and shows the battle effect objects that match an integer state
 * from BaseConfig.BaseState. setState is the switch point: it first hides every effect through
 * resetAllParticle, then turns on only the one for the new state. The in-battle case also starts
 * the two aircraft animations half a second apart. Awake creates a companion battle object from a
 * prefab at this base's position and rotation. OnSpawn and OnDespawn add or remove the base in
 * WorldMapMgr's m_allBase list and return it to the normal state.
 */
using UnityEngine;
using System.Collections;

public class Base : MonoBehaviour {
    public Vector2 m_cPos;

    //	fighting
    private int m_state; //normal, inBattle, battleFail, battleWin
    public GameObject m_inBattleParticle; //inBattleParticle
    public GameObject m_inBattleAirForce; //inBattleAirForce;
    public GameObject m_loseBattleParticle;
    public GameObject m_winBattleParticle;
    public GameObject m_worldmapBattlePrefab;
    public GameObject m_worldmapBattle { get; private set; }
    public bool isFighting;
    public float m_t;
    public Troop m_troop;
    //	fighting

    // Use this for initialization
    void Awake() {
        // The coordinate comes from x and z only, and nothing here works it out again, so it keeps
        // the spawn-time position if the base is moved later.
        m_cPos = WorldMapConfig.PosToCoordinate (this.transform.position.x, this.transform.position.z);
        m_state = BaseConfig.BaseState.k_normal;
        resetAllParticle ();
        isFighting = false;

        m_worldmapBattle = Instantiate (m_worldmapBattlePrefab) as GameObject;
        m_worldmapBattle.transform.position = this.transform.position;
        m_worldmapBattle.transform.rotation = this.transform.rotation;
        // The battle object shares this base's parent instead of being its child, so it does not
        // follow the base; SetWorldmapBattlePos copies the pose across again.
        m_worldmapBattle.transform.parent = this.transform.parent;
    }

    private void resetAllParticle() {
        // The air force object is optional, so it is the only effect checked for null; both
        // aircraft animations are stopped before the object is hidden.
        if(m_inBattleAirForce != null) {
            Animation anim = m_inBattleAirForce.transform.FindChild("F22_001").gameObject.animation;
            Animation anim2 = m_inBattleAirForce.transform.FindChild("F22_002").gameObject.animation;
            anim.Stop();
            anim2.Stop();
            m_inBattleAirForce.SetActive(false);
        }
        if(m_inBattleParticle.activeInHierarchy) {
            m_inBattleParticle.SetActive(false);
        }
        if(m_loseBattleParticle.activeInHierarchy) {
            m_loseBattleParticle.SetActive(false);
        }
        if(m_winBattleParticle.activeInHierarchy) {
            m_winBattleParticle.SetActive(false);
        }
    }

    public void setState(int newstate) {
        m_state = newstate;
        // Because everything is hidden first, going from k_inBattle to k_battleWin hides the
        // battle particles and aircraft, then shows only the win particles.
        resetAllParticle ();
        switch(newstate) {
        case BaseConfig.BaseState.k_normal :
            break;
        case BaseConfig.BaseState.k_inBattle : {
            if(m_inBattleAirForce != null) {
                m_inBattleAirForce.SetActive(true);
                Animation anim = m_inBattleAirForce.transform.FindChild("F22_001").gameObject.animation;
                anim.Play("attack_F22");
                // The second aircraft is played by this coroutine 0.5 seconds after the first.
                StartCoroutine("startToFly");
            }
            m_inBattleParticle.SetActive(true);
        } break;
        case BaseConfig.BaseState.k_battleFail : {
            m_loseBattleParticle.SetActive(true);
        } break;
        case BaseConfig.BaseState.k_battleWin : {
            m_winBattleParticle.SetActive(true);
        } break;
        }
    }

    IEnumerator startToFly() {
        yield return new WaitForSeconds(0.5f);
        Animation anim2 = m_inBattleAirForce.transform.FindChild("F22_002").gameObject.animation;
        anim2.Play("attack_F22");
    }

    public int getState() {
        return m_state;
    }

    void Start () {

    }
    
    // Update is called once per frame
    void Update () {
        //	fighting
        if (isFighting)
        {
            UpdateFighting();
        }
        //	fighting
    }

    //	fighting
    public void StartFighting(Troop troop)
    {
        // Only this overload keeps the troop and sets isFighting, which makes Update call
        // UpdateFighting each frame.
        m_troop = troop;
        setState(BaseConfig.BaseState.k_inBattle);
        isFighting = true;
        m_t = 30f;
    }

    /// <summary>
    /// Changes the visuals only; isFighting and m_troop stay as they were.
    /// </summary>
    public void StartFighting()
    {
        setState(BaseConfig.BaseState.k_inBattle);
    }

    public void StopFighting()
    {
        isFighting = false;
    }

    void UpdateFighting()
    {
    }

    public void SetWorldmapBattlePos(){
        m_worldmapBattle.transform.position = this.transform.position;
        m_worldmapBattle.transform.rotation = this.transform.rotation;
    }

    public void OnSpawn() {
        WorldMapMgr.getInstance().m_allBase.Add(this);
        // The state is set directly instead of through setState, so no effect is switched on.
        m_state = BaseConfig.BaseState.k_normal;
        resetAllParticle ();
        isFighting = false;
    }

    public void OnDespawn() {
        WorldMapMgr.getInstance().m_allBase.Remove(this);
        m_state = BaseConfig.BaseState.k_normal;
        resetAllParticle ();
        isFighting = false;
    }

    void OnDestroy() {
    }
    //	fighting
}

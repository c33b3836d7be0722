/*
 * Relays the start, middle and end of a city camera sequence: start and end are forwarded to the
 * CityCamera component on the CameraGroup object, while middle and end also notify Lua by message.
 */
using UnityEngine;

public class CityCameraAni : MonoBehaviour
{
    private static CityCamera m_cityCameraScript = null;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnCityCameraAniStart()
    {
        GetCurCityCameraScript().OnFTEAniStart();
    }

    void OnCityCameraAniMid()
    {
        LuaMessageMgr.SendMessage("FTECityCameraAniMid", string.Empty);
    }
    void OnCityCameraAniEnd()
    {
        GetCurCityCameraScript().OnFTEAniEnd();
        
        // The end stage also switches off the Animator on the object named Game_03_City, which is
        // looked up by name on each call.
        Animator ani = GameObject.Find("Game_03_City").transform.GetComponent<Animator>();
        ani.enabled = false;
        LuaMessageMgr.SendMessage("FTECityCameraAniEnd", string.Empty);
    }


    private static GameObject m_curCameraGroup;
    private static GameObject GetCurCameraGroup()
    {
        if (null == m_curCameraGroup)
        {
            m_curCameraGroup = GameObject.Find("CameraGroup");
        }
        return m_curCameraGroup;
    }

    /// <summary>
    /// Both lookups are cached in static fields shared by all instances, and a search runs again
    /// only when the cached reference compares as null.
    /// </summary>
    private static CityCamera GetCurCityCameraScript()
    {
        if (null == m_cityCameraScript)
        {
            m_cityCameraScript = GetCurCameraGroup().GetComponent<CityCamera>();
        }

        return m_cityCameraScript;
    }
}

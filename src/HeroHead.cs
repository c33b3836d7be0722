/*
 * Places a hero mesh at a fixed screen point and shows one head object from a set, recoloring
 * heroCam's background to match. Expression states then go to that head's HeroHeadControl. Unity
 * calls Awake, then OnEnable, then Start: Awake moves the mesh, OnEnable hides every head, and
 * Start shows defaulthero. OnDisable sets the index to -1 and drops the control, so state changes
 * are ignored until SetHeroHeads runs again.
 */
using UnityEngine;

public class HeroHead : MonoBehaviour {

    public HeroHeadControl headControl;
    public Camera relativeCam;
    public GameObject heroMesh;
    public GameObject[] heroHeads;
    public Camera heroCam;
    public int defaulthero = 0;
    float counter;
    Vector3 dertaPos;

    int m_headIndex = 0;
    void Awake()
    {
        // The target point is given in Flash coordinates and turned into screen pixels by
        // GameUtils.
        float flaX = 110.05f;
        float flaY = 978.95f;
        float screenx = GameUtils.TransFlashXToScreen(flaX);
        float screeny = GameUtils.TransFlashYToScreen(flaY);
        counter = 0;
        dertaPos = relativeCam.transform.position - heroMesh.transform.position;
        // The mesh's screen depth (z) is passed to ScreenToWorldPoint below, so the mesh moves to
        // the new screen point and keeps its distance from the camera.
        Vector3 screenpos = relativeCam.GetComponent<Camera>().WorldToScreenPoint(heroMesh.transform.position);
        Vector3 camerapos = relativeCam.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(screenx, screeny, screenpos.z));
        heroMesh.transform.position = camerapos;
    }

    // Update is called once per frame
    void Update () {
    }

    void Start()
    {
        SetHeroHeads(defaulthero);
    }

    public void OnEnable()
    {
        Camera uiCamera = Camera.main;
        // Needs a camera tagged MainCamera in the scene, and each enable reparents this object
        // under it.
        gameObject.transform.parent = uiCamera.transform;
        DisableAllHeroHeads();
    }
    public void OnDisable()
    {
        m_headIndex = -1;
        headControl = null;
    }

    public void DisableAllHeroHeads()
    {
        for (int i = 0; i < heroHeads.Length; i++)
        {
            heroHeads[i].SetActive(false);
        }
    }

    /// <summary>
    /// 0:AlienHero 1：DexterHead 2：ErikaHead
    /// </summary>
    /// <param name="headindex"></param>
    public void SetHeroHeads(int headindex)
    {
        // A negative index is ignored, while an index past the end of heroHeads throws.
        if (headindex < 0)
        {
            return;
        }
        // Index 0 gets a dark red background and any other index gets dark blue.
        SetCameraBackGround(headindex);
        DisableAllHeroHeads();
        heroHeads[headindex].SetActive(true);       
        m_headIndex = headindex;
        // If the head has no HeroHeadControl, this is null and SetHeroHeadState does nothing.
        headControl = heroHeads[headindex].GetComponentInChildren<HeroHeadControl>();       
    }

    public void SetCameraBackGround(int headindex)
    {
        if(headindex == 0)
        {
            heroCam.backgroundColor = new Color(77.0f / 255, 12.0f / 255, 12.0f / 255);
        }
        else
        {
            heroCam.backgroundColor = new Color(14.0f / 255, 29.0f / 255, 47.0f / 255);                
        }
    }
    public void SetHeroAnim(int anim)
    {
        SetHeroHeadState(anim);
    }

    /// <summary>
    /// public const int k_Common = 0;
    /// public const int k_Happy = 4;
    /// public const int k_angry = 5;
    /// public const int k_sad = 2;
    /// </summary>
    /// <param name="headstate"></param>
    public void SetHeroHeadState(int headstate)
    {
        if(m_headIndex == -1 || headControl == null)
        {
            return;
        }
        headControl.SetHeroHeadState(headstate);
    }

    public void SetInBattle()
    {

    }
}

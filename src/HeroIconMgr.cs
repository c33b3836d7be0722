/*
 * Keeps one pooled hero-head icon behind a lazily created shared instance. Init spawns the head
 * from the pool when not in the city, the show, hide, animation and state methods forward to its
 * HeroHead component, and DestroyHeroIcon returns it to the pool.
 */
using UnityEngine;

public class HeroIconMgr
{
    /// <summary>
    /// Stays null until Init spawns it; every method checks it before use, so calls made before a
    /// head exists do nothing.
    /// </summary>
    GameObject heroHead;
    /// <summary>
    /// Cleared together with heroHead, so the methods that test only this field also do nothing
    /// once the head is despawned.
    /// </summary>
    HeroHead headScript;

    public HeroIconMgr()
    {
    }

    private static HeroIconMgr _instance = null;
    public static HeroIconMgr getInstance()
    {
        if (_instance == null)
        {
            _instance = new HeroIconMgr();
        }
        return _instance;
    }
    public void Init()
    {
        if (!Loading.IsCity)
        {
            heroHead = PoolManager.Spawn("HeroHead");
            headScript = heroHead.GetComponent<HeroHead>();
        }
    }
    public void DestroyHeroIcon()
    {
        if (heroHead)
        {
            // The head is deactivated before going back to the pool, then both references are
            // cleared so later calls skip it.
            heroHead.SetActive(false);
            PoolManager.Despawn(heroHead);
            heroHead = null;
            headScript = null;
        }
    }
    public void ShowHeroIcon(int headindex)
    {
        if (heroHead)
        {
            heroHead.SetActive(true);
            // headindex is one-based here, so 3 reaches SetHeroHeads as 2.
            headScript.SetHeroHeads(headindex - 1);
        }
    }
    public void HideHeroIcon()
    {
        if (heroHead)
            heroHead.SetActive(false);
    }
    public void PlayAnim(int anim)
    {
        if (headScript != null)
            headScript.SetHeroAnim(anim);
    }
    public void SetInBattle(bool b)
    {
        if (headScript != null)
            headScript.SetInBattle();
    }
    public void SetHeroHeadState(int headstate)
    {
        if (headScript != null)
            headScript.SetHeroHeadState(headstate);
    }
}

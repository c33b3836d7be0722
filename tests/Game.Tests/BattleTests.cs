/*
 * Drives battles on the world map through a Harness: each test calls Map to load the map and pinch
 * into the headquarters' battle, then feeds fleet and battle command lines plus ":frames",
 * ":pinch" and ":touch" directives through Do. It then checks the BattleObjCreator's slots, lists
 * and camera state, and what reached Lua (Sent, ToLua) or the log (Logged, Logs). The fleet lines
 * go between "EnterBattleBegin" and "EnterBattleSuccess", and most tests then run 31 frames so the
 * camera settles in its near view before they act. Each test starts with its own Harness.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// One attacker fleet (101, Tom) and one defender fleet (201, Ann) that most tests share; the
    /// first test shows Tom at attack slot 6 with hp 500 of 800 and boat type 1, and Ann at defend
    /// slot 2 with hp 300.
    /// </summary>
    const string Tom = "CreateBoats 101\\1Tom\\14001002\\14\\1500\\1800\\11\\11\\10";
    const string Ann = "CreateBoats 201\\1Ann\\14001002\\10\\1300\\1300\\13\\10\\10";

    /// <summary>
    /// From the start: the consts the points read, the role, the map scene, a headquarters in battle 7 at the
    /// role's city (and the given points), and a pinch in on it, which enters its battle.
    /// </summary>
    internal static BattleObjCreator Map(Harness h, params string[] points)
    {
        // The SetConst lines come before any point is sent, and ten frames run after LoadLevel
        // before the headquarters point arrives.
        h.Do("SetConst SA_Proto\\1STRATEGY_SIDE_DEFENDER\\11", "SetConst SA_Proto\\1STRATEGY_SIDE_ATTACKER\\12",
            "SetConst SA_Proto\\1STRATEGY_SIDE_THRID\\13", "SetConst SA_WorldPointOwner\\1Enemy\\13", "SVNVersion 1",
            "UpdateRoleInfo 42\\1Captain\\12560256\\10\\17", "LoadLevel Game_Map", ":frames 10",
            "UpdateOceanPoint 1\\1HeadQuarters\\1256\\1256\\142\\17\\10\\13\\11\\1Tom\\11\\10\\10\\10\\10\\11");
        // Extra points follow the headquarters, two frames pass, then a pinch centred at 640,360
        // spreading from 100 to 700; as the second test shows, this sends "EnterBattle 7".
        h.Do(points).Do(":frames 2", ":pinch 640 360 100 700");
        // The headquarters' creator holds the attack and defend slots that the tests read.
        return WorldMapMgr.getInstance().headquater;
    }

    static CombatComponent Ship(BattleObjCreator bc, int slot, bool attacker = true)
    {
        // attacker picks AttackPosObj, otherwise DefendPosObj; slot indexes that array.
        return (attacker ? bc.AttackPosObj : bc.DefendPosObj)[slot].GetComponent<CombatComponent>();
    }

    [Fact]
    public void FleetsStandOnTheirSlotsWithTheirHp()
    {
        Harness h = new Harness();
        BattleObjCreator bc = Map(h);
        h.Do("EnterBattleBegin", Tom, Ann, "EnterBattleSuccess");
        CombatComponent tom = Ship(bc, 6);
        Assert.Equal(bc.AttackPos[6].position, tom.transform.position);
        Assert.True(tom.m_isMine && tom.m_hp == 500 && tom.m_maxHp == 800 && tom.m_boatType == 1);
        Assert.Equal(300, Ship(bc, 2, false).m_hp);
        // Before the camera reaches its near view the ships stand at scale 0.01; after 31 frames
        // they are at 1.
        Assert.Equal(0.01f, tom.transform.localScale.x, 3);
    }

    [Fact]
    public void PinchInEntersTheBattleAndPinchOutLeavesIt()
    {
        Harness h = new Harness();
        BattleObjCreator bc = Map(h);
        Assert.True(h.Sent("EnterBattle 7"));
        h.Do("EnterBattleBegin", Tom, Ann, "EnterBattleSuccess");
        // Right after EnterBattleSuccess the camera is still moving in, map objects are hidden and
        // 3D-to-2D is off.
        Assert.Equal(BattleObjCreator.CameraState.NormalToNear, bc.m_cameraState);
        Assert.True(WorldMapMgr.getInstance().hideObjectForBattle && !swf2D.is3DTo2DEnable);
        // 31 frames finish the move: the camera sits at nearCamera, the battle scene replaces
        // sea_map and ships render.
        h.Do(":frames 31");
        Assert.Equal(BattleObjCreator.CameraState.Near, bc.m_cameraState);
        Assert.Equal(bc.nearCamera.position, Camera.main.transform.position);
        Assert.True(GameObject.Find("sea_battle(Clone)") != null && !GameObject.Find("sea_map"));
        Assert.Equal(1f, Ship(bc, 6).transform.localScale.x);
        Assert.True(Ship(bc, 6).GetComponentInChildren<Renderer>().enabled && swf2D.is3DTo2DEnable);
        // Pinching back (400 to 100) and 31 frames leave the battle: QuitBattle is sent, the
        // camera returns to Normal and the attack list and battle scene are gone.
        h.Do(":pinch 640 360 400 100", ":frames 31");
        Assert.True(h.Sent("QuitBattle"));
        Assert.Equal(BattleObjCreator.CameraState.Normal, bc.m_cameraState);
        Assert.False(WorldMapMgr.getInstance().hideObjectForBattle);
        Assert.Empty(bc.AttackList);
        Assert.Null(GameObject.Find("sea_battle(Clone)"));
    }

    [Fact]
    public void DamageIsSharedAmongTheLivingEnemies()
    {
        Harness h = new Harness();
        BattleObjCreator bc = Map(h);
        // The troop update reports 101 at 450 against the ship's 500; the refresh logs damage 100
        // at index 6 and a mismatch naming 450 as expected.
        h.Do("EnterBattleBegin", Tom, Ann, "EnterBattleSuccess", ":frames 31",
            "StartRefreshDamage", "UpdateAttackerTroops 101\\14001002\\1450\\1350", "EndRefreshDamage");
        Assert.True(h.Logged("adddamage index :6 damage:100"));
        Assert.True(h.Logged("1 attacker:101 type:4001002 hp not equal") && h.Logged("Expected hp is450"));
    }

    [Fact]
    public void HitsLowerHpAndPlayHurtButNeverSinkAShipAndDeathsRemoveIt()
    {
        Harness h = new Harness();
        BattleObjCreator bc = Map(h);
        h.Do("EnterBattleBegin", Tom, Ann, "EnterBattleSuccess", ":frames 31");
        CombatComponent tom = Ship(bc, 6);
        // 500 - 100 = 400, sent as ShowHPAnim -100 with the Hurt animation.
        tom.addHp(-100);
        Assert.Equal(400, tom.m_hp);
        Assert.True(h.Sent("ShowHPAnim -100\u0001") && tom.m_anim.currentStateName == "Hurt");
        // A hit far larger than the hp stops at 1, so hits alone never sink a ship.
        tom.addHp(-9999);
        Assert.Equal(1, tom.m_hp);
        // The destroyed-boat const is set first; then Ann's death empties DefendList within two
        // frames and MainDefendCount reads 12.
        h.Do("SetConst SA_HeroHeadAnimState\\1Enemy_Boat_Destroyed\\13", "UpdateDeadBoat 201\\1-1", ":frames 2");
        Assert.Empty(bc.DefendList);
        Assert.Equal(12, bc.MainDefendCount);
    }

    [Fact]
    public void MovesTakeTheTroopAlongItsPathOverItsTimeAndAMovingShipPlaysNoHurt()
    {
        Harness h = new Harness();
        BattleObjCreator bc = Map(h);
        // Two ships of fleet 101 fill attack slots 2 and 3; MoveToP2 sends the troop toward slot
        // 14.
        h.Do("EnterBattleBegin", "CreateBoats 101\\1Tom\\14001002\\10\\1500\\1800\\11\\11\\10", "CreateBoats 101\\1Tom\\14002001\\10\\1500\\1800\\11\\11\\10",
            Ann, "EnterBattleSuccess", ":frames 31", "MoveToP2 101\\10\\112\\10\\12000");
        MoveComponent move = Ship(bc, 2).GetComponent<MoveComponent>();
        Assert.Equal(MoveComponent.MOVE_STATUS.MOVETOP2, move.m_state);
        // A ship that is moving takes the damage but stays in Idle, with no Hurt.
        move.GetComponent<CombatComponent>().addHp(-10);
        Assert.Equal("Idle", move.GetComponent<CombatComponent>().m_anim.currentStateName);
        h.Do(":frames 30");
        // 30 frames put the ship within 0.2 of the midpoint between slots 2 and 14; 31 more put it
        // on 14 and the second ship on 15.
        Vector3 half = Vector3.Lerp(bc.AttackPos[2].position, bc.AttackPos[14].position, 0.5f);
        Assert.True(Vector3.Distance(half, move.transform.position) < 0.2f);
        h.Do(":frames 31");
        Assert.True(move.transform.position == bc.AttackPos[14].position && Ship(bc, 3).transform.position == bc.AttackPos[15].position);
        // A retreat puts the ship straight onto the first attacker retreat point and logs its id.
        h.Do("RetreatInBattle 101\\10\\10");
        Assert.Equal(bc.AtkRetreatPos[0].position, move.transform.position);
        Assert.True(h.Logged("retreat id:101"));
    }

    [Fact]
    public void TurretsTurnOnlyWhileIdle()
    {
        Harness h = new Harness();
        BattleObjCreator bc = Map(h);
        h.Do("EnterBattleBegin", Tom, Ann, "EnterBattleSuccess", ":frames 31");
        AimComponent aim = Ship(bc, 6).GetComponent<AimComponent>();
        // While the ship is in REINFORCE the turret keeps yaw 0 over 10 frames; once it is back in
        // IDLE the turret turns.
        aim.GetComponent<MoveComponent>().m_state = MoveComponent.MOVE_STATUS.REINFORCE;
        aim.StartAimTarget(bc.DefendPos[0]);
        h.Do(":frames 10");
        Assert.Equal(0f, aim.m_aimPart.localEulerAngles.y);
        aim.GetComponent<MoveComponent>().m_state = MoveComponent.MOVE_STATUS.IDLE;
        h.Do(":frames 10");
        Assert.NotEqual(0f, aim.m_aimPart.localEulerAngles.y);
    }

    [Fact]
    public void HpBarsAndATappedEnemysHpAreSentEveryFrameInBattle()
    {
        Harness h = new Harness();
        BattleObjCreator bc = Map(h);
        h.Do("EnterBattleBegin", Tom, Ann, "EnterBattleSuccess", ":frames 31");
        // Clearing first limits the checks to what the next single frame sends.
        h.ToLua.Clear();
        h.Do(":frames 1");
        // 500 and 300 are Tom's and Ann's hp.
        Assert.Contains("UpdateNewHpBar 37\u0001500\u0001300", h.ToLua);
        Assert.True(h.Sent("UpdateMyHPBar 62\u0001") && h.Sent("UpdateAllBar 0\u0001"));
        // The tap at 955,356 lands on Ann's ship, as the ShowSelectHP reply shows.
        h.Do(":touch 955 356", ":frames 1", ":release", ":frames 1");
        Assert.True(h.Sent("ShowSelectHP Ann"));
        // With both fleets destroyed, the next frame's bar reports zeros.
        bc.destroyAllAtkObj();
        bc.destroyAllDefObj();
        h.Do(":frames 1");
        Assert.Contains("UpdateNewHpBar 0\u00010\u00010", h.ToLua);
    }

    [Fact]
    public void DialogFollowsTheShipAndSurrenderFlagGoesOnTheFlyOut()
    {
        Harness h = new Harness();
        BattleObjCreator bc = Map(h);
        // The dialog for 101 is shown with 2 and 5 and updated as the ship moves; by 105 frames
        // later it is hidden.
        h.Do("EnterBattleBegin", Tom, Ann, "EnterBattleSuccess", ":frames 31", "CreateDialog 101\\12001\\15", ":frames 2");
        Assert.True(h.Sent("ShowBoatDialog 101\u00012\u00015\u0001") && h.Sent("UpdateBoatDialog 101\u0001"));
        h.Do(":frames 105");
        Assert.True(h.Sent("HideBoatDialog 101"));
        // The surrender flag appears on DefendSurrender, and BackToMap plus one frame removes it.
        h.Do("DefendSurrender");
        Assert.NotNull(GameObject.Find("surrender(Clone)"));
        h.Do("BackToMap", ":frames 1");
        Assert.Null(GameObject.Find("surrender(Clone)"));
    }

    [Fact]
    public void DamageShareStaysOnTheDamageEntries()
    {
        Harness h = new Harness();
        Map(h);
        // Bob (102) is killed before the refresh; the test checks that index 7 is credited 2 and
        // that no zero-damage line is logged for index 6.
        h.Do("EnterBattleBegin", Tom, "CreateBoats 102\\1Bob\\14002001\\14\\1500\\1500\\11\\10\\10", Ann,
            "CreateBoats 202\\1Cid\\14002001\\10\\1300\\1300\\13\\10\\10", "EnterBattleSuccess", ":frames 31",
            "UpdateDeadBoat 102\\1-1", "StartRefreshDamage", "UpdateTroopsDamage 101\\14001000\\12",
            "UpdateTroopsDamage 102\\14002000\\12", ":frames 1", "EndRefreshDamage");
        Assert.False(h.Logged("adddamage index :6 damage:0"));
        Assert.True(h.Logged("adddamage index :7 damage:2"));
    }

    [Fact]
    public void TheCityEntryGoesOnceToTheDestroyerAndTheRestIsSharedInFull()
    {
        Harness h = new Harness();
        BattleObjCreator bc = Map(h);
        h.Do("EnterBattleBegin", "CreateBoats 103\\1Dan\\14003001\\14\\1500\\1500\\11\\10\\10", Tom, Ann, "EnterBattleSuccess", ":frames 31",
            "StartRefreshDamage");
        // The city entry at index 99 is credited 100 directly, before the troop damage of 60 comes
        // in.
        bc.RefreshDefendByPos(99, 100);
        h.Do("UpdateTroopsDamage 201\\14001000\\160", "EndRefreshDamage");
        int[] credited = { 0, 0 };
        // Lines naming index 99 add into the first total and all others into the second, reading
        // the number after "damage:" (7 characters); {100, 60} means the city got its 100 once and
        // the 60 was credited in full elsewhere.
        foreach (string l in h.Logs.Where(l => l.Contains("adddamage index :")))
            credited[l.Contains(":99 ") ? 0 : 1] += int.Parse(l.Substring(l.IndexOf("damage:") + 7));
        Assert.Equal(new[] { 100, 60 }, credited);
    }

    [Fact]
    public void WarIconsGoForTheBattleAndMonstersLookTheirPart()
    {
        Harness h = new Harness();
        // A fort and a monster point next to the headquarters; each gets a war icon on the map.
        BattleObjCreator bc = Map(h, "UpdateOceanPoint 2\\1Fort\\1258\\1256\\10\\10\\10\\11\\10\\1F\\12",
            "UpdateOceanPoint 3\\1Monster\\1256\\1258\\10\\10\\10\\14\\10\\1M\\12");
        Assert.True(h.Sent("AddIconWar 2580256\u0001") && h.Sent("AddIconWar 2560258\u0001"));
        // This Ann differs from the shared one only in her last field, which here gives her the
        // monster hull material and the defender shadow.
        h.Do("EnterBattleBegin", Tom, "CreateBoats 201\\1Ann\\14001002\\10\\1300\\1300\\13\\10\\11", "EnterBattleSuccess", ":frames 31");
        Assert.True(h.Sent("RemoveIconWar 2580256") && h.Sent("RemoveIconWar 2560258"));
        Transform ann = Ship(bc, 2, false).transform;
        Assert.Equal("monster", ann.Find("Hull").renderer.material.name);
        Assert.True(ann.Find("DefShadow").gameObject.activeSelf && !ann.Find("AtkShadow").gameObject.activeSelf);
        Assert.Equal("ship", Ship(bc, 6).transform.Find("Hull").renderer.sharedMaterial.name);
        // DebugShowGrid turns on the Grid object and the point renderers.
        h.Do("DebugShowGrid");
        Assert.True(GameObject.Find("Grid").activeSelf && bc.allPoints.GetComponentInChildren<Renderer>().enabled);
        // Clearing first shows that the icons are sent again after BackToMap, not left over from
        // before.
        h.ToLua.Clear();
        h.Do("BackToMap", ":frames 31");
        Assert.True(h.Sent("AddIconWar 2580256\u0001") && h.Sent("AddIconWar 2560258\u0001"));
    }
}

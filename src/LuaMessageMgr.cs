/*
 * Routes named commands, each carrying one string argument, to the game's subsystems through the
 * single switch in ReceiveMessage. Commands cover logging, sound, video, level loading, world-map
 * and battle updates, the hero showroom, tutorial steps, building calls into a Lua table, and
 * resource paths. Multi-field arguments are usually joined with the character of code 1, split
 * apart, parsed with the int, long, float or bool Parse methods, and passed on. Most battle
 * commands act only while WorldMapMgr's headquater is present. The static fields lazily cache
 * scene objects found by name, plus one render texture. EnableCamera uses that texture to freeze
 * the city view into a still background image, and CallFlashRenderIn3D reports the same texture
 * back through SendMessage.
 */
using System;
using UnityEngine;
using Prj303.Control;
using Prj303.MapEx;

public class LuaMessageMgr
{
    /// <summary>
    /// Cached scene lookups, filled only by the Get... helpers further down. A GameObject compared
    /// with null uses Unity's overloaded equality, so a cached object that has since been destroyed
    /// counts as null and is looked up again on the next call.
    /// </summary>
    static GameObject m_curCameraGroup = null;
    static GameObject m_curMainCamera = null;
    static GameObject m_curBGCamera = null;
    static GUITexture m_curBGTexture = null;
    static RenderTexture m_curBGRT = null;
    static GameObject m_gameCityScene = null;

    public static AsyncOperation async = null;

    /// <summary>
    /// Picks a handler by exact, case-sensitive match on cmd; arg has no fixed format and each case
    /// parses it on its own. Parse errors and missing fields are not caught here, so a malformed
    /// arg throws back to the caller. Commands with an empty case are accepted and ignored, which
    /// keeps them out of the default branch that logs an error.
    /// </summary>
    public static void ReceiveMessage(string cmd, string arg)
    {
        switch (cmd)
        {
            case "LuaError":
                Debug.LogError(arg);
                break;
            case "LuaOut":
                Debug.Log(arg);
                break;
            case "SetConst":
                // SetConst needs three fields: a name, a value string and an integer, for example
                // "A\x01B\x013" becomes SetConst("A", "B", 3).
                string[] constmsg = arg.Split("\x01"[0]);
                ConstLoader.SetConst(constmsg[0], constmsg[1], int.Parse(constmsg[2]));
                break;
            case "Sound":
                DoSoundMessage(cmd, arg);
                break;
            case "Video":
                DoVideoMessage(cmd, arg);
                break;
            case "CameraType":
                // The whole argument is one integer touch type, given to the TouchMgr singleton.
                TouchMgr.getInstance().SetTouchType(int.Parse(arg));
                break;
            case "DebugLog":
                break;
            case "LoadLevel":
                // Loaded resources are released before Loading records the target level, so that
                // level starts from an empty resource cache.
                ResourceMgr.GetInstance().ReleaseAll();
                Loading.SetLoadLevel(arg);
                // The loading scene is added additively only when its Loading is not already there,
                // so a repeated LoadLevel does not stack a second copy of it (an additive load does
                // not change loadedLevelName).
                if (GameObject.FindObjectOfType(typeof(Loading)) == null)
                {
                    Application.LoadLevelAdditive("Game_02_Load");
                }
                break;
            case "ShowUIBackground":
                // The naming is inverted here: ShowUIBackground switches the current camera group
                // off, and HideUIBackground switches it back on.
                UIBackgroundMgr.getInstance().SetCurCameraGroupActive(false);
                break;
            case "HideUIBackground":
                UIBackgroundMgr.getInstance().SetCurCameraGroupActive(true);
                break;
            case "Cast_Skill":
				break;
            case "TutorialLoad":
                // "LoadNavMesh(Clone)" is the name Unity gives an instantiated copy of the
                // LoadNavMesh prefab; if no such object exists the message does nothing.
                GameObject obj = GameObject.Find("LoadNavMesh(Clone)");
                if(obj)
                {
                    obj.GetComponent<LoadNavMesh>().isBegin = true;
                    obj.GetComponent<LoadNavMesh>().isFTE = true;
                }
                break;
            case "PlayCityCamera":
                PlayCityCameraAni();
                break;
            case "UpdateDeadBoat":
                // Two fields, a long id and an int, are logged and then passed to SetBoatDead; for
                // example "42\x013" becomes SetBoatDead(42, 3).
                string[] updateDeadBoat = arg.Split("\x01"[0]);
                Debug.Log(updateDeadBoat[0]);
                Debug.Log(updateDeadBoat[1]);
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.SetBoatDead(long.Parse(updateDeadBoat[0]), int.Parse(updateDeadBoat[1]));
                break;
            case "UpdateDeadReinforce":
                string[] updateDeadReinforce = arg.Split("\x01"[0]);
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.SetBoatDead(long.Parse(updateDeadReinforce[0]), -1);
                break;
            case "RefreshOnceanTile":
                GameObject bigOcean = GameObject.Find("sea_map");
                if(bigOcean!=null)
                {
                    CreateOceanTile cot = bigOcean.GetComponent<CreateOceanTile>();
                    // Clearing isInitDone on the ocean tile component marks it as not yet
                    // initialised; nothing happens if no "sea_map" object is found.
                    cot.isInitDone = false;
                }
                break;
            case "UpdateSkillTroops":
                // Four fields: a long id, an int, and two ints whose difference is passed on. For
                // example "7\x012\x01500\x01320" becomes RefreshSkillDamageByID(7, 2, 180). Every
                // field is logged first, even when headquater is absent.
                string[] updateSkills = arg.Split("\x01"[0]);
                for(int i=0;i<updateSkills.Length;i++)
                {
                    Debug.Log("skill:"+updateSkills[i]);
                }
                if(WorldMapMgr.getInstance().headquater!=null)
                    WorldMapMgr.getInstance().headquater.RefreshSkillDamageByID(long.Parse(updateSkills[0]), int.Parse(updateSkills[1]), int.Parse(updateSkills[2]) - int.Parse(updateSkills[3]));
                break;
            case "UpdateSkillReinforce":
                // Three fields; the second minus the third is the value passed on, so
                // "9\x01400\x01150" becomes RefreshSkillDamageReinforceByID(9, 250).
                string[] updateSkillReinforce = arg.Split("\x01"[0]);
                for (int i = 0; i < updateSkillReinforce.Length; i++)
                {
                    Debug.Log("skill reinforce:" + updateSkillReinforce[i]);
                }
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.RefreshSkillDamageReinforceByID(long.Parse(updateSkillReinforce[0]), int.Parse(updateSkillReinforce[1]) - int.Parse(updateSkillReinforce[2]));
                break;
            case "UpdateSkillDamage":
                // Unlike the two cases above, the two ints are passed unchanged, with no
                // subtraction.
                string[] updateSkillsDamage = arg.Split("\x01"[0]);
                for (int i = 0; i < updateSkillsDamage.Length; i++)
                {
                    Debug.Log("skill by diff:" + updateSkillsDamage[i]);
                }
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.RefreshSkillDamageByDiff(long.Parse(updateSkillsDamage[0]),int.Parse(updateSkillsDamage[1]), int.Parse(updateSkillsDamage[2]));
                break;
            case "StartAnimation":
                string[] start = arg.Split("\x01"[0]);
                // bool.Parse accepts "true" or "false" in any letter case, and any other text
                // throws.
                CSBuildingMgr.StartAnimation(bool.Parse(start[0]), int.Parse(start[1]));
                break;
            case "StartCastSkill":
                if(WorldMapMgr.getInstance().headquater!=null)
                    WorldMapMgr.getInstance().headquater.PrePareSkill(int.Parse(arg));
                break;
            case "EndCastSkill":
                string[] skillStr = arg.Split("\x01"[0]);
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.CastSkill(long.Parse(skillStr[0]), int.Parse(skillStr[1]), int.Parse(skillStr[2]),true);
                break;
            case "CastShieldSkill":
                string[] skillShieldStr = arg.Split("\x01"[0]);
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.CastSkillShield(long.Parse(skillShieldStr[0]), int.Parse(skillShieldStr[1]));
                break;
            case "DefendSurrender":
                if(WorldMapMgr.getInstance().headquater!=null)
                    WorldMapMgr.getInstance().headquater.ShowSurrender();
                break;
            case "CreateDialog":
                string[] createDialogStr = arg.Split("\x01"[0]);
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.CreateDialog(long.Parse(createDialogStr[0]), int.Parse(createDialogStr[1]), int.Parse(createDialogStr[2]));
                break;
            case "CastSkill":
                string[] initSkillStr = arg.Split("\x01"[0]);
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.CastSkill(long.Parse(initSkillStr[0]), int.Parse(initSkillStr[1]), int.Parse(initSkillStr[2]));
                break;
            case "Battle_SetPlayerInfo":
                Battle_SetPlayerInfo(arg);
                break;
            case "SetSideATroop":
                SetSideATroop(arg);
                break;
            case "SetSideBTroop":
                SetSideBTroop(arg);
                break;
            case "SetWinSide":
                SetWinSide(arg);
                break;
            case "SetATKScript":
                SetATKScript(arg);
                break;
            case "SetDEFScript":
                SetDEFScript(arg);
                break;
            case "StartRockNRoll":
                StartRockNRoll();
                break;
            case "SkipBattle":
                SkipBattle();
                break;
            case "Battle_InitSideAResult":
                Battle_InitSideAResult(arg);
                break;
            case "Battle_InitSideBResult":
                Battle_InitSideBResult(arg);
                break;
            case "Battle_InitMySide":
                Battle_InitMySide(arg);
                break;
            case "Battle_SetIsCityBattle":
                Battle_SetIsCityBattle(arg);
                break;
            case "StartLoadHeroStage":
                GameObject loadNavMeshObj = GameObject.Find("LoadNavMesh(Clone)");
                if(loadNavMeshObj != null)
                    loadNavMeshObj.GetComponent<LoadNavMesh>().LoadHeroPrefabs(0);
                break;
            case "HeroRota":
                int Rota_Direction = int.Parse(arg);
                // The argument is compared with two named entries of
                // ConstLoader.SA_HeroRotaDirection; any other value does nothing. Hiding the stage
                // also unloads the "hero" prefabs from Database.
                if (Rota_Direction == ConstLoader.SA_HeroRotaDirection["ShowHeroRota"])
                {
                    NewHeroShowMgr.getInstance().ShowHeroStage();
                }
                else if(Rota_Direction == ConstLoader.SA_HeroRotaDirection["HideHeroRota"])
                {
                    NewHeroShowMgr.getInstance().HideHeroStage();
                    Database.Instance.UnLoadPrefabs("hero");
                }
                break;
            case "SwitchHero":
                string[] switchHeroInfo = arg.Split("\x01"[0]);
                // The whole split array is passed on without parsing, so NewHeroShowMgr decides
                // what the fields mean.
                NewHeroShowMgr.getInstance().SwitchHero(switchHeroInfo);
                break;
            case "HeroAnimPlay":
                string[] playInfo = arg.Split("\x01"[0]);
                NewHeroShowMgr.getInstance().PlayAnim(playInfo);
                break;
            case "ShowHeroIcon":
                HeroIconMgr.getInstance().ShowHeroIcon(int.Parse(arg));
                break;
            case "HideHeroIcon":
                HeroIconMgr.getInstance().HideHeroIcon();
                break;
            case "PlayHeroIconAnim":
                int index = int.Parse(arg);
                HeroIconMgr.getInstance().PlayAnim(index);
                break;
            case "ZoneMap":
                // ZoneMap uses '|' as its separator. Exact text selects the back-to-city or
                // troop-march action, and "GotoPosition|x|y" must split into exactly three parts.
                // For example "GotoPosition|10.5|3" calls ZoneMap_GotoPosition(10.5f, 3f).
                string[] argsSP = arg.Split("|".ToCharArray());
                if (arg.CompareTo("MapLocationToMyCity") == 0)
                {
                    ZoneMap_BackToMyCity();
                }
                else if (argsSP.Length == 3 && argsSP[0].CompareTo("GotoPosition") == 0)
                {
                    ZoneMap_GotoPosition(float.Parse(argsSP[1]), float.Parse(argsSP[2]));
                }
                else if(arg.CompareTo("StartTroopMarch") == 0)
                {
                    ZoneMap_DoAttackActInMap();
                }
                break;
            case "3DTouch":
                break;
            case "MoveCamerToMyCity":
                // Two floats, x then y, become the map position passed to MoveCameraToMyCity.
                string[] myCityPos = arg.Split("\x01"[0]);
                MoveCameraToMyCity(float.Parse(myCityPos[0]), float.Parse(myCityPos[1]));
                break;
            case "FocusPos":
                string[] focusPos = arg.Split("\x01"[0]);
                // FocusPos sends three fields. The camera target comes from the second and third,
                // but the first must still parse as a float or the case throws.
                float p_x = float.Parse(focusPos[0]);
                MoveCameraToMyCity(float.Parse(focusPos[1]), float.Parse(focusPos[2]));
                break;
            case "FocusTroop":
                string[] focusTroop = arg.Split("\x01"[0]);
                // Five fields: the first must parse as a float; the second and third form one
                // Vector2 and the fourth and fifth another. For example "0\x011\x012\x013\x014"
                // becomes ProcessMoveToTroop((1,2), (3,4)).
                float tmp_x = float.Parse(focusTroop[0]);
                WorldMapMgr.getInstance().ProcessMoveToTroop(new Vector2(float.Parse(focusTroop[1]), float.Parse(focusTroop[2])),
                    new Vector2(float.Parse(focusTroop[3]), float.Parse(focusTroop[4])));
                break;
            case "TutorialCreateElite":
                // The tutorial commands all call into TutorialMgr's m_tutorialMap; only
                // EnterTutorialBattle takes an argument, a single integer.
                TutorialMgr.getInstance().m_tutorialMap.CreateEliteMonster();
                break;
            case "ShowMayDay":
                TutorialMgr.getInstance().m_tutorialMap.ShowMayDay2DPos();
                break;
            case "ShowCityFlag":
                TutorialMgr.getInstance().m_tutorialMap.ShowFlag2DPos();
                break;
            case "CreateTutorialTroop":
                TutorialMgr.getInstance().m_tutorialMap.TutorialCreateTroop();
                break;
            case "CreateTutorialSpy":
                TutorialMgr.getInstance().m_tutorialMap.TutorialCreateSpy();
                break;
            case "EnterTutorialBattle":
                TutorialMgr.getInstance().m_tutorialMap.TutorialEnterBattleLua(int.Parse(arg));
                break;
            case "SetTutorialBattleContinue":
                TutorialMgr.getInstance().m_tutorialMap.SetResumeFromPause();
                break;
            case "SetResumePauseRound":
                TutorialMgr.getInstance().m_tutorialMap.SetResumePauseRound();
                break;
            case "ShowTutorialSkill":
                TutorialMgr.getInstance().m_tutorialMap.TutorialCastSkill();
                break;
            case "SetTutorialMapEnd":
                TutorialMgr.getInstance().m_tutorialMap.SetTutorialMapEnd();
                break;
            case "SetSeverTime":
                // The server time arrives as one double in text form.
                GameUtils.SetServerTime(double.Parse(arg));
                break;
            case "UpdateOceanPoint":
                string[] infoPoints = arg.Split("\x01"[0]);
                // The first field is passed on as the id, and the full array, id included, is
                // passed with it.
                string id = infoPoints[0];
                WorldMapMgr.getInstance().UpdateOceanPoint(id, infoPoints);
                break;
            case "UpdateOceanPointsEnd":
                WorldMapMgr.getInstance().UpdateOceanPointsEnd(int.Parse(arg));
                break;
            case "ResetMapInfo":
                string[] infoMap = arg.Split("\x01"[0]);
                // The ocean-point and map-event cases below all pass 0 as the first argument,
                // followed by the unparsed field array.
                WorldMapMgr.getInstance().ResetMapInfo(0, infoMap);
                break;
            case "OnOceanPointAdded":
                string[] infoAdded = arg.Split("\x01"[0]);
                WorldMapMgr.getInstance().OnOceanPointAdded(0, infoAdded);
                break;
            case "OnOceanPointDeleted":
                string[] infoDel = arg.Split("\x01"[0]);
                WorldMapMgr.getInstance().OnOceanPointDeleted(0, infoDel);
                break;
            case "OnCityNameChanged":
                string[] infoName = arg.Split("\x01"[0]);
                WorldMapMgr.getInstance().OnCityNameChanged(0, infoName);
                break;
            case "OnTroopBegin":
                string[] infoTroop = arg.Split("\x01"[0]);
                WorldMapMgr.getInstance().OnTroopBegin(0, infoTroop);
                break;
            case "OnCityLevelChanged":
                string[] infoLevel = arg.Split("\x01"[0]);
                WorldMapMgr.getInstance().OnCityLevelChanged(0, infoLevel);
                break;
            case "OnOceanPointChanged":
                string[] infoChanged = arg.Split("\x01"[0]);
                WorldMapMgr.getInstance().OnOceanPointChanged(0, infoChanged);
                break;
            case "UseCachedOceanPoints":
                WorldMapMgr.getInstance().UseCachedOceanPoints(int.Parse(arg));
                break;
            case "UpdateWorldMapInfoError":
                // isLoadOceanTile works as a counter: AddOnceanTileReference raises it by one and
                // UpdateWorldMapInfoError lowers it by one.
                WorldMapMgr.getInstance().isLoadOceanTile--;
                break;
            case "AddOnceanTileReference":
                WorldMapMgr.getInstance().isLoadOceanTile++;
                break;
            case "OnBattleNotify":
                string[] infoOnBattleNotify = arg.Split("\x01"[0]);
                WorldMapMgr.getInstance().OnBattleNotify(0, infoOnBattleNotify);
                break;
            case "WorldMapLimit":
                string[] infoWorldMapLimit = arg.Split("\x01"[0]);
                WorldMapConfig.SetMapLimit(int.Parse(infoWorldMapLimit[0]), int.Parse(infoWorldMapLimit[1]));
                break;
            case "UpdateRoleInfo":
                string[] infoRole = arg.Split("\x01"[0]);
                RoleMgr.CurrentRole.UpdateRoleInfo(infoRole);
                break;
            case "OnGridViewContentChanged":
                // Grid updates are dropped unless the map scene is current and no load is in
                // progress, so they never reach WorldMapMgr during a level change.
                if (Loading.IsMap && !Loading.IsLoading)
                {

                    float infoTime = float.Parse(arg);
                    WorldMapMgr.getInstance().OnGridViewContentChanged(infoTime);
                }
                break;
            case "UpdateTroopPop":
                long infoPopID = long.Parse(arg);
                WorldMapMgr.getInstance().UpdateTroopPop(infoPopID);
                break;
            case "UpdateTroops":
                string[] infoTroops = arg.Split("\x01"[0]);
                // UpdateTroops needs eleven fields: id; start x,y; target x,y; two floats; two
                // ints; a float; an int. The positions are parsed as int and then widened to
                // float, so a value such as "12.5" throws.
                Vector2 tPos = new Vector2(int.Parse(infoTroops[1]), int.Parse(infoTroops[2]));
                Vector2 ttPos = new Vector2(int.Parse(infoTroops[3]), int.Parse(infoTroops[4]));
                WorldMapMgr.getInstance().AddNewTroop(long.Parse(infoTroops[0]), tPos, ttPos, float.Parse(infoTroops[5]), float.Parse(infoTroops[6]), int.Parse(infoTroops[7]), int.Parse(infoTroops[8]), float.Parse(infoTroops[9]), int.Parse(infoTroops[10]));
                break;
            case "DeleteTroop":
                long infoDelID = long.Parse(arg);
                WorldMapMgr.getInstance().RemoveTroopByID(infoDelID);
                break;
            case "ResetFlagState":
                WorldMapMgr.getInstance().RemoveAllIconWar();
                // ResetFlagState clears every war icon and sets needResume; RecoverFlagState only
                // clears the flag again.
                WorldMapMgr.getInstance().needResume = true;
                break;
            case "RecoverFlagState":
                WorldMapMgr.getInstance().needResume = false;
                break;
            case "EndRefreshDamage":
                if (WorldMapMgr.getInstance().headquater != null)
                {
                    // The packet index is raised only after damage is distributed and the fight
                    // round has started, so both of those calls still see the old index.
                    WorldMapMgr.getInstance().headquater.DistributeDamage();
                    WorldMapMgr.getInstance().headquater.StartBoatFightRound();
                    WorldMapMgr.getInstance().headquater.m_damagePacketIndex++;
                }
                break;
            case "StartRefreshDamage":
                if (WorldMapMgr.getInstance().headquater != null)
                {
                    // StartRefreshDamage and EndRefreshDamage bracket one damage packet: the start
                    // call comes first, and the end call applies the damage and advances the
                    // index.
                    WorldMapMgr.getInstance().headquater.StartRefreshDamage();
                }
                break;
            case "BackToMap":
                if (WorldMapMgr.getInstance().headquater != null)
                {
                    WorldMapMgr.getInstance().headquater.startTransCamera();
                }
                break;
            case "UpdateAttackerReinforce":
                string[] updateAttackerReinforces = arg.Split("\x01"[0]);
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.RefreshAttackReinforceByID(long.Parse(updateAttackerReinforces[0]), int.Parse(updateAttackerReinforces[1]) - int.Parse(updateAttackerReinforces[2]));
                break;
            case "UpdateDefenderReinforce":
                string[] updateDefenderReinforces = arg.Split("\x01"[0]);
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.RefreshDefenderReinforceByID(long.Parse(updateDefenderReinforces[0]), int.Parse(updateDefenderReinforces[1]) - int.Parse(updateDefenderReinforces[2]));
                break;
            case "UpdateAttackerTroops":
                string[] updateAttackerTroops = arg.Split("\x01"[0]);
                if (WorldMapMgr.getInstance().headquater != null)
                {
                    // The HP check gets the two ints unchanged before the refresh gets the third
                    // minus the fourth. For example "5\x011\x01800\x01600" calls
                    // CheckAttackerHP(5, 1, 800), then RefreshAttackerByID(5, 1, 200).
                    WorldMapMgr.getInstance().headquater.CheckAttackerHP(long.Parse(updateAttackerTroops[0]), int.Parse(updateAttackerTroops[1]), int.Parse(updateAttackerTroops[2]));
                    WorldMapMgr.getInstance().headquater.RefreshAttackerByID(long.Parse(updateAttackerTroops[0]), int.Parse(updateAttackerTroops[1]), int.Parse(updateAttackerTroops[2]) - int.Parse(updateAttackerTroops[3]));
                }
                break;
            case "UpdateDefenderTroops":
                string[] updateDefenderTroops = arg.Split("\x01"[0]);
                if (WorldMapMgr.getInstance().headquater != null)
                { 
                    // The defender side follows the same order and arithmetic as the attacker case
                    // above.
                    WorldMapMgr.getInstance().headquater.CheckDefenderHP(long.Parse(updateDefenderTroops[0]), int.Parse(updateDefenderTroops[1]), int.Parse(updateDefenderTroops[2]));
                    WorldMapMgr.getInstance().headquater.RefreshDefenderByID(long.Parse(updateDefenderTroops[0]), int.Parse(updateDefenderTroops[1]), int.Parse(updateDefenderTroops[2]) - int.Parse(updateDefenderTroops[3]));
                }
                break;
            case "UpdateTroopsDamage":
                string[] updateTroopsDamage = arg.Split("\x01"[0]);
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.RefreshTroopDamage(long.Parse(updateTroopsDamage[0]), int.Parse(updateTroopsDamage[1]), int.Parse(updateTroopsDamage[2]));
                break;
            case "CreateFakeBoatsForKve":
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.CreateFakeForKve();
                break;
            case "CreateBoats":
                string[] createBoats = arg.Split("\x01"[0]);
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.EnterBattleCreateBoat(long.Parse(createBoats[0]), createBoats[1], int.Parse(createBoats[2]), int.Parse(createBoats[3]), int.Parse(createBoats[4]), int.Parse(createBoats[5]), int.Parse(createBoats[6]), int.Parse(createBoats[7]), false,false,int.Parse(createBoats[8]));
                break;
            case "P1CreateBoats":
                string[] p1createBoats = arg.Split("\x01"[0]);
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.EnterBattleCreateBoat(long.Parse(p1createBoats[0]), p1createBoats[1], int.Parse(p1createBoats[2]), int.Parse(p1createBoats[3]), int.Parse(p1createBoats[4]), int.Parse(p1createBoats[5]), int.Parse(p1createBoats[6]), int.Parse(p1createBoats[7]), false, true, 0);
                break;
            case "UpdateBoatsType":
                string[] updateBoatsType = arg.Split("\x01"[0]);
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.RefreshBoatType(int.Parse(updateBoatsType[0]), int.Parse(updateBoatsType[1]), int.Parse(updateBoatsType[2]));
                break;
            case "CreateReinforce":
                string[] createReinforce = arg.Split("\x01"[0]);
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.EnterBattleCreateBoat(long.Parse(createReinforce[0]), createReinforce[1], int.Parse(createReinforce[2]), int.Parse(createReinforce[3]), int.Parse(createReinforce[4]), int.Parse(createReinforce[5]), int.Parse(createReinforce[6]), int.Parse(createReinforce[7]), true, false, int.Parse(createReinforce[8]));
                break;
            case "P1CreateReinforce":
                string[] p1createReinforce = arg.Split("\x01"[0]);
                //创建p1战斗援军
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.EnterBattleCreateBoat(long.Parse(p1createReinforce[0]), p1createReinforce[1], int.Parse(p1createReinforce[2]), int.Parse(p1createReinforce[3]), int.Parse(p1createReinforce[4]), int.Parse(p1createReinforce[5]), int.Parse(p1createReinforce[6]), int.Parse(p1createReinforce[7]), true, true, 0);
                break;
            case "CreateReinforceInBattle":
                string[] createReinforceInBattle = arg.Split("\x01"[0]);
                if (WorldMapMgr.getInstance().headquater != null)
                {
                    // The third field is looked up in BattleConfig.TroopDict before any boat is
                    // created.
                    int troopType = BattleConfig.TroopDict[int.Parse(createReinforceInBattle[2])];
                    WorldMapMgr.getInstance().headquater.EnterBattleCreateBoat(long.Parse(createReinforceInBattle[0]), createReinforceInBattle[1], int.Parse(createReinforceInBattle[2]), int.Parse(createReinforceInBattle[3]), int.Parse(createReinforceInBattle[4]), int.Parse(createReinforceInBattle[5]), int.Parse(createReinforceInBattle[6]), int.Parse(createReinforceInBattle[7]), true, true, 0);
                    // Ten fields in all. The first eight create the boat; fields 8 and 9 go to
                    // StartReinforce, which runs after creation on the same id.
                    WorldMapMgr.getInstance().headquater.StartReinforce(long.Parse(createReinforceInBattle[0]), int.Parse(createReinforceInBattle[8]), int.Parse(createReinforceInBattle[9]));
                }
                break;
            case "SetBattlePos":
                string[] setBattlePos = arg.Split("\x01"[0]);
                // Two integer fields become the battle position vector given to WorldMapMgr.
                Vector2 mapPos = new Vector2(int.Parse(setBattlePos[0]), int.Parse(setBattlePos[1]));
                WorldMapMgr.getInstance().SetBattlePos(mapPos);
                break;
            case "EnterBattleBegin":
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.EnterBatteleBegin();
                break;
            case "EnterBattleSuccess":
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.EnterBattleCreatBoatsEnd();
                break;
            case "EnterBattleFail":
                if (WorldMapMgr.getInstance().headquater != null)
                {
                    WorldMapMgr.getInstance().headquater.EnterBattleFail();
                }
                else
                {
					//走一个只改变镜头的流程
					WorldMapMgr.getInstance().SetCameraTrans();
                }
                break;
            case "RetreatInBattle":
                string[] RetreatInBattle = arg.Split("\x01"[0]);
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.StartRetreat(long.Parse(RetreatInBattle[0]), int.Parse(RetreatInBattle[1]), int.Parse(RetreatInBattle[2]));
                break;
            case "ReinforcementInBattle":
                string[] ReinforcementInBattle = arg.Split("\x01"[0]);
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.StartReinforce(long.Parse(ReinforcementInBattle[0]), int.Parse(ReinforcementInBattle[1]), int.Parse(ReinforcementInBattle[2]));
                break;
            case "MoveToP2":
                string[] MoveToP2Info = arg.Split("\x01"[0]);
                if (WorldMapMgr.getInstance().headquater != null)
                    WorldMapMgr.getInstance().headquater.StartMoveToP2(long.Parse(MoveToP2Info[0]), int.Parse(MoveToP2Info[1]), int.Parse(MoveToP2Info[2]), int.Parse(MoveToP2Info[3]), int.Parse(MoveToP2Info[4]));
                break;
            case "SetMyCityInFire":
                ZoneMap_SetMyCityInFire();
                break;
            case "EnableUnityCamera":
                // EnableCamera has an effect only in the city level; see its own comments.
                EnableCamera(true);
                break;
            case "DisableUnityCamera":
                EnableCamera(false);
                break;
            //Lua与Flash3D渲染层通信（渲染层向FLASH发消息）
            case "Call3DRenderInFlash":
                break;
            //FLASH和3D渲染层通信（FLASH向渲染层发消息）
            case "CallFlashRenderIn3D":
                // The first '|' field is echoed back with the background render texture's native
                // pointer, width and height, joined by '|'. For example, at 1280x720 an arg of
                // "a|b" sends "a|<pointer>|1280|720" as SwfRenderIn3D.
                string[] str = arg.Split(new char[] { '|' });

                RenderTexture Tex = GetBGRenderTexture();
                SendMessage("SwfRenderIn3D", str[0] + "|" + Tex.GetNativeTexturePtr() + "|" + Tex.width + "|" + Tex.height);
                break;

            case "SetDeviceClass":
		// One integer, the average benchmark frame rate, from which GlobalSetting sets device
		// support.
		var benchAvgFPS = int.Parse(arg);
		GlobalSetting.InitDeviceSupport(benchAvgFPS);
                break;
            case "SetEnableUnityCamera":
                break;

            case "DebugShowGrid":
                GameObject cameraGroup = GameObject.Find("CameraGroup");
                GameObject grid = cameraGroup.GetComponent<CameraControlWorld>().grid;
                // DebugShowGrid flips the grid's active state. It requires a "CameraGroup" object
                // with CameraControlWorld, and it also switches battle points when headquater is
                // present.
                if (grid.active)
                {
                    grid.SetActive(false);
                }
                else
                {
                    grid.SetActive(true);
                }

                if (WorldMapMgr.getInstance().headquater)
                {
					WorldMapMgr.getInstance().headquater.SwitchBattlePointOnOff();
                }
                break;
            case "FS_TEXTEDIT,onInit":
                break;
            case "SHOW_SIM_TEXT":
                break;
            case "CreateShipbuild":
                break;

            case "Building":
				// These building commands are forwarded by name to functions on the Lua table
				// "CSBuildingMgr". RefreshBuilding and CameraReturn take no argument; the others
				// pass arg through unchanged.
				LuaScriptManager.instance.GetLuaTable("CSBuildingMgr").CallVoidFunction("HandleLuaMessage", arg);
                break;

            case "RefreshBuilding":
				LuaScriptManager.instance.GetLuaTable("CSBuildingMgr").CallVoidFunction("RefreshCurrentBuilding");
				break;

            case "PlayBuilding":
				LuaScriptManager.instance.GetLuaTable("CSBuildingMgr").CallVoidFunction("PlayBuilding", arg);
                break;

            case "SelectBuildingBySlot":
				LuaScriptManager.instance.GetLuaTable("CSBuildingMgr").CallVoidFunction("SelectBuildingBySlot", arg);
                break;

            case "GotoBuildingBySlot":
				LuaScriptManager.instance.GetLuaTable("CSBuildingMgr").CallVoidFunction("GotoBuildingBySlot", arg);
                break;

            case "AppResourcePath":
                // The four path commands store arg as-is on CustomResManager; OnPathInited is a
                // separate message that follows.
                CustomResManager.appResPath = arg;
                break;
            case "DocResourcePath":
                CustomResManager.docResPath = arg;
                break;
            case "ObbResourcePath":
                CustomResManager.obbResPath = arg;
                break;
            case "CacheResourcePath":
                CustomResManager.cacheResPath = arg;
                break;
            case "SVNVersion":
                // The version must be an integer. Afterwards only isBegin is set on the
                // LoadNavMesh copy, while TutorialLoad also sets isFTE.
                CustomResManager.SVNVersion = int.Parse(arg);
                GameObject lnm = GameObject.Find("LoadNavMesh(Clone)");
                if (lnm)
                    lnm.GetComponent<LoadNavMesh>().isBegin = true;
                break;
            case "OnPathInited":
                Debug.Log("OnPathInited");
                // OnPathInited is logged before CustomResManager is told that the paths are set.
                CustomResManager.OnPathInited();
                break;
            case "RestartUnity":
                // Restart order: sounds stop and the map is unloaded before GlobalSetting resets,
                // and Loading.Restart runs last.
                SoundManager.StopAll();
                WorldMapMgr.getInstance().OnMapUnload();

                GlobalSetting.OnRestart();
                Loading.Restart();
                break;
            case "CameraReturn":
				LuaScriptManager.instance.GetLuaTable("CSBuildingMgr").CallVoidFunction("CameraReturn");
                break;
			
			case "SetBundleFromDoc":
				// The argument is handed to Database as its DLC file list.
				Database.Instance.SetDlcFileList(arg);
				break;
            case "SetGlobalTextureHalfSize":
                break;
			case "fprint warning":
				// Messages sent as "fprint warning" are logged at error level, not warning level.
				UnityEngine.Debug.LogError (arg);
				break;
			case "StartPing":
				// StartPing passes arg to NetMgr; GetBestIP takes no argument.
				NetMgr.StartPing (arg);
				break;
			case "GetBestIP":
				NetMgr.LuaOnGetBestIP ();
				break;
            default:
                // Any command not matched above is reported with its name; the argument is not
                // logged.
                Debug.LogError("Can't handle message " + cmd);
                break;
        }
    }

    /// <summary>
    /// Outbound path: sends cmd and arg through swf2D.SendMessageToLua; the CallFlashRenderIn3D
    /// reply uses this method.
    /// </summary>
    public static void SendMessage(string cmd, string arg)
    {
        swf2D.SendMessageToLua(cmd, arg);
    }

    //2D通过这个接口发消息给Lua（2D渲染层）
    public static void SendMessage2Swf(string cmd, string arg)
    {
        // Same call as SendMessage; only the name differs.
        swf2D.SendMessageToLua(cmd, arg);
    }

    //DoSoundMessage
    public static void DoSoundMessage(string cmd, string arg)
    {
        // The limit of two parts splits only at the first ':', so the rest may contain colons. For
        // example "PlaySound:ui:click" gives "PlaySound" and "ui:click". An unknown sub-command
        // does nothing.
        string[] strs = arg.Split(":".ToCharArray(), 2);
        if (strs[0].CompareTo("PlaySound") == 0)
        {
            if (strs.Length >= 2)
            {
                // PlaySound and PlayMusic make the same Play2DSound call and differ only in the
                // bool argument, false or true.
                SoundManager.Play2DSound(strs[1], false);
            }
        }
        else if (strs[0].CompareTo("PlayMusic") == 0)
        {
            if (strs.Length >= 2)
            {
                SoundManager.Play2DSound(strs[1], true);
            }
        }
        else if (strs[0].CompareTo("StopSound") == 0)
        {
            if (strs.Length >= 2)
            {
                SoundManager.StopSound(strs[1]);
            }
        }
        else if (strs[0].CompareTo("StopAll") == 0)
        {
            // StopAll acts only when some text follows the colon, such as "StopAll:x"; a bare
            // "StopAll" splits into one part and does nothing.
            if (strs.Length >= 2)
            {
                SoundManager.StopAll();
            }
        }
        else if (strs[0].CompareTo("SwitchBGM") == 0)
        {
            // Only the exact lowercase text "true" enables the channel; "True" or any other value
            // disables it.
            SoundManager.SetEnableBGM(strs[1] == "true");
        }
        else if (strs[0].CompareTo("SwitchSFX") == 0)
        {
            SoundManager.SetEnableSFX(strs[1] == "true");
        }
    }

    /// <summary>
    /// cmd is not used; the whole argument goes unchanged to VideoMgr.Play.
    /// </summary>
    public static void DoVideoMessage(string cmd, string arg)
    {
        VideoMgr.getInstance().Play(arg);
    }

    static void Battle_SetPlayerInfo(string str)
    {
    }

    static void SetSideATroop(string str)
    {
    }

    static void SetSideBTroop(string str)
    {
    }

    static void SetATKScript(string str)
    {
    }

    static void SetDEFScript(string str)
    {
    }


    static void StartRockNRoll()
    {
        if (Camera.main) { 
        }
    }

    static void SkipBattle()
    {
    }

    static void SetWinSide(string str)
    {
    }

    public static void ZoneMap_BackToMyCity()
    {
    }

    public static void ZoneMap_GotoPosition(float x, float y)
    {
    }



    public static void ZoneMap_SetMyCityInFire()
    {
	}

    public static void ZoneMap_DoAttackActInMap()
    {
    }

	public static void Battle_InitSideAResult(string str)
    {
    }

    public static void Battle_InitSideBResult(string str)
    {
    }

    public static void Battle_InitMySide(string arg)
    {
    }

    public static void Battle_SetIsCityBattle(string arg)
    {
    }

    /// <summary>
    /// Finds "Main Camera" as a direct child of the camera group on first use, so a "CameraGroup"
    /// object must exist in the scene.
    /// </summary>
    private static GameObject GetCurMainCamera()
    {
        if (null == m_curMainCamera)
        {
            m_curMainCamera = GetCurCameraGroup().transform.FindChild("Main Camera").gameObject;
        }

        return m_curMainCamera;
    }

    /// <summary>
    /// Looks up "CameraGroup" by name only while the cache is null or holds a destroyed object.
    /// </summary>
    private static GameObject GetCurCameraGroup()
    {
        if (null == m_curCameraGroup)
        {
            m_curCameraGroup = GameObject.Find("CameraGroup");
        }

        return m_curCameraGroup;
    }

    /// <summary>
    /// Same pattern as GetCurMainCamera, for the child named "Background Camera".
    /// </summary>
    private static GameObject GetCurBGCamera()
    {
        if (null == m_curBGCamera)
        {
            m_curBGCamera = GetCurCameraGroup().transform.FindChild("Background Camera").gameObject;
        }

        return m_curBGCamera;
    }

    private static GUITexture GetCurBGGUITexture()
    {
        if (null == m_curBGTexture)
        {
            // The still background is the GUITexture on the object named "Background Image".
            m_curBGTexture = GameObject.Find("Background Image").GetComponent<GUITexture>();
        }

        return m_curBGTexture;
    }

    /// <summary>
    /// Made once at the screen size of the first call, with depth 0 (no depth buffer), no
    /// anisotropic filtering and point filtering. A later change of screen size does not resize it.
    /// </summary>
    private static RenderTexture GetBGRenderTexture()
    {
        if (null == m_curBGRT)
        {
            m_curBGRT = new RenderTexture(Screen.width, Screen.height, 0);
            m_curBGRT.anisoLevel = 0;
            m_curBGRT.filterMode = FilterMode.Point;
        }

        return m_curBGRT;
    }

    /// <summary>
    /// Only the city level gets past the switch; in Game_04_Map or any other level this returns at
    /// once. Passing false freezes the city view: the main camera renders once into the background
    /// texture, that frame becomes the background image, and the background camera takes over.
    /// Passing true brings back the live main camera.
    /// </summary>
    public static void EnableCamera(bool b)
    {
        GameObject mainCamera = null;
        GameObject cameraGroup = null;
        GameObject backgroundCamera = null;
        switch (Application.loadedLevelName)
        {
            case "Game_03_City":
                cameraGroup = GetCurCameraGroup();
                mainCamera = GetCurMainCamera();
                backgroundCamera = GetCurBGCamera();
                break;
            case "Game_04_Map":
            default:
                return;
        }

        if (mainCamera && cameraGroup && backgroundCamera)
        {
            // Runs only when the background camera's state matches b, that is, when the call
            // actually flips the mode. For example, EnableCamera(false) while the background
            // camera is already active does nothing, so a repeated call neither captures again nor
            // replaces the image.
            if (backgroundCamera.activeSelf == b)
            {
                Camera cameraScript = mainCamera.GetComponent<Camera>();
                if (b == false)
                {
                    cameraScript.targetTexture = GetBGRenderTexture();
                    // ReadPixels reads from RenderTexture.active, so the target must be made
                    // active before Render and ReadPixels. Otherwise the pixels would come from
                    // the screen buffer instead. The active target is given back after the read.
                    RenderTexture activeBefore = RenderTexture.active;
                    RenderTexture.active = cameraScript.targetTexture;
                    cameraScript.Render();

                    // Screen size is used for both the render texture and this copy, so the read
                    // rectangle covers the whole frame. ARGB32 is used without mipmaps, and Apply
                    // uploads the pixels before the texture is shown.
                    Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
                    tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
                    RenderTexture.active = activeBefore;
                    tex.Apply();

                    // The still of the previous freeze is freed before the new one replaces it.
                    UnityEngine.Object.Destroy(GetCurBGGUITexture().texture);
                    GetCurBGGUITexture().texture = tex;
                }
                else
                {
                    // Clearing targetTexture makes the main camera draw to the screen again.
                    cameraScript.targetTexture = null;
                }

                // The camera and the two Lua components on the group, "NewCameraTypeTrans" and
                // "NewCameraControlTest", are switched together, so no camera control runs while
                // the view is frozen.
                cameraScript.enabled = b;
                LuaMono camTransScript = Common.GetLuaMonoComp(cameraGroup, "NewCameraTypeTrans");
                LuaMono camCtrlScript = Common.GetLuaMonoComp(cameraGroup, "NewCameraControlTest");
                camTransScript.enabled = b;
                camCtrlScript.enabled = b;
                // The background camera is always set opposite to the main camera, so the frozen
                // image is shown only while live rendering is off.
                backgroundCamera.SetActive(!b);
            }
        }
    }

    public static void MoveCameraToMyCity(float x, float y)
    {
        // Unlike the cached helpers, this finds "CameraGroup" on every call, and its
        // CameraControlWorld moves to the given map position.
        var mapPos = new Vector2(x, y);
        var cameraGroup = GameObject.Find("CameraGroup");
        cameraGroup.GetComponent<CameraControlWorld>().MoveToMyCity(mapPos);
    }

    /// <summary>
    /// Caches the root object named "Game_03_City", whose Animator plays the city camera animation.
    /// </summary>
    private static GameObject GetGameCityScene()
    {
        if (null == m_gameCityScene)
        {
            m_gameCityScene = GameObject.Find("Game_03_City");
        }

        return m_gameCityScene;
    }

    private static void PlayCityCameraAni()
    {
        // The flag on CityCamera is set before the animator is enabled, so it is already true when
        // "FTE_Ani" starts playing.
        CityCamera.m_isInFteAni = true;

        Animator ani = GetGameCityScene().transform.GetComponent<Animator>();
        ani.enabled = true;
        ani.Play("FTE_Ani");
    }

}

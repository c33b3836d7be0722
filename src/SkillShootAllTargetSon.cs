/*
 * Helper held by a skill ship that spawns a pooled area skill, either a gas bomb or thunder,
 * against the enemy boats whose positions the BattleObjCreator lists as skill targets. Init stores
 * the creator, the side and the parent. InitShoot records the troop and effect and spawns the
 * matching effect object. CheckHideSkillObj despawns that object early, and OnDespawn returns the
 * helper to its idle state, marked by a troop id of 0.
 */
using UnityEngine;


/// <summary>
/// 打所有目标的技能 附属脚本
/// </summary>
public class SkillShootAllTargetSon
{
    public bool isAttacker; //判断攻击者还是防御者 是否反方向的
    private BattleObjCreator shipCreator;//战斗对象创建器
    public int m_skilleffect;//技能效果
    public long m_troopid;
    public int m_trooppos;//技能船的位置
    public Transform parentTransform;//附件在技能船上

    public GameObject m_skillObj;//技能对象

    public void Init(BattleObjCreator boc,bool isattacker,Transform parent)
    {
        shipCreator = boc;
        isAttacker = isattacker;
        m_troopid = 0;
        parentTransform = parent;
    }

    public void Update()
    {
    }
    /// <summary>
    /// 判断隐藏技能对象
    /// </summary>
    public void CheckHideSkillObj()
    {
        if (m_troopid == 0)
            return;
        // Only gas bomb and thunder effects create an object, so other effects have nothing to
        // remove.
        if (m_skilleffect == ConstLoader.SA_SkillEffect["EFFECT_DAMAGE_GASBOMB"] || m_skilleffect == ConstLoader.SA_SkillEffect["EFFECT_DAMAGE_THUNDER"])
        {
            PoolManager.Despawn(m_skillObj);
        }
    }

    public void OnDespawn()
    {
        // A troop id of 0 is the idle marker that makes CheckHideSkillObj do nothing.
        m_troopid = 0;
        m_skillObj = null;
    }

    bool CheckInitNewSkill(int skilleffect, Transform thunderpoint)
    {
        if (skilleffect == ConstLoader.SA_SkillEffect["EFFECT_DAMAGE_GASBOMB"])
        {
            GameObject boatSkillObj = PoolManager.Spawn("SkillGasBombs");
            // The gas bomb starts at the creator's position; thunder instead starts at the
            // thunderpoint passed in.
            boatSkillObj.GetComponent<SkillShootGasBomb>().StartGasBomb(shipCreator.transform.position, isAttacker, this);
            // The pooled object may still hold lists from an earlier use, so they are cleared
            // before refilling.
            boatSkillObj.GetComponent<SkillShootGasBomb>().m_target.Clear();
            boatSkillObj.GetComponent<SkillShootGasBomb>().m_damage.Clear();
            for (int i = 0; i < shipCreator.SkillTargetIndexs.Count; i++)
            {
                // Only target positions that still hold a boat on the opposing side are added,
                // each with the damage at the same index in SkillTargetDamages.
                if (GetBoatByPos(shipCreator.SkillTargetIndexs[i], isAttacker) != null)
                {
                    Transform trans = GetBoatByPos(shipCreator.SkillTargetIndexs[i], isAttacker).transform;
                    boatSkillObj.GetComponent<SkillShootGasBomb>().m_target.Add(trans);
                    boatSkillObj.GetComponent<SkillShootGasBomb>().m_damage.Add(shipCreator.SkillTargetDamages[i]);
                }
            }

            m_skillObj = boatSkillObj;
            return true;
        }
        else if (skilleffect == ConstLoader.SA_SkillEffect["EFFECT_DAMAGE_THUNDER"])
        {
            GameObject boatSkillObj = PoolManager.Spawn("SkillThunder");
            boatSkillObj.GetComponent<SkillShootThunder>().StartThunder(thunderpoint, isAttacker, this, shipCreator);
            boatSkillObj.GetComponent<SkillShootThunder>().m_target.Clear();
            boatSkillObj.GetComponent<SkillShootThunder>().m_damage.Clear();
            for (int i = 0; i < shipCreator.SkillTargetIndexs.Count; i++)
            {
                if (GetBoatByPos(shipCreator.SkillTargetIndexs[i], isAttacker) != null)
                {
                    Transform trans = GetBoatByPos(shipCreator.SkillTargetIndexs[i], isAttacker).transform;
                    boatSkillObj.GetComponent<SkillShootThunder>().m_target.Add(trans);
                    boatSkillObj.GetComponent<SkillShootThunder>().m_damage.Add(shipCreator.SkillTargetDamages[i]);
                }
            }

            m_skillObj = boatSkillObj;
            return true;
        }

        return false;
    }

    public void InitShoot(long troopid,int trooppos,int skilleffect,Transform thunderpoint)
    {
        m_troopid = troopid;
        m_skilleffect = skilleffect;
        // Effects other than gas bomb and thunder spawn nothing and leave m_skillObj as it was.
        CheckInitNewSkill(skilleffect, thunderpoint);
    }

    GameObject GetBoatByPos(int pos, bool isattacker)
    {
        // An attacker's targets are the defenders and a defender's are the attackers; the first
        // boat whose m_posIndex equals pos is returned, or null if none matches.
        if (isattacker)
        {
            for (int i = 0; i < shipCreator.DefendList.Count; i++)
            {
                if (shipCreator.DefendList[i].GetComponent<CombatComponent>().m_posIndex == pos)
                {
                    return shipCreator.DefendList[i];
                }
            }
        }
        else
        {
            for (int i = 0; i < shipCreator.AttackList.Count; i++)
            {
                if (shipCreator.AttackList[i].GetComponent<CombatComponent>().m_posIndex == pos)
                {
                    return shipCreator.AttackList[i];
                }
            }
        }

        return null;
    }
}

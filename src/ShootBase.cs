/*
 * Shared shot planner for ships. Callers record the damage owed to each target slot with
 * resetDamage and addDamage. A subclass's StartShootRound then calls initStartShoot,
 * CalcDamageCount and InitShoot in that order, because CheckShootCount reads the total and minimum
 * set by CalcDamageCount. For each due shot, SelectTarget picks the first slot with damage left,
 * and CalcDamageShoot randomly decides whether the shot carries damage before calling the
 * subclass's ShootTarget. ProcessLeftDamage applies whatever is still owed directly, once per
 * round.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShootBase : MonoBehaviour {
	
	public bool isAttacker;
	public BattleObjCreator shipCreator;

	public int m_Level;
	public float m_speed;

	protected AimComponent m_aim;

	protected int shootCount;
	protected int m_shootNum;
	protected int shootCountWithDamage;		//shootCount * hitrate
	protected int m_shootNumWithDamage;
	protected List<int> targetIndexs;
	protected List<int> targetDamage;
	protected int shootCountWithDamageMin;

	protected int m_targetIndex;	//now target
	protected int m_shootIndex;

	protected int damageCount;		//all damage
	protected int m_damageNow;		//now all Toplaydamage
	protected int m_damagePerShoot;

	protected float m_t;
	protected float shootTime;		
	protected Transform m_target;
	protected float m_waitTBeforeFirst;

	private bool hasProcessLeftDamage = false;
	//because gunboat and hovercraft  have different aim component
	//gunboat program turn to 180 then turn to target
	//hovercraft programe turn speed bigger then gunboat
	//so it has to receive all the data at the beginning
	//so it has resetDamage、addDamage、CalcDamageCount
	
	public void resetDamage()
	{
		targetIndexs.Clear();
		targetDamage.Clear();
	}

	public void addDamage(int index, int damage)
	{
		Debug.Log ("adddamage index :" + index + " damage:" + damage);
		// Damage for a slot that is already listed is added to its entry, so each slot appears
		// once and stays aligned with targetDamage.
		int id = targetIndexs.IndexOf(index);
		if (id < 0) {
			targetIndexs.Add(index);
			targetDamage.Add(damage);
		} else {
			targetDamage[id] += damage;
		}
	}

	public void CalcDamageCount()
	{
		damageCount = 0;
		for (int i = 0; i < targetDamage.Count; ++i) {
			damageCount += targetDamage[i];
		}
		shootCountWithDamageMin = 1;
	}

	protected void Awake() {
		targetIndexs = new List<int>();
		targetDamage = new List<int>();
		m_aim = GetComponent<AimComponent> ();
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShootRandomTarget() {
	}

	public virtual void StartShootRound() {
		
	}

	public virtual void ShootTarget(Transform target, int damage, bool isShootDamage) {

	}

	public virtual void ShootTargetByAnim(int shootindex) {
	}

	public void initStartShoot() {
		m_t = 0;
		m_shootNum = 0;
		m_shootNumWithDamage = 0;
		m_damageNow = 0;
		m_targetIndex = 0;
		m_shootIndex = 0;
		// Random.Range with integers excludes 4, so the wait is 0, 0.2, 0.4 or 0.6.
		m_waitTBeforeFirst = Random.Range (0, 4) * 0.2f;
		hasProcessLeftDamage = false;
	}

	public void InitShoot(float shoottime, int shootcount, float hitrate)
	{
		shootTime = shoottime;
		shootCount = shootcount;
		// The product is truncated: 10 shots at hit rate 0.5 give 5 damaging shots, and 2 shots
		// give 1.
		shootCountWithDamage = (int)(shootCount * hitrate);
		CheckShootCount ();
		CalcDamagePerShoot ();
	}

	public void CheckShootCount()
	{
		if (shootCountWithDamage <= 0) {
			shootCountWithDamage = 1;
		}
		if (shootCountWithDamage < shootCountWithDamageMin) {
			shootCountWithDamage = shootCountWithDamageMin;
		}
		// With no damage to deal, no shot carries damage, which overrides the two minimums above.
		if (damageCount <= 0) {
			shootCountWithDamage = 0;
		}
	}
	
	public void CalcDamagePerShoot()
	{
		if (damageCount <= 0) {
			m_damagePerShoot = 0;
			return;
		}
		// Integer division: 12 damage over 5 shots gives 2 per shot, leaving 2 for
		// ProcessLeftDamage. 3 damage over 5 shots gives 0, which is raised to 1.
		m_damagePerShoot = damageCount / shootCountWithDamage;
		if(m_damagePerShoot <= 0){
			m_damagePerShoot = 1;
		}
	}

	public void SelectTarget() {
		if(targetIndexs.Count <= 0) {
			m_target = null;
			return;
		}
		// Falls back to the last slot if none has damage left. m_shootIndex is the list position
		// used to index targetDamage, not the slot number.
		m_targetIndex = targetIndexs[targetIndexs.Count - 1];
		for(int i = 0; i < targetIndexs.Count; i++) {
			if(targetDamage[i] > 0) {
				m_targetIndex = targetIndexs[i];
				m_shootIndex = i;
				break;
			}
		}
		if(isAttacker) {
			m_target = shipCreator.DefendPosObj[m_targetIndex];
			if(m_target == null) return;
		} else {
			m_target = shipCreator.AttackPosObj[m_targetIndex];
			if(m_target == null) return;
		}
	}

	public void ProcessLeftDamage(){
		if (hasProcessLeftDamage) {
			return;
		}
		for (int shootIndex = 0; shootIndex < targetIndexs.Count; ++shootIndex) {
			Transform target;
			if(isAttacker) {
				target = shipCreator.DefendPosObj[targetIndexs[shootIndex]];
			} else {
				target = shipCreator.AttackPosObj[targetIndexs[shootIndex]];
			}
			if(target != null){
				target.GetComponent<CombatComponent>().addHp(-(targetDamage[shootIndex]), true);
			}
			targetDamage[shootIndex] = 0;
		}
		hasProcessLeftDamage = true;
	}
	
	public void CalcDamageShoot()
	{
		int damagePerShoot = m_damagePerShoot;
		int leftCount = shootCount - m_shootNum;
		int leftCountWithDamage = shootCountWithDamage - m_shootNumWithDamage;
		if (leftCountWithDamage > leftCount) {
			Debug.LogError ("Wrong Target Num");
		}
		if (leftCountWithDamage == 0) {
			ShootTarget (m_target, 0, false);
			return;
		}
		// The chance is damaging shots left over shots left, so 3 of 6 gives 0.5. Once the two
		// counts are equal the chance reaches 1, and the remaining damaging shots are all fired.
		float chance = leftCountWithDamage * 1f / leftCount;
		float value = Random.value;
		if (value <= chance) {
			// A shot never takes more than its slot still owes: with 1 left and 2 per shot, it
			// deals 1 and empties the slot.
			if(damagePerShoot >= targetDamage[m_shootIndex]){
				damagePerShoot = targetDamage[m_shootIndex];
				targetDamage[m_shootIndex] = 0;
			}else {
				targetDamage[m_shootIndex] -= damagePerShoot;
			}
			m_damageNow += damagePerShoot;
			ShootTarget(m_target, damagePerShoot, true);
		} else {
			ShootTarget(m_target, 0, false);
		}
		
	}

	public bool isAllShootDamageFinish() {
		return shootCountWithDamage == m_shootNumWithDamage;
	}
}

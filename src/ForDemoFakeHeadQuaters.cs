/*
 * Headquarters point that, every frame while it is spawned and not in a tutorial map battle, works
 * out effect states from server-time end times and drives the Base component on its "Base" child.
 * The same pass turns the shield effect and material on or off and shows a war icon chosen by
 * strategySide. Entering and leaving the manager's battle-hide mode hides or shows the resource
 * node under the mesh, once per change.
 */
using UnityEngine;

public class ForDemoFakeHeadQuaters : ForDemoFakeBase {
	//如果用SetActive轮询，每个每个节点无法获得激活后时机，所以在城池这边处理，
	//不用城池的动画控制器是因为Search中有Level节点，如果有节点添加了动画控制器，
	//那其上的Level节点也会被添加动画机制，至于为什么不能添加到Search节点上，是因为
	//导航过程中会找到Search节点有节点为空
	public int cityLevel;
	public int strategySide;
	public GameObject txt;
	public Animator anim;
	public Texture2D friendlyFlag;
	public Texture2D enemyFlag;
	public long oldBattleID;
	public long newBattleID;
	public Color myColor;
	public Color friendColor;
	public Color enemyColor;

    public int defendLevel;
	public GameObject shieldPrefab;
	private GameObject shield;
	/// <summary>
	/// Lets SetShield act only when the state changes instead of every frame.
	/// </summary>
	private bool hasShield;

    /// <summary>
    /// Whether the resource node is currently hidden, so HideObjectForBattle runs only on changes.
    /// </summary>
    private bool isHide;

	/// <summary>
	/// Server-time end points for effects. A value of 0, or any time already passed, means the
	/// effect is off.
	/// </summary>
	public double burnEndTime;
	public double smokeEndTime;
	public double shieldEndTime;
	public double antiScoutEndTime;

    public CameraFacingBillboard txtFace;
	
	private void Awake() {
		// init runs in Awake, so the coordinate and camera are ready before OnSpawn.
		init();
	}

	private void Start() {
	}

	private void Update() {
        base.Update();
		if (IsSpawned) {
			if(TutorialMgr.getInstance().isInTutorialMapBattle())
			{
				return;
			}
			
			UpdateSpecialState();
			UpdateCityFlag();
		}
	}

	private void UpdateSpecialState() {
        double serverTime = GameUtils.GetServerTime();
		bool showBurn = false;
		bool showSmoke = false;
		bool showShield = false;
		bool showAntiScout = false;

		// Burn is shown only while the base is active. Smoke, shield and anti-scout ignore that
		// flag.
		if (!IsBaseActive) {
			
		}else if (burnEndTime > 0 && serverTime < burnEndTime) {
			showBurn = true;
		}

		if (smokeEndTime > 0 && serverTime < smokeEndTime) {
			showSmoke = true;
		}

		if (shieldEndTime > 0 && serverTime < shieldEndTime) {
			showShield = true;
		}

		if (antiScoutEndTime > 0 && serverTime < antiScoutEndTime) {
			showAntiScout = true;
		}

		//显示护盾没有动画
		if (showShield) {
			SetShield(true);
		}else {
			SetShield(false);
		}
		Transform baseTrans = transform.Find("Base");

		Base city = baseTrans.GetComponent<Base>();
		int state = city.getState();

		BattleObjCreator.CameraState cameraState = BattleObjCreator.CameraState.Normal;
		if (WorldMapMgr.getInstance().headquater != null) {
			cameraState = WorldMapMgr.getInstance().headquater.m_cameraState;
		}

		// In battle-hide mode the city is forced to normal, and the resource node is hidden only
		// on the frame the mode starts. The node is shown again in the first frame after the mode
		// ends.
		if (WorldMapMgr.getInstance().hideObjectForBattle) {
			city.setState(BaseConfig.BaseState.k_normal);
			if (!isHide) {
				HideObjectForBattle(false);
			}
			isHide = true;
			return;
		}
		
		if (isHide) {
			HideObjectForBattle(true);
		}
		isHide = false;
		
		// Priority is battle, then burn, then smoke, then normal. For example, with battleID 0,
		// burn expired and smoke still running, the state is k_battleWin. Each setter runs only
		// when the state differs.
		if (battleID != 0 && !isHide) {
				if (state != BaseConfig.BaseState.k_inBattle) {
					city.StartFighting();
				}
		}else if (showBurn) {
				if (state != BaseConfig.BaseState.k_battleFail) {
					city.setState(BaseConfig.BaseState.k_battleFail);
				}
		}else if (showSmoke) {
				if (state != BaseConfig.BaseState.k_battleWin) {
					city.setState(BaseConfig.BaseState.k_battleWin);
				}
		}else {
			if (state != BaseConfig.BaseState.k_normal) {
				city.setState(BaseConfig.BaseState.k_normal);
			}
		}
	}

	/// <summary>
	/// Defender shows the friendly icon, attacker an "Attack" enemy icon, third side a third icon,
	/// and any other side hides it. During battle-hide mode or the NearToNormal camera state, all
	/// icons are removed instead.
	/// </summary>
	private void UpdateCityFlag() {
		if (WorldMapMgr.getInstance().needResume && !needResume) {
			needResume = true;
			IsFlagShow = false;
		}else if (!WorldMapMgr.getInstance().needResume && needResume) {
			needResume = false;
		}

		BattleObjCreator.CameraState cameraState = BattleObjCreator.CameraState.Normal;
		if (WorldMapMgr.getInstance().headquater != null) {
			cameraState = WorldMapMgr.getInstance().headquater.m_cameraState;
		}

		if (WorldMapMgr.getInstance().hideObjectForBattle || cameraState == BattleObjCreator.CameraState.NearToNormal) {
			if (IsFlagShow) {
				HideAllIconWar();
			}
			return;
		}

		bool IsMySide = false;
		bool IsAttackSide = false;
		bool IsThirdSide = false;

		if (strategySide == ConstLoader.SA_Proto["STRATEGY_SIDE_DEFENDER"]) {
			IsMySide = true;
		}else if (strategySide == ConstLoader.SA_Proto["STRATEGY_SIDE_ATTACKER"]) {
			IsAttackSide = true;
		}else if (strategySide == ConstLoader.SA_Proto["STRATEGY_SIDE_THRID"]) {
			IsThirdSide = true;
		}

		if (IsMySide) {
			ShowIconWarFriendly();
		}else if (IsAttackSide) {
			ShowIconWarEnemy("Attack");
		}else if (IsThirdSide) {
			ShowIconWarThird();
		}else {
			if (IsFlagShow) {
				HideIconWar();
			}
		}
	}
	
	/// <summary>
	/// If the "Headquarters" child is inactive, it returns without changing hasShield, so the same
	/// change is tried again next frame. The swap replaces the current shared material throughout
	/// this object's hierarchy.
	/// </summary>
	private void SetShield(bool isOn) {
		if (isOn) {
			if (hasShield == false) {
				Transform meshTrans = GameUtils.TraverseFindChildObjByName(mesh.transform, "Headquarters");
				if (!meshTrans.gameObject.activeInHierarchy) {
					return;
				}
				Material oldMaterial = meshTrans.GetComponentInChildren<MeshRenderer>().sharedMaterial;

				Material newMaterial = Resources.Load<Material>("Materials/Map/city_under_defense");
				GameUtils.ReplaceMaterial(transform, oldMaterial, newMaterial);

				shield = Instantiate(shieldPrefab) as GameObject;
				Transform baseMesh = transform.Find("Base");
				// The shield is parented under "Base" with unit local scale, at Base's position.
				shield.transform.parent = baseMesh.transform;
				shield.transform.localScale = new Vector3(1, 1, 1);
				shield.transform.position = baseMesh.transform.position;

				hasShield = true;
			}
		}else {
			if (hasShield == true) {
				Transform meshTrans = GameUtils.TraverseFindChildObjByName(mesh.transform, "Headquarters");
				if (!meshTrans.gameObject.activeInHierarchy) {
					return;
				}
				Material oldMaterial = meshTrans.GetComponentInChildren<MeshRenderer>().sharedMaterial;
				
				Material newMaterial = Resources.Load<Material>("Materials/Map/ResourceAll_w");
				GameUtils.ReplaceMaterial(transform, oldMaterial, newMaterial);

				Destroy(shield);
				shield = null;

				hasShield = false;
			}
		}
	}

	public override void SendMessageToFlash() {
	}

    public override void OnSpawn(){
        base.OnSpawn ();
        defendLevel = 0;
        txtFace.m_needUpdate = true;
    }

    public override void OnDespawn(){
		// The shield is removed and the end times are zeroed before the base reset, so a pooled
		// instance starts without effects.
		SetShield(false);
        
        burnEndTime = 0;
        smokeEndTime = 0;
        shieldEndTime = 0;
        antiScoutEndTime = 0;

		base.OnDespawn ();
        txtFace.m_needUpdate = false;
	}

    /// <summary>
    /// Every child of "Gun_pos" is turned off and only "Headquarters_GunT" plus the level stays on,
    /// e.g. level 2 keeps "Headquarters_GunT2". If no name matches, all guns stay off.
    /// </summary>
    public void SetDefenceGun(int level) {
        defendLevel = level;
        Transform gunPos = GameUtils.TraverseFindChildObj(mesh.transform, "Gun_pos");
        foreach (Transform gun in gunPos) {
            gun.gameObject.SetActive(false);
            if (gun.name == ("Headquarters_GunT" + level)) {
                gun.gameObject.SetActive(true);
            }
        }
    }

	//如果城池被攻击则关闭挂点资源城
	private void HideObjectForBattle(bool isShow) {
        Transform city = GameUtils.TraverseFindChildObj(mesh.transform, "Resource_Lv_Point");
		// isShow true shows the node and false hides it.
		Common.SetObjectVisible(city, isShow);
	}

	public override void HideText() {
		txt.SetActive(false);
	}

	public override void ShowText() {
		txt.SetActive(true);
	}
}

/*
 * Resource point that, every frame (spawned or not), chooses between a 3D owner flag and a war
 * icon. When strategySide is defender, attacker or third side, the 3D flag is hidden and the
 * matching icon is shown. Otherwise the icon is hidden and the owner flag is restored once through
 * ShowMapFlagByOnwer.
 */
using UnityEngine;

public class ForDemoFakeResources : ForDemoFakeBase {
	public int resourceLevel;
	public int resourceType;
	public GameObject txt;

	public Texture2D myFlag;
	public Texture2D friendFlag;
	public Texture2D enemyFlag;
	/// <summary>
	/// True while a side icon replaces the 3D flag. Its return to false is what triggers one
	/// ShowMapFlagByOnwer call.
	/// </summary>
	public bool isNeedHide3DFlag;
	public int strategySide;

	private void Awake() {
		init();
		isNeedHide3DFlag = false;
	}

	private void Start() {
	}

	private void Update() {
		base.Update();
		UpdateResourceFlag();
	}

	public void ShowMapFlagByOnwer() {
		// The flag is hidden first, so an owner change or a strategySide other than 5 leaves no
		// old texture showing. The texture is then picked from owner.
		HideMapFlag();

		if (strategySide != 5) {
			return;
		}

		if (owner == ConstLoader.SA_WorldPointOwner["Mine"]) {
			ShowMapFlag(myFlag, null);
		}else if (owner == ConstLoader.SA_WorldPointOwner["Friendly"]) {
			ShowMapFlag(friendFlag, null);
		}else if (owner == ConstLoader.SA_WorldPointOwner["Enemy"]) {
			ShowMapFlag(enemyFlag, null);
		}else {
			if (Is3DFlashShow) {
				HideMapFlag();
			}
		}
	}

	private void UpdateResourceFlag() {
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
		}else {
			// The flag is restored only on the first frame after a side icon was shown, not every
			// frame.
			if (isNeedHide3DFlag) {
				isNeedHide3DFlag = false;
				ShowMapFlagByOnwer();
			}
		}

		isNeedHide3DFlag = IsMySide || IsAttackSide || IsThirdSide;
		if (isNeedHide3DFlag && Is3DFlashShow) {
			HideMapFlag();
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
}

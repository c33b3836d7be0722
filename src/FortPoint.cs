/*
 * Fort point that, while it is spawned, shows a friendly, "Attack" enemy or third-side war icon
 * according to strategySide each frame. Otherwise it hides the icon, and it removes all icons
 * during battle-hide mode or the NearToNormal camera state.
 */
using UnityEngine;

public class FortPoint : ForDemoFakeBase {
	public GameObject txt;
	public int strategySide;
	
	private void Awake() {
		init();
	}
	
	private void Start() {
	}
	
	private void Update() {
		base.Update();
		if (IsSpawned) {
			UpdateFortFlag();
		}
	}
	
	private void UpdateFortFlag() {
		// A rising edge of the manager's needResume clears IsFlagShow once, so later hide calls
		// return early until a Show* call sets it again.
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
}

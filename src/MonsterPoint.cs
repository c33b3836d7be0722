/*
 * Monster point that, while it is spawned and not in a tutorial map battle, shows a war icon each
 * frame. It has no defender case: the attacker side gets an enemy icon of kind "Monster", the
 * third side a third icon, and anything else hides the icon.
 */
using UnityEngine;

public class MonsterPoint : ForDemoFakeBase {
	public int level;
	public Texture2D friendlyFlag;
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
			if(TutorialMgr.getInstance().isInTutorialMapBattle())
			{
				return;
			}
			
			UpdateMonsterFlag ();
		}
	}
	
	private void UpdateMonsterFlag() {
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
			// Called without an IsFlagShow check, because HideAllIconWar checks that flag itself.
			HideAllIconWar();
			return;
		}
		
		bool IsAttackSide = false;
		bool IsThirdSide = false;
		
		// A defender strategySide falls through to the hide branch, so monsters never get a
		// friendly icon.
		if (strategySide == ConstLoader.SA_Proto["STRATEGY_SIDE_ATTACKER"]) {
			IsAttackSide = true;
		}else if (strategySide == ConstLoader.SA_Proto["STRATEGY_SIDE_THRID"]) {
			IsThirdSide = true;
		}
		
		if (IsAttackSide) {
			ShowIconWarEnemy("Monster");
		}else if (IsThirdSide) {
			ShowIconWarThird();
		}else {
			if (IsFlagShow) {
				HideIconWar();
			}
		}
	}

	public override void SendMessageToFlash() {
	}
	
	public override void HideText() {
		if (txt != null) {
		}
	}
	
	public override void ShowText() {
		if (txt != null) {
		}
	}
}

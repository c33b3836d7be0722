/*
 * Base component for world-map points: it turns its world position into a map coordinate, shows or
 * hides a textured 3D flag above its mesh, and adds or removes a map war icon by sending messages
 * to Lua. Subclasses call init from Awake, and OnSpawn/OnDespawn add and remove the point in
 * WorldMapMgr.fordemo. The WorldMapMgr singleton owns the flag list and three icon lists
 * (friendly, enemy, third), and the Show* methods move this point between them so it sits in at
 * most one. Every icon message is keyed by the coordinate as x*10000+y. UpdateMapFlag places the
 * flag above the projected mesh bounds and stores the flag's screen rectangle in flagBounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForDemoFakeBase : MonoBehaviour {
	//由于服务器编译坐标替换的float(x, y)传下来的是(0, 0)，所以服务器这些数据类型为int也传float类型
	public Vector2 c_pos;
	public long playerID;
	public long battleID;
	public long unionID;
	private GameObject curCamera;
    private CameraTypeTransWorld cameraScript;
	public float flagOriginPos;

	public int battleLevel;
	public int owner;

	/// <summary>
	/// 特效相关节点
	/// </summary>
	public GameObject mesh;
	public GameObject mapFlag;
	public Transform mapFlagPoint;
	private Material flagMaterial;
	/// <summary>
	/// Computed with the mesh moved to the world origin, so only its extents are meaningful.
	/// UpdateMapFlag re-centres them on the mesh's current position.
	/// </summary>
	private Bounds meshBounds;
	/// <summary>
	/// Flag rectangle in screen pixels, with z fixed to -0.5..0.5, written by UpdateMapFlag.
	/// </summary>
	public Bounds flagBounds;
	public bool CanFlagBeClicked;

	/// <summary>
	/// Level whose number prefab is currently attached. -1 means none, so the next SetLevelNumber
	/// call always rebuilds it.
	/// </summary>
	private int showLevel;

	public bool IsFlagShow { get; protected set; }
	public bool Is3DFlashShow { get; private set; }
	public bool IsBaseActive { get; private set; }
	public bool IsSpawned { get; private set; }
    /// <summary>
    /// Local copy of WorldMapMgr.needResume used to detect its edges. On the rising edge IsFlagShow
    /// is cleared, so HideIconWar and HideAllIconWar return early until a Show* call sets it again.
    /// </summary>
    protected bool needResume;

    /// <summary>
    /// Must run before UpdateMapFlagPos, which reads curCamera. It needs an object named
    /// "MainCamera" whose parent holds CameraTypeTransWorld; otherwise the parent lookup fails.
    /// </summary>
    public void init() {
        c_pos = WorldMapConfig.PosToCoordinate(transform.position.x, transform.position.z);
        IsFlagShow = false;
        IsSpawned = false;
		IsBaseActive = true;
		flagOriginPos = 0.3f;
        curCamera = GameObject.Find("MainCamera");

        cameraScript = curCamera.transform.parent.GetComponent<CameraTypeTransWorld>();
		showLevel = -1;
	}

    public void Update() {

	}

    public virtual void SendMessageToFlash() {
	}

	//部分数据显示到头顶，主要用来验证客户端服务器数据是否匹配
	public string getCoordinatStr() {
        // K is the constant 1, and x and y are padded to three digits, e.g. c_pos (7, 42) gives
        // "K:001 X:007 Y:042 ".
        string str = "K:" + string.Format("{0:000}", 1) + " ";
        str += "X:" + string.Format("{0:000}", c_pos.x) + " ";
        str += "Y:" + string.Format("{0:000}", c_pos.y) + " ";
		return str;
	}

	public virtual void HideText() {

	}

	public virtual void ShowText() {

	}

	/// <summary>
	/// Depth-first walk that adds each renderer's bounds. A node that has a renderer and a
	/// ParticleSystem returns at once, so its children are skipped as well.
	/// </summary>
	private Bounds TraverseGetMeshBounds(Transform trans, Bounds bounds) {
		if (trans.renderer != null) {
			if (trans.gameObject.GetComponent<ParticleSystem>() != null) {
				return bounds;
			}
			bounds.Encapsulate(trans.renderer.bounds);
		}

		foreach (Transform child in trans) {
			bounds = TraverseGetMeshBounds(child, bounds);
		}

		return bounds;
	}

	private Bounds GetMeshBounds(Transform trans) {
		// The root is moved to the origin for the walk and then put back, so the result does not
		// depend on where the point stands. The starting zero-size box sits at the origin, so the
		// result always contains it.
		Vector3 oldPos = trans.position;
		trans.position = new Vector3(0, 0, 0);
		Bounds bounds = new Bounds();
		bounds = TraverseGetMeshBounds(trans, bounds);
		trans.position = oldPos;
		return bounds;
	}

	public Material GetFlagMaterial() {
		// Caches the flag renderer's material on first use and computes meshBounds at the same
		// time. OnDestroy destroys this cached instance.
		if (flagMaterial == null && mapFlag) {
			flagMaterial = mapFlag.renderer.material;
			if (mesh != null) {
				meshBounds = GetMeshBounds(mesh.transform);
			}
		}
		return flagMaterial;
	}

	public void ShowMapFlag(Texture2D texture, Texture2D highlightTexture) {
		// Set even when there is no flag object or material, so the property records the request
		// rather than what is visible.
		Is3DFlashShow = true;
		if (mapFlag != null && GetFlagMaterial() != null) {
			if (flagMaterial.mainTexture != texture) {
				flagMaterial.mainTexture = texture;
			}

			if (!mapFlag.activeSelf) {
				mapFlag.SetActive(true);
			}

			// Adds the point to the flag list only once, and zeroes updateFlagPointCamPos only
			// when it is newly added.
			if (WorldMapMgr.getInstance().m_allFlagPoint.IndexOf(this) == -1) {
				WorldMapMgr.getInstance().m_allFlagPoint.Add(this);
                WorldMapMgr.getInstance().updateFlagPointCamPos.Set(0, 0, 0);
			}
		}
	}

	/// <summary>
	/// Called every frame by subclasses, so it sends AddIconWar only when the point is not yet in
	/// the friendly list. The message is key, viewport x, viewport y and "Defence", separated by
	/// \x01. If there is no main camera it returns before adding itself, and the next call retries.
	/// </summary>
	public void ShowIconWarFriendly() {
		IsFlagShow = true;

		if (WorldMapMgr.getInstance().m_allIconWarPointEnemy.Contains(this)) {
			WorldMapMgr.getInstance().m_allIconWarPointEnemy.Remove(this);
		}

		if (WorldMapMgr.getInstance().m_allIconWarThird.Contains(this)) {
			WorldMapMgr.getInstance().m_allIconWarThird.Remove(this);
		}

		if (!WorldMapMgr.getInstance().m_allIconWarPointFriendly.Contains(this)) {
			int key = (int)c_pos.x * 10000 + (int)c_pos.y;
			Vector2 screenPos = WorldMapConfig.CoordinateToPos(this.c_pos);
			if (Camera.main == null) {
				return;
			}
            // The flag point's height is updated first, so the icon's viewport position matches
            // the current zoom.
            UpdateMapFlagPos();
			Vector3 viewPoint = Camera.main.WorldToViewportPoint(mapFlagPoint.position);

			LuaMessageMgr.SendMessage("AddIconWar", key.ToString() + "\x01" + viewPoint.x.ToString() + "\x01" + viewPoint.y.ToString() + "\x01" + "Defence");
			WorldMapMgr.getInstance().m_allIconWarPointFriendly.Add(this);
		}
	}

	/// <summary>
	/// Same flow as ShowIconWarFriendly, but the icon kind comes from the caller, e.g. "Attack" or
	/// "Monster".
	/// </summary>
	public void ShowIconWarEnemy(string type) {
		IsFlagShow = true;

		if (WorldMapMgr.getInstance().m_allIconWarPointFriendly.Contains(this)) {
			WorldMapMgr.getInstance().m_allIconWarPointFriendly.Remove(this);
		}

		if (WorldMapMgr.getInstance().m_allIconWarThird.Contains(this)) {
			WorldMapMgr.getInstance().m_allIconWarThird.Remove(this);
		}

		if (!WorldMapMgr.getInstance().m_allIconWarPointEnemy.Contains(this)) {
			int key = (int)c_pos.x * 10000 + (int)c_pos.y;
			Vector2 screenPos = WorldMapConfig.CoordinateToPos(this.c_pos);
			if (Camera.main == null) {
				return;
			}
            UpdateMapFlagPos();
			Vector3 viewPoint = Camera.main.WorldToViewportPoint(mapFlagPoint.position);

			LuaMessageMgr.SendMessage("AddIconWar", key.ToString() + "\x01" + viewPoint.x.ToString() + "\x01" + viewPoint.y.ToString() + "\x01" + type);
			WorldMapMgr.getInstance().m_allIconWarPointEnemy.Add(this);
		}
	}

	/// <summary>
	/// Same flow with the kind "Third".
	/// </summary>
	public void ShowIconWarThird() {
		IsFlagShow = true;

		if (WorldMapMgr.getInstance().m_allIconWarPointFriendly.Contains(this)) {
			WorldMapMgr.getInstance().m_allIconWarPointFriendly.Remove(this);
		}

		if (WorldMapMgr.getInstance().m_allIconWarPointEnemy.Contains(this)) {
			WorldMapMgr.getInstance().m_allIconWarPointEnemy.Remove(this);
		}

		if (!WorldMapMgr.getInstance().m_allIconWarThird.Contains(this)) {
			int key = (int)c_pos.x * 10000 + (int)c_pos.y;
			Vector2 screenPos = WorldMapConfig.CoordinateToPos(this.c_pos);
			if (Camera.main == null) {
				return;
			}
            UpdateMapFlagPos();
			Vector3 viewPoint = Camera.main.WorldToViewportPoint(mapFlagPoint.position);

			LuaMessageMgr.SendMessage("AddIconWar", key.ToString() + "\x01" + viewPoint.x.ToString() + "\x01" + viewPoint.y.ToString() + "\x01" + "Third");
			WorldMapMgr.getInstance().m_allIconWarThird.Add(this);
		}
	}

	/// <summary>
	/// Removes the point from the first icon list it is in and sends RemoveIconWar with the key. If
	/// it is in none, IsFlagShow is still cleared but no message is sent.
	/// </summary>
	public void HideIconWar() {
		if (!IsFlagShow) {
			return;
		}
		IsFlagShow = false;

		int key = (int)c_pos.x * 10000 + (int)c_pos.y;
		if (WorldMapMgr.getInstance().m_allIconWarPointFriendly.Contains(this)) {
			WorldMapMgr.getInstance().m_allIconWarPointFriendly.Remove(this);
		}else if (WorldMapMgr.getInstance().m_allIconWarPointEnemy.Contains(this)) {
			WorldMapMgr.getInstance().m_allIconWarPointEnemy.Remove(this);
		}else if (WorldMapMgr.getInstance().m_allIconWarThird.Contains(this)) {
			WorldMapMgr.getInstance().m_allIconWarThird.Remove(this);
		}else {
			return;
		}

		LuaMessageMgr.SendMessage("RemoveIconWar", key.ToString());
	}

	public void HideAllIconWar() {
		if (!IsFlagShow) {
			return;
		}
		IsFlagShow = false;

		// Removal of every point's icon is left to the manager. Only this point's IsFlagShow is
		// cleared here.
		WorldMapMgr.getInstance().RemoveAllIconWar();
	}

	public void HideMapFlag() {
		Is3DFlashShow = false;
		if (mapFlag != null) {
			mapFlag.SetActive(false);
			WorldMapMgr.getInstance().m_allFlagPoint.Remove(this);
		}
	}

	public virtual void OnMapFlagClicked() {
		int key =  (int)c_pos.x * 10000 + (int)c_pos.y;
		LuaMessageMgr.SendMessage("OnMapFlagClicked", "" + key);
	}

    public void UpdateMapFlagPos() {
        if (Camera.main == null) {
            return;
        }

        // Height depends linearly on the camera's local y: y=0 gives 0.32 and y=-10 gives 2.52. It
        // reads curCamera, although the null check is on Camera.main.
        float camHeight = curCamera.transform.localPosition.y * -0.22f + 0.32f;

        mapFlagPoint.localPosition = new Vector3(mapFlagPoint.localPosition.x, camHeight, mapFlagPoint.localPosition.z);
    }

	//获取包含全局的矩阵来改变flag位置，防止由于模型切换，flag颜色异常
	public void UpdateMapFlag(Matrix4x4 matVP, Matrix4x4 matInv, Camera camera) {
		if (mapFlag != null && mesh != null) {
			// The mesh box is transformed with matVP. Its top becomes the higher of the box top
			// and the projected flag point, and the flag goes at the horizontal centre, 0.05 below
			// that top and at the box's near z, then back to world space through matInv.
			Bounds bounds = Common.TransformBounds(new Bounds() { extents = meshBounds.extents, center = mesh.transform.position }, matVP);

			float max = bounds.max.y;
			if (mapFlagPoint != null) {
				Vector3 pt = matVP.MultiplyPoint(mapFlagPoint.position);
				if (max < pt.y) {
					max = pt.y;
				}
			}
			Vector3 maxCorner = new Vector3((bounds.min.x + bounds.max.x) * 0.5f, (max - 0.05f), bounds.min.z);

			Vector3 newCorner = matInv.MultiplyPoint(maxCorner);
			mapFlag.transform.position = newCorner;

            Bounds bufbounds = Common.TransformBounds(mapFlag.renderer.bounds, matVP);
			// *0.5+0.5 maps -1..1 to 0..1 before scaling to pixels, e.g. min.x -0.5 with
			// pixelWidth 1280 gives 320.
			float x1 = ((bufbounds.min.x * 0.5f + 0.5f) * camera.pixelWidth);
			float y1 = ((bufbounds.min.y * 0.5f + 0.5f) * camera.pixelHeight);
            float x2 = ((bufbounds.max.x * 0.5f + 0.5f) * camera.pixelWidth);
			float y2 = ((bufbounds.max.y * 0.5f + 0.5f) * camera.pixelHeight);

			flagBounds.min = new Vector3(x1, y1, -0.5f);
			flagBounds.max = new Vector3(x2, y2, 0.5f);
		}
	}

	public void SetBaseActive(bool active) {
		// Ignored until spawned. OnDespawn sets the value back to true.
		if (IsSpawned) {
			IsBaseActive = active;
		}
	}

	public void SetLevelNumber(int level, string pointName) {
		if (showLevel == level || mesh == null) {
			return;
		}

		// Stored before the lookup, so a missing mount point is not searched again for the same
		// level.
		showLevel = level;

        Transform numberPoint = GameUtils.TraverseFindChildObj(mesh.transform, pointName);

		//如果挂有数字节点则清空挂点下的数字节点
		if (numberPoint != null) {
            if (numberPoint.childCount != 0) {
				// Only the first child is removed. Destroy is deferred to the end of the frame, so
				// the old number still exists while the new one is added.
				Transform numberChild = numberPoint.GetChild(0);
                if (numberChild != null) {
   					Destroy(numberChild.gameObject);
                }
			}

			int numberLevel = level - 1;
			// Level 1 uses prefab 0. Levels of 0 or below also use prefab 0, and levels past the
			// list use the last prefab.
			numberLevel = Mathf.Clamp(numberLevel, 0, WorldMapMgr.getInstance().worldNumberPrefs.Count - 1);
			GameObject numberObject = Instantiate(WorldMapMgr.getInstance().worldNumberPrefs[numberLevel]) as GameObject;
			numberObject.transform.parent = numberPoint;
			numberObject.transform.position = numberPoint.position;
			numberObject.transform.rotation = numberPoint.rotation;
			numberObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		}
	}

    public virtual void OnSpawn() {
        WorldMapMgr.getInstance().fordemo.Add(this);
		battleLevel = 1;
		IsSpawned = true;

		// A cached material means this is a reused instance, so meshBounds is refreshed now.
		// Otherwise GetFlagMaterial computes it on first use.
		if (flagMaterial != null && mapFlag != null && mesh != null) {
			meshBounds = GetMeshBounds(mesh.transform);
		}
	}

    public virtual void OnDespawn() {
        IsSpawned = false;
		IsBaseActive = true;
		
		battleID = 0;
		playerID = 0;
        unionID = 0;
		battleLevel = 0;
		// The ids and showLevel are reset so that a pooled instance starts with no battle and
		// rebuilds its level number.
		showLevel = -1;
		
		HideIconWar();
        WorldMapMgr.getInstance().fordemo.Remove(this);
	}

	public void OnDestroy() {
        // The icon is removed before the material instance created by GetFlagMaterial is
        // destroyed.
        HideIconWar();
		if (flagMaterial != null) {
			DestroyImmediate(flagMaterial);
			flagMaterial = null;
		}
	}
}

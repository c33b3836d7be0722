/*
 * Keeps a width × height grid of ocean tile instances under the camera and tracks the map cell on
 * which the loaded view data is centred. CreateOceanBuffer must run first to build the grid.
 * MoveOceanBuffer then shifts every tile by whole tiles as the camera moves, and when the camera
 * drifts far from centerPointData it recentres and calls RefreshOceanObj. That sends the centre to
 * Lua as UpdateWorldMapView and sets needRefreshTerrain, which the next Update hands to
 * TerrainManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CreateOceanTile : MonoBehaviour
{

    public int width;
    public int height;
    public float tileSize;  // 每一块海模块的距离
    public Transform oceanTile;

    public bool forDemo;

    public bool isInitDone;

    private int coordWidth = 1024;

    private int coordHeight = 512;

    private Transform[,] oceanBuffer;
    // 海模块中心的世界坐标
    private Vector2 centerPoint;
    // 海模块中心实际的坐标
    public Vector2 centerPointData;

    public Vector2 centerPointShow;

    private TileInfo[,] mapInfo;
    public bool canMove = true;

    private UnityEngine.Object[] islands;
    private UnityEngine.Object[] reefs;

    float lastRefreshOceanObjTime;

    // Use this for initialization
    void Start ()
    {
        int pos = RoleMgr.CurrentRole.pos;
        // The role position packs x * 10000 + y, so 1230456 gives coordinate (123, 456).
        centerPointData = WorldMapConfig.CalcGridViewCenter(new Vector2(pos / 10000, pos % 10000));
        centerPointShow = centerPointData;
    }

    bool needRefreshTerrain;

    // Update is called once per frame
    void Update()
    {
        // Runs before the tutorial check, so the manager keeps updating during a tutorial map
        // battle while any terrain refresh waits.
        WorldMapMgr.getInstance().Update();

        if (TutorialMgr.getInstance().isInTutorialMapBattle())
        {
            return;
        }

        if (Time.realtimeSinceStartup - lastRefreshOceanObjTime > 120f)
        {
            
        }
        if (needRefreshTerrain)
        {
            needRefreshTerrain = false;
            TerrainManager.getInstance().ShowTerrain(centerPoint, centerPointData);

        }
    }

    void Awake()
    {
        coordWidth = WorldMapMgr.getInstance().mapWidth;
        coordHeight = WorldMapMgr.getInstance().mapHeight;
        lastRefreshOceanObjTime = 0.0f;
    }

    void initMapPrefabs()
    {
        // One slot past the lettered islands holds Killer Whale. With IslandTypeCount 3, indices 0
        // to 2 load Island_A to Island_C and index 3 loads Killer Whale.
        islands = new UnityEngine.Object[WorldMapConfig.IslandTypeCount + 1];
        reefs = new UnityEngine.Object[WorldMapConfig.ReefTypeCount];

        char baseChar = 'A';

        for (int i = 0; i < WorldMapConfig.IslandTypeCount; ++i)
        {
            islands[i] = Resources.Load("_GameObject/Battle&Worldmap/" + ("Island_" + (char)(baseChar + i)));
        }
        islands[WorldMapConfig.IslandTypeCount] = Resources.Load("_GameObject/Battle&Worldmap/Killer Whale");

        for (int i = 0; i < WorldMapConfig.ReefTypeCount; ++i)
        {
            reefs[i] = Resources.Load("_GameObject/Battle&Worldmap/" + ("Reef_" + (char)(baseChar + i)));
        }
    }

    // 获取海模块的中心点，随着海模块的移动实时改变
    public Vector2 GetCenerPos()
    {
        return centerPoint;
    }

    // x y是camera的位置
    public void CreateOceanBuffer(float x, float y)
    {
        oceanBuffer = new Transform[width, height];

        CalcOceanCenterPoint(x, y); // 计算centerPoint

        int wid, hei;

        // Uses integer width / 2. With tileSize 10 and centre 0, width 5 spans -20 to 20, while
        // width 4 spans -20 to 10.
        float oceanBeginX = centerPoint.x - width / 2 * tileSize;
        float oceanBeginZ = centerPoint.y - height / 2 * tileSize;
        for (wid = 0; wid < width; ++wid)
            for (hei = 0; hei < height; ++hei)
            {
                float xx = oceanBeginX + wid * tileSize;
                float zz = oceanBeginZ + hei * tileSize;

                oceanBuffer[wid, hei] = Instantiate(oceanTile, new Vector3(xx, 0, zz), oceanTile.rotation) as Transform;
                oceanBuffer[wid, hei].parent = transform;

                oceanBuffer[wid, hei].gameObject.SetActive(true);
            }
    }

    void CalcOceanCenterPoint(float x, float y)
    {
        int stepX;
        // Snaps to a multiple of tileSize. With tileSize 10, x = 10 gives 0, 11 gives 10, 25 gives
        // 20 and -25 gives -20.
        if (Mathf.Abs(x) <= tileSize)
        {
            stepX = 0;
        }
        else if (x > 0)
        {
            stepX = Mathf.CeilToInt((x - tileSize) / tileSize);
        }
        else
        {
            stepX = Mathf.FloorToInt((x + tileSize) / tileSize);

        }

        int stepY;
        if (Mathf.Abs(y) <= tileSize)
        {
            stepY = 0;
        }
        else if (y > 0)
        {
            stepY = Mathf.CeilToInt((y - tileSize) / tileSize);
        }
        else
        {
            stepY = Mathf.FloorToInt((y + tileSize) / tileSize);
        }

        centerPoint = new Vector2(stepX * tileSize, stepY * tileSize);
    }




    public void RequireRefreshOceanObj(float delay)
    {
        StartCoroutine(RefreshOceanObjCoroutine(delay));
    }

    IEnumerator RefreshOceanObjCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        // The delayed refresh is dropped if at that moment the map is not shown or is still
        // loading.
        if (Loading.IsMap && !Loading.IsLoading)
        {
            RefreshOceanObj();
        }
        yield return null;
    }

    // 加载海模块
    void RefreshOceanObj()
    {
        // 根据当前坐标计算应该请求的数据坐标
        Vector2 center = centerPointData;

        System.String data = ((int)center.x).ToString() + '\u0001' + (int)center.y;
        if (WorldMapMgr.getInstance().isFirstInMap)
        {
            WorldMapMgr.getInstance().isFirstInMap = false;
            data = (RoleMgr.CurrentRole.pos / 10000).ToString() + '\u0001' + (RoleMgr.CurrentRole.pos % 10000).ToString();
        }
        WorldMapMgr.getInstance().isLoadOceanTile++;
        LuaMessageMgr.SendMessage("UpdateWorldMapView", data);
        lastRefreshOceanObjTime = Time.realtimeSinceStartup;

        needRefreshTerrain = true;
    }

    public void MoveOceanBuffer(float x, float y, CameraControlWorld curCamera)
    {
        int wid, hei;

        Vector3 v;

        bool centerDataMoved = false;

        float deltx = x - centerPoint.x;
        float delty = y - centerPoint.y;

        // The cast truncates toward zero, so the grid moves only after the camera is a full tile
        // away. With tileSize 10, an offset of 25 moves every tile and centerPoint by 20, and an
        // offset of -9 moves nothing.
        int step = (int)(deltx / tileSize);
        if (Mathf.Abs(step) >= 1f)
        {
            for (wid = 0; wid < width; ++wid)
                for (hei = 0; hei < height; ++hei)
                {
                    v = oceanBuffer[wid, hei].position;
                    oceanBuffer[wid, hei].position = new Vector3(v.x + tileSize * step, v.y, v.z);

                }
            centerPoint = new Vector2(centerPoint.x + tileSize * step, centerPoint.y);
        }
        step = (int)(delty / tileSize);
        if (Mathf.Abs(step) >= 1f)
        {
            for (wid = 0; wid < width; ++wid)
                for (hei = 0; hei < height; ++hei)
                {
                    v = oceanBuffer[wid, hei].position;
                    oceanBuffer[wid, hei].position = new Vector3(v.x, v.y, v.z + tileSize * step);

                }
            centerPoint = new Vector2(centerPoint.x, centerPoint.y + tileSize * step);
        }


        Vector2 position = WorldMapConfig.PosToCoordinate(x, y);
        float deltaX = position.x - centerPointData.x;
        float deltaY = position.y - centerPointData.y;

        // 超过最外圈格子则需要重新获取
        if (Mathf.Abs(deltaX / WorldMapConfig.GridWidth) > 0.7f || Mathf.Abs(deltaY / WorldMapConfig.GridHeight) > 0.7f)
        {

            // Beyond 0.7 of a grid cell the terrain is refreshed, but the data centre moves only
            // while moveSpeed is under 0.5. A faster camera keeps the old centre, and later calls
            // test again.
            if (curCamera != null)
            {
                needRefreshTerrain = true;
                if (curCamera.moveSpeed < 0.5f)
                {
                    centerDataMoved = true;
                    // 自动寻路时开启
                    centerPointData = WorldMapConfig.CalcGridViewCenter(position);
                    centerPointShow = position;
                }

            }
        }



        if (centerDataMoved || !isInitDone)
        {
            // A cleared canMove swallows one refresh and is set back. If this happens on the first
            // call, isInitDone stays false and the next call tries again.
            if (!canMove)
            {
                canMove = true;
                return;
            }
            isInitDone = true;

            RefreshOceanObj();

        }
    }
}

/*
 * Each frame tints the shared material of the sea map's Tile child by how far
 * WorldMapConfig.CalcSeaLevelPos lies from the world origin. Inside radius the colour runs from
 * center at the origin to wonder at the radius. Outside it, the colour runs from wonder back to
 * normal at a boundary point found along the same direction. Because sharedMaterial is edited,
 * every renderer using that material changes with it.
 */
using UnityEngine;

public class CameraWonder : MonoBehaviour
{

    #region member

    Transform tile;

    public Color normal;

    public Color wonder;
    [Range(0, 17)]
    public float radius;

    public Color center;

    #endregion

    private void Start()
    {
        tile = GameObject.Find("sea_map").transform.FindChild("Tile");
        RefreshCameraColor();
    }

    private void Update()
    {
        RefreshCameraColor();
    }

    public void RefreshCameraColor()
    {
        if (Camera.main != null)
        {
            Vector3 centerPos = WorldMapConfig.CalcSeaLevelPos();
            float scale = 1.0f;
            // 处于边缘
            if (centerPos.magnitude > radius)
            {
                Vector2 pos = new Vector2(centerPos.x, centerPos.z);
                Vector2 coord = WorldMapConfig.PosToCoordinate(pos);
                Vector2 point = GetCrossPointSquar(pos);

                if (Vector2.Distance(point, pos) > Vector2.Distance(-point, pos))
                {
                    point = -point;
                }

                // Scale is 1 at the radius and 0 at the boundary point, and Color.Lerp clamps, so
                // past that point the colour stays normal. With radius 10 and pos (12, 12), the
                // point is (14, 14) and scale is 1 - 6.97 / 9.8, about 0.29.
                scale = 1f - (pos.magnitude - radius) / (point.magnitude - radius);
                Color lerp = Color.Lerp(normal, wonder, scale);
                tile.renderer.sharedMaterial.SetColor("_BaseColor", lerp);
            }
            else if (centerPos.magnitude < radius && centerPos.magnitude > 0.01f)
            {
                // Reached only between 0.01 and radius. Nearer the origin, or exactly on the
                // radius, nothing is set and the previous colour remains.
                scale = 1f - centerPos.magnitude / radius;
                Color lerp = Color.Lerp(wonder, center, scale);
                tile.renderer.sharedMaterial.SetColor("_BaseColor", lerp);
            }
        }
    }

    Vector2 GetCrossPointSquar(Vector2 pos)
    {     
        int quadrant = 0;

        // Directions with x/y between -3.33 and -0.3 meet the line y - x = 52, and all others meet
        // x + y = 28. The result lies on the line through the origin and pos: for pos (10, 10), k
        // is 1 and the point is (14, 14).
        float rate = pos.x / pos.y;

        if (rate >= -3.3333333f && rate <= -0.3f)
        {
            quadrant = 1;
        }
        else
        {
            quadrant = 2;
        }

        float k = pos.y / pos.x;

        switch (quadrant)
        {
            case 1:
                return new Vector2(52 / (k - 1), 52 * k / (k - 1)); ;
            case 2:
                return new Vector2(28 / (k + 1), 28 * k / (1 + k));
            default:
                return Vector2.zero;
        }
    }

    Vector2 GetCrossPoint(Vector2 coord, Vector2 pos)
    {
        Vector2 tempCoord = coord - new Vector2(256, 512); 

        int quadrant = 0;
        if (tempCoord.x >= 0 && tempCoord.y >= 0)
        {
            quadrant = 1;
        }
        else if (tempCoord.x < 0 && tempCoord.y >= 0)
        {
            quadrant = 2;
        }
        else if (tempCoord.x < 0 && tempCoord.y < 0)
        {
            quadrant = 3;
        }
        else if (tempCoord.x >= 0 && tempCoord.y < 0)
        {
            quadrant = 4;
        }
        float k = pos.y / pos.x;
        switch (quadrant)
        {
            case 1:
                return new Vector2(-80 / (3 + k), -80 * k / (3 + k));
            case 2:
                return new Vector2(80 / (1 + 3 * k), 80 * k / (1 + 3 * k));
            case 3:
                return new Vector2(80 / (3 + k), 80 * k / (3 + k));
            case 4:
                return new Vector2(-80 / (1 + 3 * k), -80 * k / (1 + 3 * k));
            default:
                return Vector2.zero;
        }
    }
}

/*
 * Collects compile-time feature switches and shared constants, grouped by area into nested
 * classes: a data field separator, water layer names, LOD levels and name suffixes, a camera group
 * name and fixed positions.
 */
using UnityEngine;
public class GlobalConfig {
    #region switch

    public const bool k_useBinMapData = true;
    public const bool k_disableBuilding = false;
    public const bool k_disableTerrain = false;
    public const bool k_disablePool = false;
    public const bool k_disableHero = false;
    public const bool k_disableCityShip = false;

    
    //异步加载
    public const bool k_useBundle = true;

    #endregion

    /// <summary>
    /// Character code 1 does not print, so it can split fields inside data strings; a value that
    /// itself contains it would be split wrongly.
    /// </summary>
    public const char k_Seperator = (char)1; //数据分隔符
    ////配置文件中字符串数组的分隔、解析
    public class DebugConfig
    {
        public const bool k_DebugStatistics = false;
        public const bool k_FlashVersion = true;
    }

    public class Water
    {
        public const string k_WaterReflectLayer = "ReflectInWater";
        public const string k_WaterRefractLayer = "RefractInWater";
        public const string k_OnlyReflect = "OnlyReflect";
        public const string k_OnlyRefract = "OnlyRefract";
    }

    public class LodConfig
    {
        public const int k_LowLod = 0;
        /// <summary>
        /// Levels run from 0 to 2, and the max suffix equals k_LODEndName plus this value: "_LOD" +
        /// 2 gives "_LOD2".
        /// </summary>
        public const int k_MaxLod = 2;

        public const string k_LODEndName = "_LOD";
        public const string k_LODMaxEndName = "_LOD2";
        public const string k_Normal = "_normal";
        public const string k_Reflection = "_reflection";
        public const string k_Refraction ="_refraction";

        /// <summary>
        /// Vector3 cannot be const, so these are static fields that any code can reassign.
        /// </summary>
        public static Vector3 k_OutOfScreen = new Vector3(-100000, -100000, -100000);
        public static Vector3 k_InScreen = new Vector3(0, 0, 0);
    }

    public class CameraDefine
    {
        public const string k_CameraGroupName = "CameraGroup";
    }

    public class HeroShowConfig
    {
        public static Vector3 k_ShowPos = new Vector3(0, 0, 0);
    }

    public class HeroHeadConfig
    {
        public static Vector3 k_ShowPos = new Vector3(0, 300, 0);
    }
}

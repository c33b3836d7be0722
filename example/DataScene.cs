using UnityEngine;

public static partial class Scenes
{
    // The battle asset bundle that ResourceMgr.CacheObjs reads from the package's bundle folder.
    static partial void RegisterData()
    {
        AssetBundle.Register(ResourceMgr.PathURL + "battle.assetbundle", () => new Object[]
        {
            Prefab("Boat", go => { }),
            Prefab("Explosion", go => { }),
        });
    }
}

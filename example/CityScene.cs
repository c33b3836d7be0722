using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Game_03_City: the building slots Point&lt;slot&gt; and the building base run by a LuaMono, with its inside and
    /// outside views.
    /// </summary>
    static void BuildCity()
    {
        GameObject slots = Make("citybuildingbase_fbx", null);
        for (int slot = 1; slot <= 4; slot++)
            Make("Point" + slot, slots.transform);
        Make("CityBuildingBase", null, go =>
        {
            Make("InsideBuilding", go.transform);
            Make("OutsideBuilding", go.transform);
            AddScript(go, "CityBuildingBase");
        });
    }
}

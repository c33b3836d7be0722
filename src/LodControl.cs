using UnityEngine;

/// <summary>
/// The LOD switch of a pooled object: forces every LODGroup under it to its most detailed level (LOD0), its least
/// detailed one, or back to automatic selection.
/// </summary>
public class LodControl : MonoBehaviour
{
	public void SetLodLevel(LodLevel level)
	{
		foreach (LODGroup group in GetComponentsInChildren<LODGroup>(true))
		{
			if (level == LodLevel.LodHightest)
				group.ForceLOD(0);
			else if (level == LodLevel.LodLowest)
				group.ForceLOD(group.lodCount - 1);
			else
				group.ForceLOD(-1);
		}
	}
}

/*
 * Lets other code stop the tutorial map's camera from following its target.
 */
using UnityEngine;

public class FTEBattleCamera : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {
    }

	public void StopFollowCamera()
	{
		TutorialMgr.getInstance( ).m_tutorialMap.SetCameraStopFollow();
	}
}

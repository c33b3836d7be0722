/*
 * Plays a building animation clip found on the first direct child that has an Animation component,
 * as PlayAnim asks. It also reacts to clip-end events that CityBuildingUpAnimEvent on a child
 * forwards to OnAnimationEnd. Start states play "Start" forward, end states play it backward, and
 * all other states play "Idle"; m_animState keeps the last state so later events are judged
 * against it.
 */
using UnityEngine;

public class CityBuildingUpgradeAnimtorPlayer : CSharpClass {

	private Animation m_fbxAnimation;
	private string m_currentAnimName;

	private int m_animState;

	// Use this for initialization
	public override void Start () 
	{
		
	}

	public override void Awake()
	{
		{
			MyVoidDelegate fun = new MyVoidDelegate(PlayAnim);
			m_funcVoidList.Add("PlayAnim", fun);
		}

		{
			MyVoidDelegate fun = new MyVoidDelegate(OnAnimationEnd);
			m_funcVoidList.Add("OnAnimationEnd" , fun);
		}
	}

	// Update is called once per frame
	public override void Update () 
	{
		
	}

	Animation getChildAnimation()
	{
		if(m_fbxAnimation == null)
		{
			foreach(Transform child in gameObject.transform)
			{
				Animation anim = child.gameObject.GetComponent<Animation>();
				if(anim != null)
				{
					m_fbxAnimation = anim;
					break;
				}
			}
		}
		return m_fbxAnimation; 
	}

	void PlayAnim(params object[] args)
	{
		m_animState = (int)args[0];

		bool reverse = false;

		if( m_animState == ConstLoader.SA_BuildingEffect["StartUp"] ||
		    m_animState == ConstLoader.SA_BuildingEffect["StartBuild"]
		   )
		{
			m_currentAnimName = "Start";
		}
		else if( m_animState == ConstLoader.SA_BuildingEffect["EndUp"] ||
		        m_animState == ConstLoader.SA_BuildingEffect["EndBuild"]
		   		)
		{
			m_currentAnimName = "Start";
			reverse = true;
		}
		else 
		{
			m_currentAnimName = "Idle";
		}
		Animation anim = getChildAnimation();

		if(!reverse)
		{
			anim[m_currentAnimName].time = 0.0f;
			anim[m_currentAnimName].speed = 1;
		}
		else
		{
			// Reversed playback starts at the clip's end with speed -1. Sample applies the pose at
			// the set time before Play, so the first frame already shows it.
			anim[m_currentAnimName].time = anim[m_currentAnimName].length;
			anim[m_currentAnimName].speed = -1;
		}
			
		anim.Sample();
		anim.Play(m_currentAnimName);
	}

	/// <summary>
	/// OnEndEnd while starting and OnEndStart while ending are ignored. Otherwise OnEndEnd destroys
	/// this object, and OnEndStart after StartUp or StartBuild switches to UpGrade or Build, which
	/// PlayAnim plays as "Idle".
	/// </summary>
	void OnAnimationEnd(params object[] args)
	{
		string eventName = args[0] as string;

		if(m_animState == ConstLoader.SA_BuildingEffect["StartUp"] && eventName == "OnEndEnd"
			||
			m_animState == ConstLoader.SA_BuildingEffect["StartBuild"] && eventName == "OnEndEnd"
		   )
		{
			return;
		}
		if(
			m_animState == ConstLoader.SA_BuildingEffect["EndUp"] && eventName == "OnEndStart"
			||
			m_animState == ConstLoader.SA_BuildingEffect["EndBuild"] && eventName == "OnEndStart"
		   )
		{
			return;
		}


		if(eventName == "OnEndEnd")
		{
			Destroy(gameObject);
		}
		else if(eventName == "OnEndStart")
		{
			if( m_animState == ConstLoader.SA_BuildingEffect["StartUp"] )
			{
				PlayAnim(ConstLoader.SA_BuildingEffect["UpGrade"]);
			}
			else if( m_animState == ConstLoader.SA_BuildingEffect["StartBuild"])
			{
				PlayAnim(ConstLoader.SA_BuildingEffect["Build"]);
			}

		}
	}

}

/*
 * Holds camera tuning values as public fields and, on Awake, overwrites them from an XML file
 * under CustomResManager.docResPath. The loader returns early when the file is missing or its
 * last-write time matches the one recorded at the previous load, so a repeat call reloads only
 * after the file changes. Each config entry names a public field, and that field is set by
 * reflection.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System.Reflection;

public class CameraCitySetting : MonoBehaviour
{
	private float m_checkConfigTime = 0;

	//【背景】左右转动角度
	public float speedHori;
	//【背景】上下天空滚动角度
	public float speedVert;
	//上下限制角度
	public float rotateMinX;
	public float rotateMinY;
	public float rotateMaxX;
	public float rotateMaxY;
	// 近处旋转系数，目标在界面的中心，和原地旋转系数相同
	public float vartTan;
	// 近处旋转系数，目标在界面的中心，和地图横扫系数相同
	public float HoriTan;
	//旋转系数变换比例(vartTan变成0)
	public float DecRateX;
	public float DecRateY;
	public float ScaleRate;
	//建筑界面上下点击允许最小转动角度, 这个是强制旋转
	public float minRadius;
	//建筑界面上下点击允许最大转动幅度
	public float maxRadius;
	//建筑界面围绕相反方向旋转角度
	public float minAngles;
	public float maxAngles;
	//建筑界面的与指定位置的差值范围
	public float RecalRange;
	//建筑界面紧张上下速度
	public float tightVertRatio;
	//用于锁定恢复状态后的上下视角,这个视角建筑界面也有用到
	public float lockVert;
	// 受重置对焦逻辑影响的用于对焦建筑的角度
	public float lockVertMin;
	// 建筑界面的上下视角的锁定距离
	public float lockVertMax;
	//对焦后向预定状态回退角度的比例，这个比例影响摄像头的最终落焦角度
	public float returnLockRate;
	//角度偏差超过这个值强制进行归位
	public float returnLockMinAngle;
	//对焦地块时使用的值
	public float lockRadius;
	// 对焦后向预定状态回退距离比例
	public float lockRadiusMin;
	// 建筑物界面的最大转动幅度 用于离原来的状态越远也就越镇定
	public float lockRadiusMax;
	//返回对焦位置旋转幅度大于这个值强制归位
	public float returnRadiusMins;
	//对焦后向预定状态回退距离比例
	public float returnRadiusRate;
	//快速移动的紧张合法范围系数
	public float tightRadiusRatio;
	//点击角度范围用于居中对焦  这个值越大范围越大
	public float selectBuildAngleMin;
	public float selectBuildAngleMax;
	//【背景】摄像机角度滚动系数
	public float RadToAnglefactor;
	//【背景】水平滚动系数
	public float horizonFactor;
	// 　旋转系数
	public float normalFactor;
	//游戏模式下旋转系数
	public float battleFactor;
	//滚动惯性时间
	public float decTime;
	//【新】标记释放滑动旋转
	public float releaseFactor;
	//释放时再次点击的延迟值
	public float releaseSmooth;
	//【背景】手指滑动旋转系数
	public float xScale;
	public float yScale;

	//兼容speedZoom
	public float zoomFactor;


	/// <summary>
	/// UTC last-write time of the file at the last load, as a string; it is empty until then, so
	/// the first call reads any file that exists.
	/// </summary>
	private string fileModifyTime= string.Empty;

	/// <summary>
	/// Each default curve runs from (0,0) to (1,1) with tangent 1 at both ends, which makes it the
	/// identity on 0..1; for example Evaluate(0.5) gives 0.5.
	/// </summary>
	public AnimationCurve m_normalRotFactor = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
    public AnimationCurve m_normalRotFactorFar = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
    public AnimationCurve m_rotaFactorLerp = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));

    public AnimationCurve normalRotFactor
    {
        get
        {
            return m_normalRotFactor;
        }
    }
    /// <summary>
    /// Returns the same curve as normalRotFactor; only the far curve has a field of its own.
    /// </summary>
    public AnimationCurve normalRotFactorNear
    {
        get
        {
            return m_normalRotFactor;
        }
    }
    

    public AnimationCurve normalRotFactorFar
    {
        get
        {
            return m_normalRotFactorFar;
        }
    }
    public AnimationCurve rotaFactorLerp
    {
        get
        {
            return m_rotaFactorLerp;
        }
    }

	void Awake( )
	{
		LoadCameraOtherSetting( );
	}

	public void Update( )
	{
	}

	public void LoadCameraOtherSetting( )
    {
        string xmlPath = CustomResManager.docResPath + "/CameraSetting.xml";

		FileInfo f = new FileInfo(xmlPath);
		if(!f.Exists)
		{
			return;
		}

		System.DateTime curTime = f.LastWriteTimeUtc;
		// Comparing the string forms of the write time means an unchanged file costs only a
		// file-info lookup rather than a parse.
		if(curTime.ToString() == fileModifyTime)
		{
			return;
		}
		fileModifyTime = f.LastWriteTimeUtc.ToString();

		XmlDocument doc = new XmlDocument();
		// With no resolver, external resources such as a referenced DTD are not fetched while
		// loading.
		doc.XmlResolver = null;
		doc.Load(xmlPath);
		Debug.Log("Read file: " + xmlPath);
		XmlNode config = doc.SelectSingleNode("/Config");
		// Each child must carry name, type and value attributes; for example name="speedHori"
		// type="float" value="1.5" sets speedHori to 1.5.
		foreach(XmlNode node in config.ChildNodes)
		{
			string name = node.Attributes["name"].Value;
			string type = node.Attributes["type"].Value;
			string value = node.Attributes["value"].Value;

			// GetField with no binding flags finds public fields only, so entries can set the
			// tuning values but not private fields such as fileModifyTime.
			FieldInfo info = GetType().GetField(name);
			if(type == "float")
			{
				// The values are written with a decimal point, so they are read under the invariant
				// culture whatever the device locale.
				info.SetValue(this, float.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
			}else if(type == "int")
			{
				// An "int" entry is widened to the float fields shown. Other type strings are ignored.
				info.SetValue(this, int.Parse(value));
			}
			
		}
	}
}

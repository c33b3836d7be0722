using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the script classes that a LuaMono runs. It is made with new (by the LuaMono, from the class name in
/// it), gets its inspector values in m_args before Awake, and registers the functions that the Lua layer calls by
/// name in m_funcVoidList and m_funcList. The LuaMono forwards the engine's messages to the virtual methods.
/// </summary>
public class CSharpClass
{
	public Dictionary<string, object> m_args = new Dictionary<string, object>();
	public Dictionary<string, MyVoidDelegate> m_funcVoidList = new Dictionary<string, MyVoidDelegate>();
	public Dictionary<string, MyDelegate> m_funcList = new Dictionary<string, MyDelegate>();

	public LuaMono m_luaMono;

	public GameObject gameObject
	{
		get { return m_luaMono.gameObject; }
	}

	public Transform transform
	{
		get { return m_luaMono.transform; }
	}

	public virtual void Awake() { }
	public virtual void Start() { }
	public virtual void Update() { }
	public virtual void OnGUI() { }

	public static Object Instantiate(Object original)
	{
		return Object.Instantiate(original);
	}

	public static void Destroy(Object obj)
	{
		Object.Destroy(obj);
	}
}

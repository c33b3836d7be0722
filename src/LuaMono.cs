using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the script class named in m_scriptName on its GameObject: makes it on Awake, hands it the inspector
/// values of m_args, forwards the engine's messages to it, and calls its registered functions by name for the
/// Lua layer.
/// </summary>
public class LuaMono : MonoBehaviour
{
	public string m_scriptName;
	public Dictionary<string, object> m_args = new Dictionary<string, object>();
	public CSharpClass m_script;

	void Awake()
	{
		Type type = Type.GetType(m_scriptName);
		if (type == null || !typeof(CSharpClass).IsAssignableFrom(type))
		{
			Debug.LogError("LuaMono: unknown script " + m_scriptName);
			return;
		}
		m_script = (CSharpClass)Activator.CreateInstance(type);
		m_script.m_luaMono = this;
		foreach (KeyValuePair<string, object> pair in m_args)
			m_script.m_args[pair.Key] = pair.Value;
		m_script.Awake();
	}

	void Start()
	{
		if (m_script != null)
			m_script.Start();
	}

	void Update()
	{
		if (m_script != null)
			m_script.Update();
	}

	void OnGUI()
	{
		if (m_script != null)
			m_script.OnGUI();
	}

	public void CallVoidFunction(string name, params object[] args)
	{
		MyVoidDelegate func;
		if (m_script == null || !m_script.m_funcVoidList.TryGetValue(name, out func))
		{
			Debug.LogError("LuaMono: " + m_scriptName + " has no function " + name);
			return;
		}
		func(args);
	}

	public object CallFunction(string name, params object[] args)
	{
		MyDelegate func;
		if (m_script == null || !m_script.m_funcList.TryGetValue(name, out func))
		{
			Debug.LogError("LuaMono: " + m_scriptName + " has no function " + name);
			return null;
		}
		return func(args);
	}
}

// Stand-in for the engine's ScriptableObject: a data object; CreateInstance sends Awake and OnEnable as the engine does.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public ScriptableObject()
		{
			EngineLoop.RegisterScriptableObject(this);
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)ScriptableObject.CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineLoop.ScriptableObjectCreated(instance);
			return instance;
		}
	}
}

// Stand-in for the Unity engine (3.x API): finds and calls script messages by name (engine internal).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Calls a script's method by name, public or private, declared on its class or a base class,
	/// taking no parameter or one. A method that returns an IEnumerator runs as a coroutine.
	/// </summary>
	internal static class Messages
	{
		private static Dictionary<Type, Dictionary<string, MethodInfo[]>> mCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		/// <summary>
		/// The script's methods of that name with at most one parameter, most derived class first.
		/// </summary>
		private static MethodInfo[] Find(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!mCache.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo[]>();
				mCache[type] = byName;
			}
			MethodInfo[] methods;
			if (!byName.TryGetValue(name, out methods))
			{
				List<MethodInfo> found = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
						{
							found.Add(m);
						}
					}
				}
				methods = found.ToArray();
				byName[name] = methods;
			}
			return methods;
		}

		/// <summary>
		/// The method a message with this value goes to: with a value, one whose parameter takes it, else
		/// one without parameters; without a value, one without parameters, else one taking null.
		/// </summary>
		private static MethodInfo Pick(MonoBehaviour target, string name, object value)
		{
			MethodInfo[] methods = Find(target.GetType(), name);
			MethodInfo withParameter = null;
			MethodInfo withoutParameter = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 0)
				{
					if (withoutParameter == null)
					{
						withoutParameter = m;
					}
				}
				else if (withParameter == null && (value != null ? p[0].ParameterType.IsInstanceOfType(value) : !p[0].ParameterType.IsValueType))
				{
					withParameter = m;
				}
			}
			if (value != null)
			{
				return withParameter != null ? withParameter : withoutParameter;
			}
			return withoutParameter != null ? withoutParameter : withParameter;
		}

		/// <summary>
		/// Calls the message if the script has it; returns whether it had it. An exception thrown by the
		/// script is logged, as the engine does, and does not reach the sender.
		/// </summary>
		internal static bool Send(MonoBehaviour target, string name, object value)
		{
			MethodInfo m = Pick(target, name, value);
			if (m == null)
			{
				return false;
			}
			IEnumerator routine = Call(target, m, value) as IEnumerator;
			if (routine != null)
			{
				Coroutine.Start(target, routine, null);
			}
			return true;
		}

		/// <summary>
		/// Calls the named method and returns what it returned (null if it is missing or threw).
		/// </summary>
		internal static object Invoke(MonoBehaviour target, string name, object value)
		{
			MethodInfo m = Pick(target, name, value);
			return m == null ? null : Call(target, m, value);
		}

		private static object Call(MonoBehaviour target, MethodInfo m, object value)
		{
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				EngineHost.ReportException(e.InnerException);
				return null;
			}
		}
	}
}

// Stand-in for the Unity engine (3.x API): the attributes scripts put on their classes and fields.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Places the script in the editor's component menu (no effect here).
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	/// <summary>
	/// Runs the script in the editor too (no effect here).
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	/// <summary>
	/// AddComponent adds the required component first when the object lacks it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	/// <summary>
	/// A private field that is saved with the object, and so copied by Instantiate.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}

// Stand-in for the EZ GUI plug-in: IUIObject.
using UnityEngine;

/// <summary>
/// A UI control: what value-changed delegates receive and scroll lists hold.
/// </summary>
public interface IUIObject
{
	GameObject gameObject { get; }
	Transform transform { get; }
}

// Stand-in for the EZ GUI plug-in: UIScrollList.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An ordered list of controls, kept as children of the list's object and laid out side by side,
/// each as wide (horizontal) or high (vertical) as its collider's box, left to right or top to
/// bottom, the row centred on the list's object. Nothing is scrolled.
/// </summary>
public class UIScrollList : MonoBehaviour
{
	public enum ORIENTATION
	{
		HORIZONTAL,
		VERTICAL
	}

	public ORIENTATION orientation = ORIENTATION.HORIZONTAL;

	List<IUIObject> mItems = new List<IUIObject>();

	public int Count
	{
		get { return mItems.Count; }
	}

	public IUIObject GetItem(int index)
	{
		return mItems[index];
	}

	public void AddItem(IUIObject item)
	{
		InsertItem(item, mItems.Count);
	}

	/// <summary>
	/// Puts the item at that place; a place past the end appends it.
	/// </summary>
	public void InsertItem(IUIObject item, int position)
	{
		item.transform.parent = transform;
		mItems.Insert(Mathf.Min(position, mItems.Count), item);
		LayOut();
	}

	/// <summary>
	/// Takes the item out of the list, destroying it if asked. An index outside the list does nothing.
	/// </summary>
	public void RemoveItem(int index, bool destroy)
	{
		if (index < 0 || index >= mItems.Count)
		{
			return;
		}
		IUIObject item = mItems[index];
		mItems.RemoveAt(index);
		if (destroy)
		{
			Destroy(item.gameObject);
		}
		LayOut();
	}

	void LayOut()
	{
		float length = 0f;
		foreach (IUIObject item in mItems)
		{
			length += Size(item);
		}
		float at = -length * 0.5f;
		foreach (IUIObject item in mItems)
		{
			float size = Size(item);
			at += size * 0.5f;
			item.transform.localPosition = orientation == ORIENTATION.HORIZONTAL ? new Vector3(at, 0f, 0f) : new Vector3(0f, -at, 0f);
			at += size * 0.5f;
		}
	}

	float Size(IUIObject item)
	{
		Collider box = item.gameObject.collider;
		if (box == null)
		{
			return 0f;
		}
		Bounds bounds = box.bounds;
		return orientation == ORIENTATION.HORIZONTAL ? bounds.max.x - bounds.min.x : bounds.max.y - bounds.min.y;
	}

	public void ClearList(bool destroy)
	{
		while (mItems.Count > 0)
		{
			RemoveItem(0, destroy);
		}
	}
}

// Stand-in for the EZ GUI plug-in: UIScrollList.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An ordered list of controls, kept as children of the list's object. Nothing is laid out or scrolled.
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
	}

	public void ClearList(bool destroy)
	{
		while (mItems.Count > 0)
		{
			RemoveItem(0, destroy);
		}
	}
}

/*
 * Base for item effect components that receive the ApplyElement messages Item broadcasts; every
 * overload defaults to a no-op.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

[AddComponentMenu("Items/Item Element")]
public class ItemElement : MonoBehaviour
{
	private Item mItem = null;
	public Item Item
	{
		get
		{
			// Unity's bool check on objects also re-fetches the Item if the cached component was
			// destroyed.
			if (!mItem)
			{
				mItem = (Item)GetComponent(typeof(Item));
			}
			return mItem;
		}
	}

	public virtual void ApplyElement(BlockObject obj)
	{}
	public virtual void ApplyElement(Tile t)
	{}
	public virtual void ApplyElement(List<int> indexes)
	{}
	public virtual void ApplyElement()
	{}
	public virtual void StartElement(Item item)
	{}
	public virtual void EndElement(Item item)
	{}
}

/*
 * Plain fields tying one UI list button to one item's details.
 */
using UnityEngine;

public class ItemButtonData
{
	public UIListButton Button;
	
	public string ItemName;
	public string ItemType;
	public int CurrentCount;
	public ItemBlueprint Blueprint;
	public Item Item;
	
	public int ItemMenuIndex;

}

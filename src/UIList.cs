/*
 * Builds and manages a vertical list of item views. Each data value gets a prefab instance under
 * the view transform, and that instance's UIListItem shows the value and reports clicks to
 * OnItemSelected. Clicks are forwarded to onSelectedItemChange, and in toggle mode they narrow the
 * selection to the items holding the clicked value. The container height is recomputed from the
 * layout group's spacing and each item's minHeight when items are built, added or removed.
 * BuildList must run first, because it creates itemList and records the view.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using System;
using UIExtensions;

public class UIList<T>
{
	private List<UIListItem<T>> itemList;
	private RectTransform viewTransform;
	private readonly bool _isToggle;
	public Action<T> onSelectedItemChange;

	public UIList(bool isToggle)
	{
		_isToggle = isToggle;
	}
	
	public int ItemCount 
	{
		get 
		{ 
			// This throws before BuildList, since itemList is created there.
			return itemList.Count;
		}
	}
	
	public void BuildList(RectTransform viewT, List<T> itemVoList, UnityEngine.Object itemPrefab, System.Type itemType)
	{
		viewTransform = viewT;
		itemList = new List<UIListItem<T>>();
		
		float totalHeight = 0;
		foreach(T vo in itemVoList)
		{	
			GameObject newItem = GameObject.Instantiate(itemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			newItem.transform.SetParent(viewTransform, false);
			newItem.GetComponent<RectTransform>().SetDefaultScale();
			
			// itemType must name a component on the prefab that derives from UIListItem<T>;
			// otherwise the as-cast yields null and SetView throws.
			UIListItem<T> item = newItem.GetComponent(itemType) as UIListItem<T>;
			item.SetView(vo);
			item.AddListener(OnItemSelected);
			itemList.Add(item);
			totalHeight += newItem.GetComponent<LayoutElement>().minHeight;
		}

		VerticalLayoutGroup layoutGroup = viewTransform.GetComponent<VerticalLayoutGroup>();
		float spacing = layoutGroup.spacing;
		// The height is one spacing per item plus one more at the end. Three items of 50 with
		// spacing 10 give 3*10 + 150 + 10 = 190.
		totalHeight = itemVoList.Count * spacing + totalHeight + spacing;
		viewTransform.SetHeight(totalHeight);
	}
	
	public void ToggleSelected(T selectedData)
	{
		foreach(UIListItem<T> item in itemList)
		{
			// Each item ends up selected only if it holds selectedData, so every other item is
			// deselected.
			item.SetSelected(item.ContainsData(selectedData));
		}	
	}

	public void SetSelected(List<T> selectedDataList)
	{
		foreach(UIListItem<T> item in itemList)
		{
			item.SetSelected(selectedDataList.Contains(item.GetData()));
		}	
	}

	public void SetSelectionAll(bool value)
	{
		foreach(UIListItem<T> item in itemList)
		{
			item.SetSelected(value);
		}
	}

	public List<T> GetSelected()
	{
		var list = new List<T>();
		
		foreach(UIListItem<T> item in itemList)
		{
			if(item.GetSelected())
			{
				list.Add(item.GetData());
			}
		}
		
		return list;
	}
	
	public List<UIListItem<T>> GetSelectedItems()
	{
		var list = new List<UIListItem<T>>();
		
		foreach(UIListItem<T> item in itemList)
		{
			if(item.GetSelected())
			{
				list.Add(item);
			}
		}
		
		return list;
	}
	
	public List<T> GetSelectedItemsData()
	{
		var list = new List<T>();
		
		foreach(UIListItem<T> item in itemList)
		{
			if(item.GetSelected())
			{
				list.Add(item.GetData());
			}
		}
		
		return list;
	}
	
	public List<UIListItem<T>> GetAllItems()
	{
		// Returns a new list, so callers can change it without affecting itemList; the items
		// themselves are shared.
		return new List<UIListItem<T>>(itemList);
	}

	private void OnItemSelected(T selectedData)
	{
		if(onSelectedItemChange != null)
			onSelectedItemChange(selectedData);
			
		if(_isToggle)
			ToggleSelected(selectedData);
	}

	public void RemoveItem (UIListItem<T> item)
	{
		Component mComponent = item as Component;
		item.RemoveListener(OnItemSelected);
		mComponent.transform.SetParent(null);
		item.Clear ();
		
		GameObject.Destroy(mComponent.gameObject);
		
		itemList.Remove (item);

		// The removed item's LayoutElement is still readable here because GameObject.Destroy takes
		// effect at the end of the frame.
		UpdateListHeight (item);
	}

	public void AddItem (T data, UnityEngine.Object itemPrefab, System.Type itemType)
	{
		GameObject newItem = GameObject.Instantiate(itemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		newItem.transform.SetParent(viewTransform, false);
		UIExtensions.RectTransformExtensions.SetDefaultScale(newItem.GetComponent<RectTransform>());
		
		UIListItem<T> item = newItem.GetComponent(itemType) as UIListItem<T>;
		item.SetView(data);
		item.AddListener(OnItemSelected);
		itemList.Add(item);

		UpdateListHeight (item);
	}

	private void UpdateListHeight (UIListItem<T> item)
	{
		Component mComponent = item as Component;
				
		VerticalLayoutGroup layoutGroup = viewTransform.GetComponent<VerticalLayoutGroup>();
		float spacing = layoutGroup.spacing;
		float itemHeight = mComponent.GetComponent<LayoutElement>().minHeight;
		// Unlike BuildList, this takes this one item's minHeight for every item. Four items of 50
		// with spacing 10 give 40 + 200 + 10 = 250.
		float totalHeight = itemList.Count * spacing + itemList.Count * itemHeight + spacing;
		viewTransform.SetHeight(totalHeight);
	}

	public void Clear ()
	{
		foreach(UIListItem<T> item in itemList)
		{
			Component mComponent = item as Component;
			item.RemoveListener(OnItemSelected);
			mComponent.transform.SetParent(null);
			item.Clear ();
			
			GameObject.Destroy(mComponent.gameObject);
		}
		
		// Unlike Destroy, this keeps the callback and the view, so AddItem still works afterwards.
		itemList.Clear ();
		
	}

	public void Destroy ()
	{
		foreach(UIListItem<T> item in itemList)
		{
			Component mComponent = item as Component;
			item.RemoveListener(OnItemSelected);
			mComponent.transform.SetParent(null);
			item.Clear ();
			
			GameObject.Destroy(mComponent.gameObject);
		}
		
		onSelectedItemChange = null;
		
		itemList.Clear ();
		// After this, any method that touches itemList throws until BuildList is called again.
		itemList = null;
		viewTransform = null;
	}
}

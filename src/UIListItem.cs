/*
 * Generic list entry bound to data of type T. It shows that data, tracks whether it is selected,
 * and notifies selection listeners with the data.
 */
using UnityEngine;
using System;

public interface UIListItem<T> {
	T GetData();
	
	void SetView(T data);
	
	void AddListener(Action<T> onSelected);
	
	void RemoveListener(Action<T> onSelected);
	
	bool ContainsData(T selectedData);
	
	void SetSelected(bool value);

	bool GetSelected();

	void Clear();
}

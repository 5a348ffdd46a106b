public enum GridType {
	/// <summary>
	/// EMPTY is value 0, so a freshly allocated GridType[,] starts with every cell EMPTY.
	/// </summary>
	EMPTY,	
	NORMAL	//cells w/ blocks
}

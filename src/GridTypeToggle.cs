/*
 * GenericEnumToggle specialised for GridType, used for the grid editor's type selectors.
 */
using UnityEngine;
using UnityEngine.UI;

public class GridTypeToggle : GenericEnumToggle<GridType> 
{

}

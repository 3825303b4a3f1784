/*
 * Re-lays out the assigned table each time this component becomes enabled.
 */
using UnityEngine;
public class RecipeListGrid : MonoBehaviour
{
	public UITable grid;

	private void OnEnable()
	{
		this.grid.Reposition();
	}
}

/*
 * Draws a button that asks the cut scene manager to play the named cut scene from the named asset
 * bundle.
 */
using UnityEngine;

public class TestCutScene : MonoBehaviour
{
	public string assetBundleName;
	public string cutSceneName;
	
	void OnGUI()
	{
		Rect rect = new Rect(new Vector2(10, 10), new Vector2(100, 80));
		if (GUI.Button(rect, "Play cutscene"))
		{
			CutSceneMgr inst = ResourceManager<GameObject, CutSceneMgr>.GetInstance();
			inst.PlayCutScene(assetBundleName, cutSceneName);
		}
	}
}

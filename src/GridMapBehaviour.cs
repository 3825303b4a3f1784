/*
 * An edit-mode painter that marks cells of a GridMap as walkable or not walkable with the mouse,
 * and draws the result over the scene. A caller passes a camera to HandleMouseEvt on each GUI
 * event. It raycasts the mouse against paintMask and snaps the hit to a cell center. On a left
 * press or drag it rewrites the square of cells around that cell and re-samples their heights.
 * While usePaint is set, OnRenderObject calls DrawMap, which reads the same mouseHit and
 * validMouse to draw the brush.
 */
using UnityEngine;


[ExecuteInEditMode]
public class GridMapBehaviour : MonoBehaviour
{
	/// <summary>
	/// Shared by all instances; built on first access and reused while it exists.
	/// </summary>
	static Material _matDraw = null;
	public static Material matDraw
	{
		get
		{
			if (_matDraw == null)
			{
				Shader shader = Shader.Find("Hidden/Internal-Colored");
				_matDraw = new Material(shader);
				// Culling is off so quads show from either side. With no depth writes and ZTest
				// Always, the overlay draws over scene geometry instead of being hidden by it.
				_matDraw.SetInt("_Cull", 0);
				_matDraw.SetInt("_ZWrite", 0);
				_matDraw.SetInt("_ZTest", (int)UnityEngine.Rendering.CompareFunction.Always);
				_matDraw.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 0.5f));
			}
			return _matDraw;
		}
	}

	[HideInInspector]
	public GridMap map;
	public LayerMask paintMask = LayerMasks.Scene;
	/// <summary>
	/// Brush radius in cells: a value n covers a (2n+1) by (2n+1) square, so 1 paints 3x3 cells and
	/// 0 paints one cell.
	/// </summary>
	public int brushSize = 1;
	public eGridLayer paintLayer;
	public bool usePaint = false;
	/// <summary>
	/// Last raycast hit with x and z snapped to a cell center; DrawMap uses it as the brush center
	/// while validMouse is true.
	/// </summary>
	Vector3 mouseHit;
	bool validMouse = false;
	int currCellW;
	int currCellH;

	void OnRenderObject()
	{
		if (usePaint)
		{
			DrawMap(this);
		}
	}

	// Use this for initialization
	void Awake()
	{
		//editor use
		this.gameObject.hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild;
	}

	/// <summary>
	/// On a level load the painter resets its map, turns painting off and removes its own
	/// GameObject.
	/// </summary>
	void OnLevelWasLoaded()
	{
		map = new GridMap();
		usePaint = false;
		DestroyImmediate(this.gameObject);
	}

	/// <summary>
	/// Returns false only for non-mouse events; every mouse event returns true, whether or not a
	/// cell was painted.
	/// </summary>
	public bool HandleMouseEvt(Camera cam)
	{
		if (!Event.current.isMouse)
		{
			return false;
		}
		Vector3 mouse = (Vector3)Event.current.mousePosition;
		mouse.z = 0;
		// IMGUI counts y down from the top, while ScreenPointToRay expects y up from the bottom,
		// so y is flipped.
		mouse.y = Screen.height - mouse.y;
		Ray ray = cam.ScreenPointToRay(mouse);
		RaycastHit hit;

		if (Physics.Raycast(ray, out hit, 1000, paintMask))
		{
			mouseHit = hit.point;

			validMouse = true;
		}
		else
		{
			validMouse = false;
		}
		//fake pos
		int ncellw, ncellh;
		// On a miss mouseHit keeps its earlier value, so the cell index still comes from the last
		// hit.
		map.GetCellIndex(mouseHit, out ncellw, out ncellh);
		Vector3 fakePos = map.GetCellPos(ncellw, ncellh);
		currCellH = ncellh;
		currCellW = ncellw;
		mouseHit.x = fakePos.x  ;
		mouseHit.z = fakePos.z  ;

		if (Event.current.type == EventType.MouseDown || Event.current.type == EventType.MouseDrag)
		{
			if (Event.current.button == 0 && validMouse)
			{
				// With brushSize 1, i and j each take -1, 0 and 1, giving nine cells; cells past
				// the map edge reach GetCellAt's throwaway cells and are not stored.
				for (int i = -brushSize; i != brushSize + 1; ++i)
				{
					for (int j = -brushSize; j != brushSize + 1; ++j)
					{
						if (!Event.current.shift)
						{
							map.GetCellAt(ncellw + i, ncellh + j).layer = (int)eGridLayer.Walkable;

						}
						else
						{
							map.GetCellAt(ncellw + i, ncellh + j).layer = (int)eGridLayer.Notwalkable;
						}
						//real height ray

						map.RecalcHeight(ncellw + i, ncellh + j, paintMask.value);

					}
				}
				// Consuming the event keeps other GUI handlers from reacting to the paint click or
				// drag.
				Event.current.Use();
			}
		}
		return true;
	}

	/// <summary>
	/// The parameter shadows the field map, so map.map is the passed behaviour's GridMap, while
	/// mouseHit, validMouse and brushSize come from this instance.
	/// </summary>
	public void DrawMap(GridMapBehaviour map)
	{
		GL.PushMatrix();
		try
		{
			matDraw.SetPass(0);
			GL.LoadProjectionMatrix(Camera.current.projectionMatrix);
			GL.modelview = Camera.current.worldToCameraMatrix;
			GL.Begin(GL.QUADS);

			// Half a world unit each way, so every quad is one unit wide whatever cellSize is.
			Vector3 off_w = new Vector3(0.5f, 0.0f, 0.0f);
			Vector3 off_h = new Vector3(0.0f, 0.0f, 0.5f);
			Vector3 camPos = Camera.current.transform.position;
			int currw, currh;
			// The first index lands in currh and bounds i against width; the second lands in currw
			// and bounds j against height.
			map.map.GetCellIndex(camPos, out currh, out currw);
			// Only a window of up to 64 by 64 cells around the camera's cell is drawn, clamped to
			// the map; for example, camera cell 10 gives i from 0 to 41.
			for (int i = System.Math.Max(0, currh - 32 ); i < System.Math.Min(map.map.width, currh + 32);++i )
			{
				for (int j = System.Math.Max( 0, currw - 32 ); j < System.Math.Min(map.map.height, currw + 32); ++j)
				{
					if (map.map.GetCellAt(i, j).layer == (int)eGridLayer.Walkable)
					{
						GL.Color(Color.green);
						Vector3 pos = map.map.GetCellPos(i, j);
						GL.Vertex(pos - off_w - off_h);
						GL.Vertex(pos - off_w + off_h);
						GL.Vertex(pos + off_h + off_w);
						GL.Vertex(pos + off_w - off_h);
					}
				}
			}
			//draw brush
			if (validMouse)
			{
				GL.Color(Color.red);
				Vector3 pos = mouseHit;
				for (int i = -brushSize; i != brushSize + 1; ++i)
				{
					for (int j = -brushSize; j != brushSize + 1; ++j)
					{
						GL.Vertex(pos - off_w - off_h + new Vector3(i * map.map.cellSize, 0, j * map.map.cellSize));
						GL.Vertex(pos - off_w + off_h + new Vector3(i * map.map.cellSize, 0, j * map.map.cellSize));
						GL.Vertex(pos + off_h + off_w + new Vector3(i * map.map.cellSize, 0, j * map.map.cellSize));
						GL.Vertex(pos + off_w - off_h + new Vector3(i * map.map.cellSize, 0, j * map.map.cellSize));
					}
				}
			}
		}
		catch (System.Exception e)
		{
			Debug.LogException(e);
		}
		finally
		{
			// Runs even after a logged exception, so the GL.Begin and PushMatrix above always get
			// their End and PopMatrix.
			GL.End();
			GL.PopMatrix();
		}
	}
}

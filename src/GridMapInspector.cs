/*
 * Holds a walkability grid over the XZ plane as a row-major list, where cell (w,h) is at index w +
 * h*width. Its center is aabb.leftBot plus (w+0.5, h+0.5) times cellSize, with avgHeight as y.
 * Lookups, height sampling by downward raycasts, line-walk tests and the grid raycast all go
 * through GetCellIndex and GetCellAt; GetCellAt returns a new layer-0 cell for indices off the
 * map. Save writes a run-length text form that Load parses back, and GridMapAsset builds maps from
 * that text. MergeOptimze halves resolution, and Draw, GetBakedGridMesh and WriteToServerFormat
 * render or export the cells.
 */
using UnityEngine;

using System.Collections.Generic;

[System.Serializable]
public class GridMap
{

	public string sceneName;
	public AABB aabb;
	public List<GridData> cells;
	public int width;
	public int height;
	public float cellSize;

	/// <summary>
	/// Members follow the rows of gridNeighbourOffsets, so (int)neighbour indexes that table; Num
	/// is the count, 8.
	/// </summary>
	public enum eNeighbour : int
	{
		Left = 0,//-1,0
		LeftUp,//-1,1
		Up,//0,1
		UpRight,//1,1
		Right,//1,0
		RightDown,//1,-1
		Down,//0,-1
		DownLeft,//-1,-1
		Num,
	};

	static int[,] gridNeighbourOffsets = {
		{-1,0},
		{-1,1},
		{0,1},
		{1,1},
		{1,0},
		{1,-1},
		{0,-1},
		{-1,-1},
	};

	/// <summary>
	/// Within range this returns the stored cell object, so setting its fields changes the map; for
	/// example, width 4 puts (1,2) at index 9. Off the map it returns a new cell with layer 0 and
	/// height 0, so writes to it are discarded.
	/// </summary>
	public GridData GetCellAt(int w, int h)
	{
		if (w < 0 || w >= width || h < 0 || h >= height)
		{
			return new GridData() { avgHeight = 0.0f, layer = 0 };
		}
		return cells[w + h * width];
	}

	public void RecalcHeight(int w, int h, int layerMask)
	{
		// y is zeroed so the ray starts at 1000 above the cell center and reaches down to -1000,
		// whatever the old height was.
		Vector3 pos = GetCellPos(w, h);
		pos.y = 0.0f;
		RaycastHit rh;
		if( Physics.Raycast(pos + Vector3.up * 1000, -Vector3.up, out rh, 2000.0f, layerMask) )
		{
			// On a miss avgHeight keeps its previous value.
			GetCellAt(w, h).avgHeight = rh.point.y;
		}

	}
	/// <summary>
	/// Re-samples a (2*radius+1) square of cells centered on (w,h); cells off the map only update
	/// throwaway cells.
	/// </summary>
	public void RecalcHeightInRange(int w, int h, int layerMask, int radius)
	{
		for (int i = -radius; i != radius + 1; ++i)
		{
			for (int k = -radius; k != radius + 1; ++k)
			{
				RecalcHeight(w + i, h + k, layerMask);
			}
		}
	}
	/// <summary>
	/// Checks the eight neighbours in eNeighbour order and stops at the first walkable one. On
	/// failure ow and oh hold the last neighbour tried, (w-1,h-1), not -1.
	/// </summary>
	public bool GetNearestWalkable(int w, int h, out int ow, out int oh)
	{
		ow = -1;
		oh = -1;
		for (int i = 0; i != (int)eNeighbour.Num; ++i)
		{
			 ow = gridNeighbourOffsets[i, 0] + w;
			 oh = gridNeighbourOffsets[i, 1] + h;
			if (IsWalkable(GetCellAt(ow, oh).layer))
				return true;
		}
		return false;
	}

	public GridData GetCellAt(Vector3 pos)
	{
		int w, h;
		GetCellIndex( pos, out w, out h);
		return GetCellAt(w, h);
	}
	public bool GetCellIndex(Vector3 pos, out int w, out int h)
	{
		// Casting truncates toward zero, so positions up to one cell left of or below leftBot
		// still map to index 0 rather than -1. True when the cell lies on the map.
		Vector3 gridPos = pos - aabb.leftBot;
		// Example: leftBot (10,0,10), cellSize 2 and pos (15,0,11) give gridPos (5,0,1), so w = 2
		// and h = 0.
		w = (int)(gridPos.x / cellSize);
		h = (int)(gridPos.z / cellSize);
		return w >= 0 && w < width && h >= 0 && h < height;
	}


	public Vector3 GetCellPos(int w, int h)
	{
		// Example: cellSize 2 and w 2 give x = 4 + 1 = 5 plus leftBot.x, the middle of that cell.
		return new Vector3(w * cellSize + 0.5f * cellSize, GetCellAt(w, h).avgHeight, h * cellSize + 0.5f * cellSize) + aabb.leftBot;
	}

	/// <summary>
	/// Steps from start toward end in increments of one unit of the full 3D length, taking
	/// floor(length) samples, and returns true if any sampled cell is walkable. w and h end as the
	/// last walkable cell sampled, or start's cell if none was. Example: length 3.7 gives samples
	/// at distances 1, 2 and 3; a zero-length move takes no samples and returns false.
	/// </summary>
	public bool TestMovePos(Vector3 start, Vector3 end, out int w, out int h)
	{
		int sw, sh;
		GetCellIndex(start, out sw, out sh);
		w = sw;
		h = sh;
		Vector3 mov = end - start;
		float d = mov.magnitude;
		int stepcnt = (int)d;
		float sstepx = mov.x / d;
		float sstepz = mov.z / d;
		bool hasValid = false;
		Vector3 samplePos = new Vector3(start.x, start.y, start.z);
		int tw;
		int th;
		for (int i = 0; i < stepcnt; i++)
		{
			samplePos += new Vector3(sstepx, 0, sstepz);
			GetCellIndex(samplePos, out tw, out th);
			if( IsWalkable(tw, th) )
			{
				w = tw;
				h = th;
				hasValid = true;
			}
		}
		return hasValid;
	}

	/// <summary>
	/// Uses the same unit steps as TestMovePos but stops at the first non-walkable sample and
	/// returns false; w and h keep the last walkable cell before it, or start's cell. Returns true
	/// when every sample is walkable, including a move shorter than one unit, which takes no
	/// samples.
	/// </summary>
	public bool TestDodgeMovePos(Vector3 start, Vector3 end, out int w, out int h)
	{
		int sw, sh;
		GetCellIndex(start, out sw, out sh);
		w = sw;
		h = sh;
		Vector3 mov = end - start;
		float d = mov.magnitude;
		int stepcnt = (int)d;
		float sstepx = mov.x / d;
		float sstepz = mov.z / d;
		bool result = true;
		Vector3 samplePos = new Vector3(start.x, start.y, start.z);
		int tw;
		int th;
		for (int i = 0; i < stepcnt; i++)
		{
			samplePos += new Vector3(sstepx, 0, sstepz);
			GetCellIndex(samplePos, out tw, out th);
			if (IsWalkable(tw, th))
			{
				w = tw;
				h = th;
			}
			else
			{
				result = false;
				break;
			}
		}
		return result;
	}
	/// <summary>
	/// Walks the cells from start's cell toward end's cell and returns true at the first cell whose
	/// layer bit is set in layerMask, giving that cell in w,h. prevw and prevh start at start's
	/// cell and trail the cells passed; w and h start at -1.
	/// </summary>
	public bool RaycastGrid(Vector3 start, Vector3 end, int layerMask, out int w, out int h, out int prevw, out int prevh)
	{
		int ws, hs;
		GetCellIndex(start, out ws, out hs);
		int we, he;
		GetCellIndex(end, out we, out he);
		w = -1;
		h = -1;
		prevw = ws;
		prevh = hs;
		//same w
		if (ws == we)
		{
			w = ws;
			if (hs == he)
			{
				h = hs;
				// Shift binds tighter than &, so this tests bit number layer of layerMask; layer 1
				// is matched by mask value 2.
				return !((1 << GetCellAt(ws, hs).layer & layerMask) == 0);
			}
			else
			{
				// Same column: RaycastGridCol scans rows from hs to he.
				return RaycastGridCol(layerMask, ws, hs, he, out h, out prevh);
			}
		}

		//same h 
		if (he == hs)
		{
			h = hs;
			// Same row: RaycastGridRow scans columns from ws to we.
			return RaycastGridRow(layerMask, ws, hs, we, out w, out prevw);
		}

		int stepw = ws < we ? 1 : -1;
		int steph = hs < he ? 1 : -1;

		Vector3 dir = end - start;
		// K is the z distance the line covers while crossing one full column; dir.x is nonzero
		// here because start and end lie in different columns.
		float K = Mathf.Abs(dir.z / dir.x * cellSize);
		float y;
		if (stepw > 0)
		{
			// y is how far start lies inside its cell from the edge behind it along x: from the
			// low-x edge when moving to +x, from the high-x edge when moving to -x.
			y = start.x - aabb.leftBot.x - ws * cellSize;
		}
		else
		{
			y = -start.x + cellSize * (ws + 1.0f) + aabb.leftBot.x;
		}

		// d is an error term in z units: inner passes add cellSize and step rows once d is
		// positive, and each column subtracts K.
		float d = -K * y;

		bool crossWall = false;
		int currHeight = hs;
		GridData gd;
		GridData gd0;
		// Visits every column from ws to we inclusive, in the direction of stepw.
		for (int i = ws; i != we + stepw; i += stepw)
		{
			if (d < 0)
			{
				gd = GetCellAt(i, currHeight);
				if ((layerMask & (1 << gd.layer)) != 0)
				{
					w = i;
					h = currHeight;
					crossWall = true;
					break;
				}
			}
			// While d is below K the line still has z to cover in this column. Each positive-d
			// pass tests the current cell, then either stops at end row he or records the cell as
			// previous and moves one row.
			while (d < K)
			{
				if (d > 0)
				{
					gd0 = GetCellAt(i, currHeight);
					if ((layerMask & (1 << gd0.layer)) != 0)
					{
						w = i;
						h = currHeight;
						crossWall = true;
						break;
					}
					if (currHeight == he)
					{
						break;
					}
					prevh = currHeight;
					prevw = i;
					currHeight += steph;
				}
				d += cellSize;
			}
			d -= K;
			// In the last column with z left over, the end row he is tested too.
			if (d > 0 && we == i && !crossWall)
			{
				GridData gd1 = GetCellAt(i, he);
				if ((layerMask & (1 << gd1.layer)) != 0)
				{
					w = i;
					h = currHeight;
					crossWall = true;
					break;
				}

			}
			// The cell reached after row stepping is tested before moving to the next column.
			GridData  gd2 = GetCellAt(i, currHeight );
			if ((layerMask & (1 << gd2.layer) ) != 0)
			{
				w = i; h = currHeight;
				crossWall = true;
			}
			if (crossWall)
				break;
				// Runs for each column without a hit, so prevw trails the column being tested.
				prevw = i;

		}
		return crossWall;
	}
	  
	/// <summary>
	/// Writes the map as text: a header line, then one line per row h. Only cells whose layer is
	/// not Notwalkable appear, as runs of "layer startColumn length" followed by heights. A height
	/// followed by "x n" covers n cells; a height with no "x" covers one.
	/// </summary>
	public void Save(string path)
	{
		System.IO.StreamWriter sw = new System.IO.StreamWriter(path, false);
		try
		{
			// Header is width height leftBot.x leftBot.z rightTop.x rightTop.z cellSize; Load reads
			// them in this order.
			sw.WriteLine(string.Format("{0} {1} {2} {3} {4} {5} {6}",width,height,aabb.leftBot.x,aabb.leftBot.z,aabb.rightTop.x,aabb.rightTop.z,cellSize));
			string normalizedLine = string.Empty;
			string extraLine = string.Empty;
			for (int i = 0; i != height; ++i)
			{
				normalizedLine = string.Empty;
				extraLine = string.Empty;
				eGridLayer currLayer = eGridLayer.Notwalkable;
				int startw = 0;
				float startHeight = 0;
				int heightPivot = 0;
				// j runs to width, so the off-map cell at column width, whose layer is 0, ends any
				// open run of another layer at the row's end.
				for (int j = 0; j != width + 1; ++j)
				{
					var currCell = GetCellAt(j, i);
					if (currLayer != (eGridLayer)currCell.layer)
					{
						if (currLayer != eGridLayer.Notwalkable)
						{
							// The third field is the run's cell count, not its end column; endl
							// counts cells sharing the last written height.
							int endw = j - startw;
							int endl = j - heightPivot;
							if (endl > 1)
							{
								extraLine += string.Format(" x {0}", endl);
							}
							// Example: layer L from column 3 with heights 1.00, 1.00, 1.00, 2.50
							// and a Notwalkable cell at 7 gives "L 3 4 1.00 x 3 2.50", with extra
							// spaces that Load's split drops.
							normalizedLine += string.Format("{0} {1} {2} {3} ", (int)currLayer, startw, endw, extraLine);
						}

						// A new run starts only for layers other than Notwalkable, and its first
						// height is written at once.
						if (currCell.layer != (int)eGridLayer.Notwalkable)
						{
							startw = j;
							startHeight = currCell.avgHeight;
							heightPivot = j;
							extraLine = string.Format(" {0:F2}", currCell.avgHeight);
						}
						currLayer = (eGridLayer)currCell.layer;
					}
					//same layer
					else
					{
						if (currLayer != eGridLayer.Notwalkable)
						{
							if (heightPivot != j)
							{
								// Heights within 0.1 of the run's current height fold into it and
								// are saved as that height. A larger change closes the repeat with
								// "x n" when it spans more than one cell.
								if (Mathf.Abs(startHeight - currCell.avgHeight) > 0.1f)
								{

									if (j - heightPivot > 1)
									{
										extraLine += string.Format(" x {0}", j - heightPivot);
									}
									heightPivot = j;
									startHeight = currCell.avgHeight;
									extraLine += string.Format(" {0:F2}", currCell.avgHeight);
								}
							}
							else
							{
								extraLine += string.Format(" {0:F2}", currCell.avgHeight);
								startHeight = currCell.avgHeight;
							}
						}

					}

				}

				sw.WriteLine(normalizedLine);
			}
		}
		catch (System.Exception e)
		{
			Debug.LogException(e);
		}
		// Runs after the catch, so the file is closed even when an exception was logged partway.
		sw.Close();
		sw = null;
	}

	/// <summary>
	/// Parses the text written by Save, replacing size, bounds, cellSize and cells. Each row is
	/// first filled with new Notwalkable cells, then runs overwrite cells[row*width + startW + j].
	/// A parse error is logged with the row counter and leaves the rows read so far in place.
	/// </summary>
	public void Load(byte[] bytes)
	{
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(bytes))
		{
			using (System.IO.StreamReader sr = new System.IO.StreamReader(ms))
			{
				//init
				aabb = new AABB();
				// cellSize is 1 unless the header holds it as a seventh field (Save writes it).
				cellSize = 1.0f;

				int lineCounter = 0;
				int strpos = 0;
				string[] splitEle = null;
				try
				{
					char[] seps = { ' ', '\n', '\0', '\t' };
					string[] sizeSplit = sr.ReadLine().Split(seps, System.StringSplitOptions.RemoveEmptyEntries);
					width = int.Parse(sizeSplit[0]);
					height = int.Parse(sizeSplit[1]);
					aabb.leftBot = new Vector3(float.Parse(sizeSplit[2]), 0.0f, float.Parse(sizeSplit[3]));
					aabb.rightTop = new Vector3(float.Parse(sizeSplit[4]), 0.0f, float.Parse(sizeSplit[5]));
					// Headers with only six fields keep cellSize at 1.
					if (sizeSplit.Length > 6)
						cellSize = float.Parse(sizeSplit[6]);
					// Clearing empties the old list object for any other holder before a new list
					// replaces it.
					if (cells != null)
					{
						cells.Clear();
					}
					cells = new List<GridData>(width * height);
					GridData[] walkableCells = new GridData[width];
					{
						GridData g = new GridData();
						g.avgHeight = 0.0f;
						g.layer = (int)eGridLayer.Notwalkable;
						for (int i = 0; i != walkableCells.Length; ++i)
						{
							walkableCells[i] = g;
						}
					}
					// Never set false, so every row is prefilled with new Notwalkable cells and
					// then overwritten by parsed runs.
					bool someLineWalkable = true;
					for (lineCounter = 0; lineCounter != height; ++lineCounter)
					{
						if (someLineWalkable)
						{
							for (int i = 0; i != width; ++i)
							{
								cells.Add(new GridData { avgHeight = 0.0f, layer = (int)eGridLayer.Notwalkable });
							}
						}
						else //all layer is Notwalkable
						{
							for (int i = 0; i != width; ++i)
							{
								GridData g = new GridData();
								g.avgHeight = 0.0f;
								g.layer = 0;
								cells.Add(g);
							}
						}

						splitEle = sr.ReadLine().Split(seps, System.StringSplitOptions.RemoveEmptyEntries);
						//parse is walkable
						if (splitEle.Length >= 3)
						{
							strpos = 0;
							while (strpos < splitEle.Length)
							{
								int layer = int.Parse(splitEle[strpos++]);
								int startW = int.Parse(splitEle[strpos++]);
								int endW = int.Parse(splitEle[strpos++]);
								float avgHeight = 0.0f;
								// j counts cells of the run up to its length endW. Example: tokens
								// "L 3 4 1.00 x 3 2.50" set columns 3, 4 and 5 to height 1.00 and
								// column 6 to 2.50, all with layer L.
								for (int j = 0; j < endW; )
								{
									avgHeight = float.Parse(splitEle[strpos++]);
									GridData gd = new GridData();
									gd.layer = layer;
									gd.avgHeight = avgHeight;
									if (strpos < splitEle.Length && splitEle[strpos] == "x")
									{
										strpos++;
										int num = int.Parse(splitEle[strpos++]);
										for (int k = 0; k != num; ++k)
										{
											if (someLineWalkable)
											{
												// Every cell gets its own new object, so later edits
												// to one cell do not reach its neighbours.
												cells[lineCounter * width + j + startW] = new GridData { layer = layer, avgHeight = avgHeight };
											}
											else
											{
												gd = new GridData { layer = layer, avgHeight = avgHeight };
												cells[lineCounter * width + j + startW] = gd;
											}
											j++;
										}
									}
									else
									{
										cells[lineCounter * width + j + startW] = gd;
										j++;
									}
								}
							}
						}
					}
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
					Debug.LogError(string.Format("failed to parse at line {0}", lineCounter));
				}
			}
		}
	}

	public void MergeOptimze()
	{
		// Halves both axes by averaging 2x2 blocks; with odd width or height the last column or
		// row is dropped.
		List<GridData> newState = new List<GridData>(cells.Count / 4);
		// Builds the new list row by row with i and j stepping in pairs; for example, a 5 by 3 map
		// yields 2 by 1.
		for (int i = 0; i + 1 < height; i = i + 2)
		{
			for (int j = 0; j + 1 < width; j = j + 2)
			{
				GridData newGrid = new GridData();
				newGrid.avgHeight = 0;
				int walkableCount = 0;
				// The height averages only the walkable cells among the four; with none walkable
				// the divisor is forced to 1, so the height stays 0.
				if (IsWalkable(GetCellAt(j, i).layer))
				{
					newGrid.avgHeight += GetCellAt(j, i).avgHeight;
					walkableCount++;
				}
				if (IsWalkable(GetCellAt(j + 1, i).layer))
				{
					newGrid.avgHeight += GetCellAt(j + 1, i).avgHeight;
					walkableCount++;
				}
				if (IsWalkable(GetCellAt(j, i + 1).layer))
				{
					newGrid.avgHeight += GetCellAt(j, i + 1).avgHeight;
					walkableCount++;
				}
				if (IsWalkable(GetCellAt(j + 1, i + 1).layer))
				{
					newGrid.avgHeight += GetCellAt(j + 1, i + 1).avgHeight;
					walkableCount++;
				}
				if (walkableCount == 0)
				{
					walkableCount = 1;
				}
				newGrid.avgHeight /= walkableCount
					;
				// The merged cell is Walkable only when all four source cells are walkable.
				if (IsWalkable(j, i) &&
					IsWalkable(j + 1, i) &&
					IsWalkable(j, i + 1) &&
					IsWalkable(j + 1, i + 1))
				{
					newGrid.layer = (int)eGridLayer.Walkable;
				}
				else
				{
					newGrid.layer = (int)eGridLayer.Notwalkable;
				}
				newState.Add(newGrid);
			}
		}
		// aabb.leftBot is unchanged, so with cellSize doubled each new cell covers its old 2x2
		// block.
		cells = newState;
		height /= 2;
		width /= 2;
		cellSize *= 2;

	}

	/// <summary>
	/// Returns true when the neighbour in the given direction lies on the map, false otherwise.
	/// </summary>
	public bool GetNeighbour(int w, int h, eNeighbour neighbour, GridData data)
	{
		int neiw = gridNeighbourOffsets[(int)neighbour, 0] + w;
		int neih = gridNeighbourOffsets[(int)neighbour, 1] + h;
		if ( neiw < 0 || neiw >= width)
			return false;
		if ( neih < 0 || neih >= height)
			return false;
		data = GetCellAt(neiw, neih);
		return true;
	}

	/// <summary>
	/// Draws a 200-unit vertical debug line at the cell's center for duration seconds.
	/// </summary>
	public void DrawAt(int w, int h, Color c, float duration)
	{
		Vector3 pos = new Vector3(w * cellSize + cellSize * 0.5f, GetCellAt(w, h).avgHeight, h * cellSize + cellSize * 0.5f) + aabb.leftBot;
		Debug.DrawLine(pos, pos + Vector3.up * 200, c, duration);
	}

	/// <summary>
	/// Marks every cell with a 20-unit debug line for 5 seconds: green for layer 1, red otherwise.
	/// </summary>
	public void Draw()
	{
		List<Vector3> walkables = new List<Vector3>();
		List<Vector3> notWalkables = new List<Vector3>();

		for (int i = 0; i != height; ++i)
		{
			for (int j = 0; j != width; ++j)
			{
				if (GetCellAt(j, i).layer == 1)
				{
					Vector3 pos = new Vector3(j * cellSize + cellSize * 0.5f, GetCellAt(j, i).avgHeight, i * cellSize + cellSize * 0.5f) + aabb.leftBot;
					walkables.Add(pos);
				}
				else
				{
					Vector3 pos = new Vector3(j * cellSize + cellSize * 0.5f, GetCellAt(j, i).avgHeight, i * cellSize + cellSize * 0.5f) + aabb.leftBot;
					notWalkables.Add(pos);
				}
			}
		}
		for (int i = 0; i != walkables.Count; ++i)
		{
			Debug.DrawLine(walkables[i], walkables[i] + Vector3.up * 20, Color.green, 5.0f);
		}
		for (int i = 0; i != notWalkables.Count; ++i)
		{
			Debug.DrawLine(notWalkables[i], notWalkables[i] + Vector3.up * 20, Color.red, 5.0f);
		}
	}

	/// <summary>
	/// Builds one quad per Walkable cell and wraps the meshes in child objects of a new "AllBacked"
	/// GameObject at the origin. A mesh is cut each time the vertex list passes 65000, keeping each
	/// under the 65535-vertex limit of 16-bit indices. The remainder forms the last mesh.
	/// </summary>
	public GameObject GetBakedGridMesh()
	{
		List<Vector3> vertices = new List<Vector3>();
		List<int> indicies = new List<int>();
		List<Mesh> meshes = new List<Mesh>();

		Vector3 xdir = new Vector3(1.0f,0,0);
		Vector3 zdir = new Vector3(0.0f,0,-1.0f);

		for (int i = 0; i != width ; ++i)
		{
		  for (int j = 0; j != height; ++j )
		  {
			 GridData currCell = GetCellAt(i,j);
			 if(currCell.layer == (int)eGridLayer.Walkable)
			 {
				
				Vector3 currPos  = GetCellPos(i,j);

				// Moves to the cell corner with low x and high z; xdir and zdir are unit steps, so
				// quads span one unit along each axis.
				currPos.x -= 0.5f * cellSize;
				currPos.z += 0.5f * cellSize;

				int currVertCount = vertices.Count;
				 
				Vector3 tmpPos = currPos ;
				// The four cells passed to BalaceHeight are those that meet at the matching corner
				// of cell (i,j), so adjoining quads share averaged corner heights.
				tmpPos.y = BalaceHeight( i - 1, i, j, j + 1 );
				vertices.Add( tmpPos );
				tmpPos = currPos + zdir;
				tmpPos.y = BalaceHeight( i - 1, i, j-1, j);
				vertices.Add( tmpPos );
				tmpPos = currPos + xdir ;
				tmpPos.y = BalaceHeight( i, i+1, j,j+1 );
				vertices.Add( tmpPos);
				tmpPos =currPos + zdir + xdir;
				tmpPos.y = BalaceHeight( i, i+1, j-1, j);
				vertices.Add( tmpPos);
				// Two triangles per quad: corners 0, 2, 1 and 2, 3, 1.
				indicies.Add(currVertCount);
				indicies.Add(currVertCount + 2);
				indicies.Add(currVertCount +  1);
				indicies.Add(currVertCount +  2);
				indicies.Add(currVertCount +  3);
				indicies.Add(currVertCount +  1);
				
				if(vertices.Count > 65000)
				{
					Mesh m = new Mesh();
					m.vertices = vertices.ToArray();
					m.triangles = indicies.ToArray();
					vertices.Clear();
					indicies.Clear();
					meshes.Add(m);
				}
			 }
		  }
		}

		Mesh mesh  = new Mesh();
		mesh.vertices = vertices.ToArray ();
		mesh.triangles = indicies.ToArray ();
		meshes.Add(mesh);

		GameObject mainobj = new GameObject("AllBacked");
		for ( int i = 0; i != meshes.Count; ++i )
		{
			GameObject obj = new GameObject("BakedData");
			obj.AddComponent<MeshRenderer>();
			MeshFilter mr = obj.AddComponent<MeshFilter>();
			mr.mesh = meshes[i];
			mr.transform.position = Vector3.zero;
			obj.transform.parent = mainobj.transform;
		}
		mainobj.transform.position = Vector3.zero;
		Debug.Log(string.Format("Total width: {0} height {1} walkable {2}", width, height , vertices.Count));
		return mainobj;

	}

	/// <summary>
	/// Averages the GetCellPos heights of those of the four cells (w0 or w1, h0 or h1) with layer
	/// 1; off-map cells have layer 0 and are left out.
	/// </summary>
	public float BalaceHeight(int w0, int w1, int h0, int h1)
	{
		float avg = 0.0f;
		int validheightCount = 0;
		if ( GetCellAt(w0, h0).layer == 1 )
		{
			avg += GetCellPos(w0, h0).y;
			validheightCount ++;
		}
		if ( GetCellAt(w0, h1).layer == 1 )
		{
			avg += GetCellPos(w0,h1).y;
			validheightCount ++;
		}
		if ( GetCellAt(w1, h0).layer == 1 )
		{
			avg += GetCellPos(w1, h0).y;
			validheightCount ++;
		}
		if ( GetCellAt(w1, h1).layer == 1 )
		{
			avg += GetCellPos(w1,h1).y;
			validheightCount ++;
		}
		avg /= validheightCount;
		return avg; 
	}

	/// <summary>
	/// Only layer 1 counts as walkable; off-map cells come back with layer 0 and never do.
	/// </summary>
	public static bool IsWalkable(int layer)
	{
		return layer == 1;
	}

	bool IsWalkable(int w, int h)
	{
		return IsWalkable(GetCellAt(w, h).layer);
	}
	/// <summary>
	/// Scans the whole column without stopping, so oh ends as the last matching row and prevh
	/// always ends at he, unlike RaycastGridCol.
	/// </summary>
	bool RaycastGridColEx(int layerMask, int ws, int hs, int he, out int oh, out int prevh)
	{
		oh = -1;
		bool hit = false;
		int steph = hs < he ? 1 : -1;
		prevh = hs;
		for (int i = hs; i != he + steph; i += steph)
		{
			GridData ga = GetCellAt(ws, i);
			if ((layerMask & (1 << ga.layer)) != 0)
			{
				oh = i;
				hit = true;
			}
			prevh = i;
		}
		return hit;
	}
	/// <summary>
	/// Row form of RaycastGridColEx: ow ends as the last matching column and prevw at we.
	/// </summary>
	bool RaycastGridRowEx(int layerMask, int ws, int hs, int we, out int ow, out int prevw)
	{
		ow = -1;
		bool hit = false;
		int stepw = ws < we ? 1 : -1;
		prevw = ws;
		for (int i = ws; i != we + stepw; i += stepw)
		{
			GridData ga = GetCellAt(i, hs);
			if ((layerMask & (1 << ga.layer)) != 0)
			{
				ow = i;
				hit = true;
			}
			prevw = i;
		}
		return hit;
	}
	/// <summary>
	/// Stops at the first matching row; prevh is the row before it, or hs when hs itself matches.
	/// </summary>
	bool RaycastGridCol(int layerMask, int ws, int hs, int he, out int oh, out int prevh)
	{
		oh = -1;
		bool hit = false;
		int steph = hs < he ? 1 : -1;
		prevh = hs;
		for (int i = hs; i != he + steph; i += steph)
		{
			GridData ga = GetCellAt(ws, i);
			if ((layerMask & (1 << ga.layer)) != 0)
			{
				oh = i;
				hit = true;
				break;
			}
			prevh = i;
		}
		return hit;
	}
	bool RaycastGridRow(int layerMask, int ws, int hs, int we, out int ow, out int prevw)
	{
		ow = -1;
		bool hit = false;
		int stepw = ws < we ? 1 : -1;
		prevw = ws;
		for (int i = ws; i != we + stepw; i += stepw)
		{
			GridData ga = GetCellAt(i, hs);
			if ((layerMask & (1 << ga.layer)) != 0)
			{
				ow = i;
				hit = true;
				break;
			}
			// Each passed cell gets a yellow one-second debug line, so row casts show in the scene
			// view.
			DrawAt(i, hs, Color.yellow, 1.0f);
			prevw = i;
		}
		return hit;
	}

	/// <summary>
	/// Writes a binary file, creating its directory if needed: three 32-bit ints (cell count,
	/// width, height), then one byte per cell with columns outer and rows inner. Walkable cells
	/// (layer 1) write 0; any other cell writes a code chosen by which of its eight neighbours are
	/// blocked.
	/// </summary>
	public void WriteToServerFormat(string name)
	{
		//write the binary image
		string dir = System.IO.Path.GetDirectoryName(name);
		if (!System.IO.Directory.Exists(dir))
			System.IO.Directory.CreateDirectory(dir);

		// FileMode.Create replaces any existing file.
		System.IO.BinaryWriter writer = new System.IO.BinaryWriter(System.IO.File.Open(name, System.IO.FileMode.Create));
		writer.Write(width * height);
		writer.Write(width);
		writer.Write(height);
		// This bit order differs from gridNeighbourOffsets: bit 0 is (-1,1) and bit 7 is (-1,0).
		Vector2[] neighbourOff = 
		{
		new Vector2( -1, 1 ),
		new Vector2(0,1) ,
		new Vector2(1,1),
		new Vector2(1,0),
		new Vector2(1,-1),
		new Vector2(0,-1) ,
		new Vector2(-1,-1),
		new Vector2(-1,0) 
		};
		uint id0 = 1 << 0;
		uint id1 = 1 << 1;
		uint id2 = 1 << 2;
		uint id3 = 1 << 3;
		uint id4 = 1 << 4;
		uint id5 = 1 << 5;
		uint id6 = 1 << 6;
		uint id7 = 1 << 7;
		uint[] top = 
		{
		id7 | id0 | id1 ,
		id7 | id0 | id1 | id2,
		id7 | id0 | id1 | id6,
		id7 | id0 | id1 | id6 | id2,
		};
		uint[] right =
		{
		id1 | id2 | id3,
		id1 | id2 | id3 |id0,
		id1 | id2 | id3 |id4 ,
		id1 | id2 | id3 |id0 |id4
		};
		uint[] bottom = 
		{
		id7 | id6 | id5,
		id7 | id6 | id5 | id4 ,
		id7 | id6 | id5 | id0 ,
		id7 | id6 | id5 | id4 | id0
		};
		uint[] left = 
		{
		id5 | id4 | id3,
		id5 | id4 | id3 | id6,
		id5 | id4 | id3 | id2 ,
		id5 | id4 | id3 | id6 | id2
		};
		for ( int i = 0; i != width; ++i )
		{
			for ( int j = 0; j != height; ++j )
			{
				if (GetCellAt( i, j ).layer == 1)
				{
					writer.Write((byte)0x00);	
				}
				else
				
				{
					// blockedMask gets bit id set for each neighbourOff[id] that is off the map or
					// not layer 1.
					uint blockedMask = 0;

					for ( int id = 0; id < 8; ++id )
					{
						int nextw = (int)( i + neighbourOff[id].x );
						int nexth = (int)( j + neighbourOff[id].y );
						if (nextw >= 0 && nextw < width && nexth >= 0 && nexth < height)
						{
							if (GetCellAt(nextw, nexth).layer != 1)
							{
								blockedMask |= (uint)(1 << id);
							}
						}
						else
						{
							blockedMask |= (uint)( 1 << id );
						}

					}
					// Each group lists four exact masks: three fixed bits plus one, the other or
					// both of two optional bits. Example: a cell whose only blocked neighbours are
					// (-1,0), (-1,1) and (0,1) has bits 7, 0 and 1 and matches top[0]. Any mask
					// outside the four groups, such as a fully blocked one, writes the last code.
					if (blockedMask == top[0] ||
						blockedMask == top[1] ||
						blockedMask == top[2] ||
						blockedMask == top[3]
						)
					{
						writer.Write((byte)0x21);
					}
					else if (blockedMask == right[0] ||
						blockedMask == right[1] ||
						blockedMask == right[2] ||
						blockedMask == right[3]
						)
					{
						writer.Write((byte)0x31);
					}
					else if (blockedMask == bottom[0] ||
						blockedMask == bottom[1] ||
						blockedMask == bottom[2] ||
						blockedMask == bottom[3]
						)
					{
						writer.Write((byte)0x41);
					}
					else if (
						blockedMask == left[0] ||
						blockedMask == left[1] ||
						blockedMask == left[2] ||
						blockedMask == left[3]
						)
					{
						writer.Write((byte)0x51);
					}
					else
					{
						writer.Write((byte)0x11);
					}
				}
			}
		}

		writer.Close();

	}

}

/// <summary>
/// Unity asset type that can hold a GridMap in its map field.
/// </summary>
public class GridMapAsset : ScriptableObject
{
	public GridMap map;
	/// <summary>
	/// Builds a fresh map from the asset's text bytes through Load and leaves the map field
	/// untouched.
	/// </summary>
	public static GridMap GetGridMap(TextAsset asset)
	{
		GridMap map = new GridMap();
		map.Load(asset.bytes);
		return map;
	
	}
}

/*
 * Stores per-template camera settings for talk scenes, filled by Load from table rows and read
 * back by id. Ids that were never loaded get defaults: a field value of 21.1, a zero offset and a
 * zero NPC rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class CamFieldViewOfTalk : Singleton<CamFieldViewOfTalk>
{
	public struct CameraData
	{
		public CameraData(float f, Vector3 v, Vector3 r)
		{
			field = f;
			offset = v;
			npcRotate = r;
		}
		public float field;
		public Vector3 offset;
		public Vector3 npcRotate;
	}

	/// <summary>
	/// Row 0 is skipped as a header and rows with an empty first cell are ignored; a repeated id
	/// overwrites the earlier entry.
	/// </summary>
	public void Load(List<string[]> lines)
	{
		for (int i = 1; i < lines.Count; ++i)
		{
			string[] row = lines[i];
			if (string.IsNullOrEmpty(row[0]))
				continue;
			int templateId = int.Parse(row[0]);
			float field = float.Parse(row[1], System.Globalization.CultureInfo.InvariantCulture);
			Vector3 vec = Utils.VectorParse(row[2]);
			Vector3 npcRotate = Utils.VectorParse(row[3]);
			CamFieldViewOfTalk.CameraData cameraData = new CamFieldViewOfTalk.CameraData(field, vec, npcRotate);
			_mView[templateId] = cameraData;
		}
	}
	public float GetValue(int id)
	{
		if (_mView.ContainsKey(id))
		{
			return _mView[id].field;
		}
		return 21.1f;
	}

	public Vector3 GetFixedOffset(int id, Transform t)
	{
		Vector3 vec = Vector3.zero;
		if (_mView.ContainsKey(id))
		{
			vec = _mView[id].offset;
		}
		// Maps the stored offset onto the transform's axes, so an offset of (1,0,2) gives t.right
		// + 2 * t.forward.
		return t.right * vec.x + t.up * vec.y + t.forward * vec.z;
	}

	public Vector3 GetNpcRotate(int id)
	{
		Vector3 vec = Vector3.zero;
		if (_mView.ContainsKey(id))
		{
			vec = _mView[id].npcRotate;
		}
		return vec;
	}

	Dictionary<int, CamFieldViewOfTalk.CameraData> _mView = new Dictionary<int, CamFieldViewOfTalk.CameraData>();
}

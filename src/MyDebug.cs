/*
 * Keeps an on-screen debug log split into pages, plus a hidden gesture that opens the debug UI.
 * Log, LogWarning, LogError and Unity's log callback, filtered by MyLogType, all feed AddDebugLog,
 * and OnGUI shows one page of mDebugLogList at a time. All log state is static, and OnDestroy
 * saves the joined pages to PlayerPrefs while logging is on. Messenger events switch gesture
 * polling on and off, and polling is only allowed while the settings window shows both volume
 * sliders at zero.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class MyDebug : MonoBehaviour
{
	public enum MyLogType
	{
		Log_None,
		Log_Error,
		Log_All
	}

	private Vector2 scrollViewVector = Vector2.zero;

	private float mScale = 2f;

	public static bool mDebugInfo = false;

	public static bool mShowDebugInfo = false;

	private bool mShowScroll;

	/// <summary>
	/// Text of the newest page; AddDebugLog and ClearLog keep it equal to the last element of
	/// mDebugLogList.
	/// </summary>
	public static string mDebugLog = string.Empty;

	public static List<string> mDebugLogList = new List<string>();

	private static int mCurDebugLogPage = 0;

	/// <summary>
	/// Weight of the current page: a plain entry adds one, and a Unity log callback entry adds
	/// fifty.
	/// </summary>
	private static int mLogCount = 0;

	private MyDebug.MyLogType mLogType;

	private static List<SignGesture> m_ListGesture = new List<SignGesture>();

	private bool mCheckGusture;

	private static bool mShowServerPos = false;

	public static bool mShowServerMissile = false;

	private static MyDebug m_self = null;

	public static MyDebug Instance
	{
		get
		{
			if (MyDebug.m_self == null)
			{
				MyDebug.m_self = GameObject.Find("MyDebug").GetComponent<MyDebug>();
			}
			return MyDebug.m_self;
		}
	}

	/// <summary>
	/// Draws nothing unless logging and its display are both on. Buttons are 50 × mScale pixels
	/// square, so at the default scale of 2 they are 100 pixels wide and start 120 pixels apart.
	/// </summary>
	private void OnGUI()
	{
		if (!MyDebug.mDebugInfo || !MyDebug.mShowDebugInfo)
		{
			return;
		}
		if (this.mShowScroll)
		{
			this.scrollViewVector = GUI.BeginScrollView(new Rect(0f, 200f, 800f, Screen.height - 200), this.scrollViewVector, new Rect(0f, 0f, 1000f, 6400f));
			// This index needs mDebugLogList to hold at least one page, which Awake and ClearLog
			// both ensure, and it needs mCurDebugLogPage to stay within the list.
			GUI.Label(new Rect(0f, 0f, 1000f, 6400f), MyDebug.mDebugLogList[MyDebug.mCurDebugLogPage]);
			GUI.EndScrollView();
			if (GUI.Button(new Rect(0f, 200f - 50f * this.mScale, 50f * this.mScale, 50f * this.mScale), "X"))
			{
				this.mShowScroll = false;
			}
			if (GUI.Button(new Rect(60f * this.mScale, 200f - 50f * this.mScale, 50f * this.mScale, 50f * this.mScale), "Clear"))
			{
				MyDebug.ClearLog();
			}
			if (GUI.Button(new Rect(120f * this.mScale, 200f - 50f * this.mScale, 50f * this.mScale, 50f * this.mScale), "<"))
			{
				if (MyDebug.mCurDebugLogPage > 0)
				{
					MyDebug.mCurDebugLogPage--;
					this.scrollViewVector = Vector2.zero;
				}
			}
			GUI.Button(new Rect(180f * this.mScale, 200f - 50f * this.mScale, 50f * this.mScale, 50f * this.mScale), (MyDebug.mCurDebugLogPage + 1).ToString() + "/" + MyDebug.mDebugLogList.Count);
			if (GUI.Button(new Rect(240f * this.mScale, 200f - 50f * this.mScale, 50f * this.mScale, 50f * this.mScale), ">"))
			{
				if (MyDebug.mCurDebugLogPage < MyDebug.mDebugLogList.Count - 1)
				{
					MyDebug.mCurDebugLogPage++;
					this.scrollViewVector = Vector2.zero;
				}
			}
		}
		else
		{
			if (GUI.Button(new Rect(0f, Screen.height - 50f * this.mScale, 50f * this.mScale, 50f * this.mScale), "Log"))
			{
				this.mShowScroll = true;
			}
			if (GUI.Button(new Rect(60f * this.mScale, Screen.height - 50f * this.mScale, 50f * this.mScale, 50f * this.mScale), "Clear"))
			{
				MyDebug.ClearLog();
			}
		}
	}

	private void Awake()
	{
		MyDebug.m_self = this;
		// Adds the current text as a first page so the list already has a page before OnGUI reads
		// it.
		MyDebug.mDebugLogList.Add(MyDebug.mDebugLog);
		Messenger.AddListener("ShowServerPos", new Callback(this.ShowServerPos));
		Messenger.AddListener("ServerMissile", new Callback(this.ShowServerMissile));
		Messenger<string>.AddListener("TrackDebug", new Callback<string>(this.OnTrackDebug));
		Messenger<string>.AddListener("CloseUI", new Callback<string>(this.OnCloseUI));
	}

	private void Start()
	{
		if (MyDebug.mDebugInfo)
		{
			Application.RegisterLogCallback(new Application.LogCallback(this.ProcessExceptionReport));
		}
		// Registers a ten-stroke gesture with 36-degree corners; SignGesture shows how the count
		// and angle are matched.
		MyDebug.m_ListGesture.Add(new SignGesture(10, 36f, new SignGesture.OnRecognition(this.OnDoublePentangleRecognition)));
		// A stored UIDebug value of 1 turns on full logging for this launch only, because the flag
		// is reset to 0 straight away.
		if (PlayerPrefs.GetInt("UIDebug") == 1)
		{
			PlayerPrefs.SetInt("UIDebug", 0);
			this.StartLog(MyDebug.MyLogType.Log_All, true);
		}
		PlayerPrefs.GetString("MyDebugLog");
	}

	private void OnDestroy()
	{
		if (MyDebug.mDebugInfo)
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (string current in MyDebug.mDebugLogList)
			{
				stringBuilder.Append(current);
			}
			PlayerPrefs.SetString("MyDebugLog", stringBuilder.ToString());
		}
		Messenger<string>.RemoveListener("TrackDebug", new Callback<string>(this.OnTrackDebug));
		Messenger<string>.RemoveListener("CloseUI", new Callback<string>(this.OnCloseUI));
		Messenger.RemoveListener("ShowServerPos", new Callback(this.ShowServerPos));
		Messenger.RemoveListener("ServerMissile", new Callback(this.ShowServerMissile));
	}

	public static void AddDebugLog(string log, bool exc = false)
	{
		// Once the log has more than 1000 pages, it is wiped before the new entry is added.
		if (MyDebug.mDebugLogList.Count > 1000)
		{
			MyDebug.ClearLog();
		}
		if (!exc)
		{
			MyDebug.mLogCount++;
		}
		else
		{
			MyDebug.mLogCount += 50;
		}
		// Starting from an empty page, 400 plain entries bring the weight to 400 and stay on the
		// page; the 401st makes it 401, so that entry opens a new page. Eight callback entries
		// weigh 400 and fit on one page, and a ninth starts a new one.
		if (MyDebug.mLogCount > 400)
		{
			// Stores the finished page, then starts a new page holding only this entry, with the
			// weight reset to 1 after a callback entry or 20 after a plain one.
			MyDebug.mDebugLogList[MyDebug.mDebugLogList.Count - 1] = (string)MyDebug.mDebugLog.Clone();
			MyDebug.mDebugLog = log + "\n";
			if (exc)
			{
				MyDebug.mLogCount = 1;
			}
			else
			{
				MyDebug.mLogCount = 20;
			}
			MyDebug.mDebugLogList.Add(MyDebug.mDebugLog);
		}
		else
		{
			MyDebug.mDebugLog = MyDebug.mDebugLog + log + "\n";
			MyDebug.mDebugLogList[MyDebug.mDebugLogList.Count - 1] = MyDebug.mDebugLog;
		}
	}

	private void ProcessExceptionReport(string condition, string stackTrace, UnityEngine.LogType type)
	{
		// Log_None keeps nothing, Log_Error keeps only Error and Exception messages, and Log_All
		// keeps every message; each kept message is added as a heavy entry.
		bool shouldLog = false;
		if (this.mLogType == MyDebug.MyLogType.Log_All)
		{
			shouldLog = true;
		}
		else if (this.mLogType == MyDebug.MyLogType.Log_Error && (type == UnityEngine.LogType.Error || type == UnityEngine.LogType.Exception))
		{
			shouldLog = true;
		}
		if (shouldLog)
		{
			string arg = string.Format("{0}: {1} {2}", type, condition, stackTrace);
			MyDebug.AddDebugLog(arg, true);
		}
	}

	/// <summary>
	/// Writes to both the Unity console and the on-screen log, and only while mDebugInfo is set;
	/// otherwise the call does nothing.
	/// </summary>
	public static void Log(object obj)
	{
		if (MyDebug.mDebugInfo)
		{
			UnityEngine.Debug.Log(obj.ToString());
			MyDebug.AddDebugLog("Log: " + obj.ToString(), false);
		}
	}

	public static void LogWarning(object obj)
	{
		if (MyDebug.mDebugInfo)
		{
			UnityEngine.Debug.LogWarning(obj.ToString());
			MyDebug.AddDebugLog("LogWarning: " + obj.ToString(), false);
		}
	}

	public static void LogError(object obj)
	{
		if (MyDebug.mDebugInfo)
		{
			UnityEngine.Debug.LogError(obj.ToString());
			MyDebug.AddDebugLog("LogError: " + obj.ToString(), false);
		}
	}

	/// <summary>
	/// Unlike Start, this registers the Unity log callback even if mDebugInfo was false until now.
	/// </summary>
	public void StartLog(MyDebug.MyLogType logType, bool showOnUI = true)
	{
		this.mLogType = logType;
		MyDebug.mDebugInfo = true;
		MyDebug.mShowDebugInfo = showOnUI;
		Application.RegisterLogCallback(new Application.LogCallback(this.ProcessExceptionReport));
	}

	private void OnTriangleRecognition(bool clockwise)
	{
		UnityEngine.Debug.Log("OnTriangleRecognition:" + clockwise);
		Messenger<bool>.Broadcast("OnPentangleRecognition", clockwise);
	}

	private void OnQuadrangleRecognition(bool clockwise)
	{
		UnityEngine.Debug.Log("OnQuadrangleRecognition:" + clockwise);
		Messenger<bool>.Broadcast("OnPentangleRecognition", clockwise);
	}

	private void OnPentangleRecognition(bool clockwise)
	{
		UnityEngine.Debug.Log("OnPentangleRecognition:" + clockwise);
		Messenger<bool>.Broadcast("OnPentangleRecognition", clockwise);
	}

	/// <summary>
	/// All the recognition handlers broadcast OnPentangleRecognition with the turning direction;
	/// only this one also opens UIDebug, and only when CheckGesturePremit allows it.
	/// </summary>
	private void OnDoublePentangleRecognition(bool clockwise)
	{
		UnityEngine.Debug.Log("OnDoublePentangleRecognition:" + clockwise);
		Messenger<bool>.Broadcast("OnPentangleRecognition", clockwise);
		if (this.CheckGesturePremit())
		{
			UIManager.Instance.OpenUI("UIDebug", null, "");
		}
	}

	private void OnDoubleQuadrangleRecognition(bool clockwise)
	{
		UnityEngine.Debug.Log("OnDoubleQuadrangleRecognition:" + clockwise);
		Messenger<bool>.Broadcast("OnPentangleRecognition", clockwise);
	}

	private void Update()
	{
		if (!this.mCheckGusture)
		{
			return;
		}
		foreach (SignGesture current in MyDebug.m_ListGesture)
		{
			current.Update();
		}
	}

	public bool CheckGesturePremit()
	{
		// Returns true only when UISetting is open and its music and audio sliders are both
		// exactly 0.
		if (UIManager.Instance.IsOpen("UISetting"))
		{
			UISetting uISetting = UIManager.Instance.GetUIByName("UISetting") as UISetting;
			if (uISetting.MusicSlider.value == 0f && uISetting.AudioSlider.value == 0f)
			{
				return true;
			}
		}
		return false;
	}

	private void OnTrackDebug(string uiName)
	{
		// Tracking panel_setting enables gesture checking when permission holds. Any other UI name
		// disables it, but only while the same permission holds; otherwise the flag is left as it
		// is.
		if (uiName.Equals("panel_setting"))
		{
			if (this.CheckGesturePremit())
			{
				this.mCheckGusture = true;
			}
		}
		else if (this.CheckGesturePremit())
		{
			this.mCheckGusture = false;
		}
	}

	private void OnCloseUI(string uiName)
	{
		if (this.CheckGesturePremit())
		{
			this.mCheckGusture = false;
		}
	}

	/// <summary>
	/// Leaves one empty page behind, so OnGUI and AddDebugLog still have a last page to read.
	/// </summary>
	private static void ClearLog()
	{
		MyDebug.mDebugLog = string.Empty;
		MyDebug.mDebugLogList.Clear();
		MyDebug.mCurDebugLogPage = 0;
		MyDebug.mDebugLogList.Add(string.Empty);
		MyDebug.mLogCount = 0;
	}

	/// <summary>
	/// Flips the shared flag and applies it to every NPC currently in NpcSet; NPCs added afterwards
	/// are not updated by this call.
	/// </summary>
	private void ShowServerPos()
	{
		MyDebug.mShowServerPos = !MyDebug.mShowServerPos;
		foreach (KeyValuePair<uint, Npc> current in NpcSet.instance.Npcs)
		{
			current.Value.ShowServerPos(MyDebug.mShowServerPos);
		}
	}

	private void ShowServerMissile()
	{
		MyDebug.mShowServerMissile = !MyDebug.mShowServerMissile;
	}
}

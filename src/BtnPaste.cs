using UnityEngine;

/// <summary>
/// 按钮的粘贴动作
/// </summary>
public class BtnPaste
{
	/// <summary>
	/// 获取剪切板中的字符串（需要android原生接口的支持）
	/// </summary>
	/// <returns>The btn paste.</returns>
	public static string GetBtnPaste()
	{
		string callResult = "";
#if UNITY_IPHONE

#elif UNITY_ANDROID
		AndroidJavaObject ajc = new AndroidJavaObject ("ClipboardTools");
		AndroidJavaClass ajc2 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = ajc2.GetStatic<AndroidJavaObject> ("currentActivity");
		callResult = ajc.Call<string> ("getTextFromClipboard");
#elif UNITY_WEBPLAYER || UNITY_EDITOR || UNITY_STANDALONE_WIN
		
#else
		
#endif
		return callResult;
	}
}

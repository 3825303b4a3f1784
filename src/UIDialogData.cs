using UnityEngine;
using UnityEngine.UI;
using Networking;

/// <summary>
/// 对话框数据
/// </summary>
public class UIDialogData : UIData
{
	
	
}

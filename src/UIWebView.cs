/*
 * Declares no members of its own; its window behaviour comes from UIBase.
 */
using UnityEngine;

public class UIWebView : UIBase
{
}

/*
 * Holds references to one server entry's state sprite and name label.
 */
using UnityEngine;

public class ServerShowInfo : MonoBehaviour
{
	public UISprite srvState;

	public UILabel srvName;
}

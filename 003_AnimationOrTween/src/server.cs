using UnityEngine;
using MiniJSON;
using LitJson;

/// <summary>
/// The ResponsePackage argument is optional and defaults to null.
/// </summary>
public delegate void NetworkCallback (object response, string json, ResponsePackage resp = null);
public delegate void NetworkErrorCallback (WWW www, ResponsePackage response = null);
public delegate void NetworkWWWCallback (WWW www);

/// <summary>
/// Four unsigned 32-bit words held together as one value.
/// </summary>
struct ABCDStruct
{
	public uint A;
	public uint B;
	public uint C;
	public uint D;
}

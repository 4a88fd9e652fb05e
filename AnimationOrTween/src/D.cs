using UnityEngine;

/// <summary>
/// The debug log: written through Debug by its type, only while Client.debug is on.
/// </summary>
public static class D {

	public static void L(object message, LogType type = LogType.Log){
		if(!Client.debug)
			return;
		switch(type){
			case LogType.Error:
			case LogType.Assert:
			case LogType.Exception:
				Debug.LogError(message);
				break;
			case LogType.Warning:
				Debug.LogWarning(message);
				break;
			default:
				Debug.Log(message);
				break;
		}
	}
}

using UnityEngine;
using System;

/// <summary>
/// Raises onEscapePress when the escape (Android back) key goes down. Instance is null while the
/// scene holds none.
/// </summary>
public class KeyListener : MonoBehaviour {

	public static KeyListener Instance { get; private set; }

	public event Action onEscapePress;

	void Awake(){
		Instance = this;
	}

	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape) && onEscapePress != null)
			onEscapePress();
	}

	void OnDestroy(){
		if(Instance == this)
			Instance = null;
	}
}

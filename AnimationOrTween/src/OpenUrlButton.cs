/*
 * Opens the URL field's address whenever the object receives OnClick.
 */
using UnityEngine;

public class OpenUrlButton : MonoBehaviour {
	
	public string 		URL = "";

    void OnClick() { Application.OpenURL(URL); }
}

using UnityEngine;

/// <summary>
/// Base of the panels: finds a child by its path below this object, inactive ones included.
/// </summary>
public class FinderBaseClass : MonoBehaviour {

	protected GameObject getGO(string path){
		return transform.Find(path).gameObject;
	}

	protected UILabel getLabel(string path){
		return getGO(path).GetComponent<UILabel>();
	}

	protected UISprite getSprite(string path){
		return getGO(path).GetComponent<UISprite>();
	}

	protected UITexture getTexture(string path){
		return getGO(path).GetComponent<UITexture>();
	}

	protected UIWidget getWidget(string path){
		return getGO(path).GetComponent<UIWidget>();
	}
}

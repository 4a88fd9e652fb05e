/*
 * Marks a panel with the order and alignment that TransitionMenu uses to find it, and starts it
 * transparent. It can also detach the anchors of all descendant widgets once.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class TransitionMenuPanel : MonoBehaviour {
	
	public int order;
	public TransitionMenu.align alignment;
	
	bool disabledAnchors;
	
	void Awake () {
		GetComponent<UIPanel>().alpha = 0;
	}
	
	public void disableAnchorsOnChildren () {
		if (!disabledAnchors) {
			disabledAnchors = true;


			foreach (UIRect child in gameObject.transform.GetComponentsInChildren<UIRect>()){
				if (child.gameObject != this.gameObject && child.isAnchored){
					child.SetAnchor((GameObject)null, 0, 0, 0, 0);
				}
			}
		}
	}
	
	public override string ToString () {
		return "TransitionMenuPanel order:" + order + " alignment:" + alignment;
	}
}

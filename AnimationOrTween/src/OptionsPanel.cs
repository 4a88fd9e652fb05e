/*
 * Handles the options panel's audio toggle, which mutes or restores music and effects together,
 * both live in SoundManager and in the stored User settings. The footer icon follows the stored
 * music volume. On start it records the scroll container's position and the lowest child's bottom
 * edge.
 */
using UnityEngine;

public class OptionsPanel : FinderBaseClass {

	private GameObject _containerScroll;
	private UIScrollView _scrollWindow;
	private float _pivotPoint;
	private Vector3 _startPosition;
	private UISprite _volIcon;

	public UILabel versionlabel;

	void Awake(){
		_containerScroll = getGO("ScrollView/Container");
		_scrollWindow = getGO("ScrollView").GetComponent<UIScrollView>();
		_volIcon = getSprite("Footer/BtnAudio/Sprite");
	}

	void OnEnable () {
		_volIcon.spriteName = (User.GetMusicVolume()!=0)? "icon-volume-in" : "icon-volume-out";
	}
	
	void Start () {
		_startPosition = _containerScroll.transform.localPosition;
		_CatchPivotPoint();
	}
	private void _CheckRoll(){
		float final = _pivotPoint + _startPosition.y + _containerScroll.transform.localPosition.y;
		if(final > _scrollWindow.bounds.max.y){
			_containerScroll.transform.localPosition = _startPosition - Vector3.up * _scrollWindow.bounds.max.y * 2;
		}
	}
	private void _CatchPivotPoint(){
		// Starts high so the first child always replaces it.
		float pivot = 1000000f;
		for(int i = 0; i < _containerScroll.transform.childCount; i++){
			if(_containerScroll.transform.GetChild(i).localPosition.y < pivot){
				// The stored value is the child's bottom edge, y minus half its height; for
				// example, y -200 with height 100 gives -250.
				pivot = _containerScroll.transform.GetChild(i).localPosition.y - _containerScroll.transform.GetChild(i).GetComponent<UIWidget>().height/2;
			}
		}
		_pivotPoint = pivot;
	}

	public void ToggleAudio(){
		// Only a music volume of exactly zero counts as muted. Restoring sets music to 0.7 and
		// effects to 1, not their earlier values.
		if(User.GetMusicVolume()!=0){
			_volIcon.spriteName = "icon-volume-out";

			SoundManager.Instance.MusicVolume = 0;
			User.SetMusicVolume(0);

			SoundManager.Instance.SFXVolume = 0;
			User.SetSFXVolume(0);

			User.setAudioEnabled(false);
		}else{
			_volIcon.spriteName = "icon-volume-in";

			SoundManager.Instance.MusicVolume = 0.7f;
			User.SetMusicVolume(0.7f);
			
			SoundManager.Instance.SFXVolume = 1;
			User.SetSFXVolume(1);
			User.setAudioEnabled(true);
		}
	}
}

/*
 * Once at Awake, fits the camera viewport to the _sizeH by _sizeW design ratio by shrinking it and
 * centring it, then removes this component.
 */
using UnityEngine;

public class CameraAspect : MonoBehaviour {
	//iPhoneX:Height:2436＆Width:1125
	//iPhone4:Height:960＆Width:640
	public float _sizeH = 1136;
	public float _sizeW = 640;
	
	void Awake()
	{
		// アスペクト比変更用カメラ
		Camera cam = this.gameObject.GetComponent<Camera>();
		// 実装時の設定画面サイズに合わせる
		float ratioSet = _sizeH / _sizeW;
		// 端末の画面サイズ
		float ratioScreen = (float)Screen.height / (float)Screen.width;
		
		if (ratioSet > ratioScreen) {
			// 左右を黒く
			float width = (ratioScreen / ratioSet);
			cam.rect = new Rect((1-width)/2,0,width,1);		
		}
		// 上下を黒くする
		else {
			// On a 2436x1125 screen, 1.775/2.165 gives a height of about 0.82, and the y offset is
			// 0.09.
			float height = ratioSet/ratioScreen;		
			cam.rect = new Rect(0,(1-height)/2,1,height);
		}
		Destroy(this);
	}
}

/*
 * At Start, creates a UniWebView that loads a fixed app list page, with insets scaled to the
 * screen; setVisible then shows or hides that view.
 */
using UnityEngine;

public class SYTALORAppsWebView : MonoBehaviour {

	UniWebView _webView = null;

	void Start () {
		//iPhoneとAndroidで解像度が違うので補正
		float wd = Screen.width / 640.0f;
		float hd = Screen.height / 1136.0f;
		float adjustment = 0;
		//WidthとHeightの短い方に合わせる
		if(wd < hd){
			adjustment = wd;
		}else{
			adjustment = hd;
		}

		//UniWebViewを追加
		_webView = new GameObject("UniWebView").AddComponent<UniWebView>();
		//アプリ一覧のページを開く
		_webView.Load ("http://apps.example/apps/android/apps_android.html");
		//表示する位置と大きさ指定
		_webView.insets = new UniWebViewEdgeInsets((int)(80 * adjustment), 0, (int)(100 * adjustment), 0);

		//リンクは外部ブラウザで開く
		_webView.openLinksInExternalBrowser = true;

		//戻るボタンを無効に
		_webView.backButtonEnable = false;

		_webView.OnLoadComplete += (view, success, errorMessage) => {
		};
	}

	public void setVisible(bool flag){

		// Must run after Start, because _webView stays null until then.
		if(flag){
			//表示させる
			_webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
		}else{
			//隠す
			_webView.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
		}
	}
}

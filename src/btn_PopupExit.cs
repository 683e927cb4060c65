using UnityEngine;

/// <summary>
/// attached : none - don't know which popup object
/// 팝업의 닫기 버튼에 붙이는 스크립트. 버튼과 팝업을 연결
/// </summary>
public class btn_PopupExit : MonoBehaviour {

	Common_Popup f_common_Popup;

	void Start()
	{
		// The nearest Common_Popup above is found once at start; with none, clicks do nothing.
		f_common_Popup = GetComponentInParent<Common_Popup>();
	}

	void OnClick()
	{
		if( f_common_Popup != null )
			f_common_Popup.ClickExit(false);
	}
}

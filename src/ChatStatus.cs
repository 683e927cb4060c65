/// <summary>
/// Hides itself on Awake unless chat is enabled; clicking it opens the chat popup.
/// </summary>
public class ChatStatus : UnityEngine.MonoBehaviour
{
    #region Unity_LifeCycle
	// Use this for initialization
	void Awake ()
	{
		gameObject.SetActive(SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.IsEnableChat);
	}
	#endregion
    #region Button_Listener
	public void onClickChat()
	{
		PopupInstance<Popup_Chat>.Show();
	}
	#endregion
}

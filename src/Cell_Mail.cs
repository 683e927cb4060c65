/*
 * Displays one mail entry in a scrolling list: assigning UserMail refreshes its message, fills
 * both labels, shows the event marker only for event items and passes the mail's object to the
 * reward cell built in onInit. setEvent replaces the claim button's handler, so the button keeps
 * exactly one.
 */
using UnityEngine;

public class Cell_Mail : Common_Init
{
	// Normal
	public UILabel RewardLabel;
	public UILabel DetailLabel;
	public UISprite EventSprite;
	public UIButton RewardBtn;
	
	private Mail _UserMail;
	private Cell_ItemDefaultInfo RewardItem;

	public Mail UserMail
	{
		get { return _UserMail; }

		set
		{
			_UserMail = value;

			if(_UserMail != null)
			{
				UserMail.UpdateMailMessage();
				DetailLabel.text = UserMail.Message;

				RewardLabel.text = UserMail.MailItem.ObjectName;

				// The marker starts hidden and is turned on only in the ITEM case, so any other
				// type leaves it off.
				EventSprite.cachedGameObject.SetActive(false);

				switch(UserMail.MailItem.Type)
				{
							case CommonObj.ENUM_COMMON_TYPE.ITEM:
							{
									Item item = UserMail.MailItem as Item;
									EventSprite.cachedGameObject.SetActive(item.ItemIsEvent);
							}
							break;
				}
				
				if(EventSprite.cachedGameObject.activeSelf)
				{
					// The detail text sits right of the marker with a 10-unit gap; for example, a
					// marker at x=-200 with width 40 puts the text at x=-150.
					DetailLabel.cachedTransform.localPosition = new Vector3(EventSprite.cachedTransform.localPosition.x + EventSprite.width + 10, EventSprite.cachedTransform.localPosition.y,0);
				}
				else
				{
					DetailLabel.cachedTransform.localPosition = EventSprite.cachedTransform.localPosition;
				}

				RewardItem.UserObj = UserMail.MailItem;
			}
		}
	}

	public void setEvent(EventDelegate del)
	{
		RewardBtn.onClick.Clear();
		RewardBtn.onClick.Add(del);
	}

	protected override void onInit()
	{
		base.onInit();
		GameObject prefab = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
		RewardItem = NGUITools.AddChild(cachedGameObject, prefab).GetComponent<Cell_ItemDefaultInfo>();
		RewardItem.cachedTransform.localPosition = new Vector3(-500,0,0);
	}
}

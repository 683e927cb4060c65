/*
 * Generic dialog for messages, priced confirmations and item buy or sell with an adjustable
 * quantity. Every public setter ends up in setPopupMessage, which sets the texts, shows or hides
 * the price and count rows, places the buttons and resizes the background through
 * RepositionMessage. For BUY and SELL, confirm goes through PopupTypeCallback, which sends a
 * purchase or a sell request; responseApi then runs the JSON callback, the plain callback and
 * closes the popup. For other types, confirm runs the plain callback directly. Holding the arrow
 * buttons repeats a step of ±1 or ±10 on Count, wrapping between 1 and MaxCount. ShowProcess
 * clears both callbacks, so configuration has to happen after it runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_Confirm : PopupInstance<Popup_Confirm> {
	// Window
	public UILabel TitleLabel;
	public UILabel MessageLabel;
	public UIButton ConfirmButton;
	public UIButton CancelButton;
	public UISprite PriceBg;
	protected UILabel ConfirmLabel;
    public UISprite CountBg;
    public UILabel CountLabel;
    public UIEventTrigger LeftPageBtn;
	public UIEventTrigger RightPageBtn;
	public UIEventTrigger LeftPage10Btn;
	public UIEventTrigger RightPage10Btn;
	private UISprite BgSprite;

	/// <summary>
	/// The plain confirm callback, run at most once and then cleared in CallResponseCallback.
	/// </summary>
	private System.Action responseCallback0;


	/// <summary>
	/// A single coroutine instance created in onInit: a press starts it with the step in
	/// PageIncreaseValue, and a release stops it.
	/// </summary>
	private IEnumerator				PageRoutineFunc;
	private int						PageIncreaseValue;

	/// <summary>
	/// The upper bound for Count, and the value Count wraps to when a decrease would drop it below
	/// 1.
	/// </summary>
	private int MaxCount;
	public enum ENUM_POPUPCONFIRM_TYPE {
		NONE,
		BUY,
		SELL,
	}

	// private
	private ENUM_POPUPCONFIRM_TYPE _PopupType;
	private CommonPrice Price;
	private int Count;

	/// <summary>
	/// Unit price: the shown price is this value times Count, and 0 shows the free label instead.
	/// </summary>
	private float			_PriceValue;
	private Item.ENUM_ITEM_BUY_TYPE		_PriceType;

	private ProductInterface		_UserProduct;
	/// <summary>
	/// Receives the server JSON before responseCallback0 runs.
	/// </summary>
	private System.Action<JSONNode>	_ResponseDataCallback;
	/// <summary>
	/// Set only by the product setPopupType overload, for BUY and SELL; when it is non-null,
	/// confirm goes through the server instead of calling the plain callback.
	/// </summary>
	private System.Action			ConfirmTypeCallback;

	static Popup_Confirm () {
		_IsPreventTouch 	= true;	// 화면 터치 방지
		_IsBg 				= true;
		_IsBgExit 			= false;
		_PopupName 			= "Prefabs/UI/Popup/Popup_Confirm";
	}

	public Popup_Confirm () {
	}


	private ENUM_POPUPCONFIRM_TYPE PopupType {
		get { return _PopupType; }
		set { _PopupType = value; }
	}
	
	private ProductInterface UserProduct {
		get { return _UserProduct; }
		set { _UserProduct = value; }
	}
	


	/// <summary>
	/// With a cancel option the buttons sit at x -115 (cancel) and 115 (confirm); otherwise confirm
	/// is centered alone and cancel is hidden.
	/// </summary>
	private void ButtonPosition(bool IsCancel) {
		if(IsCancel) {
			Vector3 temp = ConfirmButton.cachedTransform.localPosition;
			temp.x = 115f;
			ConfirmButton.cachedTransform.localPosition = temp;
			
			CancelButton.cachedGameObject.SetActive(true);
			temp = CancelButton.cachedTransform.localPosition;
			temp.x = -115f;
			CancelButton.cachedTransform.localPosition = temp;
		} else {
			Vector3 temp = ConfirmButton.cachedTransform.localPosition;
			temp.x = 0f;
			ConfirmButton.cachedTransform.localPosition = temp;
			
			CancelButton.cachedGameObject.SetActive(false);
		}
	}

	// Handler
	protected override void	onInit () {
		base.onInit();

		Price = PriceBg.GetComponent<CommonPrice>();
		ConfirmLabel = ConfirmButton.GetComponentInChildren<UILabel>();

		BgSprite = GetComponent<UISprite> ();

		// The quantity starts at 1 until a price setter overwrites it.
		Count = 1;

		EventDelegate leftPageDel			= new EventDelegate();
		leftPageDel.Set( this, "onClickPage" );
		// The four arrow triggers share onClickPage and differ only in their step (-1, 1, -10,
		// 10); each release handler stops the repeat.
		leftPageDel.parameters[0].value = -1;
		LeftPageBtn.onPress.Add( leftPageDel );
		
		EventDelegate rightPageDel			= new EventDelegate();
		rightPageDel.Set( this, "onClickPage" );
		rightPageDel.parameters[0].value = 1;
		
		RightPageBtn.onPress.Add( rightPageDel );

		EventDelegate unPressLeftDel			= new EventDelegate();
		unPressLeftDel.Set( this, "onUnPressPage" );
		LeftPageBtn.onRelease.Add( unPressLeftDel );

		EventDelegate unPressRightDel			= new EventDelegate();
		unPressRightDel.Set( this, "onUnPressPage" );
		RightPageBtn.onRelease.Add( unPressRightDel );

		EventDelegate leftPage10Del			= new EventDelegate();
		leftPage10Del.Set( this, "onClickPage" );
		leftPage10Del.parameters[0].value = -10;
		LeftPage10Btn.onPress.Add( leftPage10Del );
		
		EventDelegate rightPage10Del			= new EventDelegate();
		rightPage10Del.Set( this, "onClickPage" );
		rightPage10Del.parameters[0].value = 10;
		RightPage10Btn.onPress.Add( rightPage10Del );

		EventDelegate unPressLeft10Del			= new EventDelegate();
		unPressLeft10Del.Set( this, "onUnPressPage" );
		LeftPage10Btn.onRelease.Add( unPressLeft10Del );
		
		EventDelegate unPressRight10Del			= new EventDelegate();
		unPressRight10Del.Set( this, "onUnPressPage" );
		RightPage10Btn.onRelease.Add( unPressRight10Del );

		PageRoutineFunc							= PageRoutine();
	}

	protected override void	onStart () {
		base.onStart();
		CancelButton.setEffectSound( new UIButton.EffectSoundStruct( "Sound_Effect_Confirm", "Close") );
	}
	
	protected override void	ShowProcess () {
		base.ShowProcess ();

		// Callbacks from an earlier use are dropped so they cannot fire on this showing.
		responseCallback0 = null;
		ConfirmTypeCallback = null;
	}

	protected override void	UIUpdate () {
		base.UIUpdate();
		// Each UI refresh restarts the background effect coroutine and plays the open sound.
		StartCoroutine( BgEffectRator () );

		SingleInstance<SoundManager>.Instance.playEffect( "Sound_Effect_Confirm", "Open" );
    }

	public int getCount () {
		return Count;
	}

	public void setPopupType ( ENUM_POPUPCONFIRM_TYPE type, ProductInterface obj, string Title, string Message, int ItemCount = 1, System.Action<JSONNode> callback = null,bool IsCount=false,int BuyMaxCount=1000)
	{
		// The inner overload resets the title to the default, so the custom title must be applied
		// after it.
		setPopupType ( type, obj, Message, ItemCount, callback, IsCount, BuyMaxCount);
		setTitle ( Title );
	}
	
	public void setPopupType ( ENUM_POPUPCONFIRM_TYPE type, ProductInterface obj, string Message, int ItemCount = 1, System.Action<JSONNode> callback = null,bool IsCount=false,int BuyMaxCount=1000) 
	{
		setTitle ( null );

		UserProduct				= obj;
		_ResponseDataCallback	= callback;

		// A null product only yields an empty name here; BUY and SELL read UserProduct members
		// directly, so they need a product.
		string productName = UserProduct == null ? string.Empty : UserProduct.ProductName;

		string TitleMessage		= null;
		Item.ENUM_ITEM_BUY_TYPE	BuyType		= Item.ENUM_ITEM_BUY_TYPE.GOLD;
		float	BasicMoney		= 0;

		switch ( type ) {
		case ENUM_POPUPCONFIRM_TYPE.BUY: {
			TitleMessage		= SingleInstance<StringManager>.Instance.getString("Buy");
				
				if ( UserProduct.ProductIsBuyFree )
				BasicMoney		= (float)0;
			else {
				BasicMoney		= UserProduct.ProductBuyPrice;
				BuyType			= UserProduct.ProductBuyType;
                // The maximum quantity is the number of units the player can afford, capped by
                // BuyMaxCount. For example, 2500 of the resource at price 300 gives 8, and min(8,
                // 1000) is 8. A price of 0 on a product that is not free gives 1.
                BuyMaxCount = (BasicMoney > 0) ? (int)UnityEngine.Mathf.Min((int)(MonoSingleInstance<AccountManager>.Instance.Player.getResourceValue(BuyType) / BasicMoney),BuyMaxCount) : 1;
			}

			// Both BUY and SELL send confirm through the server; NONE leaves ConfirmTypeCallback
			// null.
			ConfirmTypeCallback = PopupTypeCallback;
			break;
		}
		case ENUM_POPUPCONFIRM_TYPE.SELL : {
			int sellClientData = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData( "RaritySellPrice" ));
			TitleMessage	= SingleInstance<StringManager>.Instance.getString("Sell");
			// Selling keeps BuyType as GOLD, so the sell price is shown as gold.
			BasicMoney		= UserProduct.ProductSellPrice;
			ConfirmTypeCallback = PopupTypeCallback;
		} break;
		}
		
		// The product name becomes the highlighted line above the message, and "Buy" or "Sell"
		// becomes the confirm button text.
		setPopupConfirmPrice ( type, productName, Color.white, Message, TitleMessage, null, BuyType, BasicMoney, IsCount, ItemCount ,BuyMaxCount);
		// For the MONEY type, the price widget is filled again from the product after the generic
		// price update.
		if ( BuyType == Item.ENUM_ITEM_BUY_TYPE.MONEY ) {
			Price.setPrice( obj );   // 인앱은 그냥 foramtString 에 9999원을  찍도록..
		}
	}
	
	/// <summary>
	/// Builds the default message: bag extensions format the bag maximum from client data, other
	/// purchases use a fixed string, and sells use the product's own message.
	/// </summary>
	public void setPopupType ( ENUM_POPUPCONFIRM_TYPE type, ProductInterface obj, int ItemCount = 1, System.Action<JSONNode> callback = null ,bool IsCount=false,int BuyMaxCount=1000) {
		setTitle(null);
		
		string message = null;
		switch ( type ) {
		case ENUM_POPUPCONFIRM_TYPE.BUY : {
			switch ( obj.ProductTypeString ) {
			case "EQUIP_EXTEND"		:
				// int.Parse throws if the client data value is not an integer.
				message = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("ConfirmBuyExtend"), int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipBagMax"))).ToString();
				break;
			case "CREATURE_EXTEND"	:
				message = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("ConfirmBuyExtend"), int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureBagMax"))).ToString();
				break;
			default					:
				message = SingleInstance<StringManager>.Instance.getString("ConfirmBuy");
				break;
			}
		} break;
		case ENUM_POPUPCONFIRM_TYPE.SELL : {
			message = obj.ProductSellMessage;
		} break;
		}
		
		setPopupType ( type, obj, message, ItemCount, callback ,IsCount,BuyMaxCount);
	}


	public void setTitle ( string Title ) {
		if ( Title == null ) {
			// A null title falls back to the "IntroAlarm" build string.
			TitleLabel.text			= SingleInstance<StringManager>.Instance.getBuildString("IntroAlarm");
		} else {
			TitleLabel.text			= Title;
		}
	}

	public void setMessage ( string Message, string Title = null ) {
		// A plain message with no price row, no count row and no callback, so only the centered
		// confirm button is shown.
		setPopupMessage ( ENUM_POPUPCONFIRM_TYPE.NONE, null, SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.WHITE), Message, SingleInstance<StringManager>.Instance.getString("Confirm"), null, false ,false);
		setTitle ( Title );
	}

	public void setPopupConfirm ( string Title,string SpecialMsg, Color specialColor, string Msg, string ConfirmMsg, System.Action _Callback)  {
		setPopupConfirm ( SpecialMsg, specialColor, Msg, ConfirmMsg, _Callback );
		setTitle ( Title );
	}

	public void setPopupConfirmPrice ( string Title, string SpecialMsg, Color specialColor, string Msg, string ConfirmMsg, System.Action _Callback, Item.ENUM_ITEM_BUY_TYPE PriceType, float PriceValue, int ItemCount = 1) {
		setPopupConfirmPrice( SpecialMsg, specialColor,  Msg,  ConfirmMsg,  _Callback, PriceType, PriceValue, ItemCount );
		setTitle ( Title );
	}
	
	
	public void setPopupConfirm ( string SpecialMsg, Color specialColor, string Msg, string ConfirmMsg, System.Action _Callback = null ) 
	{
		setTitle ( null );
		
		setPopupMessage ( ENUM_POPUPCONFIRM_TYPE.NONE, SpecialMsg, specialColor, Msg, ConfirmMsg, _Callback, false , false);
	}
	
	// 수량 변경제 - > 일단 퀘스트에서 필요.
	public void setPopupConfirmPrice ( string SpecialMsg, Color specialColor, string Msg, string ConfirmMsg, System.Action _Callback, Item.ENUM_ITEM_BUY_TYPE PriceType, float PriceValue, int ItemCount = 1) 
	{
		setTitle ( null );

		// A fixed quantity: the count row is hidden and MaxCount is 1.
		setPopupConfirmPrice( ENUM_POPUPCONFIRM_TYPE.NONE, SpecialMsg, specialColor, Msg,  ConfirmMsg, _Callback,  PriceType,  PriceValue, false, ItemCount , 1);
	}

	public void setPopupConfirmPriceMultiCount ( string SpecialMsg, Color specialColor, string Msg, string ConfirmMsg, System.Action _Callback, Item.ENUM_ITEM_BUY_TYPE PriceType, float PriceValue, int ItemCount = 1, bool isCount = false, int maxCount = 1) 
	{
		setTitle ( null );
		
		// Unlike setPopupConfirmPrice, this one can show the count row with a caller-given
		// maximum.
		setPopupConfirmPrice( ENUM_POPUPCONFIRM_TYPE.NONE, SpecialMsg, specialColor, Msg,  ConfirmMsg, _Callback,  PriceType,  PriceValue, isCount, ItemCount , maxCount);
	}
	
	private void setPopupConfirmPrice ( ENUM_POPUPCONFIRM_TYPE Type, string SpecialMsg, Color specialColor, string Msg, string ConfirmMsg, System.Action _Callback, Item.ENUM_ITEM_BUY_TYPE PriceType, float PriceValue, bool IsCount,int ItemCount,int _MaxCount) {
		// The price state must be stored before setPopupMessage, because UpdatePrice and
		// UpdateCount read it.
		_PriceValue		= PriceValue;
		_PriceType		= PriceType;
		Count			= ItemCount;
		MaxCount		= _MaxCount;

		setPopupMessage ( Type, SpecialMsg, specialColor, Msg, ConfirmMsg, _Callback, true, IsCount );
	}
	
	// 버튼 텍스트, 메시지, 콜백
	private void setPopupMessage ( ENUM_POPUPCONFIRM_TYPE Type, string SpecialMsg, Color specialColor, string Msg, string ConfirmMsg, System.Action _Callback, bool IsPrice, bool IsCount) {
		// PopupTypeCallback later reads this value to choose between buy and sell.
		PopupType = Type;

		setMessage ( SpecialMsg, specialColor, Msg );
		
		ConfirmLabel.text = ConfirmMsg;

		// The button layout depends on ConfirmTypeCallback as well, so it must already be set by
		// this point, as the product overload does before calling here.
		setConfirmCallback ( _Callback );

		PriceBg.cachedGameObject.SetActive( IsPrice );
		if ( IsPrice ) {
			UpdatePrice();
		}

		CountBg.cachedGameObject.SetActive( IsCount );
		if ( IsCount ) {
			UpdateCount();
		}
		
		// Runs after the rows are toggled, because the layout reads each row's activeSelf.
		RepositionMessage();
	}

	private void setMessage ( string SpecialMsg, Color specialColor, string Msg ) {
		if ( !string.IsNullOrEmpty( SpecialMsg ) ) {
			// The special line is drawn centered and bold in the given color, followed by a blank
			// line and then the body, using NGUI markup.
			MessageLabel.text		= CommonNew.StrBuilder.AppendFormat("[c][b][{0}]{1}[-][/b][/c]\n\n{2}", NGUIText.EncodeColor24(specialColor), SpecialMsg, Msg).ToString();
		} else {
			MessageLabel.text = Msg;
		}
	}

	public void setConfirmCallback ( System.Action _Callback ) {
		responseCallback0 = _Callback;

		if(responseCallback0 == null && ConfirmTypeCallback == null)
		{
			ButtonPosition(false);
		}
		else
			ButtonPosition(true);
	}
	
	/// <summary>
	/// Stacks the parts from bottom to top: buttons, count row, price row, then the message
	/// centered in the space left. Example: a label height of 60, the price row (50) on and the
	/// count row off gives 170+60+40+50 = 320, plus (1+1)*20 = 360. With an 80-high button, the
	/// buttons sit at -180+48+40 = -92 and the price row at -52+20+25 = -7. Then (180-18-14)/2+18 =
	/// 92 when spacingY is 0, so the message sits at 62.
	/// </summary>
	private void RepositionMessage () {

		int marginBetweenButtonAndContent = 40;
		int minBgWidth = 500;
		int messageWidthMargin = 100;

		int BgHeight		= 170 + MessageLabel.height + marginBetweenButtonAndContent;
		int WidgetCount		= 0;
		if ( PriceBg.cachedGameObject.activeSelf ) {
			WidgetCount++;
			BgHeight		+= PriceBg.height;
		}
		
		if ( CountBg.cachedGameObject.activeSelf ) {
			WidgetCount++;
			BgHeight		+= CountBg.height;
		}
		
		// Each visible row adds 20 of padding, plus 20 more, and the background is never shorter
		// than 340.
		BgHeight			= Mathf.Max(BgHeight + (WidgetCount + 1) * 20, 340);
		
		float yPosCancelAndConfirmBtn		= -(float)BgHeight / 2f + 48f + ConfirmButton.BtnSprite.height / 2;
		ConfirmButton.cachedTransform.localPosition		= new Vector3( ConfirmButton.cachedTransform.localPosition.x, yPosCancelAndConfirmBtn, 0 );
		CancelButton.cachedTransform.localPosition  	= new Vector3( CancelButton.cachedTransform.localPosition.x, yPosCancelAndConfirmBtn, 0 );

		yPosCancelAndConfirmBtn								+= ConfirmButton.BtnSprite.height / 2;

		if ( CountBg.cachedGameObject.activeSelf ) {
			yPosCancelAndConfirmBtn						+= 20 + CountBg.height / 2;
			CountBg.cachedTransform.localPosition		= new Vector3( CountBg.cachedTransform.localPosition.x, yPosCancelAndConfirmBtn, 0 );
			yPosCancelAndConfirmBtn						+= CountBg.height / 2;
		}

		if ( PriceBg.cachedGameObject.activeSelf ) {
			yPosCancelAndConfirmBtn						+= 20 + PriceBg.height / 2;
			PriceBg.cachedTransform.localPosition		= new Vector3( PriceBg.cachedTransform.localPosition.x, yPosCancelAndConfirmBtn, 0 );
			yPosCancelAndConfirmBtn						+= PriceBg.height / 2;
		}

		yPosCancelAndConfirmBtn = ( BgHeight / 2 - yPosCancelAndConfirmBtn - 14f - MessageLabel.spacingY ) / 2f + yPosCancelAndConfirmBtn;
		MessageLabel.cachedTransform.localPosition	= new Vector3( MessageLabel.cachedTransform.localPosition.x, yPosCancelAndConfirmBtn - 30f, 0 );
		
		BgSprite.height								= BgHeight;
		// The width grows with the message, but never below 500.
		BgSprite.width								= Mathf.Max(minBgWidth, MessageLabel.width + messageWidthMargin);
		TitleLabel.width							= BgSprite.width - 40;
		// The title sits 40 below the top edge and is 40 narrower than the background.
		TitleLabel.cachedTransform.localPosition	= new Vector3( 0, BgSprite.height * 0.5f - 40, 0 );
	}

	/// <summary>
	/// The popup exits right away; in the server route, responseApi runs the callbacks when the
	/// reply arrives.
	/// </summary>
	public void onClickConfirm () {
		if ( ConfirmTypeCallback != null ) {
			ConfirmTypeCallback();
		} else {
			CallResponseCallback();
		}

		onClickExit ();
	}
	
	private void PopupTypeCallback () {
		Dictionary<string, string> _param = new Dictionary<string, string>();
		
		ENUM_POPUPCONFIRM_TYPE type = PopupType;
		switch ( type ) {
		case ENUM_POPUPCONFIRM_TYPE.BUY		:
			// The purchase goes through AccountManager with the chosen Count, and responseApi
			// handles the reply.
			MonoSingleInstance<AccountManager>.Instance.BuyItem( UserProduct, Count, null, responseApi, true );
			break;
		case ENUM_POPUPCONFIRM_TYPE.SELL		:
				JSONArray temp = new JSONArray();
				// The sell request sends the item tag inside a one-element JSON array, together
				// with the count and the product type string.
				temp.Add(UserProduct.ProductTag(ENUM_PRODUCT_ACTION_TYPE.SELL).ToString());
				_param.Add ( "item_no", temp.ToString() );
				_param.Add ( "item_count", Count.ToString() );
				_param.Add ( "item_type", UserProduct.ProductTypeString );

				SingleInstance<NetworkManager>.Instance.requestApi("game_shop/item_sell_shop.php"	, _param, responseApi, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true );
			break;
		}
	}
	
	/// <summary>
	/// Starting the coroutine applies the step at once, then again every 0.1 seconds until release.
	/// </summary>
	private void onClickPage ( int value ) {
		PageIncreaseValue = value;
		StartCoroutine( PageRoutineFunc );
	}
	
	private void onUnPressPage () {
		StopCoroutine( PageRoutineFunc );
	}
	
	private IEnumerator PageRoutine () {
		while ( true ) {
			if ( PageIncreaseValue < 0 ) {
				// Wraps at both ends. For example, Count 3 with step -10 goes to MaxCount, and
				// Count 995 with step +10 and MaxCount 1000 goes to 1.
				Count = Count + PageIncreaseValue > 0 ? Count + PageIncreaseValue : MaxCount;
			} else {
				Count = Count + PageIncreaseValue <= MaxCount ? Count + PageIncreaseValue : 1;
			}

			UpdateCount ();

			yield return new WaitForSeconds(0.1f);
		}
	}

	private void UpdateCount () {
		CountLabel.text = Count.ToString();
		UpdatePrice();
	}

	private void UpdatePrice () {
		// A unit price of 0 shows the free label whatever Count is.
		if ( _PriceValue == 0 ) {
			Price.setFreeLabel( SingleInstance<StringManager>.Instance.getString("Free") );
		} else {
			Price.setPrice( _PriceValue * Count, _PriceType, false );
		}
	}

	/// <summary>
	/// The JSON callback runs first, then the plain callback, then the popup closes.
	/// </summary>
	private void responseApi ( JSONNode data ) {
		if ( _ResponseDataCallback != null ) {
			_ResponseDataCallback( data );
		}
		
		CallResponseCallback();
		onClickExit ();
	}

	private void CallResponseCallback () {
		if ( responseCallback0 != null ) {
			responseCallback0();
		}
		
		// Clearing the callback keeps it from running a second time, for example through both the
		// confirm path and responseApi.
		responseCallback0 = null;
	}

	public void setFreeLabel( string label )
	{
		Price.setFreeLabel ( label );
	}
}

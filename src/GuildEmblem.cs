/*
 * Draws a guild emblem from three numbers: SetEmblemMark stores the background, symbol and color,
 * then builds sprite names from them for the background and mark sprites.
 */
using UnityEngine;

public class GuildEmblem : Common_Init
{
	int emblemBg    ;
	int emblemMarkNo;
	int emblemColorType;

	public int EmblemBg
	{
		get{ return emblemBg;} 
	}
	public int EmblemColorType
	{
		get{ return emblemColorType;}
	}
	public int EmblemMarkNo
	{
		get{return emblemMarkNo;}
	}

    [SerializeField] UISprite emblemBgSprite;
	[SerializeField] UISprite emblemMarkSprite;


	protected override void onInit ()
	{
		base.onInit ();
	}

	protected override void onStart ()
	{
		base.onStart ();
	}
	
	public void SetEmblemMark( int bg , int symbol , int color )
	{
		emblemBg        = bg     ;
		emblemMarkNo      = symbol ;
		emblemColorType    = color  ;

		string strBgSprite = "emblem_bg_{0}"             ;
		string strMarkSprite = "emblem_symbol_{0}_{1}"   ;

		// Names come from the stored values; for example bg 3 gives "emblem_bg_3", and color 2
		// with symbol 5 gives "emblem_symbol_2_5", because color fills the first slot.
		emblemBgSprite.spriteName = CommonNew.StrBuilder2.AppendFormat(strBgSprite,emblemBg).ToString();
		emblemMarkSprite.spriteName = CommonNew.StrBuilder2.AppendFormat(strMarkSprite,emblemColorType,emblemMarkNo).ToString();
	}



}

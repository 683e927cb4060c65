/*
 * Fills a guild summary panel from a GuildData: title, a subtitle chosen by type, the emblem, a
 * member count and the position of the member icon. SetGuildData is the single entry point. It
 * activates the object, caches its three inputs, then writes each widget in turn. The RIGHT icon
 * placement reads the title label's width only after the title text has been assigned.
 */
using UnityEngine;
public class GuildInfoData : Common_Init {

    
    public enum ENUM_GUILD_SUBTITLE_TYPE
	{
		MASTER_NAME,
		GUILD_ADDRESS,
	}

    public enum ENUM_GUILD_HUMAN_POSITION
    {
        RIGHT,
        LEFT_BOTTOM,
    }

    public GuildData GuildDataInfo{ get{ return _guildDataInfo; } }
    public GuildEmblem Emblem{ get{ return emblem; } }

    [SerializeField] private GuildEmblem emblem ;
    [SerializeField] private UILabel guileTitle ;
    [SerializeField] private UILabel guileSubTitle ;
    [SerializeField] private UISprite humanSprite ;
    [SerializeField] private UILabel humanLabel ;
    private ENUM_GUILD_HUMAN_POSITION _humanPos;
    private ENUM_GUILD_SUBTITLE_TYPE _subTitleType;
	private GuildData _guildDataInfo ;

	protected override void onInit ()
	{
		base.onInit ();

	}

	protected override void onStart ()
	{
		base.onStart ();
	}
    
    public void SetGuildData( GuildData data , ENUM_GUILD_SUBTITLE_TYPE subType ,ENUM_GUILD_HUMAN_POSITION humanPos= ENUM_GUILD_HUMAN_POSITION.RIGHT )
    {
        this.cachedGameObject.SetActive( true );
		_guildDataInfo = data ;
        _subTitleType = subType;
        _humanPos = humanPos;

		// A null or empty name falls back to the literal "Guild Name".
		string strGuildName = !string.IsNullOrEmpty( data.GuildInfo.Name ) ? data.GuildInfo.Name : "Guild Name";
		// Stays empty if subType matches neither case, and the subtitle text is then cleared.
		string strGuildSubTitle = string.Empty;

		switch(_subTitleType)
		{
		case ENUM_GUILD_SUBTITLE_TYPE.MASTER_NAME:
		{
			strGuildSubTitle = CommonNew.StrBuilder2.AppendFormat("{0} : {1}" , SingleInstance<StringManager>.Instance.getString("GuildMaster") , data.GuildMasterUser.NickName ).ToString();
			guileSubTitle.color = Color.yellow ;
            guileSubTitle.cachedGameObject.SetActive(true);
		}break;
		case ENUM_GUILD_SUBTITLE_TYPE.GUILD_ADDRESS:
		{
			string mainRegionValue = data.GuildInfo.RegionMainNo.ToString();
			// The sub-region key joins the main and sub numbers with a dash, e.g. main 3 and sub
			// 12 give "3-12"; both keys are looked up as region strings and joined with a space.
			string subRegionValue  = CommonNew.StrBuilder2.AppendFormat("{0}-{1}",data.GuildInfo.RegionMainNo,data.GuildInfo.RegionSubNo).ToString();

			strGuildSubTitle = CommonNew.StrBuilder2.AppendFormat("{0} {1}" , SingleInstance<StringManager>.Instance.getGuildRegionString( mainRegionValue ) ,  SingleInstance<StringManager>.Instance.getGuildRegionString( subRegionValue ) ).ToString();
			guileSubTitle.color = Color.gray ;
            guileSubTitle.cachedGameObject.SetActive(true);
		}break;
		}

		emblem.SetEmblemMark( data.GuildInfo.EmblemBgNo , data.GuildInfo.EmblemSymbolNo , data.GuildInfo.EmblemColorNo);
        guileTitle.text = strGuildName ;
        guileSubTitle.text = strGuildSubTitle;

        SingleInstance<GuildManager>.Instance.SetGuildMemberCount( humanLabel , data.GuildInfo.MemberCount );

        switch( _humanPos )
        {
            case ENUM_GUILD_HUMAN_POSITION.RIGHT: 
            {
                // Places the member icon to the right of the title: x grows by the title's width
                // plus 40 and y by 19, e.g. a title at (0,0) with width 200 puts the icon at
                // (240,19).
                var humanIconSprite_vec3 = guileTitle.cachedTransform.localPosition ;
                humanIconSprite_vec3.x += guileTitle.width ;
                humanIconSprite_vec3.x += 40.0f;
                humanIconSprite_vec3.y += 19.0f;
                humanSprite.cachedTransform.localPosition = humanIconSprite_vec3;
            }
            break ;

            case ENUM_GUILD_HUMAN_POSITION.LEFT_BOTTOM: 
            {
                // This layout drops the subtitle text set above and puts the icon at a fixed spot.
                guileSubTitle.text             = string.Empty;
                humanSprite.cachedTransform.localPosition = new Vector3(108.0f , -5.0f , 0.0f);
            }
            break ;
        }
    }


}

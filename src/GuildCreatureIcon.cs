/*
 * Icon widget that shows a guild order number, written as decimal text into its label by
 * SetGuildOrder.
 */
using UnityEngine;

public class GuildCreatureIcon : Common_Init 
{
    [SerializeField] private UISprite BgSprite ;
    [SerializeField] private UILabel OrderLabel ;
    
    protected override void onInit () 
    {
        base.onInit ();
        
    }
    
    protected override void onStart () 
    {
        base.onStart ();
    }
    
    public void SetGuildOrder( int order){
        OrderLabel.text = order.ToString();
    }
}

/*
 * Widens the background sprite to the name label's width plus 72 on start.
 */
using UnityEngine;

public class WorldMapDungeonObj : Common_Cached
{
    void Start()
    {
        BgSprite.width = NameLabel.width + 72;
    }

    public UILabel NameLabel;
    public UISprite BgSprite;
}

/*
 * Holds the name label, button and line sprite of one sort tab.
 */
using UnityEngine;

public class Cell_SortTab : Common_Init {

	public UILabel	NameLabel;
	public UIButton	Button;
	public UISprite	LineSprite;
}

/*
 * Keeps a stack of backgrounds with one entry per owner; setBg paints a sprite with the newest
 * entry, and Awake must run first to create the collections.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBgManager : MonoSingleInstance<UIBgManager> {
	
	public class BackGround {
		private UIAtlas _Atlas;
		private string _SpriteName;
		protected BackGround(){}
		public BackGround(UIAtlas Atlas, string SpriteName)
		{
			_Atlas = Atlas; _SpriteName = SpriteName;
		}
		public UIAtlas Atlas {
			get { return _Atlas; }
		}
		public string SpriteName {
			get { return _SpriteName; }
		}
	};
	
	/// <summary>
	/// The last list item is the top; the dictionary finds an owner's entry for removal.
	/// </summary>
	List<BackGround> BgList = null;
	Dictionary<Common_Init, BackGround> BgDic = null;
	
	protected override void Awake()
	{
		base.Awake ();

		BgList = new List<BackGround>();
		BgDic = new Dictionary<Common_Init,BackGround>();
	}
	public void setBg(UISprite sprite)
	{
		if(BgList.Count > 0)
		{
			BackGround bg = BgList[BgList.Count - 1];
			sprite.atlas = bg.Atlas;
			sprite.spriteName = bg.SpriteName;
		}
		else
		{
			// With nothing pushed, falls back to a black colour box.
			sprite.atlas = Resources.Load<UIAtlas>("UI/ColorBox/UI_ColorBox_Atlas");
			sprite.spriteName = "color_box";
			sprite.color = Color.black;
		}
	}
	public void PushBg(Common_Init target, BackGround data)
	{
		if(!BgDic.ContainsKey(target))
		{
			BgList.Add(data);
			BgDic.Add(target, data);
		}
		else
		{
			// Re-pushing an owner drops its old entry and appends the new one, moving it to the
			// top.
			BgList.Remove(BgDic[target]);
			BgList.Add(data);
			BgDic[target] = data;
		}
	}
	public void PopBg(Common_Init target)
	{
		if(BgDic.ContainsKey(target))
		{
			BgList.Remove(BgDic[target]);
			BgDic.Remove(target);
		}
	}
}

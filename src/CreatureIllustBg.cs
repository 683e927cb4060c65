/*
 * Loads the illustration background atlas for the creature of a parent IUseCreature. That parent
 * is cached in Start, so InvalidateObj must run after Start.
 */
using UnityEngine;
public class CreatureIllustBg : MonoBehaviour, IInvalidate {
	private IUseCreature _creature;
	public UISprite _spBg;
	private void Start() {
		this._creature = base.GetComponentInParent<IUseCreature>();
	}
	public void InvalidateObj(object _obj = null) {
		// Character book number 12 gives "Creature_Illust_12_Bg_Atlas", used as both bundle and
		// asset name.
		string str = CommonNew.StrBuilder.AppendFormat("Creature_Illust_{0}_Bg_Atlas", this._creature.GetUsingCreature().mInfo.CharBookNo).ToString();
		this._spBg.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(str, str, true, false);
	}
}

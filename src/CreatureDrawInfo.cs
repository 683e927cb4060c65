/// <summary>
/// Fills a creature's name, voice actor, attribute and type icons, and illustration atlas into UI
/// widgets, using the IUseCreature found among its parents. It redraws on enable and whenever
/// InvalidateObj is called, and in both cases it reads the creature again from that parent.
/// </summary>
public class CreatureDrawInfo : UnityEngine.MonoBehaviour, IInvalidate {
	[System.Serializable]
	public struct CreatureDrawData {
		[UnityEngine.SerializeField]
		private UISprite sp_illust;
		[UnityEngine.SerializeField]
		private UISprite sp_attribute;
		[UnityEngine.SerializeField]
		private UISprite sp_TypeIcon;
		[UnityEngine.SerializeField]
		private UILabel lbName;
		[UnityEngine.SerializeField]
		private UILabel lbVoceActor;
		/// <summary>
		/// Every widget is optional, and a null reference skips that part.
		/// </summary>
		internal void SetCreature(Creature UserChar) {
			if (this.lbName != null) {
				this.lbName.text = UserChar.ObjectName;
			}
			if (this.lbVoceActor != null) {
				this.lbVoceActor.text = UserChar.mInfo.CharVoiceActor;
			}
			if (this.sp_attribute != null) {
				this.sp_attribute.spriteName = Creature.getAttributeSpriteName(UserChar);
			}
			if (this.sp_illust != null) {
				string illustBattleAtlas = UserChar.IllustBattleAtlas;
				// The bundle and the asset share the creature's atlas name.
				this.sp_illust.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(illustBattleAtlas, illustBattleAtlas, true, false);
			}
			if (this.sp_TypeIcon != null) {
				this.sp_TypeIcon.spriteName = Creature.getTypeSpriteName(UserChar);
			}
		}
	}
	private IUseCreature _useCreature;
	[UnityEngine.SerializeField]
	private CreatureDrawInfo.CreatureDrawData _drawInfo;
	internal IUseCreature UseCreature {
		get {
			// Looked up once and cached; a null result is searched again on the next access.
			if (this._useCreature == null) {
				this._useCreature = base.GetComponentInParent<IUseCreature>();
			}
			return this._useCreature;
		}
	}
	private void OnEnable() {
		if (this.UseCreature == null) {
			return;
		}
		this.InvalidateObj(this.UseCreature.GetUsingCreature());
	}
	public void InvalidateObj(object obj) {
		// The argument is ignored and the creature comes from the parent IUseCreature, which must
		// exist when this is called.
		this._drawInfo.SetCreature(this.UseCreature.GetUsingCreature());
	}
}

// TEMP debug
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
public static class Dbg
{
	public static void Dump(string arg)
	{
		foreach (CreatureBasic c in SingleInstance<CreateCharacterManager>.Instance.getListAllCreather().Values)
		{
			string anim = c.skeletonAnimation != null && c.skeletonAnimation.state != null ? c.skeletonAnimation.AnimationName : "-";
			var ad = c.autoDecter; var F = (string n, object o) => o?.GetType().GetField(n, BindingFlags.Instance|BindingFlags.NonPublic|BindingFlags.Public)?.GetValue(o);
			Console.WriteLine($"   ai={F("isAiControl", ad)} att={c.attType} near={c.nearEnemyPos} mille={c.milleTypeValue} flags={typeof(CreatureBasicInfo).GetField("_flagActiveStatus", BindingFlags.Instance|BindingFlags.NonPublic).GetValue(c)} pflags={c.GetType().GetProperty("FlagAllStatus", BindingFlags.Instance|BindingFlags.NonPublic|BindingFlags.Public)?.GetValue(c)} auto={SingleInstance<GameManager>.Instance.IsAutoStatus}");
			Console.WriteLine($"CB lp={c.transform.localPosition} {c.ability?.mInfo?.CharNo} kind={c.ability?.mAbility.nKind} pos={c.transform.position} dead={c.IsDead} anim={anim} hp={c.battleOrigin.hp} v={c.creatureBody.velocity} gr={c.isStandGrounded} active={c.gameObject.activeInHierarchy} act={c.actionStatus}");
		}
		var co = typeof(Engine).GetField("coroutines", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) as System.Collections.IList;
		foreach (object o in co)
		{
			var owner = o.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
			var root = o.GetType().GetField("root", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
			var wait = o.GetType().GetField("wait", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
			var stack = o.GetType().GetField("stack", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o) as System.Collections.IEnumerable;
			var ob = owner as Component; var cbo = ob == null ? null : ob.GetComponentInParent<CreatureBasic>();
			if (arg == "co") Console.WriteLine($"CO {cbo?.ability?.mInfo?.CharNo} {owner?.GetType().Name} {string.Join(" > ", stack.Cast<object>().Select(x => x.GetType().Name))} wait={wait}");
		}
		Console.WriteLine("time " + Time.time + " scale " + Time.timeScale);
	}
}

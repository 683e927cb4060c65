using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class AssetBundleManager : MonoSingleInstance<AssetBundleManager>
{
	class AssetBundleRef
	{
		public AssetBundle assetBundle;
		public bool IsUnloadAll;
		public float UpdateTime;
	}

	class ObjectRef
	{
		public Object ResourceObject;
		public float UpdateTime;

		protected ObjectRef()
		{
		}

		public ObjectRef(Object _ResourceObject)
		{
			this.ResourceObject = _ResourceObject;
			this.UpdateTime = Time.realtimeSinceStartup;
		}
	}

	private Dictionary<string, AssetBundleRef> AllBundleDic;
	private Dictionary<string, Dictionary<string, ObjectRef>> ManagedResourceDic; //패스와 네임 2단으로 관리
	private Dictionary<string, Dictionary<string, ObjectRef>> AllResourceDic;

	private int RemainObjectTime = 60;

	private float NowBundleClearTime = -1f;

	public bool IsInit { get; set; }

	protected override void Awake()
	{
#if UNITY_EDITOR
		if (UnityEditor.EditorApplication.isPlaying == false)
		{
			return;
		}
#endif
		base.Awake();
		IsInit = false;
		AllBundleDic = new Dictionary<string, AssetBundleRef>();
		ManagedResourceDic = new Dictionary<string, Dictionary<string, ObjectRef>>();
		AllResourceDic = new Dictionary<string, Dictionary<string, ObjectRef>>();
	}

	void OnEnable()
	{
#if UNITY_EDITOR
		if (UnityEditor.EditorApplication.isPlaying == false)
		{
			return;
		}
#endif
		StartCoroutine(BundleClearCheck());
	}

	void Disable()
	{
		AssetUnloadAll();
	}

	#region AssetBundle

	AssetBundle getAssetBundle(string assetBundleName, bool IsUnloadAll = false, bool isCompressed = true)
	{
		if (IsInit == false)
			return null;

#if UNITY_EDITOR
		if (SystemInfo.systemMemorySize > 2048)
		{
#endif
			//이미 AB 가져온게 있을경우 리턴 없을경우 추가
			AssetBundleRef assetBundleRef;
			AssetBundle assetBundle = null;

			if (string.IsNullOrEmpty(assetBundleName) == false)
			{
				if (AllBundleDic.TryGetValue(assetBundleName, out assetBundleRef))
				{
					assetBundle = assetBundleRef.assetBundle;
				}
				else
				{
					string str = CommonNew.StrBuilder.AppendFormat("{0}/AssetBundle/{1}.ab",GameManager.ExternalAssetPath, assetBundleName).ToString();

					if (File.Exists(str))
						assetBundle = AssetBundle.LoadFromFile(str);

					if (assetBundle != null)
					{
						AssetBundleRef ref_ = new AssetBundleRef();
						ref_.assetBundle = assetBundle;
						ref_.IsUnloadAll = IsUnloadAll;
						ref_.UpdateTime = Time.realtimeSinceStartup + RemainObjectTime;
						AllBundleDic.Add(assetBundleName, ref_);
					}
				}
			}
			return assetBundle;
#if UNITY_EDITOR
		}
		else
		{
			return null;
		}
#endif
	}

	public T getBundleObject<T>(string BundleName, string ObjectName, bool IsCompressed = true, bool IsPermanent = false) where T : UnityEngine.Object
	{
		if (AllResourceDic.ContainsKey(BundleName))
		{
			if (ObjectName == null)
			{
				return null;
			}
			else if (AllResourceDic[BundleName].ContainsKey(ObjectName))
			{
				ObjectRef Ref = AllResourceDic[BundleName][ObjectName];
				Ref.UpdateTime = Time.realtimeSinceStartup + RemainObjectTime;
				return Ref.ResourceObject as T;
			}
		}

		if ((AllResourceDic.ContainsKey(BundleName) == false) ||
			(AllResourceDic.ContainsKey(BundleName) &&
				AllResourceDic[BundleName].ContainsKey(ObjectName) == false))
		{
			var asset = getAssetBundle(BundleName, false, IsCompressed);
			if (asset != null)
			{
				bool IsLoadAll = false;
				T ReturnResource = null;
				T[] iResourceArr;

				if (string.IsNullOrEmpty(ObjectName))
				{
					iResourceArr = asset.LoadAllAssets<T>();
					IsLoadAll = true;
				}
				else
				{
					iResourceArr = new T[1];
					ReturnResource = asset.LoadAsset<T>(ObjectName);
					iResourceArr[0] = ReturnResource;
				}

				for (int i = 0; i < iResourceArr.Length; ++i)
				{
					if (iResourceArr[i] == null)
						continue;

					string iName = iResourceArr[i].name;

					ObjectRef Ref = new ObjectRef(iResourceArr[i]);
					Ref.UpdateTime = Time.realtimeSinceStartup + RemainObjectTime;

					if (!AllResourceDic.ContainsKey(BundleName))
						AllResourceDic.Add(BundleName, new Dictionary<string, ObjectRef>());

					if (IsPermanent == false)
					{
						if (!ManagedResourceDic.ContainsKey(BundleName))
							ManagedResourceDic.Add(BundleName, new Dictionary<string, ObjectRef>());

						if (!ManagedResourceDic[BundleName].ContainsKey(iName))
							ManagedResourceDic[BundleName].Add(iName, Ref);
					}

					if (!AllResourceDic[BundleName].ContainsKey(iName))
						AllResourceDic[BundleName].Add(iName, Ref);
				}

				if (IsLoadAll)
					AssetUnload(BundleName);
				return ReturnResource;
			}
		}

		return null;
	}

	public T getBundleObjectForGameObject<T>(string BundleName, string ObjectName, bool IsCompressed = true, bool IsPermanent = false) where T : UnityEngine.Object
	{
		if (AllResourceDic.ContainsKey(BundleName))
		{
			if (ObjectName == null)
			{
				return null;
			}
			else if (AllResourceDic[BundleName].ContainsKey(ObjectName))
			{
				ObjectRef Ref = AllResourceDic[BundleName][ObjectName];
				Ref.UpdateTime = Time.realtimeSinceStartup + RemainObjectTime;
				return Ref.ResourceObject as T;
			}
		}

		if ((AllResourceDic.ContainsKey(BundleName) == false) ||
			(AllResourceDic.ContainsKey(BundleName) &&
				AllResourceDic[BundleName].ContainsKey(ObjectName) == false))
		{
			var asset = getAssetBundle(BundleName, false, IsCompressed);
			if (asset != null)
			{
				bool IsLoadAll = false;
				GameObject[] GameObjectArr;
				T ReturnResource = null;

				if (string.IsNullOrEmpty(ObjectName))
				{
					GameObjectArr = asset.LoadAllAssets<GameObject>();
					IsLoadAll = true;
				}
				else
				{
					GameObjectArr = new GameObject[1];
					GameObject iResource = asset.LoadAsset<GameObject>(ObjectName);

					GameObjectArr[0] = iResource;
				}

				for (int i = 0; i < GameObjectArr.Length; ++i)
				{
					if (GameObjectArr[i] == null)
						continue;

					T iResource = GameObjectArr[i].GetComponent<T>();
					string iName = GameObjectArr[i].name;

					if (!string.IsNullOrEmpty(ObjectName) && iName.CompareTo(ObjectName) == 0)
						ReturnResource = iResource;

					ObjectRef Ref = new ObjectRef(iResource);
					Ref.UpdateTime = Time.realtimeSinceStartup + RemainObjectTime;

					if (!AllResourceDic.ContainsKey(BundleName))
						AllResourceDic.Add(BundleName, new Dictionary<string, ObjectRef>());

					if (IsPermanent == false)
					{
						if (!ManagedResourceDic.ContainsKey(BundleName))
							ManagedResourceDic.Add(BundleName, new Dictionary<string, ObjectRef>());

						if (!ManagedResourceDic[BundleName].ContainsKey(iName))
							ManagedResourceDic[BundleName].Add(iName, Ref);
					}

					if (!AllResourceDic[BundleName].ContainsKey(iName))
						AllResourceDic[BundleName].Add(iName, Ref);
				}

				if (IsLoadAll)
					AssetUnload(BundleName);
				return ReturnResource;
			}
		}

		return null;
	}

	public void AssetUnloadAll()
	{
		BundleClear();
	}

	void BundleClear(bool IsPurge = false)
	{
		//리소스 패스를 기준으로 체크 그후 반환
		Dictionary<string, List<string>> iUpdatedResourceDic = new Dictionary<string, List<string>>();

		foreach (var iBundleInfo in ManagedResourceDic)
		{
			foreach (var iObjectInfo in iBundleInfo.Value)
			{
				if (IsPurge || (Time.realtimeSinceStartup >= iObjectInfo.Value.UpdateTime))
				{
					if (!iUpdatedResourceDic.ContainsKey(iBundleInfo.Key))
						iUpdatedResourceDic.Add(iBundleInfo.Key, new List<string>());

					iUpdatedResourceDic[iBundleInfo.Key].Add(iObjectInfo.Key);
				}
			}
		}


		foreach (var iBundleInfo in iUpdatedResourceDic)
		{
			AssetUnload(iBundleInfo.Key);

			if (AllResourceDic.ContainsKey(iBundleInfo.Key))
			{
				List<string> iUpdateTimeList = iUpdatedResourceDic[iBundleInfo.Key];
				for (int i = 0; i < iUpdateTimeList.Count; ++i)
				{
					if (AllResourceDic[iBundleInfo.Key].ContainsKey(iUpdateTimeList[i]))
						AllResourceDic[iBundleInfo.Key].Remove(iUpdateTimeList[i]);

					ManagedResourceDic[iBundleInfo.Key].Remove(iUpdateTimeList[i]);
				}
			}
		}

		// AB 패스 기준으로 체크후 반환
		List<string> iUpdateBundlePath = new List<string>();
		foreach (var iResourceInfo in AllBundleDic)
		{
			if (IsPurge || (Time.realtimeSinceStartup >= iResourceInfo.Value.UpdateTime))
			{
				iUpdateBundlePath.Add(iResourceInfo.Key);
			}
		}
		for (int i = 0; i < iUpdateBundlePath.Count; ++i)
			AssetUnload(iUpdateBundlePath[i]);

		Resources.UnloadUnusedAssets();
		NowBundleClearTime = Time.realtimeSinceStartup + RemainObjectTime;
	}

	public void PurgeResource()
	{
		BundleClear(true);
	}

	IEnumerator BundleClearCheck()
	{
		while (true)
		{
			yield return new WaitForSeconds(3);
			if (Time.realtimeSinceStartup > NowBundleClearTime)
			{
				if( Scene.FocusSceneName.CompareTo(Scene.BattleSceneName) != 0 )
					BundleClear();
			}
		}
	}

	public void AssetUnload(string assetName)
	{
		AssetBundleRef assetBundleRef;
		if (AllBundleDic.TryGetValue(assetName, out assetBundleRef))
		{
			assetBundleRef.assetBundle.Unload(assetBundleRef.IsUnloadAll);
			AllBundleDic.Remove(assetName);
		}
	}
	#endregion
}

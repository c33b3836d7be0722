//wwwload management, such as pathURL, assetBundle
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One shared instance, built on first use of the type; GetInstance always returns it.
/// </summary>
public class ResourceMgr
{
	//static reference to itself
	private static readonly ResourceMgr mInstance = new ResourceMgr();
	//reference to the assetbundle path
	public static readonly string PathURL = "jar:file://" + Application.dataPath + "!/assets/" + "AssetsBundle_android/";
	
	//references to some objs, as the chache space
	private Dictionary<string, GameObject> mResDictionary = new Dictionary<string, GameObject>();
	//keep a list of all objects instantiated from AssetBundles, so they can be destroyed on release
	private List<GameObject> mObjList = new List<GameObject>();

	public static ResourceMgr GetInstance()
	{
		return mInstance;
	}

	//load bundle to local cache
	public IEnumerator CacheBattleAssetbundle(string bundle_name)
	{
		// The Caching API may not be queried until Caching.ready is true.
		while (!Caching.ready)
		{
			yield return null;
		}
		
		if (!Caching.IsVersionCached(PathURL + bundle_name, 0))
		{
			WWW bundle = WWW.LoadFromCacheOrDownload(PathURL + bundle_name, 0);
			yield return bundle;
			
			// Nothing is kept from this bundle, so true also frees every object it loaded.
			bundle.assetBundle.Unload(true);
			bundle.Dispose();
		}
	}



	//Cache Objects to a Dictionary
	public IEnumerator CacheObjs(string bundle_path, List<string> res_name)
	{
		while (!Caching.ready)
		{
			yield return null;
		}
		
		// Start a download of the given URL
		using (WWW bundle = new WWW(PathURL + bundle_path))
		{
			// Wait for download to complete
			yield return bundle;
			
			// Handle errors
			if (bundle.error != null)
			{
				throw new System.Exception("WWW download had an error:" + bundle.error);
			}
			
			for (int i = 0; i != res_name.Count; ++i)
			{
				//如果这个object在dictionary中不存在的话就加入
				if (!mResDictionary.ContainsKey(res_name[i]))
				{
					// Load and retrieve the AssetBundle
					AssetBundle assetbundle = bundle.assetBundle;

					GameObject obj = assetbundle.Load(res_name[i], typeof(GameObject)) as GameObject;
					if (obj == null)
					{
						Debug.LogError("ResourceMgr:Damaged assetbundle - " + res_name[i]);
					}
					// A failed load is stored as null, so the name counts as cached; later calls
					// skip it and InstantiateObj reports it null.
					mResDictionary.Add(res_name[i], obj);
				}
			}
			
			// Unload the AssetBundles compressed contents to conserve memory 
			bundle.assetBundle.Unload(false);
			
			//从WWW中释放资源
			bundle.Dispose();
		}//using，完成后自动把used的内存删去（与dispose的作用类似）
	}


	
	//cantain obj in dictionary of an AssetBundle to reduce memory cost
	public GameObject InstantiateObj(string res_name)
	{
		//if the object desired can not be found in dictionary, return
		if (!mResDictionary.ContainsKey(res_name))
		{
			Debug.LogError("ResourceMgr:You need to cache it in loading scene - " + res_name);
			return null;
		}
		
		//if the object actually exists in dictionary
		if (mResDictionary[res_name] != null)
		{
			GameObject obj =  Object.Instantiate(mResDictionary[res_name]) as GameObject;
			//把所有调用的objects都加入list，release的时候便于destroy
			mObjList.Add(obj);
			
			return obj;
		}
		
		//if the desired object has no assetbundle or is null
		Debug.LogError("ResourceMgr:Assetbundle - " + res_name + " is null!!!");
		return null;
	}

	//Destroy loaded obj and UnloadUnusedAssets in ResourceManager
	public void ReleaseAll()
	{
		for (int i = 0; i != mObjList.Count; ++i)
		{
			// Copies already destroyed elsewhere compare equal to null here and are skipped.
			if (mObjList[i] != null)
			{
				Object.Destroy(mObjList[i]);
			}
		}

		mObjList.Clear();

		//clear reference of obj in memory
		mResDictionary.Clear();
		
		// Must follow the Clear: only once the dictionary drops the prefabs are they unused and
		// freeable.
		Resources.UnloadUnusedAssets();
		
		System.GC.Collect();
	}
}

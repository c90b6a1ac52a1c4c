/*
 * Loads Unity asset bundles from the streaming assets folder, either at once from bytes or in the
 * background with WWW, and keeps each loaded bundle under its full path until it is unloaded.
 * ParseLocalBundles fills assetToBundle by reading the main manifest and then each bundle's own
 * manifest. The asset methods turn a partial asset name into a full manifest key, look up its
 * bundle, and load that bundle before reading the asset. loadedBundles, loadingInProgress and
 * callbacks are keyed by the same full path. A synchronous load or an unload of a path cancels any
 * background load of it and drops its queued callbacks.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;


public class AssetBundleManager : SingletonMonoBehaviour<AssetBundleManager>
{
	/// <summary>
	/// One background bundle load, kept so that it can be cancelled by path.
	/// </summary>
	[Serializable]
 	public class AssetBundleAsync
	{	
		public string path;
		public WWW request;
		public Coroutine routine;
		
		public AssetBundleAsync(string path, WWW request, Coroutine routine)
		{
			this.path = path;
			this.request = request;
			this.routine = routine;
		}

        /// <summary>
        /// Frees the WWW request and stops the coroutine that was waiting on it.
        /// </summary>
        public void Dispose()
        {
            request.Dispose();
            routine.StopCoroutine();
        }
	}

	/// <summary>
	/// Wraps a loaded bundle with a list of names that hold it, so that the bundle is only unloaded
	/// once nothing holds it.
	/// </summary>
	[Serializable]
	public class AssetBundleRef 
	{
		private AssetBundle bundle;
		private List<string> assets = new List<string>();

		public AssetBundleRef(AssetBundle bundle)
		{
			this.bundle = bundle;
		}

		public AssetBundle Bundle
		{
			get { return bundle; }
		}

		/// <summary>
		/// Unloads and destroys the bundle only when the list is empty, and returns whether it did.
		/// A false result tells UnloadBundle to keep the entry in loadedBundles.
		/// </summary>
		public bool Unload(bool unloadAllObjects)
		{
			bool result = (assets.Count == 0);
			if(result)
			{
				Debug.Log("Unload : " + bundle.name);
				
				bundle.Unload(unloadAllObjects);
				Destroy(bundle);
				bundle = null;
			}
			return result;
		}
		
		public void Retain(string assetName)
		{
			// Duplicates are kept, so a name retained twice must be released twice.
			assets.Add(assetName);
		}
		
		public void Release(string assetName)
		{
			assets.Remove(assetName);
		}
	}

	/// <summary>
	/// Full asset name from a bundle manifest, mapped to the bundle's path relative to the
	/// AssetBundles folder.
	/// </summary>
	private Dictionary<string, string> assetToBundle = new Dictionary<string, string>();
	private Dictionary<string, AssetBundleRef> loadedBundles = new Dictionary<string, AssetBundleRef>();
	private Dictionary<string, AssetBundleAsync> loadingInProgress = new Dictionary<string, AssetBundleAsync>();
	
	private CallbackCache<AssetBundle> callbacks = new CallbackCache<AssetBundle>();

	protected override void Awake()
	{
    }

    private void ParseLocalBundles()
    {        
		// Each manifest is read as an array of text lines. The main manifest names bundles on
		// lines starting with six spaces and "Name: ", and each bundle manifest lists its assets
		// as "- " lines after an "Assets:" line.
		var allBundles = new List<string>();

		var manifestPath = Application.streamingAssetsPath + "/AssetBundles/AssetBundles.manifest";
		var manifestText = manifestPath.GetTextFromStreamingAssets();        
		var manifestJson = MiniJSON.Json.Deserialize<string[]>(manifestText);
        Debug.Log("AssetBundles path:" + manifestPath);
        if(manifestJson.Length>0)
        {
			foreach(var line in manifestJson)
            {
                if (line.StartsWith("      Name: "))
                {
					var bundleRelativePath = line.Replace("      Name: ", string.Empty);
					allBundles.Add(bundleRelativePath);
                    Debug.Log("AssetBundles 2.0000 bundleRelativePath:" + bundleRelativePath);
                }
            }
        }


		foreach (var relPath in allBundles)
		{
			var bundleManifestPath = Application.streamingAssetsPath + "/AssetBundles/" + relPath + ".manifest";
			
			Debug.Log("bundleManifestPath path:" + bundleManifestPath);
			
			var bundleManifestText = bundleManifestPath.GetTextFromStreamingAssets();
            var bundleManifestJson = MiniJSON.Json.Deserialize<string[]>(bundleManifestText);
			
			if (bundleManifestJson.Length > 0)
			{                
				bool addEntry = false;
				foreach (var line2 in bundleManifestJson)
				{
					if (addEntry && line2.StartsWith("- "))
					{
						var assetName = line2.Replace("- ", string.Empty);
						
						// When an asset appears in two bundles, the first bundle read keeps it and
						// the second only logs an error.
						if (!assetToBundle.ContainsKey(assetName))
						{                            
							Debug.Log("bundleManifestPath 2.0000 path:" + bundleManifestPath);

                            assetToBundle.Add(assetName, relPath);
						}
						else
						{
							Debug.LogError("same asset in 2 bundles : " + assetName);
						}
					}
					
					// Set after the check above, so the "Assets:" line itself is never taken as an
					// entry. The flag stays set for the rest of that manifest.
					if (line2.StartsWith("Assets:"))
					{
						addEntry = true;
					}
				}
			}            
        }
        
    }
	
	public AssetBundle LoadAssetBundle(string bundleName)
    {
		return LoadBundle(BundleNameToPath(bundleName));
	}
	
	public void UnloadAssetBundle(string bundleName, bool unloadAllObjects)
	{
		UnloadBundle(BundleNameToPath(bundleName), unloadAllObjects);
	}
	
	public void LoadAssetBundleAsync(string bundleName, Action<AssetBundle> onLoad)
	{
		LoadBundleAsync(BundleNameToPath(bundleName), onLoad);
	}

	public T LoadAsset<T>(string assetName) where T : UnityEngine.Object
	{
		// Replaces the caller's partial name with the full manifest key that assetToBundle is
		// indexed by.
		assetName = AssetNameToPath(assetName);
		string bundleName = assetToBundle[assetName];
		string bundlePath = BundleNameToPath(bundleName);
		
		AssetBundle bundle = LoadBundle(bundlePath);
		T asset = bundle.LoadAsset<T>(assetName);
		
		return asset;
	}

	/// <summary>
	/// The bundle is loaded first through LoadBundleAsync. Then the asset request is started, and
	/// its asset is handed to onLoad, if onLoad is given, through the action passed to
	/// StartCoroutine.
	/// </summary>
	public void LoadAssetAsync<T>(string assetName, Action<UnityEngine.Object> onLoad) where T : UnityEngine.Object
	{
        assetName = AssetNameToPath(assetName);
		string bundleName = assetToBundle[assetName];

        LoadBundleAsync(BundleNameToPath(bundleName), (bundle) =>
        {            
            var req = bundle.LoadAssetAsync<T>(assetName);
            req.StartCoroutine(() => {
                if(onLoad != null)
                    onLoad(req.asset);
            });

        });
    }
    
    public T[] LoadAllAssets<T>(string bundleName) where T: UnityEngine.Object
	{        
		var bundle = LoadBundle(BundleNameToPath(bundleName));
        
        var allAssets = bundle.LoadAllAssets<T>();
        return allAssets;
    }
	
	/// <summary>
	/// Looks up the asset's bundle and, if that bundle is already loaded, adds the bundle path to
	/// its list. A bundle that is not loaded is left unchanged.
	/// </summary>
	public void Retain(string assetName)
	{
		assetName = AssetNameToPath(assetName);
		string bundleName = assetToBundle[assetName];
		string bundlePath = BundleNameToPath(bundleName);
		
		AssetBundleRef bundleRef;
		if (loadedBundles.TryGetValue(bundlePath, out bundleRef))
		{
			bundleRef.Retain(bundlePath);
		}
	}
	
	/// <summary>
	/// Removes one bundle-path entry from the list and then tries to unload. The unload only
	/// happens once every Retain has been matched by a Release.
	/// </summary>
	public void Release(string assetName, bool unloadAllAssets)
	{
		assetName = AssetNameToPath(assetName);
		string bundleName = assetToBundle[assetName];
		string bundlePath = BundleNameToPath(bundleName);
		
		AssetBundleRef bundleRef;
		if (loadedBundles.TryGetValue(bundlePath, out bundleRef))
		{
			bundleRef.Release(bundlePath);
			UnloadBundle(bundlePath, unloadAllAssets);
		}
	}
	
	/// <summary>
	/// Matches by substring against every key. For example, "hero" matches
	/// "Assets/Prefabs/hero.prefab". The first match in dictionary order is returned, any later
	/// match is only logged, and when nothing matches, an empty string is returned.
	/// </summary>
	private string AssetNameToPath(string assetName)
	{
		string path = string.Empty;
		bool foundAsset = false;
		
		var assetNames = assetToBundle.Keys;
		foreach (string name in assetNames)
		{
			if (name.Contains(assetName))
			{
				if (!foundAsset)
				{
					path = name;
					foundAsset = true;
				}
				else
				{
					Debug.LogError("confused with multiple asset names : " + assetName);
				}
			}
		}
		
		if (!foundAsset)
		{
			Debug.LogError("no asset bundles with that asset : " + assetName);
		}
		
		return path;
	}

	private string BundleNameToPath(string bundleName)
	{
		var path = Application.streamingAssetsPath + "/AssetBundles/" + bundleName;
		return path;
	}

	private AssetBundle LoadBundle(string path)
	{
		AssetBundleRef abRef;
		// A path that is already loaded returns the cached bundle and reads no bytes.
		if (!loadedBundles.TryGetValue(path, out abRef))
		{            
			CustomDebug.Log("Loading Asset Bundle: " + path, DebugGroup.All);
            
            byte[] bundleBytes = path.GetBytesFromStreamingAssets();
            var bundle = AssetBundle.LoadFromMemory(bundleBytes);

            if (bundle != null)
            {
                bundle.name = Path.GetFileNameWithoutExtension(path);
                // A finished synchronous load replaces any background load of the same path.
                // Callbacks that were queued for that path are dropped and never called.
                StopBundleAsyncLoading(path);

                abRef = new AssetBundleRef(bundle);
                loadedBundles.Add(path, abRef);

                Debug.LogError("LoadBundle unity  2.0 path:" + path);
            }
            else
            {
                Debug.LogError("can't create AssetBundle from file : " + path);
            }
		}
		return abRef.Bundle;
	}
	
	private bool UnloadBundle(string path, bool unloadAllObjects)
	{
		// Runs even when the bundle stays loaded, so releasing cancels a pending background load.
		StopBundleAsyncLoading(path);
		
		AssetBundleRef abRef;
		if (loadedBundles.TryGetValue(path, out abRef))
		{
			if (abRef.Unload(unloadAllObjects))
			{
				loadedBundles.Remove(path);
				return true;
			}
		}
		
		return false;
	}
	
	private void LoadBundleAsync(string path, Action<AssetBundle> onLoad)
	{
		AssetBundleRef bundleRef;
		// A loaded bundle calls onLoad at once, before this method returns.
		if (loadedBundles.TryGetValue(path, out bundleRef))
		{
			if (onLoad != null)
            {
				onLoad(bundleRef.Bundle);
			}
		}
		else
		{
			// Only one WWW request is started per path. Later callers only add their callback, and
			// all of them are called when that request finishes.
			if (!loadingInProgress.ContainsKey(path))
			{
				WWW req = new WWW(path);
				Coroutine routine = LoadBundleCouroutine(path, req).StartCoroutine();
				AssetBundleAsync reqAbAsync = new AssetBundleAsync(path, req, routine);
				loadingInProgress.Add(path, reqAbAsync);
			}
			callbacks.AddCallback(path, onLoad);
		}
	}

	private void StopBundleAsyncLoading(string path)
	{
		AssetBundleAsync reqBundleAsync;
		if (loadingInProgress.TryGetValue(path, out reqBundleAsync))
		{
			reqBundleAsync.Dispose();
			loadingInProgress.Remove(path);
		}
		
		callbacks.RemoveAll(path);
	}
	
	/// <summary>
	/// Waits for the download, registers the bundle, calls the queued callbacks with it, and then
	/// clears the path's loading entry and callbacks. This clearing also happens on failure, so a
	/// later call starts a new request.
	/// </summary>
	private IEnumerator LoadBundleCouroutine(string path, WWW request)
	{
        yield return request;
		if(request.error != null)
		{
			Debug.LogError("WWW download had an error:" + request.error);
		}

        var bundle = request.assetBundle;
		
		if (bundle != null)
		{
			bundle.name = Path.GetFileNameWithoutExtension(path);
			AssetBundleRef bundleRef = new AssetBundleRef(bundle);
			loadedBundles.Add(path, bundleRef);
			callbacks.Call(path, bundleRef.Bundle);
        }
		else
		{
			Debug.LogError("can't create AssetBundle from url : " + path);
		}
		
		loadingInProgress.Remove(path);
		callbacks.RemoveAll(path);

		request.Dispose();
	}
}

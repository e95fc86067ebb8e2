using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Asset bundles from StreamingAssets in numbered slots, and the backgrounds bundle of the story
/// scene that is loaded.
/// </summary>
public class AssetController
{
	public static AssetController Instance;
	public AssetBundle bundleForLocalBackgrounds;

	static AssetBundle[] bundles;
	static string[] bundlePaths;

	public static void InitializeAssetController(int numberOfBundles)
	{
		bundles = new AssetBundle[numberOfBundles];
		bundlePaths = new string[numberOfBundles];
		if (Instance == null)
		{
			Instance = new AssetController();
			SceneManager.sceneLoaded += Instance.OnSceneLoaded;
		}
	}

	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		// The emotion test bench (scene_test) is no story scene and has no backgrounds.
		if (!scene.name.StartsWith("scene_") || scene.name == "scene_test")
			return;
		if (bundleForLocalBackgrounds != null)
			bundleForLocalBackgrounds.Unload(true);
		bundleForLocalBackgrounds = AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/Backgrounds/" + scene.name);
	}

	public static void LoadBundle(int id, string path)
	{
		if (bundlePaths[id] == path)
			return;
		UnloadBundle(id);
		bundles[id] = AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/" + path);
		bundlePaths[id] = path;
	}

	public static T[] GetAllTypes<T>(int id) where T : Object
	{
		if (bundles[id] == null)
			return new T[0];
		return bundles[id].LoadAllAssets<T>();
	}

	public static void UnloadBundle(int id)
	{
		if (bundles[id] != null)
			bundles[id].Unload(true);
		bundles[id] = null;
		bundlePaths[id] = null;
	}
}

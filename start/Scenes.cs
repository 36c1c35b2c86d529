using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes of the game, built in code from the game's own classes in place of scene files, and
/// the small helpers the builders share. Art is blank: named clips and sounds with a length, empty
/// meshes and materials.
/// </summary>
public static class Scenes
{
	#region Asset caches
	/// <summary>
	/// Assets outlive scene loads as the engine's do, so each name gives the same asset every time.
	/// </summary>
	private static Dictionary<string, UnityEngine.Object> mAssets = new Dictionary<string, UnityEngine.Object>();
	#endregion

	/// <summary>
	/// Registers every scene and the server stand-ins with the engine (again after an EngineHost.Reset).
	/// </summary>
	public static void RegisterAll()
	{
		EngineHost.RegisterServer(SignInServer.Address, SignInServer.Answer);
		EngineHost.RegisterServer(BugReportServer.Address, BugReportServer.Answer);

		EngineHost.RegisterScene("Login", BuildLogin);
		EngineHost.RegisterScene("MainMenu", BuildMainMenu);
		EngineHost.RegisterScene("Campaign_01_01", CampaignLevel.Build);
		EngineHost.RegisterScene("Campaign_02_05", BossLevel.Build);
		EngineHost.RegisterScene("TownHallSurvival", SurvivalLevel.Build);
	}

	#region Small scenes
	/// <summary>
	/// The password page. Its sign-in server always refuses, so play starts by loading a level.
	/// </summary>
	private static void BuildLogin()
	{
		MainCamera(null);
		Add<PasswordPage>(Obj("PasswordPage", null));
	}

	/// <summary>
	/// What PlayerStatus.MainMenu loads: the menu controller with its loading text, the level loader,
	/// and a button for each level built here, named after the level, whose method is the level's
	/// name as ChapterComplete_NextLevel sends it.
	/// </summary>
	private static void BuildMainMenu()
	{
		MainCamera(null);
		GameObject menu = Obj("MainMenu", null);
		MainMenuIPad mainMenu = Add<MainMenuIPad>(menu);
		mainMenu.LoadingText = Add<TextMesh>(Obj("LoadingText", menu));
		AssetBundleLevelLoad loader = Add<AssetBundleLevelLoad>(Obj("LevelLoader", null));

		foreach (string level in new string[] { "Campaign_01_01", "Campaign_02_05", "TownHallSurvival" })
		{
			UIButton button = Add<UIButton>(Obj(level, menu));
			button.scriptWithMethodToInvoke = loader;
			button.methodToInvoke = level;
			Add<BoxCollider>(button.gameObject);
			Add<TextMesh>(button.gameObject).text = level.Replace('_', ' ');
		}
	}
	#endregion

	#region Objects
	/// <summary>
	/// The camera that Camera.main finds, under parent when one is given.
	/// </summary>
	public static Camera MainCamera(GameObject parent)
	{
		GameObject cameraObject = Obj("Main Camera", parent);
		cameraObject.tag = "MainCamera";
		return Add<Camera>(cameraObject);
	}

	/// <summary>
	/// A new object of the scene, under parent when one is given.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		return go;
	}

	public static GameObject Obj(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = Obj(name, parent);
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>
	/// Adds the component as a scene or prefab file holds it: the serialized fields left unset get
	/// what the engine's loader gives them (empty strings and arrays, new lists and data objects).
	/// </summary>
	public static T Add<T>(GameObject go) where T : Component
	{
		return Data(go.AddComponent<T>());
	}

	/// <summary>
	/// Fills the unset serialized fields of a game component or [Serializable] data object.
	/// </summary>
	public static T Data<T>(T target)
	{
		Fill(target, 0);
		return target;
	}

	private static void Fill(object target, int depth)
	{
		for (Type t = target.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
				{
					continue;
				}

				Type ft = f.FieldType;
				object value = f.GetValue(target);
				if (value != null)
				{
					if (IsDataClass(ft) && depth < 7)
					{
						Fill(value, depth + 1);
					}
					continue;
				}

				if (ft == typeof(string))
				{
					f.SetValue(target, string.Empty);
				}
				else if (ft.IsArray)
				{
					f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
				}
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				{
					f.SetValue(target, Activator.CreateInstance(ft));
				}
				else if (IsDataClass(ft) && depth < 7)
				{
					object data = Activator.CreateInstance(ft);
					Fill(data, depth + 1);
					f.SetValue(target, data);
				}
			}
		}
	}

	private static bool IsDataClass(Type t)
	{
		return t.IsClass && !t.IsArray && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(UnityEngine.Object).IsAssignableFrom(t);
	}
	#endregion

	#region Assets
	/// <summary>
	/// The asset of that type and name, made blank the first time it is asked for (then true).
	/// </summary>
	private static bool Asset<T>(string name, out T asset) where T : UnityEngine.Object, new()
	{
		string key = typeof(T).Name + "/" + name;
		UnityEngine.Object found;
		if (mAssets.TryGetValue(key, out found))
		{
			asset = (T)found;
			return false;
		}
		asset = new T();
		asset.name = name;
		mAssets[key] = asset;
		return true;
	}

	/// <summary>
	/// A placeholder animation clip of that name and length.
	/// </summary>
	public static AnimationClip Clip(string name, float length)
	{
		return Clip(name, length, WrapMode.Default);
	}

	public static AnimationClip Clip(string name, float length, WrapMode wrapMode)
	{
		AnimationClip clip;
		if (Asset(name, out clip))
		{
			clip.length = length;
			clip.wrapMode = wrapMode;
		}
		return clip;
	}

	/// <summary>
	/// An Animation holding the clips, the first as its default clip.
	/// </summary>
	public static Animation Anim(GameObject go, params AnimationClip[] clips)
	{
		Animation animation = Add<Animation>(go);
		foreach (AnimationClip clip in clips)
		{
			animation.AddClip(clip, clip.name);
		}
		animation.clip = clips[0];
		return animation;
	}

	/// <summary>
	/// A placeholder sound of that name and length.
	/// </summary>
	public static AudioClip Sound(string name, float length)
	{
		AudioClip sound;
		if (Asset(name, out sound))
		{
			sound.length = length;
		}
		return sound;
	}

	public static Material Mat(string name)
	{
		Material material;
		Asset(name, out material);
		return material;
	}

	/// <summary>
	/// An empty mesh with a renderer showing the material.
	/// </summary>
	public static void Model(GameObject go, string meshName, string materialName)
	{
		Mesh mesh;
		Asset(meshName, out mesh);
		Add<MeshFilter>(go).mesh = mesh;
		Add<MeshRenderer>(go).sharedMaterial = Mat(materialName);
	}

	/// <summary>
	/// A box collider of that size, centred on the object.
	/// </summary>
	public static BoxCollider Box(GameObject go, Vector3 size)
	{
		BoxCollider box = Add<BoxCollider>(go);
		box.size = size;
		return box;
	}
	#endregion
}

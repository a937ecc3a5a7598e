// The start: does the engine's part. It lays out the scene that Unity's scene file would, runs
// frames, takes typed lines as the player's taps and keys, and prints what the screen shows.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public class Program
{
	public static void LoadScene()
	{
		Engine.Clear();
		// ConfigManager comes first: AddComponent on an active new object runs Awake at once, and
		// GameManager's Awake reads the chapters that ConfigManager's Awake loaded.
		Make<ConfigManager>();
		Make<GameManager>();
		Make<SoundManager>().gameObject.AddComponent<AudioSource>();
		Make<BackgroundMusicManager>().gameObject.AddComponent<AudioSource>();
		Make<BackgroundManager>();
		Make<PopupManager>();
		Make<IAPManager>();
		Make<InGameController>();

		var screen_manager = Make<ScreenManager>();
		var intro_screen = MakeScreen<IntroScreen>(screen_manager, GAME_SCREEN.IntroScreen);
		// IntroScreen's sprite lists get children ListSprites10 to ListSprites12 and ListSprites20
		// to ListSprites21 before the screen ever wakes.
		Engine.Fill(intro_screen, "ListSprites1", 3);
		Engine.Fill(intro_screen, "ListSprites2", 2);
		MakeScreen<ScreenBase>(screen_manager, GAME_SCREEN.StartScreen);
		MakeScreen<ScreenBase>(screen_manager, GAME_SCREEN.MainScreen);
		// Grid is the child that AddComponent made for the screen's public UIGrid field; 600
		// replaces the stub grid's default spacing of 200.
		MakeScreen<ChonManChoiScreen>(screen_manager, GAME_SCREEN.ChonManChoiScreen).Grid.cellWidth = 600f;
		MakeScreen<GroupLvlScreen>(screen_manager, GAME_SCREEN.GroupLvlScreen).Grid.cellWidth = 600f;
		Engine.Fill(MakeScreen<KetQuaScreen>(screen_manager, GAME_SCREEN.KetQuaScreen), "ListStars", 3);
		MakeScreen<OptionScreen>(screen_manager, GAME_SCREEN.OptionScreen);

		// The star's tweens wait, disabled, for its hit.
		GameObject star = Make<StarController>("Star").gameObject;
		TweenScale tween_scale = star.AddComponent<TweenScale>();
		tween_scale.to = new Vector3(1.5f, 1.5f, 1f);
		TweenRotation tween_rotation = star.AddComponent<TweenRotation>();
		tween_rotation.to = new Vector3(0f, 0f, 360f);
		// Engine.Frame gives disabled behaviours neither Start nor Update, so these tweens stay
		// still until something enables them.
		tween_scale.enabled = tween_rotation.enabled = star.AddComponent<TweenPosition>().enabled = false;

		Make<ReflectController>("Reflect").gameObject.AddComponent<MeshRenderer>();
		Make<RefractController>("Refract").gameObject.AddComponent<MeshRenderer>();
		Make<SplashManager>();
	}

	static T Make<T>(string name = null) where T : Component
	{
		// An unnamed object takes its class name, which is the name a typed line uses to reach it.
		return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
	}

	static T MakeScreen<T>(ScreenManager screen_manager, GAME_SCREEN screen_id) where T : ScreenBase
	{
		// Named after its screen id, so a line such as "OptionScreen OnLanguageClick" reaches the
		// screen while it is shown.
		var go = new GameObject(screen_id.ToString());
		go.transform.parent = screen_manager.transform;
		// Deactivating before AddComponent holds back the screen's Awake until
		// ScreenManager.SetScreen activates it, so screenId and the filled lists are in place by
		// then.
		go.SetActive(false);
		T screen = go.AddComponent<T>();
		screen.screenId = screen_id;
		// The list exists because AddComponent gave ScreenManager's public List field a new one.
		screen_manager.ListScreens.Add(screen);
		return screen;
	}

	public static void Main()
	{
		LoadScene();
		// One frame runs Start and a first Update on every live behaviour before the first print.
		Engine.Frame();
		Print();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			try
			{
				// At most three words: object, member, then the rest as one value, so "lblLanguage
				// text Hello world" sets the text with its space.
				Run(line.Trim().Split(new[] { ' ' }, 3));
			}
			catch (Exception e)
			{
				// Reflection wraps what an invoked method throws, so the inner message is the
				// game's own error; a bad number or key name comes straight from parsing.
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
			Print();
		}
	}

	static void Run(string[] words)
	{
		// A single word names no member and is ignored.
		if (words.Length < 2) return;
		if (words[0] == "wait")
		{
			// "wait 1.5" runs 1.5 × 30 = 45 frames; "wait 0.01" rounds to none.
			Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			return;
		}
		if (words[0] == "key")
		{
			Engine.Press(Enum.Parse<KeyCode>(words[1]));
			return;
		}
		string value = words.Length > 2 ? words[2] : null;
		GameObject target = null;
		// The first match wins, searching each root depth-first in order; nothing under an
		// inactive object is ever found.
		foreach (GameObject root in Engine.ListRoots) target = target ?? Find(root, words[0]);
		if (target != null)
		{
			// Components are tried in the order they were added, and the first with a matching
			// method, property or field takes the line.
			foreach (Component component in target.ListComponents) if (Call(component.GetType(), component, words[1], value)) return;
		}
		// No such object, or no such member on it: the static method of that class, standing for the game screen.
		if (Call(Type.GetType(words[0]), null, words[1], value)) return;
		Console.WriteLine("nothing answers " + words[0] + " " + words[1]);
	}

	static GameObject Find(GameObject go, string name)
	{
		if (!go.activeSelf) return null;
		if (go.name == name) return go;
		GameObject found = null;
		foreach (Transform child in go.transform.ListChildren) found = found ?? Find(child.gameObject, name);
		return found;
	}

	// A tap on a button wired to the public method or sending the message OnClick, or a public value
	// that the game would set.
	static bool Call(Type type, object target, string member, string value)
	{
		if (type == null) return false;
		// OnClick may be private, as on LanguageButton, while any other member must be public;
		// static members are sought only when there is no target.
		BindingFlags flags = BindingFlags.Public | (member == "OnClick" ? BindingFlags.NonPublic : 0) | (target == null ? BindingFlags.Static : BindingFlags.Instance);
		foreach (MethodInfo method in type.GetMethods(flags))
		{
			ParameterInfo[] parameters = method.GetParameters();
			// A method matches by name and by taking no argument when no value was typed, or
			// exactly one when one was.
			if (method.Name != member || parameters.Length != (value == null ? 0 : 1)) continue;
			method.Invoke(target, value == null ? null : new[] { Parse(value, parameters[0].ParameterType) });
			return true;
		}
		// Without a target only static methods count; properties and fields are set on instances
		// only.
		if (target == null) return false;
		PropertyInfo property = type.GetProperty(member, flags);
		FieldInfo field = type.GetField(member, flags);
		if (property != null) property.SetValue(target, Parse(value, property.PropertyType));
		else if (field != null) field.SetValue(target, Parse(value, field.FieldType));
		return property != null || field != null;
	}

	static object Parse(string value, Type type)
	{
		// Enums are read by member name and other values with invariant culture, so "0.5" is a
		// half whatever the machine's settings.
		return type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	static void Print()
	{
		Console.WriteLine("--- screen at " + Time.time.ToString("0.##", CultureInfo.InvariantCulture) + " s");
		foreach (GameObject root in Engine.ListRoots) Print(root, "");
	}

	// Each active object's path with what it shows.
	static void Print(GameObject go, string path)
	{
		// An inactive object prints nothing, nor do its children, so hidden screens stay out of
		// the output.
		if (!go.activeSelf) return;
		path += go.name;
		string shows = "";
		foreach (Component component in go.ListComponents)
		{
			if (component is UILabel label) shows += " \"" + label.text + "\"";
			if (component is UISprite sprite) shows += " sprite=" + sprite.spriteName + " alpha=" + sprite.alpha.ToString("0.##", CultureInfo.InvariantCulture);
			if (component is MeshRenderer renderer && renderer.material != null) shows += " material=" + renderer.material.name;
		}
		Transform transform = go.transform;
		// Transform values print only when they differ exactly from their defaults; a tween ending
		// at scale 1.5 adds " scale=(1.5, 1.5, 1)".
		if (!transform.localPosition.Equals(Vector3.zero)) shows += " position=" + transform.localPosition;
		if (!transform.localScale.Equals(Vector3.one)) shows += " scale=" + transform.localScale;
		if (!transform.localEulerAngles.Equals(Vector3.zero)) shows += " rotation=" + transform.localEulerAngles;
		Console.WriteLine(path + shows);
		// Children follow their parent, their paths joined by slashes, as in
		// ScreenManager/OptionScreen/lblLanguage.
		foreach (Transform child in transform.ListChildren) Print(child.gameObject, path + "/");
	}
}

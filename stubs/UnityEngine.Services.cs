// Stand-in for UnityEngine's services and plain types: PlayerPrefs (a JSON file), Resources,
// TextAsset, Sprite, JsonUtility (over LitJson), ScriptableObject, Application, Debug, Input, Screen,
// CrashReport, GUILayout, GL, AndroidJavaClass/AndroidJavaObject, the inspector attributes and the
// enums KeyCode, SystemLanguage and RuntimePlatform.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using LitJson;

namespace UnityEngine
{
	/// <summary>
	/// Kept in a JSON file ({"int":{..},"string":{..}}): the path given to EngineHost.Reset,
	/// else the environment variable GAME_PREFS, else "game.prefs" in the working folder. Read lazily
	/// on first use, written on Save and on every Set or Delete.
	/// </summary>
	public static class PlayerPrefs
	{
		static string path;
		static Dictionary<string, int> ints;
		static Dictionary<string, string> strings;

		internal static void Reload(string prefsPath)
		{
			path = prefsPath;
			ints = null;
		}

		static void Load()
		{
			if (ints != null) return;
			path ??= Environment.GetEnvironmentVariable("GAME_PREFS");
			if (string.IsNullOrEmpty(path)) path = "game.prefs";
			ints = new Dictionary<string, int>();
			strings = new Dictionary<string, string>();
			if (!File.Exists(path)) return;
			JsonData data = JsonMapper.ToObject(File.ReadAllText(path, Encoding.UTF8));
			foreach (string k in data["int"].Keys) ints[k] = (int)data["int"][k];
			foreach (string k in data["string"].Keys) strings[k] = (string)data["string"][k];
		}

		public static void Save()
		{
			Load();
			var writer = new JsonWriter { PrettyPrint = true };
			writer.WriteObjectStart();
			writer.WritePropertyName("int");
			writer.WriteObjectStart();
			foreach (var e in ints) { writer.WritePropertyName(e.Key); writer.Write(e.Value); }
			writer.WriteObjectEnd();
			writer.WritePropertyName("string");
			writer.WriteObjectStart();
			foreach (var e in strings) { writer.WritePropertyName(e.Key); writer.Write(e.Value); }
			writer.WriteObjectEnd();
			writer.WriteObjectEnd();
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			Directory.CreateDirectory(dir);
			File.WriteAllText(path, writer.ToString(), new UTF8Encoding(false));
		}

		// A key holds one type, as in Unity: setting it under another type replaces it.
		static void Remove(string key) { ints.Remove(key); strings.Remove(key); }

		public static int GetInt(string key, int defaultValue = 0) { Load(); return ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Load(); Remove(key); ints[key] = value; Save(); }

		public static string GetString(string key, string defaultValue = "") { Load(); return strings.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Load(); Remove(key); strings[key] = value ?? ""; Save(); }

		public static void DeleteKey(string key) { Load(); Remove(key); Save(); }
	}

	public class TextAsset : Object
	{
		readonly string m_text;

		public TextAsset(string text) { m_text = text ?? ""; }

		public string text { get { return m_text; } }
		// Unity's TextAsset prints as its text.
		public override string ToString() { return m_text; }
	}

	/// <summary>A blank placeholder (no art exists).</summary>
	public class Sprite : Object
	{
		public Sprite(string name) { m_name = name; }
	}

	/// <summary>
	/// Reads &lt;AppContext.BaseDirectory&gt;/Resources/&lt;path&gt;.txt (or .json) as a TextAsset,
	/// answers a blank placeholder Sprite named after the path (no art exists), and null for anything
	/// else or a missing file.
	/// </summary>
	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".json" };

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(TextAsset))
			{
				foreach (string ext in textExtensions)
				{
					string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
					if (File.Exists(file)) return new TextAsset(File.ReadAllText(file, Encoding.UTF8)) { m_name = Path.GetFileName(path) };
				}
				return null;
			}
			if (systemTypeInstance == typeof(Sprite)) return new Sprite(Path.GetFileName(path));
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { progress = 1f, isDone = true }; }
	}

	/// <summary>Unity's JsonUtility over LitJson: public (and [SerializeField]) fields by name; absent keys leave fields as they are.</summary>
	public static class JsonUtility
	{
		/// <summary>As in Unity, not for a ScriptableObject or MonoBehaviour (use CreateInstance and FromJsonOverwrite).</summary>
		public static T FromJson<T>(string json)
		{
			object obj = Activator.CreateInstance(typeof(T), true);
			FromJsonOverwrite(json, obj);
			return (T)obj;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			Overwrite(JsonMapper.ToObject(json), objectToOverwrite);
		}

		static void Overwrite(JsonData data, object obj)
		{
			if (data == null || !data.IsObject) return;
			for (Type t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(NonSerializedAttribute), false)
						|| !data.ContainsKey(f.Name) || data[f.Name] == null) continue;
					JsonData value = data[f.Name];
					object current = f.GetValue(obj);
					if (value.IsObject && current != null && !(current is Object) && f.FieldType.IsClass)
						Overwrite(value, current);	// nested class: overwrite in place
					else
						f.SetValue(obj, Convert(value, f.FieldType));
				}
			}
		}

		// Lenient like Unity: numbers convert between number types; objects and lists are built field by field.
		static object Convert(JsonData v, Type type)
		{
			if (v == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type == typeof(string)) return v.IsString ? (string)v : v.ToJson();
			if (type == typeof(bool)) return v.IsBoolean && (bool)v;
			if (type.IsEnum) return Enum.ToObject(type, (int)Convert(v, typeof(int)));
			if (type.IsPrimitive)
			{
				object n = v.IsInt ? (int)v : v.IsLong ? (long)v : v.IsDouble ? (double)v : (object)0;
				return System.Convert.ChangeType(n, type, System.Globalization.CultureInfo.InvariantCulture);
			}
			if (type.IsArray)
			{
				Type e = type.GetElementType();
				Array a = Array.CreateInstance(e, v.IsArray ? v.Count : 0);
				for (int i = 0; i < a.Length; i++) a.SetValue(Convert(v[i], e), i);
				return a;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (System.Collections.IList)Activator.CreateInstance(type);
				Type e = type.GetGenericArguments()[0];
				if (v.IsArray) for (int i = 0; i < v.Count; i++) list.Add(Convert(v[i], e));
				return list;
			}
			if (typeof(Object).IsAssignableFrom(type) || !v.IsObject) return null;	// references to Unity objects are not in JSON
			object obj = Activator.CreateInstance(type, true);
			Overwrite(v, obj);
			return obj;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			var so = (T)Activator.CreateInstance(typeof(T), true);
			so.m_name = "";
			return so;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
	}

	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10,
		ChineseSimplified = 40,
		ChineseTraditional = 41,
		Unknown = 42,
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
	}

	/// <summary>The Unity editor on a desktop; OpenURL and Quit are recorded on EngineHost.</summary>
	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
		public static SystemLanguage systemLanguage { get { return EngineHost.systemLanguage; } }
		public static int targetFrameRate { set { } }

		public static void OpenURL(string url) { EngineHost.openedUrls.Add(url); }
		public static void Quit() { EngineHost.quitRequested = true; }
	}

	public class Logger
	{
		public bool logEnabled { get; set; } = true;
	}

	/// <summary>Lines go to standard output while unityLogger.logEnabled, and always to EngineHost.log.</summary>
	public static class Debug
	{
		public static Logger unityLogger { get; } = new Logger();

		public static void Log(object message) { Write(message?.ToString() ?? "Null"); }
		public static void LogWarning(object message) { Write("Warning: " + (message?.ToString() ?? "Null")); }
		public static void LogError(object message) { Write("Error: " + (message?.ToString() ?? "Null")); }

		static void Write(string line)
		{
			EngineHost.log.Add(line);
			if (unityLogger.logEnabled) Console.WriteLine(line);
		}
	}

	/// <summary>Answers what the host sets (EngineHost.mousePosition, EngineHost.PressKey).</summary>
	public static class Input
	{
		public static Vector3 mousePosition { get { return EngineHost.mousePosition; } }
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); }
	}

	public static class Screen
	{
		public static int width { get { return EngineHost.screenWidth; } }
		public static int height { get { return EngineHost.screenHeight; } }
	}

	/// <summary>reports answers EngineHost.crashReports; Remove takes the report out of it.</summary>
	public sealed class CrashReport
	{
		public readonly DateTime time;
		public readonly string text;

		public CrashReport(DateTime time, string text) { this.time = time; this.text = text; }

		public static CrashReport[] reports { get { return EngineHost.crashReports.ToArray(); } }

		public void Remove() { EngineHost.crashReports.Remove(this); }
	}

	public sealed class GUILayoutOption { }

	/// <summary>Nothing is drawn: each call is written to EngineHost.gui ("Label text", "Button text",
	/// "BeginHorizontal", "EndHorizontal"); the Button whose place among the frame's buttons (from 0) is
	/// EngineHost.guiClick answers true.</summary>
	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { EngineHost.gui.Add("Label " + text); }
		public static bool Button(string text, params GUILayoutOption[] options) { EngineHost.gui.Add("Button " + text); return EngineHost.guiButtons++ == EngineHost.guiClick; }
		public static void BeginHorizontal(params GUILayoutOption[] options) { EngineHost.gui.Add("BeginHorizontal"); }
		public static void EndHorizontal() { EngineHost.gui.Add("EndHorizontal"); }
	}

	public static class GL
	{
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}

	/// <summary>No Java here: constructing or calling throws NotSupportedException.</summary>
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { throw new NotSupportedException("AndroidJavaObject: no Java runtime"); }

		protected AndroidJavaObject() { }

		public void Call(string methodName, params object[] args) { throw new NotSupportedException(); }
		public T Call<T>(string methodName, params object[] args) { throw new NotSupportedException(); }
		public void CallStatic(string methodName, params object[] args) { throw new NotSupportedException(); }
		public T CallStatic<T>(string methodName, params object[] args) { throw new NotSupportedException(); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { throw new NotSupportedException("AndroidJavaClass: no Java runtime"); }
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class HideInInspector : Attribute { }

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public sealed class SerializeField : Attribute { }

	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height) { }
	}
}

// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy, AndroidJavaRunnable)
// and the device behind it: each call is printed as `[android] Method(arg, ...)`, the UNative plugin's ShowToast as
// `[toast] message`. A shown dialog keeps its listeners until PressPositive; permissions asked for are granted and
// remembered in Application.persistentDataPath/android_permissions.txt.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaProxy
	{
		public readonly string javaInterface;
		public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

		// Java calls the listener: the C# method of that name runs.
		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			MethodInfo m = GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.First(x => x.Name == methodName && x.GetParameters().Length == args.Length);
			return m.Invoke(this, args) as AndroidJavaObject;
		}
	}

	public class AndroidJavaObject
	{
		static AndroidJavaProxy[] dialogListeners;
		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			if (args.Length > 0) Engine.Print("[android] new " + className + "(" + Args(args) + ")");
		}

		// The host's `ok`: presses the positive button of the dialog or notice on screen. False when none is shown.
		public static bool PressPositive()
		{
			AndroidJavaProxy[] listeners = dialogListeners;
			dialogListeners = null;
			if (listeners == null) return false;
			listeners[0].Invoke("onClick", new object[] { new AndroidJavaObject("android.content.DialogInterface"), -1 });
			return true;
		}

		static string PermissionFile { get { return Path.Combine(Application.persistentDataPath, "android_permissions.txt"); } }
		static bool Granted(string permission) { return File.Exists(PermissionFile) && File.ReadAllLines(PermissionFile).Contains(permission); }

		static string Args(object[] args) { return string.Join(", ", args.Select(Arg)); }

		static string Arg(object a)
		{
			if (a == null) return "null";
			if (a is bool) return (bool)a ? "true" : "false";
			if (a is AndroidJavaRunnable) return "java.lang.Runnable";
			if (a is AndroidJavaProxy) return ((AndroidJavaProxy)a).javaInterface;
			if (a is AndroidJavaObject) return ((AndroidJavaObject)a).className;
			if (a is Array) return "[" + string.Join(", ", ((Array)a).Cast<object>().Select(Arg)) + "]";
			return a.ToString();
		}

		// The device: prints the call and does what it means.
		object Run(string method, object[] args)
		{
			if (method == "ShowToast") { Engine.Print("[toast] " + args[0]); return null; }
			Engine.Print("[android] " + method + "(" + Args(args) + ")");
			AndroidJavaProxy[] listeners = args.OfType<AndroidJavaProxy>().ToArray();
			if (listeners.Length > 0) dialogListeners = listeners;
			if (method == "runOnUiThread") ((AndroidJavaRunnable)args[0])();
			if (method == "RequestPermission" && !Granted((string)args[0]))
			{
				Directory.CreateDirectory(Application.persistentDataPath);
				File.AppendAllLines(PermissionFile, new[] { (string)args[0] });
			}
			if (method == "CheckGranted") return Granted((string)args[0]);
			return null;
		}

		// Instance calls return the object itself (Java builders such as Intent.setAction), static calls a new
		// object of the class; a bool answer is true unless the device decides it.
		T Result<T>(object answer, AndroidJavaObject obj)
		{
			if (answer != null) return (T)answer;
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)obj;
			if (typeof(T) == typeof(bool)) return (T)(object)true;
			return default(T);
		}

		public void Call(string methodName, params object[] args) { Run(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Result<T>(Run(methodName, args), this); }
		public void CallStatic(string methodName, params object[] args) { Run(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(Run(methodName, args), new AndroidJavaObject(className)); }
		public T GetStatic<T>(string fieldName) { return Result<T>(null, new AndroidJavaObject(fieldName)); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

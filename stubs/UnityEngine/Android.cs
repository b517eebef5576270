// Stand-in for Unity's Android Java bridge (headless engine replacement): answers only the package
// queries of the device the host registers (package name, version name and code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();
		internal readonly Dictionary<string, Func<object[], object>> methods = new Dictionary<string, Func<object[], object>>();
		internal static string packageName, versionName;
		internal static int versionCode;

		/// <summary>Host: the installed app this device reports; null removes it.</summary>
		public static void RegisterPackage(string package, string name, int code)
		{
			packageName = package;
			versionName = name;
			versionCode = code;
		}

		public T Get<T>(string fieldName) { return Read<T>(fields, fieldName); }
		public T GetStatic<T>(string fieldName) { return Read<T>(fields, fieldName); }

		public T Call<T>(string methodName, params object[] args)
		{
			if (!methods.TryGetValue(methodName, out Func<object[], object> m))
				throw new Exception("java.lang.NoSuchMethodError: " + methodName);
			return (T)m(args);
		}

		static T Read<T>(Dictionary<string, object> map, string name)
		{
			if (!map.TryGetValue(name, out object v)) throw new Exception("java.lang.NoSuchFieldError: " + name);
			return (T)v;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			// Any class but UnityPlayer, or UnityPlayer before a package is registered, gets no
			// fields or methods here, so every Get or Call throws, and with a plain Exception
			// rather than Unity's AndroidJavaException.
			if (className != "com.unity3d.player.UnityPlayer" || packageName == null) return;
			AndroidJavaObject info = new AndroidJavaObject();
			info.fields["versionName"] = versionName;
			info.fields["versionCode"] = versionCode;
			AndroidJavaObject manager = new AndroidJavaObject();
			manager.methods["getPackageInfo"] = a => (string)a[0] == packageName ? info
				: throw new Exception("android.content.pm.PackageManager$NameNotFoundException: " + a[0]);
			AndroidJavaObject context = new AndroidJavaObject();
			context.methods["getPackageManager"] = a => manager;
			context.methods["getPackageName"] = a => packageName;
			AndroidJavaObject activity = new AndroidJavaObject();
			activity.methods["getApplicationContext"] = a => context;
			fields["currentActivity"] = activity;
		}
	}
}

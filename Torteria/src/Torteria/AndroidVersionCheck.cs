/*
 * Reads the running Android app's version name and code through Unity's JNI bridge. It goes from
 * Unity's current activity to the PackageManager's PackageInfo for the app's own package.
 */
using UnityEngine;

namespace Torteria
{
	public class AndroidVersionCheck
	{
		protected static string verName = null;

		public static string GetAppVersionName()
		{
			// The version name is fetched once and cached in a static; the version code is queried
			// again on every call.
			if (verName == null)
			{
				AndroidJavaObject packageInfo = GetPackageInfo();
				string versionName = packageInfo.Get<string>("versionName");

				verName = versionName;
			}

			return verName;
		}

		public static int GetAppVersionCode()
		{
			AndroidJavaObject packageInfo = GetPackageInfo();
			int versionCode = packageInfo.Get<int>("versionCode");
			return versionCode;
		}

		public static AndroidJavaObject GetPackageInfo()
		{
			AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaObject packageManager = context.Call<AndroidJavaObject>("getPackageManager");
			AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", context.Call<string>("getPackageName"), 0);
			return packageInfo;
		}
	}
}

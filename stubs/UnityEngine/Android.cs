// Stand-in for Unity's AndroidJavaObject/AndroidJavaClass: the phone's activity answers Platform.cs's Java calls.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args) { Answer(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Answer(methodName, args) is T t ? t : default(T); }
		public void Dispose() { }
		public override string ToString() { return className; }

		// The activity: ads never show, a purchase never completes, Flurry events go to standard error.
		object Answer(string methodName, object[] args)
		{
			// Any other class, and any method not listed below, gives null or default here; Unity
			// calls into Java and throws AndroidJavaException when no such method exists.
			if (className != "com.unity3d.player.UnityPlayerActivity") return null;
			switch (methodName)
			{
				case "internalGetServerTime": return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				case "getPhoneMemory": return 1024L;
				case "getAPILevel": return 19;
				case "getModel": return "Stand-in Phone";
				case "CheckNetworkAccess": return true;
				case "internalIsFulScreenSmallReady": case "internalIsFullScreenSmallShowing": case "isNotificationOn": return false;
				case "internalGetTimeLeft": return 0L;
				case "flurryLogEvent": case "flurryLogEventMap":
					Console.Error.WriteLine(args.Length == 3 ? "[Flurry] " + args[0] + " {" + args[1] + ": " + args[2] + "}" : "[Flurry] " + string.Join(" ", args));
					return null;
				default: return null;
			}
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		readonly string name;

		public AndroidJavaClass(string className) : base(className) { name = className; }

		public T GetStatic<T>(string fieldName)
		{
			if (name == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
			return default(T);
		}
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
	}
}

// Stand-in for the Unity engine's Android JNI bridge (AndroidJavaClass/AndroidJavaObject/AndroidJNI): there is
// no phone here, so every call prints the Java method and its arguments and does nothing else (a purchase
// request is also answered by the store stand-in, stubs/Store.cs, and a friend platform request by
// stubs/Platform.cs; SetExitGame, which closes the app on the phone, also ends the game as Application.Quit does).
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string javaName;
		public AndroidJavaObject(string className, params object[] args) { javaName = className; }
		public void Call(string methodName, params object[] args)
		{
			StandIn.Engine.Print("Android " + javaName + "." + methodName + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString())) + ")");
			StandIn.Store.Answer(methodName, args);
			StandIn.Platform.Answer(methodName, args);
			if (methodName == "SetExitGame") { StandIn.Engine.QuitRequested = true; }
		}
		public T Call<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return default(T);
		}
		public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }
		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) { return (T)(object)new AndroidJavaObject(javaName + "." + fieldName); }
			return default(T);
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
	}
}

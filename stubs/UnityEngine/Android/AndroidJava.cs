// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass: no Android device here, so calls go to the small C# stand-ins of the Java classes below.
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Reflection;

namespace UnityEngine
{
	public sealed class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		/// <summary>
		/// Only these four Java class names resolve, and any other throws ClassNotFoundException
		/// here, where Unity on Android finds any class in the app.
		/// </summary>
		static readonly Dictionary<string, Type> s_Classes = new Dictionary<string, Type>
		{
			{ "com.unity3d.player.UnityPlayer", typeof(AndroidStandIns.UnityPlayer) },
			{ "com.obbenor.zapzombies.NetworkReachable", typeof(AndroidStandIns.NetworkReachable) },
			{ "com.caltetia.library.NotificationActivity", typeof(AndroidStandIns.NotificationActivity) },
			{ "com.parse.ParseUnityHelper", typeof(AndroidStandIns.ParseUnityHelper) },
		};

		protected readonly Type m_Class;
		internal readonly object m_Instance;
		readonly string m_ClassName;

		internal AndroidJavaObject(object instance) { m_Instance = instance; m_Class = instance.GetType(); m_ClassName = m_Class.Name; }
		protected AndroidJavaObject(string className, bool isClass)
		{
			m_ClassName = className;
			if (!s_Classes.TryGetValue(className, out m_Class)) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}
		public AndroidJavaObject(string className, params object[] args) : this(className, true)
		{
			m_Instance = Activator.CreateInstance(m_Class, args ?? new object[0]);
		}

		object Invoke(object target, BindingFlags flags, string methodName, object[] args)
		{
			args = args ?? new object[0];
			// An overload is picked by name and argument count alone, the first one found, while
			// Unity matches a Java signature built from the argument types.
			foreach (MethodInfo m in m_Class.GetMethods(flags | BindingFlags.Public))
				if (m.Name == methodName && m.GetParameters().Length == args.Length)
				{
					ParameterInfo[] ps = m.GetParameters();
					object[] conv = new object[args.Length];
					for (int i = 0; i < args.Length; i++)
						conv[i] = args[i] == null || ps[i].ParameterType.IsInstanceOfType(args[i]) ? args[i] : Convert.ChangeType(args[i], ps[i].ParameterType);
					object r = m.Invoke(target, conv);
					return r != null && !(r is AndroidJavaObject) && !r.GetType().IsPrimitive && !(r is string) ? new AndroidJavaObject(r) : r;
				}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: " + m_ClassName + "." + methodName);
		}
		static T Cast<T>(object r) { return r == null ? default(T) : (T)r; }

		public void Call(string methodName, params object[] args) { Invoke(m_Instance, BindingFlags.Instance, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Cast<T>(Invoke(m_Instance, BindingFlags.Instance, methodName, args)); }
		public void CallStatic(string methodName, params object[] args) { Invoke(null, BindingFlags.Static, methodName, args); }
		public T GetStatic<T>(string fieldName)
		{
			PropertyInfo p = m_Class.GetProperty(fieldName, BindingFlags.Static | BindingFlags.Public);
			if (p == null) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + m_ClassName + "." + fieldName);
			object r = p.GetValue(null);
			if (r != null && typeof(T) == typeof(AndroidJavaObject) && !(r is AndroidJavaObject)) r = new AndroidJavaObject(r);
			return Cast<T>(r);
		}
		/// <summary>
		/// Does nothing here, while Unity's Dispose releases the JNI reference.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}

namespace UnityEngine.AndroidStandIns
{
	// com.unity3d.player.UnityPlayer
	public sealed class UnityPlayer
	{
		public static Activity currentActivity { get; } = new Activity();
	}

	// The game's Android activity (nothing is done with it but passing it along).
	public sealed class Activity { }

	// com.obbenor.zapzombies.NetworkReachable: whether this machine has a network interface up.
	public sealed class NetworkReachable
	{
		public void Call(object activity) { }
		public bool IsConnected()
		{
			foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
				if (ni.OperationalStatus == OperationalStatus.Up && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
					return true;
			return false;
		}
	}

	// com.caltetia.library.NotificationActivity: keeps and logs the local notifications scheduled.
	public sealed class NotificationActivity
	{
		public sealed class Notification
		{
			public int id; public string title; public string body; public long fireTimeMillis;
		}
		static readonly List<Notification> s_Scheduled = new List<Notification>();
		public static IList<Notification> Scheduled { get { return s_Scheduled.AsReadOnly(); } }

		public static void InitActivity(object activity) { Debug.Log("NotificationActivity.InitActivity"); }
		public void InitNoti() { Debug.Log("NotificationActivity.InitNoti"); }
		public void UnregistNoti() { s_Scheduled.Clear(); Debug.Log("NotificationActivity.UnregistNoti"); }
		public void RegistNoti(string title, string body, long epochMillis, int id)
		{
			s_Scheduled.RemoveAll(n => n.id == id);
			s_Scheduled.Add(new Notification { id = id, title = title, body = body, fireTimeMillis = epochMillis });
			Debug.Log(string.Format("NotificationActivity.RegistNoti #{0} at {1:u}: {2} / {3}", id, DateTimeOffset.FromUnixTimeMilliseconds(epochMillis).UtcDateTime, title, body));
		}
		public void SaveAlarmsInfo() { Debug.Log("NotificationActivity.SaveAlarmsInfo: " + s_Scheduled.Count); }
	}

	// com.parse.ParseUnityHelper
	public sealed class ParseUnityHelper
	{
		public static void handleParsePushNotificationReceived(object activity, string payload) { Debug.Log("ParseUnityHelper.handleParsePushNotificationReceived: " + payload); }
	}
}

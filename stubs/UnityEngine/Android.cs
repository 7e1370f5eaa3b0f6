// Stands in for Unity's Android bridge (AndroidJavaObject/AndroidJavaClass): a device that notes each call in Engine.DeviceCalls.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string m_Name;

		public AndroidJavaObject(string className, params object[] args) { m_Name = className; }

		void Note(string member, object[] args)
		{
			Engine.DeviceCalls.Add(m_Name + "." + member + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString())) + ")");
		}

		public void Call(string methodName, params object[] args) { Note(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { Note(methodName, args); return default(T); }
		public void CallStatic(string methodName, params object[] args) { Note(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { Note(methodName, args); return default(T); }

		/// <summary>An object field gives the device's object of that name; other fields their default.</summary>
		public T Get<T>(string fieldName) { return Field<T>(fieldName); }
		public T GetStatic<T>(string fieldName) { return Field<T>(fieldName); }

		T Field<T>(string fieldName)
		{
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
				return (T)(object)new AndroidJavaObject(m_Name + "." + fieldName);
			return default(T);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

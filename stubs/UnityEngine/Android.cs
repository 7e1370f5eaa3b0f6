// Stands in for Unity's Android bridge (AndroidJavaObject/AndroidJavaClass): a device whose calls do nothing but
// are logged and kept in Engine.DeviceCalls.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public T Call<T>(string methodName, params object[] args)
		{
			Engine.DeviceCalls.Add(methodName);
			Debug.Log("Device: " + methodName);
			return default(T);
		}

		/// <summary>An object field gives the device's object of that name; other fields their default.</summary>
		public T GetStatic<T>(string fieldName) { return Field<T>(fieldName); }

		T Field<T>(string fieldName)
		{
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
				return (T)(object)new AndroidJavaObject(fieldName);
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

// Stands in for UnityEngine.Object: names, instance ids, Unity's null check, Instantiate, Destroy and the Find functions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		readonly int m_InstanceID = ++s_NextId;
		string m_Name = "";

		/// <summary>Set once the object has been destroyed; it then compares equal to null.</summary>
		internal bool m_Destroyed;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override int GetHashCode() { return m_InstanceID; }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return CompareBaseObjects(this, other as Object);
		}

		static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

		static bool CompareBaseObjects(Object a, Object b)
		{
			bool aNull = !IsAlive(a);
			bool bNull = !IsAlive(b);
			if (aNull && bNull) return true;
			if (aNull || bNull) return false;
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
		public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }
		public static implicit operator bool(Object exists) { return IsAlive(exists); }

		// ---- Instantiate ----

		/// <summary>A copy of the object and all under it (the scripts copy only GameObject templates).</summary>
		public static GameObject Instantiate(GameObject original) { return Engine.Clone(original); }

		// ---- Destroy ----

		/// <summary>Destroys the object and all under it at the end of the frame (the scripts destroy only GameObjects).</summary>
		public static void Destroy(GameObject obj) { if (IsAlive(obj)) Engine.ScheduleDestroy(obj); }

		/// <summary>There are no scene loads here, so nothing to do.</summary>
		public static void DontDestroyOnLoad(Object target) { }

		// ---- Find (active objects only) ----

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type) { return Engine.FindActive(type).FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindActive(typeof(T)).Cast<T>().ToArray(); }
	}
}

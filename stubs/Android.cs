// Stand-in for Unity's Android bridge: no Java runs here. An object keeps its class name and what
// is put into it, and a call with no result prints what the device would be asked to do.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string className;
		readonly List<object> content = new List<object>();

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			content.AddRange(args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			content.Add(methodName + "(" + string.Join(", ", args) + ")");
			return (T)(object)this;
		}

		public void Call(string methodName, params object[] args) =>
			Debug.Log(className + "." + methodName + "(" + string.Join(", ", args) + ")");

		/// <summary>A string constant reads as its own name; anything else as an object of that name.</summary>
		public T GetStatic<T>(string fieldName) =>
			(T)(typeof(T) == typeof(string) ? fieldName : (object)new AndroidJavaObject(className + "." + fieldName));

		public T CallStatic<T>(string methodName, params object[] args) =>
			(T)(object)new AndroidJavaObject(className + "." + methodName, args);

		public override string ToString() => className + "(" + string.Join(", ", content) + ")";
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

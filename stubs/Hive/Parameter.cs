// Stand-in for the Hive SDK's C2SModule.Parameter: a string-keyed bag of request and answer values.
using System.Collections.Generic;

namespace C2SModule
{
	public class Parameter
	{
		private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		/// <summary>A missing key reads as null.</summary>
		public object this[string key]
		{
			get { object value; return _values.TryGetValue(key, out value) ? value : null; }
			set { _values[key] = value; }
		}

		public bool ContainsKey(string key)
		{
			return _values.ContainsKey(key);
		}

		public void Clear()
		{
			_values.Clear();
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

/// <summary>
/// Gives each in-process start what a new process has: the game's (and the stand-ins') static
/// fields back at their first values, with fresh objects where those were objects.
/// </summary>
public static class GameStatics
{
	static List<(FieldInfo field, object value)> s_first;

	public static void Reset()
	{
		if (s_first == null)
			s_first = Fields().Select(f => (f, Copy(f.GetValue(null)))).ToList();
		else
			foreach (var (field, value) in s_first)
				field.SetValue(null, Fresh(field, value));
	}

	static IEnumerable<FieldInfo> Fields()
	{
		var assemblies = new[] { typeof(DataMgr).Assembly, typeof(UILabel).Assembly, typeof(Play.Driver).Assembly };
		var types = assemblies.SelectMany(a => a.GetTypes()).Where(t => t.Namespace == null || !t.Namespace.StartsWith("UnityEngine")).ToList();
		var closed = new List<Type>();
		foreach (Type t in types)
		{
			if (!t.IsGenericTypeDefinition)
			{
				closed.Add(t);
				continue;
			}
			// the singletons' statics live in each closed type: close them over every type that fits
			foreach (Type arg in types.Where(a => !a.IsGenericTypeDefinition && !a.IsAbstract && a.IsClass))
			{
				try { closed.Add(t.MakeGenericType(arg)); }
				catch (ArgumentException) { }
			}
		}
		foreach (Type t in closed)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
					yield return f;
	}

	static object Copy(object value)
	{
		return value is Array a ? a.Clone() : value;
	}

	static object Fresh(FieldInfo field, object first)
	{
		if (first == null || first is string || first.GetType().IsValueType)
			return first;
		if (first is Array a)
			return a.Clone();
		ConstructorInfo ctor = first.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		return ctor != null && !(first is UnityEngine.Object) ? ctor.Invoke(null) : first;
	}
}

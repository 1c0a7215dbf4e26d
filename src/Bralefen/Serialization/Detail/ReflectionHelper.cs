/*
 * Uses reflection to find the static writer and reader methods on Serializer and Jsonlization, and
 * to read and write members of data objects. A method lookup picks an overload by its parameter
 * types, maps an enum to its underlying type first, and turns a missing method into a
 * SerializationException. Member access tries an instance field first, then a property with the
 * same name.
 */
using System;
using System.Reflection;

namespace Bralefen.Serialization.Detail
{
	internal static class ReflectionHelper
	{
		/// <summary>
		/// Finds a static method by name alone, public or not. If the name has several overloads,
		/// GetMethod throws AmbiguousMatchException instead, so this lookup suits names with a
		/// single definition.
		/// </summary>
		public static MethodInfo GetSerializationMethod(string methodName)
		{
			var method = typeof(Serializer).GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
			if (null == method)
			{
				string message = string.Format("[SerializationException] 找不到方法 {0}", methodName);
				throw new SerializationException(message);
			}

			return method;
		}

		/// <summary>
		/// Selects the public Serializer method taking (Stream, type). For an enum backed by byte
		/// it looks for (Stream, byte), and when isReference is set it looks for (Stream, ref byte)
		/// instead.
		/// </summary>
		public static MethodInfo GetSerializationMethod(Type type, string methodName, bool isReference = false)
		{
			if (type.IsEnum)
			{
				type = Enum.GetUnderlyingType(type);
			}

			type = isReference ? type.MakeByRefType() : type;

			var method = typeof(Serializer).GetMethod(methodName, new Type[] { typeof(System.IO.Stream), type });
			if (null == method)
			{
				string message = string.Format("[SerializationException] 找不到方法 {0}<{1}>", methodName, type.ToString());
				throw new SerializationException(message);
			}

			return method;
		}

		/// <summary>
		/// Called with JsonlizeList and DejsonlizeList, which are private, so NonPublic must be in
		/// the flags.
		/// </summary>
		public static MethodInfo GetJsonlizationMethod(string methodName)
		{
			var method = typeof(Jsonlization).GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
			if (null == method)
			{
				string message = string.Format("[SerializationException] 找不到方法 {0}", methodName);
				throw new SerializationException(message);
			}

			return method;
		}


		/// <summary>
		/// Matches the writer shaped (JSONObject, string name, value); for example, an int finds
		/// Jsonlize(JSONObject, string, int).
		/// </summary>
		public static MethodInfo GetJsonlizationMethod(Type type, string methodName)
		{
			if (type.IsEnum)
			{
				type = Enum.GetUnderlyingType(type);
			}

			var method = typeof(Jsonlization).GetMethod(methodName, new Type[] { typeof(JSONObject), typeof(string), type });
			if (null == method)
			{
				string message = string.Format("[SerializationException] 找不到方法 {0}<{1}>", methodName, type.ToString());
				throw new SerializationException(message);
			}

			return method;
		}

		/// <summary>
		/// Matches a reader that takes the value by ref; for example, Dejsonlize(JSONObject, ref
		/// uint) serves both a uint and a uint-backed enum.
		/// </summary>
		public static MethodInfo GetDejsonlizationMethod(Type type, string methodName)
		{
			if (type.IsEnum)
			{
				type = Enum.GetUnderlyingType(type);
			}

			var method = typeof(Jsonlization).GetMethod(methodName, new Type[] { typeof(JSONObject), type.MakeByRefType() });
			if (null == method)
			{
				string message = string.Format("[SerializationException] 找不到方法 {0}<{1}>", methodName, type.ToString());
				throw new SerializationException(message);
			}

			return method;
		}

		/// <summary>
		/// Returns null rather than throwing when there is no instance field with this name, so
		/// callers can fall back to a property.
		/// </summary>
		public static FieldInfo GetFieldInfo(Type type, string memberName)
		{
			BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
			FieldInfo fieldInfo = type.GetField(memberName, flags);
			if (null == fieldInfo)
			{
				return null;
			}

			return fieldInfo;
		}

		/// <summary>
		/// With NonPublic set, a property is found whatever its access; GetProperty returns null
		/// when the property is absent.
		/// </summary>
		public static PropertyInfo GetPropertyInfo(Type type, string memberName)
		{
			BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
			PropertyInfo propInfo = type.GetProperty(memberName, flags);
			return propInfo;
		}

		/// <summary>
		/// Reads through the runtime type of target, not T, so an object passed as Jsonlizable
		/// still exposes its own members. An auto-property's hidden backing field has a different
		/// name, so such members are read through the property.
		/// </summary>
		public static object GetField<T>(T target, string memberName)
		{
			var fieldInfo = GetFieldInfo(target.GetType(), memberName);
			if (fieldInfo != null)
			{
				return fieldInfo.GetValue(target);
			}

			var propInfo = GetPropertyInfo(target.GetType(), memberName);
			if (propInfo != null)
			{
				return propInfo.GetValue(target, null);
			}

			string message = string.Format("[SerializationException] {0} 沒有成員 {1}",
				target.GetType().ToString(),
				memberName);
			throw new SerializationException(message);


		}


		/// <summary>
		/// Writes in the same field-then-property order as GetField. PropertyInfo.SetValue also
		/// reaches private setters, which is how the data classes' private-set properties get
		/// filled.
		/// </summary>
		public static void SetField<T>(T target, string memberName, object value)
		{
			var fieldInfo = GetFieldInfo(target.GetType(), memberName);
			if (fieldInfo != null)
			{
				fieldInfo.SetValue(target, value);
				return;
			}


			var propInfo = GetPropertyInfo(target.GetType(), memberName);
			if (propInfo != null)
			{
				propInfo.SetValue(target, value, null);
				return;
			}

			string message = string.Format("[SerializationException] {0} 沒有成員 {1}",
				target.GetType().ToString(),
				memberName);
			throw new SerializationException(message);


		}
	}
}

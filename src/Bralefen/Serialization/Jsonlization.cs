/*
 * Turns Jsonlizable objects, lists and primitive values into JSONObject trees and text, and fills
 * existing objects back from such trees. A Jsonlizable names its members by adding member lambdas
 * to a JsonlizationInfo, a FIFO queue that both directions drain. Each member is then read or
 * written through ReflectionHelper and passed to the generic entry point. That entry point picks a
 * typed overload by runtime type, or uses JsonlizeList or DejsonlizeList for a List<T>. Readers
 * fill the instances the caller supplies, and a JSON key that is absent leaves its member
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace Bralefen.Serialization
{
	using Bralefen.Serialization.Detail;

	public class Jsonlization
	{

		/// <summary>
		/// The root only wraps the single unnamed child, so cutting the first and last characters
		/// of its printed text leaves the child object's own JSON.
		/// </summary>
		public static string Jsonlize(Jsonlizable value)
		{
			JSONObject json = new JSONObject();
			Jsonlize(json, string.Empty, value);

			string result = json.print();
			return result.Substring(1, result.Length - 2);
		}

		public static void Jsonlize<T>(JSONObject jsonObject, string name, T value)
		{
			// A null becomes an explicit JSON null node. It is appended without a name when name
			// is empty, as inside an array, and otherwise added as a named field.
			if (value == null)
			{
				JSONObject nullObject = new JSONObject(JSONObject.Type.NULL);
				if (name.Length == 0)
				{
					jsonObject.Add(nullObject);
				}
				else
				{
					jsonObject.AddField(name, nullObject);
				}
				return;
			}

			var obj = value.GetType();

			// Matching the short type name catches any List<T>; its element type is then bound
			// into JsonlizeList through MakeGenericMethod.
			if ("List`1" == obj.Name)
			{
				var elementType = obj.GetGenericArguments()[0];
				var method = ReflectionHelper.GetJsonlizationMethod("JsonlizeList");
				method = method.MakeGenericMethod(new Type[] { elementType });
				object[] args = new object[] { jsonObject, name, value };
				method.Invoke(null, args);
			}
			else
			{
				// Any other type goes to the Jsonlize overload whose value parameter fits its
				// runtime type; if there is none, a SerializationException is thrown.
				var method = ReflectionHelper.GetJsonlizationMethod(obj, "Jsonlize");
				var val = obj.IsEnum ? Activator.CreateInstance(Enum.GetUnderlyingType(obj)) : value;
				val = value;
				object[] args = new object[] { jsonObject, name, val };
				method.Invoke(null, args);
			}

		}

		/// <summary>
		/// Small integer types widen to int and share the int writer.
		/// </summary>
		public static void Jsonlize(JSONObject jsonObject, string name, sbyte value)
		{
			Jsonlize(jsonObject, name, (int)value);
		}

		public static void Jsonlize(JSONObject jsonObject, string name, short value)
		{
			Jsonlize(jsonObject, name, (int)value);
		}


		public static void Jsonlize(JSONObject jsonObject, string name, int value)
		{
			if (name.Length == 0)
			{
				jsonObject.AddField(value);
			}
			else
			{
				jsonObject.AddField(name, value);
			}
		}

		public static void Jsonlize(JSONObject jsonObject, string name, byte value)
		{
			 Jsonlize(jsonObject, name, (int)value);
		}

		public static void Jsonlize(JSONObject jsonObject, string name, ushort value)
		{
			 Jsonlize(jsonObject, name, (int)value);
		}

		/// <summary>
		/// The cast is unchecked by default, so a uint above 2147483647 wraps; for example,
		/// 4294967295 is written as -1.
		/// </summary>
		public static void Jsonlize(JSONObject jsonObject, string name, uint value)
		{
			Jsonlize(jsonObject, name, (int)value);
		}

		public static void Jsonlize(JSONObject jsonObject, string name, float value)
		{
			if (name.Length == 0)
			{
				jsonObject.AddField(value);
			}
			else
			{
				jsonObject.AddField(name, value);
			}
		}

		public static void Jsonlize(JSONObject jsonObject, string name, double value)
		{
			 // Narrowing to float drops any digits beyond float precision.
			 Jsonlize(jsonObject, name, (float)value);
		}

		public static void Jsonlize(JSONObject jsonObject, string name, bool value)
		{
			if (name.Length == 0)
			{
				jsonObject.AddField(value);
			}
			else
			{
				jsonObject.AddField(name, value);
			}
		}

		/// <summary>
		/// Unlike the number and bool writers, this one has no unnamed branch, so the value is
		/// always added under name.
		/// </summary>
		public static void Jsonlize(JSONObject jsonObject, string name, string value)
		{
			jsonObject.AddField(name, value);
		}

		public static void Jsonlize(JSONObject jsonObject, string name, Jsonlizable value)
		{
			JsonlizationInfo info = new JsonlizationInfo();
			// At this point GetObjectData only queues member descriptions; the values are read
			// afterwards, by name.
			value.GetObjectData(info);

			JSONObject child = new JSONObject(JSONObject.Type.OBJECT);
			if (name.Length == 0)
			{
				jsonObject.Add(child);
			}
			else
			{
				jsonObject.AddField(name, child);
			}

			JsonlizationInfoPair pair;
			// Pairs come out in the order GetObjectData added them. A value that already has the
			// member's type passes through Convert.ChangeType unchanged.
			while (info.TakeValue(out pair))
			{
				var val = ReflectionHelper.GetField<Jsonlizable>(value, pair.name);
				var temp = Convert.ChangeType(val, pair.type);

				// temp is typed as object, so this call binds to the generic Jsonlize<T>, which
				// dispatches on the runtime type.
				Jsonlize(child, pair.jsonName, temp);
			}
		}


		/// <summary>
		/// The array is always added as a named field, and each element is appended without a name
		/// through the generic writer.
		/// </summary>
		static void JsonlizeList<T>(JSONObject jsonObject, string name, List<T> values)
		{
			JSONObject list = new JSONObject(JSONObject.Type.ARRAY);
			jsonObject.AddField(name, list);
			foreach (var i in values)
			{
				Jsonlize(list, string.Empty, i);
			}

		}





		/// <summary>
		/// value must be a non-null instance, because its runtime type decides the reader. A
		/// Jsonlizable is filled member by member in place rather than replaced.
		/// </summary>
		public static void Dejsonlize<T>(string jsonString, ref T value)
		{
			JSONObject jsonObject = new JSONObject(jsonString);

			if (value is Jsonlizable)
			{
				var temp = value as Jsonlizable;
				Dejsonlize(jsonObject, ref temp);
			}
			else
			{
				Dejsonlize(jsonObject, ref value);
			}
		}

		static void Dejsonlize<T>(JSONObject jsonObject, ref T value)
		{
			try
			{
				var obj = value.GetType();

				if ("List`1" == obj.Name)
				{
					var elementType = obj.GetGenericArguments()[0];

					var method = ReflectionHelper.GetJsonlizationMethod("DejsonlizeList");
					method = method.MakeGenericMethod(new Type[] { elementType });
					// The list is passed by ref, so reflection writes the result back into
					// args[1]. Items already in the list are kept, and new ones are appended.
					object[] args = new object[] { jsonObject, value };
					method.Invoke(null, args);
					value = (T)(args[1]);
				}
				else if (value is Jsonlizable)
				{
					var temp = value as Jsonlizable;
					Dejsonlize(jsonObject, ref temp);
					value = (T)temp;
				}
				else
				{
					var method = ReflectionHelper.GetDejsonlizationMethod(obj, "Dejsonlize");


					// An enum starts as zero of its underlying type so that the argument matches
					// the ref parameter. The boxed result in args[1] then unboxes to the enum T.
					var val = obj.IsEnum ? Activator.CreateInstance(Enum.GetUnderlyingType(obj)) : value;
					object[] args = new object[] { jsonObject, val };
					method.Invoke(null, args);
					value = (T)(args[1]);
				}
			}
			catch (TargetInvocationException ex)
			{
				// Reflection wraps any exception thrown inside the invoked method. A
				// SerializationException is unwrapped so callers see it directly; any other
				// exception propagates still wrapped.
				if (ex.InnerException is SerializationException)
				{
					throw (ex.InnerException as SerializationException);
				}
				else
				{
					throw;
				}
			}

		}


		/// <summary>
		/// The number readers narrow the node's numeric value n with explicit casts.
		/// </summary>
		public static void Dejsonlize(JSONObject jsonObject, ref sbyte value)
		{
			value = (sbyte)jsonObject.n;
		}

		public static void Dejsonlize(JSONObject jsonObject, ref short value)
		{
			value = (short)jsonObject.n;
		}

		public static void Dejsonlize(JSONObject jsonObject, ref int value)
		{
			value = (int)jsonObject.n;
		}

		public static void Dejsonlize(JSONObject jsonObject, ref byte value)
		{
			value = (byte)jsonObject.n;
		}

		public static void Dejsonlize(JSONObject jsonObject, ref ushort value)
		{
			value = (ushort)jsonObject.n;
		}

		public static void Dejsonlize(JSONObject jsonObject, ref uint value)
		{
			value = (uint)jsonObject.n;
		}

		public static void Dejsonlize(JSONObject jsonObject, ref float value)
		{
			value = (float)jsonObject.n;
		}

		public static void Dejsonlize(JSONObject jsonObject, ref double value)
		{
			value = (double)jsonObject.n;
		}

		public static void Dejsonlize(JSONObject jsonObject, ref bool value)
		{
			value = jsonObject.b;
		}

		public static void Dejsonlize(JSONObject jsonObject, ref string value)
		{
			value = jsonObject.str;
		}

		public static void Dejsonlize(JSONObject jsonObject, ref Jsonlizable value)
		{
			JsonlizationInfo info = new JsonlizationInfo();
			value.GetObjectData(info);

			JsonlizationInfoPair pair;
			while (info.TakeValue(out pair))
			{
				// If the key is missing from the JSON, the member is skipped and keeps its current
				// value.
				JSONObject child = jsonObject[pair.jsonName];
				if (child != null)
				{
					var val = ReflectionHelper.GetField<Jsonlizable>(value, pair.name);

					var temp = Convert.ChangeType(val, pair.type);
					// A null member, such as an unset string or nested object, gets an empty
					// string or a new instance from the parameterless constructor, so the reader
					// has something to fill.
					if (temp == null)
					{
						temp = pair.type == typeof(string) ? string.Empty : Activator.CreateInstance(pair.type);
					}


					// The generic reader fills temp. Writing it back afterwards is required,
					// because a value-type member was boxed into a copy.
					Dejsonlize(child, ref temp);

					ReflectionHelper.SetField(value, pair.name, temp);
				}
			}
		}


		static void DejsonlizeList<T>(JSONObject jsonObject, ref List<T> values)
		{
			foreach (JSONObject i in jsonObject.list)
			{
				// Each element is created with its parameterless constructor before it is filled,
				// so T needs one.
				var target = (T)Activator.CreateInstance(typeof(T));
				Dejsonlize(i, ref target);

				values.Add(target);
			}
		}


		/// <summary>
		/// 這個function僅處理json第一層,不遞歸
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="jsonObject"></param>
		/// <param name="queryString"></param>
		/// <param name="obj"></param>
		/// <returns>是否有此key</returns>
		public static bool SimpleDejsonlize<T>(JSONObject jsonObject, string queryString, ref T obj)
		{
			// Only a key at this level is looked up; returning false leaves obj unchanged.
			var childObject = jsonObject[queryString];
			if (childObject == null)
			{
				return false;
			}

			 // A Jsonlizable is filled in place. Anything else goes through the generic reader,
			 // which needs obj to be non-null.
			 var dejsonlizable = obj as Jsonlizable;
			if (dejsonlizable != null)
			{
				Dejsonlize(childObject, ref dejsonlizable);
			}
			else
			{
				Dejsonlize(childObject,ref obj);
			}

			return true;
		}
	}

	/// <summary>
	/// Describes one registered member. name is used for reflection and type is the member's
	/// declared type; jsonName is the JSON key and defaults to name.
	/// </summary>
	public class JsonlizationInfoPair
	{
		public JsonlizationInfoPair(string name, Type type, string jsonName)
		{
			this.name = name;
			this.type = type;
			this.jsonName = jsonName;
		}

		public JsonlizationInfoPair(string name, Type type)
			: this(name, type, name)
		{
		}

		/// <summary>
		/// A readable summary, for example "(score:System.Int32:points)".
		/// </summary>
		public string info
		{
			get
			{
				return string.Format("({0}:{1}:{2})", name, type, jsonName);
			}
		}

		public string name { get; set; }
		public Type type { get; set; }
		public string jsonName { get; set; }
	}

	/// <summary>
	/// Collects member descriptions from GetObjectData in call order. TakeValue removes them, so
	/// one instance can be walked only once.
	/// </summary>
	public class JsonlizationInfo
	{
		private Queue<JsonlizationInfoPair> m_datas = new Queue<JsonlizationInfoPair>();

		public JsonlizationInfo()
		{
			rootName = string.Empty;
		}


		public string rootName { internal get; set; }

		/// <summary>
		/// The lambda body must be a plain member access such as () =&gt; score; any other shape
		/// fails the MemberExpression cast with InvalidCastException.
		/// </summary>
		public void AddValue<T>(Expression<Func<T>> expr)
		{
			var lambdaExpression = (LambdaExpression)expr;
			var memberExpression = (MemberExpression)lambdaExpression.Body;

			string name = memberExpression.Member.Name;
			// This is the member's declared type, not the runtime type of its current value.
			Type type = memberExpression.Type;

			m_datas.Enqueue(new JsonlizationInfoPair(name, type));
		}

		/// <summary>
		/// Works like the one-argument form but stores jsonName as the key; for example, member
		/// score is written as "points".
		/// </summary>
		public void AddValue<T>(Expression<Func<T>> expr, string jsonName)
		{
			var lambdaExpression = (LambdaExpression)expr;
			var memberExpression = (MemberExpression)lambdaExpression.Body;

			string name = memberExpression.Member.Name;
			Type type = memberExpression.Type;

			m_datas.Enqueue(new JsonlizationInfoPair(name, type, jsonName));
		}

		/// <summary>
		/// Once the queue is empty this returns false with a null pair, which ends the callers'
		/// while loops.
		/// </summary>
		public bool TakeValue(out JsonlizationInfoPair pair)
		{
			if (m_datas.Count == 0)
			{
				pair = null;
				return false;
			}

			pair = m_datas.Dequeue();
			return true;
		}
	}
}

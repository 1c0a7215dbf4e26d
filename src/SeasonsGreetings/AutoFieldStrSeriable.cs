/*
 * Writes every instance field of a subclass into a Command stream and reads them back in the same
 * order by reflection. Serialize passes each field value to toCommand, which picks a writer by the
 * value's runtime type, and Unserialize fills each field from _toValue, which picks the matching
 * reader by the field's declared type. The two sides line up only because both walk the same
 * GetFields list and each supported type has a write and a read of the same width. Lists go out as
 * a 16-bit count followed by their elements, and fields of a type that directly derives from this
 * class are written in place by recursion.
 */
using UnityEngine;
using Bralefen.Common;
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;

namespace SeasonsGreetings{
	public class AutoFieldStrSeriable
	{
		//--------------------------------
		// 序列化所有实例域
		//--------------------------------
		public virtual void Serialize(Command cmd)
		{
			// A null field value has no runtime type, so toCommand throws on it when it calls
			// GetType.
			FieldInfo[] infos = this.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
			
			foreach(var info in infos)
			{
				toCommand(info.GetValue(this), cmd);
			}
		}
		
		//---------------------------------
		// 反序列化所有实例域
		//---------------------------------
		public virtual void Unserialize(Command cmd)
		{
			FieldInfo[] infos = this.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
			
			foreach(var info in infos)
			{
				// Each read consumes bytes from cmd, so a field whose value had a different
				// runtime type than its declared type when written would shift every later field.
				info.SetValue(this,_toValue(cmd,info.FieldType));
			}
		}
		
		static object _toValue(Command src, Type type)
		{
			try{
				if(type == typeof(System.String))
				{
					// Strings use the wide format on both sides; changing it here needs the same
					// change in toCommand.
					return src.ReadString(Bralefen.Serialization.StringType.WIDE);
				}
				else if(type == typeof(System.Int16))
				{
					return src.ReadInt16();
				}
				else if(type == typeof(System.Int32))
				{
					return src.ReadInt32();
				}
				else if(type == typeof(System.Int64))
				{
					throw new System.Exception("unserialize unsupport type int 64");
				}
				else if(type == typeof(System.UInt16))
				{
					return src.ReadUint16();
				}
				else if(type == typeof(System.UInt32))
				{
					return src.ReadUint32();
				}
				else if(type == typeof(System.UInt64))
				{
					throw new System.Exception("unserialize unsupport type uint 64");
				}
				else if(type == typeof(System.Single))
				{
					return src.ReadFloat();
				}
				else if(type == typeof(System.Double))
				{
					return src.ReadDouble();
				}
				else if(type == typeof(System.Byte))
				{
					return src.ReadUint8();
				}
				else if(type == typeof(System.SByte))
				{
					return src.ReadInt8();
				}
				else if(type == typeof(System.Char))
				{
					// A char travels as one byte. On write, unchecked keeps only the low byte, so
					// 0x4E2D goes out as 0x2D. On read, the byte comes back as a char from 0 to 255.
					return (System.Char)(System.Byte)src.ReadInt8();
				}
				else if(type == typeof(System.Boolean))
				{
					return src.ReadBoolean();
				}
				else if(type.IsArray)
				{
					throw new System.Exception("unserialize unsupport type array");
				}
				else if(type.IsGenericType)
				{
					// 仅支持泛型中带List
					if(type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
					{
						// The count is the 16-bit value toCommand writes first, so a list holds at
						// most 65535 elements; a larger list makes Convert.ToUInt16 throw when
						// writing.
						UInt16 cnt = src.ReadUint16();
					
						Type genericType = type.GetGenericArguments()[0];
						Type listType = typeof(System.Collections.Generic.List<>).MakeGenericType(genericType);
						object list = Activator.CreateInstance(listType);
						
						MethodInfo curMethod = list.GetType().GetMethod("Add");
						object[] par = new object[1];
						
						for(int i = 0; i < cnt ; i++)
						{
							try{
								// Elements are read by the same rules as fields, so a list of
								// lists or of direct subclasses nests by recursion.
								par[0] = _toValue(src,genericType);
								curMethod.Invoke(list,par);
							}catch(System.Exception e)
							{
								SGGameLog.Error("unserialize failed! type: " + genericType);
								throw e;
							}
						}
						return list;
					}
				}
				else if(type.BaseType == typeof(AutoFieldStrSeriable))
				{
					object obj = Activator.CreateInstance(type);
					var serializableObj = obj as AutoFieldStrSeriable;
					serializableObj.Unserialize(src);
					return obj;
				}
			}catch(System.Exception e)
			{
				throw e;
			}
			
			// Generic types other than List<T> also reach this exception.
			throw new System.Exception(string.Format("serialize unknown type: {0}",type));
		}
		
		public static void toCommand(System.Object obj, Command cmd)
		{
			try{
				var type = obj.GetType();
				
				if(type.IsGenericType)
				{
					// 仅支持泛型中带List
					if(type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
					{
						System.Collections.IList list = obj as System.Collections.IList;
						// Example: a List<short> holding 3 and 7 is written as the count 2
						// followed by two Int16 values.
						cmd.WriteUint16(Convert.ToUInt16(list.Count));
						for(int i = 0 ; i < list.Count ; i++)
						{
							toCommand(list[i],cmd);
						}
					}
				}
				else if(type.IsArray)
				{
					throw new System.Exception("serialize failed, unsupport type: Array");
				}
				else if(type.BaseType == typeof(AutoFieldStrSeriable))
				{
					var serializableObj = obj as AutoFieldStrSeriable;
					serializableObj.Serialize(cmd);
				}
				else if(type == typeof(System.String))
				{
					cmd.WriteString((String)obj, Bralefen.Serialization.StringType.WIDE);
				}
				else if(type == typeof(System.Boolean))
				{
					cmd.WriteBoolean((Boolean)obj);
				}
				else if(type == typeof(System.Int32))
				{
					cmd.WriteInt32((System.Int32)obj);
				}
				else if(type == typeof(System.Int16))
				{
					cmd.WriteInt16((System.Int16)obj);
				}
				else if(type == typeof(System.UInt16))
				{
					cmd.WriteUint16((System.UInt16)obj);
				}
				else if(type == typeof(System.UInt32))
				{
					cmd.WriteUint32((System.UInt32)obj);
				}
				else if(type == typeof(Single))
				{
					cmd.WriteFloat((Single)obj);
				}
				else if(type == typeof(Double))
				{
					cmd.WriteDouble((Double)obj);
				}
				else if(type == typeof(System.Byte))
				{
					cmd.WriteUint8((System.Byte)obj);
				}
				else if(type == typeof(System.Char))
				{
					cmd.WriteInt8(unchecked((SByte)(Char)obj));
				}
				else if(type == typeof(SByte))
				{
					cmd.WriteInt8((SByte)obj);
				}
				else
				{
					// Int64, UInt64 and any other unlisted type end here, matching the exceptions
					// in _toValue.
					throw new System.Exception(string.Format("serialize failed!, unsupport type({0})",type.ToString()));
				}
			}catch(System.Exception e)
			{
				throw e;
			}
		}
	}
}

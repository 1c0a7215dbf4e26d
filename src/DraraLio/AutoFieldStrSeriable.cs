/*
 * Turns the instance fields of a subclass into a series of typed writes on a Command, and reads
 * them back in the same order. Serialize walks the fields found by reflection and hands each value
 * to toCommand. toCommand picks a write call by runtime type and recurses into List<T> items and
 * nested AutoFieldStrSeriable objects. Unserialize walks the same field list and asks _toValue for
 * a value of each declared field type. No names or type tags are written, so a stream can only be
 * read back by the same type, in the same field order, that wrote it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Bralefen;
using Bralefen.Common;
using Bralefen.Serialization;
using System.Reflection;

namespace DraraLio
{
	/// <summary>
	/// auto scan all instance fields and write their values into command,
	/// or read their values back from command.
	/// 
	/// we don't support:  *class, *enum, *dictionary, *array
	/// </summary>
	public class AutoFieldStrSeriable
	{
		public virtual void Serialize(Command cmd)
		{
			// Public and non-public instance fields are both taken. The order of this array is the
			// wire format, because each field writes only its value.
			FieldInfo[] fis = this.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
			foreach (FieldInfo fi in fis)
			{
				// A null field value, such as an unset string, makes toCommand throw, because it
				// reads the runtime type first.
				toCommand(fi.GetValue(this), cmd);
			}
		}

		public virtual void Unserialize(Command cmd)
		{
			FieldInfo[] fis = this.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
			foreach (FieldInfo fi in fis)
			{

				// Reads are chosen by the declared field type, not by anything in the stream, so
				// each read must consume exactly what the matching write produced. A type with no
				// branch in _toValue throws and stops the whole read.
				fi.SetValue(this, _toValue(cmd, fi.FieldType));

			}
		}

        /// <summary>
        /// Maps a declared type to one read on the Command and returns the value boxed. Types with
        /// no branch fall through to the exception at the end, including generic types other than
        /// List&lt;T&gt; and classes whose direct base is not AutoFieldStrSeriable.
        /// </summary>
        private static object _toValue(Command src, Type type)
        {
            try
            {
                if (type == typeof(string))
                {
                    return src.ReadString(StringType.WIDE);
                }
                else if (type == typeof(short))
                {
                    return src.ReadInt16();
                }
                else if (type == typeof(int))
                {
                    return src.ReadInt32();
                }
                else if (type == typeof(long))
                {
                    // 64-bit integers are rejected on read, and toCommand has no branch for them
                    // either.
                    throw new Exception("unserialize unsupport type int 64");
                }
                else if (type == typeof(ushort))
                {
                    return src.ReadUint16();
                }
                else if (type == typeof(uint))
                {
                    return src.ReadUint32();
                }
                else if (type == typeof(ulong))
                {
                    throw new Exception("unserialize unsupport type uint 64");
                }
                else if (type == typeof(float))
                {
                    return src.ReadFloat();
                }
                else if (type == typeof(double))
                {
                    return src.ReadDouble();
                }
                else if (type == typeof(byte))
                {
                    return src.ReadUint8();
                }
                else if (type == typeof(sbyte))
                {
                    return src.ReadInt8();
                }
                else if (type == typeof(char))
                {
                    // A char travels as one byte, so values from 0 to 255 come back unchanged.
                    return (char)(byte)src.ReadInt8();
                }
                else if (type == typeof(bool))
                {
                    return src.ReadBoolean();
                }
                else if (type.IsArray)
                {
                    throw new Exception("unserialize unsupport type array");
                }
                else if (type.IsGenericType)
                {
                    if (type.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        // Lists travel as an unsigned 16-bit count followed by the items. Example:
                        // a List<int> holding three items reads a count of 3, then three 32-bit
                        // values.
                        ushort count = src.ReadUint16();
                        Type itemType = type.GetGenericArguments()[0];
                        Type lstType = typeof(List<>).MakeGenericType(new Type[] { itemType });
                        object obj = Activator.CreateInstance(lstType);
                        // The list is built and filled by reflection because the item type is
                        // known only at run time. Add is looked up once and reused for every item,
                        // with the same one-slot argument array.
                        MethodInfo method = obj.GetType().GetMethod("Add");
                        object[] param = new object[1];

                        for (int i = 0; i < count; i++)
                        {
                            try
                            {
                                param[0] = _toValue(src, itemType);
                                method.Invoke(obj, param);
                            }
                            catch (Exception error)
                            {
                                // Logs the item type before rethrowing, so a failure inside nested
                                // lists names the innermost type that failed.
                                MGGameLog.Error("unserialize failed! type: " + itemType + ", error:" + error.Message);
                                throw error;
                            }
                        }

                        return obj;
                    }
                }
                else if (type.BaseType == typeof(AutoFieldStrSeriable))
                {
                    // Reached only when the direct base type is AutoFieldStrSeriable, so a class
                    // two levels down falls through to the unknown-type exception. CreateInstance
                    // needs a public parameterless constructor. The new object then reads its own
                    // fields from the current stream position.
                    object obj = Activator.CreateInstance(type);
                    AutoFieldStrSeriable subSrc = obj as AutoFieldStrSeriable;
                    subSrc.Unserialize(src);
                    return obj;
                }
            }
            catch (Exception error)
            {
                throw error;
            }

            throw new Exception(string.Format("serialize unknown type: {0}", type));
        }

		/// <summary>
		/// Writes one value chosen by its runtime type, so what it writes must match what _toValue
		/// reads for the field's declared type.
		/// </summary>
		public static void toCommand(object obj, Command cmd)
		{

			try
			{
				Type objType = obj.GetType();
				
				if (objType.IsGenericType)
				{
					if (objType.GetGenericTypeDefinition() == typeof(List<>))
					{
						IList list = obj as IList;
						// Convert.ToUInt16 throws an OverflowException for more than 65535 items,
						// so an oversized list fails here rather than writing a wrapped count.
						cmd.WriteUint16(Convert.ToUInt16(list.Count));

						for (int i = 0; i < list.Count; i++)
						{
							// Each item goes through the same dispatch, so lists of lists or of
							// nested serializable objects are written recursively.
							toCommand(list[i], cmd);
						}
					}

				}
				else if (objType.IsArray)
				{
					throw new Exception("serialize failed, unsupport type: Array");
				}
				else if (objType.BaseType == typeof(AutoFieldStrSeriable))
				{
					AutoFieldStrSeriable autoCmd = obj as AutoFieldStrSeriable;
					autoCmd.Serialize(cmd);
				}
				else if (objType == typeof(string))
				{
					cmd.WriteString((string)obj, StringType.WIDE);
				}
				else if (objType == typeof(bool))
				{
					cmd.WriteBoolean((bool)obj);
				}
				else if (objType == typeof(int))
				{
					cmd.WriteInt32((int)obj);
				}
				else if (objType == typeof(Int16))
				{
					cmd.WriteInt16((Int16)obj);
				}
				else if (objType == typeof(UInt16))
				{
					cmd.WriteUint16((UInt16)obj);
				}
				else if (objType == typeof(uint))
				{
					cmd.WriteUint32((uint)obj);
				}
				else if (objType == typeof(float))
				{
					cmd.WriteFloat((float)obj);
				}
				else if (objType == typeof(double))
				{
					cmd.WriteDouble((double)obj);
				}
				else if (objType == typeof(byte))
				{
					cmd.WriteUint8((byte)obj);
				}
				else if (objType == typeof(char))
				{
					// A char is narrowed to one signed byte, matching the one-byte read in
					// _toValue.
					cmd.WriteInt8((sbyte)(char)obj);
				}
				else if (objType == typeof(sbyte))
				{
					cmd.WriteInt8((sbyte)obj);
				}
				else
				{
					throw new Exception(string.Format("serialize failed!, unsupport type({0})", objType.ToString()));
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}
	}

}

/*
 * Reads and writes objects to a Stream in a compact binary layout. Primitives use fixed sizes
 * through BinaryWriter and BinaryReader. Strings use one of several encodings, with either a short
 * length prefix or a fixed padded width. Lists carry a short count and arrays carry no count.
 * Serializable and GtSerializable types register their fields through GetObjectData into a
 * SerializationInfo queue, which Serializer walks in order, reaching per-type overloads by
 * reflection; reading must see the same registration order as writing. GtSerializable records also
 * skip bytes to keep fields aligned, and all string work needs the static stringEncoding set
 * first.
 */
using Bralefen.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Bralefen.Serialization
{
    /// <summary>
    /// Describes one registered field: its member name, declared type, fixed byte width for
    /// strings, and string encoding choice.
    /// </summary>
    public class SerializationInfoPair
    {
        /// <summary>
        /// Reachable only through the public constructors below, which default length to 0 and
        /// stringType to NONE when they do not supply them.
        /// </summary>
        SerializationInfoPair(string name, Type type, short length, StringType stringType)
        {
            this.name = name;
            this.type = type;
            this.length = length;
            this.stringType = stringType;
        }
        public SerializationInfoPair(string name, Type type) : this(name, type, 0, StringType.NONE) { }
        /// <summary>
        /// A short length passed by AddValue binds here, because short converts implicitly to long
        /// but not to StringType; the value is narrowed back to short, so lengths above 32767 wrap.
        /// </summary>
        public SerializationInfoPair(string name, Type type, long length) : this(name, type, (short)length, StringType.NONE) { }
        public SerializationInfoPair(string name, Type type, StringType stringType) : this(name, type, 0, stringType) { }
        /// <summary>
        /// The recorded type is fixed to string whatever the member's own type is.
        /// </summary>
        public SerializationInfoPair(string name, short length, StringType stringType) : this(name, typeof(string), length, stringType) { }

        /// <summary>
        /// Appears in the exception messages below; for example, a field named items of type
        /// List&lt;int&gt; gives (items:System.Collections.Generic.List`1[System.Int32]).
        /// </summary>
        public string info { get { return string.Format("({0}:{1})", name, type); } }

        public string name { get; set; }
        public Type type { get; set; }
        public short length { get; set; }
        public StringType stringType { get; set; }
    }

    /// <summary>
    /// Queue of field descriptors filled by GetObjectData and consumed once by Serializer, so the
    /// first field added is the first written or read.
    /// </summary>
    public class SerializationInfo
    {
        Queue<SerializationInfoPair> m_datas = new Queue<SerializationInfoPair>();

        /// <summary>
        /// The lambda must be a bare member access such as () =&gt; id; any other body fails the
        /// MemberExpression cast with InvalidCastException. The member name is later handed to the
        /// reflection helpers to get and set the field.
        /// </summary>
        public void AddValue<T>(System.Linq.Expressions.Expression<Func<T>> expr)
        {
            var body = (System.Linq.Expressions.MemberExpression)expr.Body;
            var name = body.Member.Name;
            var type = body.Type;
            m_datas.Enqueue(new SerializationInfoPair(name, type));
        }
        /// <summary>
        /// 僅支援固定字串長度的序列化
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="expr"></param>
        /// <param name="length"></param>
        public void AddValue<T>(System.Linq.Expressions.Expression<Func<T>> expr, short length)
        {
            var body = (System.Linq.Expressions.MemberExpression)expr.Body;
            var name = body.Member.Name;
            var type = body.Type;
            m_datas.Enqueue(new SerializationInfoPair(name, type, length));
        }
        /// <summary>
        /// 這裡指的stringType是以unicode轉ubyte array的方式
        /// 換言之，在unity(utf16)的內部它還是一次儲存兩個bytes
        /// 只是在傳輸的過程中只需傳送一個byte
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="expr"></param>
        /// <param name="stringType"></param>
        public void AddValue<T>(System.Linq.Expressions.Expression<Func<T>> expr, StringType stringType)
        {
            var body = (System.Linq.Expressions.MemberExpression)expr.Body;
            var name = body.Member.Name;
            var type = body.Type;
            m_datas.Enqueue(new SerializationInfoPair(name, type, stringType));
        }
        /// <summary>
        /// 這裡指的stringType是以unicode轉ubyte array的方式
        /// 換言之，在unity(utf16)的內部它還是一次儲存兩個bytes
        /// 只是在傳輸的過程中只需傳送一個byte
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="expr"></param>
        /// <param name="stringType"></param>
        /// <param name="length"></param>
        public void AddValue<T>(System.Linq.Expressions.Expression<Func<T>> expr, StringType stringType, short length)
        {
            var body = (System.Linq.Expressions.MemberExpression)expr.Body;
            var name = body.Member.Name;
            // Uses the string-typed constructor, so the recorded type is string even when T is
            // not; both the width and the encoding are kept for the fixed-width path.
            m_datas.Enqueue(new SerializationInfoPair(name, length, stringType));
        }
        /// <summary>
        /// 序列化只關心順序與重複資料，因此不提供索引
        /// </summary>
        /// <param name="pair"></param>
        public bool TakeValue(out SerializationInfoPair pair)
        {
            // Dequeues, so each SerializationInfo can be walked only once; once empty it returns
            // false with a null pair.
            if (0 == m_datas.Count)
            {
                pair = null;
                return false;
            }

            pair = m_datas.Dequeue();
            return true;
        }
    }

    /// <summary>
    /// Static entry point for both directions. Each overload works at the stream's current
    /// position, and the writers and readers it creates are not disposed, so the stream stays open.
    /// </summary>
    public static class Serializer
    {
        #region 處理解序列化時的Alignment

        /// <summary>
        /// The largest boundary AdjustGtAlignment pads to, and the size SizeOfType assumes for
        /// types it does not list.
        /// </summary>
        const int MAX_ALIGNMENT = 4;

        #endregion


        #region 針對已宣告可解序列化(?)的物件進行序列化操作

        /// <summary>
        /// Generic dispatcher: the value's runtime type, not T, picks the concrete overload.
        /// Strings are rejected here because they need a StringType.
        /// </summary>
        public static void Serialize<T>(Stream stream, T value)
        {
            CheckValueIsNotNull(value);
            CheckValueIsNotString(value);
            Type type = value.GetType();

            try
            {
                // Matches any generic type whose simple name is List`1. The element type closes
                // the generic SerializeList, which writes a count before the elements.
                if ("List`1" == type.Name)
                {
                    Type valueType = type.GetGenericArguments()[0];
                    var method = Detail.ReflectionHelper.GetSerializationMethod("SerializeList");
                    method = method.MakeGenericMethod(valueType);

                    object[] paramers = { stream, value, StringType.NONE };
                    method.Invoke(null, paramers);
                }
                else
                {
                    // Looks up the Serialize overload for the runtime type by reflection and
                    // invokes it statically.
                    var method = Detail.ReflectionHelper.GetSerializationMethod(type, "Serialize", false);

                    //檢查是否為Enum並將其轉型基底型態
                    object new_value = (type.IsEnum) ? Convert.ChangeType(value, Enum.GetUnderlyingType(type)) : value;

                    // An enum arrives here as its underlying value, so an enum backed by byte, for
                    // example, is written as one byte by the byte overload.
                    object[] paramers = { stream, new_value };
                    method.Invoke(null, paramers);
                }
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                // Reflection wraps exceptions from the invoked overload in
                // TargetInvocationException. A SerializationException is unwrapped so callers can
                // catch it directly; anything else propagates still wrapped.
                if (e.InnerException is SerializationException)
                {
                    throw (SerializationException)e.InnerException;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The primitive overloads write each value at a fixed little-endian size: 1 byte for
        /// sbyte, byte and bool; 2 for short and ushort; 4 for int, uint and float; 8 for double.
        /// The null check never fails for these value types.
        /// </summary>
        public static void Serialize(Stream stream, sbyte value)
        {
            CheckValueIsNotNull(value);

            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(value);
        }

        public static void Serialize(Stream stream, short value)
        {
            CheckValueIsNotNull(value);

            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(value);
        }

        public static void Serialize(Stream stream, int value)
        {
            CheckValueIsNotNull(value);

            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(value);
        }

        public static void Serialize(Stream stream, byte value)
        {
            CheckValueIsNotNull(value);

            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(value);
        }

        public static void Serialize(Stream stream, ushort value)
        {
            CheckValueIsNotNull(value);

            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(value);
        }

        public static void Serialize(Stream stream, uint value)
        {
            CheckValueIsNotNull(value);

            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(value);
        }

        public static void Serialize(Stream stream, float value)
        {
            CheckValueIsNotNull(value);

            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(value);
        }

        public static void Serialize(Stream stream, double value)
        {
            CheckValueIsNotNull(value);

            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(value);
        }

        public static void Serialize(Stream stream, bool value)
        {
            CheckValueIsNotNull(value);

            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(value);
        }

        /// <summary>
        /// (自動產生字串長度)
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="value"></param>
        /// <param name="stringType"></param>
        public static void Serialize(Stream stream, string value, StringType stringType)
        {
            // Layout is a short length prefix followed by the encoded bytes; the short cast makes
            // the prefix wrap past 32767.
            CheckValueIsNotNull(value);

            //NOTE: !!!WIDE_UTF8!!! 先序列化代表字串長度的bytes數值
            if (stringType == StringType.WIDE_UTF8)
            {
                // For WIDE_UTF8 the prefix counts bytes, because the reader feeds it straight to
                // ReadBytes. For NARROW it counts the encoded bytes too; for WIDE, characters.
                var length = (short)Encoding.UTF8.GetByteCount(value);
                Serializer.Serialize(stream, length);
            }
            else
            {
                // CHAR_ARRAY also takes the character count, which equals its byte count since
                // each character becomes one byte. Example: WIDE "ab" writes prefix 2 and then 4
                // bytes, and the reader doubles 2 to 4.
                var length = (short)(StringType.NARROW == stringType ? EncodeString(value, stringType).Length : value.Length);
                Serializer.Serialize(stream, length);
            }

            SerializeString(stream, value, stringType);
        }

        public static void Serialize(Stream stream, char[] value, StringType stringType)
        {
            CheckValueIsNotNull(value);

            // Writes the encoded characters with no length prefix; the reader takes the count from
            // the size of the array it is given.
            SerializeString(stream, new string(value), stringType);
        }

        /// <summary>
        /// (指定固定字串長度)
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="value"></param>
        /// <param name="stringType"></param>
        /// <param name="length"></param>
        public static void Serialize(Stream stream, string value, StringType stringType, short length)
        {
            // Writes exactly length bytes when the encoding fits: the encoded bytes, then zero
            // padding. Example: CHAR_ARRAY "ab" with length 8 gives 2 bytes plus 6 zeros, and WIDE
            // "ab" gives 4 bytes plus 4 zeros.
            CheckValueIsNotNull(value);
            // This compares the character count, not the encoded size, so a 6-character WIDE
            // string passes a length of 8 yet writes 12 bytes and gets no padding.
            CheckStringLength(value, length);

            SerializeString(stream, value, stringType);

            //Padding for fixed length string, counted in the encoded bytes the reader takes
            var size = EncodeString(value, stringType).Length;
            if (length > size)
            {
                var gap = (short)(length - size);
                byte[] padding = new byte[gap];
                stream.Write(padding, 0, gap);
            }
        }

        public static void Serialize<T>(Stream stream, T[] values)
        {
            // Arrays carry no element count, so the reader must supply an array of the same
            // length.
            SerializeArray(stream, values, StringType.NONE);
        }

        public static void Serialize<T>(Stream stream, List<T> values)
        {
            // Lists are prefixed with a short element count.
            SerializeList(stream, values, StringType.NONE);
        }

        public static void Serialize(Stream stream, string[] values, StringType stringType)
        {
            SerializeArray(stream, values, stringType);
        }

        public static void Serialize(Stream stream, List<string> values, StringType stringType)
        {
            SerializeList(stream, values, stringType);
        }

        /// <summary>
        /// 序列化CS函式庫中MemoryStream，用於處理二次序列化 (由於目前只有Scoket協議有此需求，目前是限定封包不可超過2Bytes的範圍)
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="value"></param>
        public static void Serialize(Stream stream, MemoryStream value)
        {
            // The prefix is a ushort, so a buffer over 65535 bytes wraps it. ToArray copies the
            // whole buffer regardless of the source stream's Position.
            var length = (ushort)value.Length;
            Serializer.Serialize(stream, length);

            BinaryWriter writer = new BinaryWriter(stream);
            var memByteArr = value.ToArray();
            writer.Write(memByteArr);
        }

        public static void Serialize(Stream stream, DateTime value)
        {
            CheckValueIsNotNull(value);

            // Writes 7 bytes: the year as a ushort, then month, day, hour, minute and second as
            // one byte each; fractions of a second are dropped.
            BinaryWriter writer = new BinaryWriter(stream);
            var type = value;
            // DateTime.MinValue is written as year 1400 (1 + 1399), with the other parts
            // unchanged.
            if (DateTime.MinValue == value)
                type = type.AddYears(1399);
            writer.Write((ushort)type.Year);
            writer.Write((byte)type.Month);
            writer.Write((byte)type.Day);
            writer.Write((byte)type.Hour);
            writer.Write((byte)type.Minute);
            writer.Write((byte)type.Second);
        }

        public static void Serialize(Stream stream, Serializable value)
        {
            // Writes every field that GetObjectData registered, in registration order, with no
            // field names or separators, so the reader depends on the same order.
            CheckValueIsNotNull(value);

            SerializationInfo info = new SerializationInfo();
            value.GetObjectData(info);

            SerializationInfoPair pair;
            while (info.TakeValue(out pair))
            {
                Type type = pair.type;

                // Array fields are written element by element with no count; list fields get a
                // short count first.
                if (type.IsArray)
                {
                    SerializeArrayField(stream, pair, value);
                }
                else if ("List`1" == type.Name)
                {
                    SerializeListField(stream, pair, value);
                }
                else
                {
                    SerializeField(stream, pair, value);
                }
            }
        }

        public static void Serialize(Stream stream, GtSerializable value)
        {
            // Like the Serializable overload, but before each primitive or array element it skips
            // stream bytes to align it, and it writes strings at their fixed registered width.
            CheckValueIsNotNull(value);

            SerializationInfo info = new SerializationInfo();
            value.GetObjectData(info);

            SerializationInfoPair pair;
            while (info.TakeValue(out pair))
            {
                Type type = pair.type;

                if (type.IsArray)
                {
                    SerializeArrayField(stream, pair, value);
                }
                //不再支援List，請改用array，否則無法計算對齊
                else if (typeof(string) == type)
                {
                    // Strings get no alignment padding. A string registered without a width has
                    // length 0, so any non-empty value fails the length check.
                    object fieldVal = Detail.ReflectionHelper.GetField(value, pair.name);
                    var strVal = fieldVal as string;
                    Serialize(stream, strVal, pair.stringType, pair.length);
                }
                else
                {
                    SerializeField(stream, pair, value);
                }
            }
        }

        public static void Serialize(Stream stream, CustomizeSerializable value)
        {
            // The object writes itself; no info queue or alignment is involved.
            CheckValueIsNotNull(value);
            value.Serialize(stream);
        }

        public static void JSerialize(Stream stream, Jsonlizable value)
        {
            // Writes the JSON text wrapped in an object keyed by rootName, for example rootName
            // "user" and JSON {"a":1} give {"user":{"a":1}}. It goes out as UTF-8 with a short
            // byte-count prefix.
            CheckValueIsNotNull(value);

            //Serialize to json string
            string input = Jsonlization.Jsonlize(value);

            //擴展json標準：加上一個root標籤的名稱，以支援IE等瀏覽器
            JsonlizationInfo info = new JsonlizationInfo();
            value.GetObjectData(info);
            input = "{" + "\"" + info.rootName + "\":" + input + "}";

            //Apply serialize method of string to write into stream
            Serialize(stream, input, StringType.WIDE_UTF8);
        }


        //Recursion specialize

        static void SerializeArray<T>(Stream stream, T[] values, StringType stringType)
        {
            CheckValueIsNotNull(values);

            foreach (var value in values)
            {
                SerializeValue<T>(stream, value, stringType);
            }
        }

        static void SerializeArrayField<T>(Stream stream, SerializationInfoPair pair, T value)
        {
            // Reads the array by its registered name through reflection; inside a GtSerializable,
            // each element is aligned on its own before it is written.
            Array array = (Array)Detail.ReflectionHelper.GetField(value, pair.name);
            for (int i = 0; i < array.Length; ++i)
            {
                object element = array.GetValue(i);
                if (value is GtSerializable)
                {
                    AdjustGtAlignment(stream, element);
                }
                SerializeValue(stream, element, pair.stringType);
            }
        }

        static void SerializeList<T>(Stream stream, List<T> values, StringType stringType)
        {
            CheckValueIsNotNull(values);

            //序列化先存入List長度
            var length = (short)values.Count;
            // The count is written even for an empty list, so an empty list costs two bytes.
            Serializer.Serialize(stream, length);

            foreach (var value in values)
            {
                SerializeValue(stream, value, stringType);
            }
        }

        static void SerializeListField<T>(Stream stream, SerializationInfoPair pair, T value)
        {
            var list = Detail.ReflectionHelper.GetField(value, pair.name) as System.Collections.IList;

            //序列化先存入List長度
            var length = (short)list.Count;

            // GtSerializable owners are rejected before anything reaches the stream.
            if (value is GtSerializable)
            {
                string error = string.Format("[SerializationException] Gt 結構 {0}.{1} 不可以使用 List", value.GetType().ToString(), pair.info);
                throw new SerializationException(error);
            }

            Serializer.Serialize(stream, length);

            for (int i = 0; i < list.Count; ++i)
            {
                object element = list[i];
                if (value is GtSerializable)
                {
                    string error = string.Format("[SerializationException] Gt 結構 {0}.{1} 不可以使用 List", value.GetType().ToString(), pair.info);
                    throw new SerializationException(error);
                }
                SerializeValue(stream, element, pair.stringType);
            }
        }

        static void SerializeField<T>(Stream stream, SerializationInfoPair pair, T value)
        {
            // Reads the field by name; a GtSerializable owner first moves the stream to the
            // boundary that the field's size requires.
            object fieldVal = Detail.ReflectionHelper.GetField(value, pair.name);
            if (value is GtSerializable)
            {
                AdjustGtAlignment(stream, fieldVal);
            }
            SerializeValue(stream, fieldVal, pair.stringType);
        }

        static void SerializeString(Stream stream, string value, StringType stringType)
        {
            // Writes only the encoded bytes; callers decide whether a length prefix or padding
            // goes with them.
            var bytes = EncodeString(value, stringType);
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(bytes);
        }

        static void SerializeValue<T>(Stream stream, T value, StringType stringType)
        {
            // Strings need the StringType carried by the pair, so they take the string overload;
            // everything else goes through the generic dispatcher, which rejects strings.
            if (value is string)
                Serialize(stream, value as string, stringType);
            else
                Serialize<T>(stream, value);
        }

        #endregion


        #region 針對已宣告可解序列化(?)的物件進行解序列化操作

        public static void Deserialize<T>(Stream stream, ref T value)
        {
            // Mirror of the generic Serialize: the runtime type of the passed value picks the
            // overload, so value must be a non-null instance of the target type, and the result
            // comes back through the ref.
            CheckValueIsNotNull(value);
            CheckValueIsNotString(value);

            try
            {
                Type type = value.GetType();

                if ("List`1" == type.Name)
                {
                    Type valueType = type.GetGenericArguments()[0];
                    var method = Detail.ReflectionHelper.GetSerializationMethod("DeserializeList");
                    method = method.MakeGenericMethod(valueType);

                    object[] paramers = { stream, value, StringType.NONE };
                    method.Invoke(null, paramers);
                    // Reflection writes the ref result into the argument array, so it is read back
                    // from paramers[1]. DeserializeList replaces the list, so the caller receives
                    // a new instance.
                    value = (T)paramers[1];
                }
                else
                {
                    var method = Detail.ReflectionHelper.GetSerializationMethod(type, "Deserialize", true);

                    //檢查是否為Enum並將其轉型基底型態
                    object new_value = (type.IsEnum) ? Activator.CreateInstance(Enum.GetUnderlyingType(type)) : value;

                    // For an enum, a default of the underlying type is read and unboxed back to T
                    // afterwards; an int-backed enum, for example, reads four bytes.
                    object[] paramers = { stream, new_value };
                    method.Invoke(null, paramers);
                    value = (T)paramers[1];
                }
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                if (e.InnerException is SerializationException)
                {
                    throw (SerializationException)e.InnerException;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Each primitive reader consumes the same fixed size its writer produced, and BinaryReader
        /// throws EndOfStreamException when the stream runs out.
        /// </summary>
        public static void Deserialize(Stream stream, ref sbyte value)
        {
            CheckValueIsNotNull(value);

            BinaryReader reader = new BinaryReader(stream);
            value = reader.ReadSByte();
        }

        public static void Deserialize(Stream stream, ref short value)
        {
            CheckValueIsNotNull(value);

            BinaryReader reader = new BinaryReader(stream);
            value = reader.ReadInt16();
        }

        public static void Deserialize(Stream stream, ref int value)
        {
            CheckValueIsNotNull(value);

            BinaryReader reader = new BinaryReader(stream);
            value = reader.ReadInt32();
        }

        public static void Deserialize(Stream stream, ref byte value)
        {
            CheckValueIsNotNull(value);

            BinaryReader reader = new BinaryReader(stream);
            value = reader.ReadByte();
        }

        public static void Deserialize(Stream stream, ref ushort value)
        {
            CheckValueIsNotNull(value);

            BinaryReader reader = new BinaryReader(stream);
            value = reader.ReadUInt16();
        }

        public static void Deserialize(Stream stream, ref uint value)
        {
            CheckValueIsNotNull(value);

            BinaryReader reader = new BinaryReader(stream);
            value = reader.ReadUInt32();
        }

        public static void Deserialize(Stream stream, ref float value)
        {
            CheckValueIsNotNull(value);

            BinaryReader reader = new BinaryReader(stream);
            value = reader.ReadSingle();
        }

        public static void Deserialize(Stream stream, ref double value)
        {
            CheckValueIsNotNull(value);

            BinaryReader reader = new BinaryReader(stream);
            value = reader.ReadDouble();
        }

        public static void Deserialize(Stream stream, ref bool value)
        {
            CheckValueIsNotNull(value);

            BinaryReader reader = new BinaryReader(stream);
            value = reader.ReadBoolean();
        }

        /// <summary>
        /// (從stream中自動取得指定要反序列化的字串長度)
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="value"></param>
        /// <param name="stringType"></param>
        public static void Deserialize(Stream stream, ref string value, StringType stringType)
        {
            // Reads the short prefix and then that many bytes. The incoming value is only checked
            // for null and is then replaced.
            CheckValueIsNotNull(value);

            //NOTE:!!WIDE!! DeserializeString須指定正確的numBytes長度，
            //因此以Unicode序列化的字串，其長度要為序列化時的兩倍。

            var length = (short)0;
            Deserialize(stream, ref length);

            //The length equals double numBytes while using unicode string.
            if (stringType == StringType.WIDE)
            {
                length *= 2;
            }

            // A prefix larger than the remaining data yields a shorter string, because ReadBytes
            // returns only what is available.
            DeserializeString(stream, ref value, length, stringType);
        }

        /// <summary>
        /// 無法作字串動態長度的反序列化操作。
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="value"></param>
        /// <param name="stringType"></param>
        public static void Deserialize(Stream stream, ref char[] value, StringType stringType)
        {
            // The byte count is the length of the passed array, so under WIDE that many bytes
            // decode to half as many characters; value is replaced by a new array built from the
            // decoded text.
            CheckValueIsNotNull(value);

            var length = (short)value.Length;
            string stringValue = string.Empty;
            DeserializeString(stream, ref stringValue, length, stringType);
            value = stringValue.ToCharArray();
        }

        /// <summary>
        /// (指定反序列化的字串長度)
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="value"></param>
        /// <param name="stringType"></param>
        /// <param name="length"></param>
        public static void Deserialize(Stream stream, ref string value, StringType stringType, short length)
        {
            // Reads exactly length bytes, then cuts the text at the first NUL to drop the writer's
            // padding. Example: under CHAR_ARRAY, "ab" plus six zero bytes decodes to 8 characters
            // and becomes "ab".
            CheckValueIsNotNull(value);

            DeserializeString(stream, ref value, length, stringType);
            // This runs on the decoded text before the NUL cut, so the trailing zeros count toward
            // the limit.
            CheckStringLength(value, length);

            //Remove zero-padding
            int index = value.IndexOf('\0');
            if (-1 < index)
            {
                value = value.Substring(0, index);
            }
        }

        public static void Deserialize<T>(Stream stream, ref T[] values)
        {
            // The array's existing length decides how many elements are read.
            DeserializeArray<T>(stream, ref values, StringType.NONE);
        }

        public static void Deserialize<T>(Stream stream, ref List<T> values)
        {
            // The list passed in is replaced by a new one whose size comes from the stream's
            // count.
            DeserializeList<T>(stream, ref values, StringType.NONE);
        }

        public static void Deserialize(Stream stream, ref string[] values, StringType stringType)
        {
            DeserializeArray<string>(stream, ref values, stringType);
        }

        public static void Deserialize(Stream stream, ref List<string> values, StringType stringType)
        {
            DeserializeList<string>(stream, ref values, stringType);
        }

        /// <summary>
        /// CS內建函式庫MemoryStream型態參考序列化.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="value"></param>
        public static void Deserialize(Stream stream, ref MemoryStream value)
        {
            CheckValueIsNotNull(value);

            ushort length = 0;
            Serializer.Deserialize(stream, ref length);

            BinaryReader reader = new BinaryReader(stream);
            var memByteArr = reader.ReadBytes(length);
            // Replaces value with a new stream over the bytes just read, positioned at 0.
            value = new MemoryStream(memByteArr);
        }

        public static void Deserialize(Stream stream, ref Serializable value)
        {
            // Fills the existing object field by field in GetObjectData order; value must already
            // be an instance so that GetObjectData can run.
            CheckValueIsNotNull(value);

            SerializationInfo info = new SerializationInfo();
            value.GetObjectData(info);

            SerializationInfoPair pair;

            while (info.TakeValue(out pair))
            {
                Type type = pair.type;

                if (type.IsArray)
                {
                    DeserializeArrayField(stream, pair, ref value);
                }
                else if ("List`1" == type.Name)
                {
                    DeserializeListField(stream, pair, ref value);
                }
                else
                {
                    DeserializeField(stream, pair, ref value);
                }
            }
        }

        public static void Deserialize(Stream stream, ref GtSerializable value)
        {
            // Same walk as the Serializable overload, with alignment before each primitive or
            // array element and fixed-width strings.
            CheckValueIsNotNull(value);

            SerializationInfo info = new SerializationInfo();
            value.GetObjectData(info);

            SerializationInfoPair pair;

            while (info.TakeValue(out pair))
            {
                Type type = pair.type;
                
                if (type.IsArray)
                {
                    DeserializeArrayField(stream, pair, ref value);
                }
                //不再支援list型態，因為要反序列化list中的元素時很難使用正規作法判斷該元素為struct或class，
                //不利於反序列化alignment的處裡。
                else if (typeof(string) == type)
                {
                    object fieldVal = Detail.ReflectionHelper.GetField(value, pair.name);
                    var strVal = fieldVal as string;
                    Deserialize(stream, ref strVal, pair.stringType, pair.length);
                    // Strings are reread at their fixed width and stored back by name, because
                    // they cannot be filled in place.
                    Detail.ReflectionHelper.SetField(value, pair.name, strVal);
                }
                else
                {
                    DeserializeField(stream, pair, ref value);
                }
            }
        }

        public static void Deserialize(Stream stream, ref CustomizeSerializable value)
        {
            CheckValueIsNotNull(value);
            value.Deserialize(stream);
        }

        //特化成json

        public static void JDeserialize(Stream stream, ref Jsonlizable value)
        {
            CheckValueIsNotNull(value);

            //由stream中取出字串
            var input = string.Empty;
            // Reads a UTF-8 string with a short byte-count prefix, matching what JSerialize
            // writes.
            Deserialize(stream, ref input, StringType.WIDE_UTF8);

            //ie瀏覽器無法正常解析字串，因此，root標籤起始值與結束值必建構傳輸過來的jsonlize函式一併使用，
            JsonlizationInfo info = new JsonlizationInfo();
            value.GetObjectData(info);
            string prefix = "{" + "\"" + info.rootName + "\":";

            // When the root wrapper is present, its opening is removed and everything from the
            // last closing brace onward is dropped, leaving the inner JSON; text without the
            // wrapper is passed on as it is.
            if (input.IndexOf(prefix) != -1)
            {
                input = input.Replace(prefix, string.Empty);
                input = input.Remove(input.LastIndexOf("}"));
            }

            Jsonlization.Dejsonlize(input, ref value);
        }


        //Recursion specialize

        static void DeserializeArray<T>(Stream stream, ref T[] values, StringType stringType)
        {
            CheckValueIsNotNull(values);

            // Fills the caller's array in place, so its length sets the element count.
            for (int i = 0; i < values.Length; i++)
            {
                // Reference elements start as null, so DeserializeValue creates them through
                // Activator before reading.
                T value = default(T);
                DeserializeValue(stream, ref value, stringType);
                values[i] = value;
            }
        }

        static void DeserializeArrayField<T>(Stream stream, SerializationInfoPair pair, ref T value)
        {
            Type type = pair.type;
            Type elementType = type.GetElementType();
            Array array = Detail.ReflectionHelper.GetField(value, pair.name) as Array;

            for (int i = 0; i < array.Length; i++)
            {
                // Strings have no parameterless constructor, so string elements start as empty
                // text, which also routes DeserializeValue to the string path. Other element types
                // are created by Activator, so reference types need a parameterless constructor.
                object element = (typeof(string) == elementType) ? string.Empty : Activator.CreateInstance(elementType);
                if (value is GtSerializable)
                {
                    // Alignment is computed from the new element's type, which matches the type
                    // the writer aligned for.
                    AdjustGtAlignment(stream, element);
                }
                DeserializeValue(stream, ref element, pair.stringType);
                array.SetValue(element, i);
            }

            // Elements are set into the existing array object, which is then stored back on the
            // field.
            Detail.ReflectionHelper.SetField(value, pair.name, array);
        }

        static void DeserializeList<T>(Stream stream, ref List<T> values, StringType stringType)
        {
            CheckValueIsNotNull(values);

            //反序列化先取得List長度
            var length = (short)0;
            Deserialize(stream, ref length);

            //reset the element count of list before deserialization operation
            values = new List<T>();

            // A negative count from the stream reads nothing.
            for (int i = 0; i < length; i++)
            {
                //由於T為reference type時由於呼叫Activator.CreateInstance會與unity的狀態同步機制有所衝突，所以採用以下取得default value方式
                T value = default(T);
                DeserializeValue(stream, ref value, stringType);
                values.Add(value);
            }
        }

        static void DeserializeListField<T>(Stream stream, SerializationInfoPair pair, ref T value)
        {
            // Reuses the list already on the field: existing elements are overwritten in place,
            // missing ones are created, and elements beyond the read count stay in the list.
            CheckValueIsNotNull(value);

            //反序列化先取得List長度
            var length = (short)0;

            if (value is GtSerializable)
            {
                string error = string.Format("[SerializationException] Gt 結構 {0}.{1} 不可以使用 List", value.GetType().ToString(), pair.info);
                throw new SerializationException(error);
            }

            Deserialize(stream, ref length);

            //用於反序列化initialize時使用
            Type type = pair.type;
            Type argType = type.GetGenericArguments()[0];

            var list = Detail.ReflectionHelper.GetField(value, pair.name) as System.Collections.IList;
            for (int i = 0; i < length; i++)
            {
                // Example: a list holding 2 items with a stored count of 3 reuses items 0 and 1
                // and appends a new third item.
                if (i >= list.Count)
                {
                    object element = (typeof(string) == argType) ? string.Empty : Activator.CreateInstance(argType);
                    list.Add(element);
                }

                object val = list[i];
                if (value is GtSerializable)
                {
                    string error = string.Format("[SerializationException] Gt 結構 {0}.{1} 不可以使用 List", value.GetType().ToString(), pair.info);
                    throw new SerializationException(error);
                }
                DeserializeValue(stream, ref val, pair.stringType);
                list[i] = val;
            }

            Detail.ReflectionHelper.SetField(value, pair.name, list);
        }

        static void DeserializeField<T>(Stream stream, SerializationInfoPair pair, ref T value)
        {
            // The field's current value is converted to the recorded type so that its runtime type
            // selects the matching reader; the result is stored back by name.
            object fieldVal = Convert.ChangeType(Detail.ReflectionHelper.GetField(value, pair.name), pair.type);
            if (value is GtSerializable)
            {
                AdjustGtAlignment(stream, fieldVal);
            }
            DeserializeValue(stream, ref fieldVal, pair.stringType);
            Detail.ReflectionHelper.SetField(value, pair.name, fieldVal);
        }

        /// <summary>
        /// Deserialize string from stream with specified string length.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="value"></param>
        /// <param name="length"></param>
        /// <param name="stringType"></param>
        static void DeserializeString(Stream stream, ref string value, short length, StringType stringType)
        {
            // Reads up to length bytes; the count is in bytes, not characters.
            BinaryReader reader = new BinaryReader(stream);
            var bytes = reader.ReadBytes(length);
            value = DecodeString(bytes, stringType);
        }

        static void DeserializeValue<T>(Stream stream, ref T value, StringType stringType)
        {
            // A value already holding a string, or a T of string, takes the prefixed string path.
            // Otherwise a null value is first instantiated from T, so the generic dispatcher has a
            // runtime type to work from.
            if (value is string || typeof(T) == typeof(string))
            {
                string stringValue = string.Empty;
                Deserialize(stream, ref stringValue, stringType);
                // Convert.ChangeType lets the string pass through the generic T.
                value = (T)Convert.ChangeType(stringValue, typeof(string));
            }
            else
            {
                if (null == value) value = (T)Activator.CreateInstance(typeof(T));
                Deserialize(stream, ref value);
            }
        }

        #endregion


        #region 檢查序列化物件是否為Null或不允許的型態

        static void CheckValueIsNotNull<T>(T value)
        {
            // Value types box to non-null objects, so only null references and empty nullables
            // fail here.
            if (null == value)
            {
                var debug_info = string.Format("[SerializationException] 序列化/反序列化的物件不可以為null (Type: {0})", typeof(T).FullName);
                throw new SerializationException(debug_info);
            }
        }

        /// <summary>
        /// 因為有泛型的問題，funtion valloading會出錯，因此需額外違法諸如誤呼叫Serialize( __stream__, "string" )等方法來處理
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        static void CheckValueIsNotString<T>(T value)
        {
            if (value is string)
            {
                var debug_info = string.Format("[SerializationException] 序列化/反序列化字串沒有指定StringType (Type: {0})", typeof(T).FullName);
                throw new SerializationException(debug_info);
            }
        }

        #endregion


        #region 檢查字串長度

        /// <summary>
        /// 檢查字串長度
        /// </summary>
        /// <param name="value"></param>
        /// <param name="maxLength"></param>
        static void CheckStringLength(string value, int maxLength)
        {
            // Counts characters, not bytes, against maxLength; a string exactly equal to the limit
            // is allowed.
            if (maxLength < value.Length)
            {
                var debug_info = "[SerializationException] 字串長度過長!";
                throw new SerializationException(debug_info);
            }
        }

        #endregion


        #region 處理解序列化時的Alignment

        /// <summary>
        /// Advances the stream so a field of the given size does not straddle a boundary of the
        /// smallest power of two (1, 2 or 4) that holds it, measured from stream position 0. The
        /// loop tries m = 1, 2, 4, and for each computes s, the skip to the next multiple of m,
        /// stopping once the field's first and last byte share one m-sized block.
        /// </summary>
        public static void AdjustGtAlignment(Stream stream, object field)
        {
            int pos = (int)stream.Position;
            int mod = pos % MAX_ALIGNMENT;
            // An already aligned position is left alone for every size.
            if (0 == mod) return;

            int s = 0;
            int m = 1;
            int t = SizeOfType(field.GetType());
            // Example: position 5 with an int: m=1 fails (bytes 1..4), m=2 gives s=1 and fails
            // (2..5), m=4 gives s=3 and fits (4..7), so the stream moves to 8. Position 6 with a
            // short stops at m=2 with s=0, and 1-byte types never move.
            while (MAX_ALIGNMENT >= m)
            {
                int start = mod + s;
                int end = start + t - 1;
                if (start / m == end / m)
                    break;

                m *= 2;
                s = (m - mod % m) % m;
            }
            // Only Position changes, so skipped bytes are not written explicitly, and the stream
            // must support seeking or setting Position throws.
            stream.Position += s;
        }

        /// <summary>
        /// 取得目標元素型態
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        static Type GetElementType(Type type)
        {
            // Unwraps one level only: an array's element type or an enum's underlying type, so an
            // int-backed enum sizes as 4.
            if (type.IsArray)
                return type.GetElementType();
            else if (type.IsEnum)
                return Enum.GetUnderlyingType(type);

            return type;
        }

        /// <summary>
        /// 取得變數記憶體(byte)大小
        /// </summary>
        /// <param name="type"></param>
        static int SizeOfType(Type type)
        {
            // Sizes types by TypeCode at 1, 2 or 4 bytes. Double is grouped with the 4-byte types,
            // and every other type, including strings, longs and nested objects, falls back to
            // MAX_ALIGNMENT.
            type = GetElementType(type);
            switch (System.Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                case TypeCode.SByte:
                case TypeCode.Byte:
                    return 1;
                case TypeCode.Char:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                    return 2;
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Single:
                case TypeCode.Double:
                    return 4;
            }
            return MAX_ALIGNMENT;
        }

        #endregion


        #region 處理字串編碼相關事宜

        /// <summary>
        /// A process-wide setting shared by every call; string encoding and decoding throw until it
        /// is set.
        /// </summary>
        static SerializationStringEncoding s_defaultStringEncoding = SerializationStringEncoding.NONE;

        public static SerializationStringEncoding stringEncoding 
        { 
            set 
            {
                // Only BIG5 and GB2312 are accepted, so once set the setting cannot return to
                // NONE.
                switch (value)
                {
                    case SerializationStringEncoding.BIG5:
                    case SerializationStringEncoding.GB2312:
                        break;
                    default:
                        throw new SerializationException("Only big5 and gb2312 is accept for string encoding!");
                }
                
                s_defaultStringEncoding = value;
            }
            get
            {
                return s_defaultStringEncoding;
            }
        }

        static byte[] EncodeString(string input, StringType stringType)
        {
            // Turns text into bytes by StringType: WIDE as UTF-16 little-endian at two bytes per
            // character, WIDE_UTF8 as UTF-8, CHAR_ARRAY at one byte per character, and NARROW
            // through the Big5 converter. Every other combination throws, including NARROW with
            // GB2312 and StringType.NONE. This check runs before every branch, so even WIDE and
            // UTF-8 text needs the encoding set.
            if (SerializationStringEncoding.NONE == stringEncoding)
            {
                throw new SerializationException("Default string encoding not set!");
            }

            if (StringType.WIDE == stringType)
            {
                return Encoding.Unicode.GetBytes(input);
            }
            else if (StringType.WIDE_UTF8 == stringType)
            {
                return Encoding.UTF8.GetBytes(input);
            }
            else if (StringType.CHAR_ARRAY == stringType)
            {
                byte[] output = new byte[input.Length];
                for (int i = 0; i < input.Length; ++i)
                {
                    // The cast keeps the low 8 bits: 'A' (0x41) stays 0x41, while a character
                    // above 0xFF loses its high byte.
                    output[i] = (byte)input[i];
                }
                return output;
            }
            else if (StringType.NARROW == stringType && stringEncoding == SerializationStringEncoding.BIG5)
            {
                return Big5Converter.ToBig5(input);
            }
            else
            {
                throw new SerializationException("String type or encoding not support!");
            }
        }

        static string DecodeString(byte[] input, StringType stringType)
        {
            // Inverse of EncodeString, with the same branch order and the same failures.
            if (SerializationStringEncoding.NONE == stringEncoding)
            {
                throw new SerializationException("Default string encoding not set!");
            }

            if (StringType.WIDE == stringType)
            {
                return Encoding.Unicode.GetString(input);
            }
            else if (StringType.WIDE_UTF8 == stringType)
            {
                return Encoding.UTF8.GetString(input);
            }
            else if (StringType.CHAR_ARRAY == stringType)
            {
                char[] output = new char[input.Length];
                for (int i = 0; i < input.Length; ++i)
                {
                    // Each byte becomes the character with that code, from 0 to 255.
                    output[i] = (char)input[i];
                }
                return new string(output);
            }
            else if (StringType.NARROW == stringType && stringEncoding == SerializationStringEncoding.BIG5)
            {
                return Big5Converter.ToUnicode(input);
            }
            else
            {
                throw new SerializationException("String type or encoding not support!");
            }
        }

        #endregion
    }

    /// <summary>
    /// Thrown for the problems this serializer detects, and unwrapped from reflection calls so
    /// callers see it directly.
    /// </summary>
    public class SerializationException : Exception
    {
        public SerializationException(string message) : base(message) { }
    }
}

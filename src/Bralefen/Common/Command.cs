using System;
using System.Collections.Generic;
using System.IO;

namespace Bralefen.Common
{
	using Bralefen.Serialization;

	/// <summary>
	/// 命令: a message type and its content. Write* append to the content at the current position
	/// and Read* read from it, both in the Serializer's formats (lists carry an int16 count, strings
	/// an int16 length), so what a Write* wrote the matching Read* reads back after
	/// ResetContentPosition.
	/// </summary>
	public class Command
	{
		private MemoryStream m_content;

		public Command()
			: this(0u)
		{
		}

		public Command(uint type)
		{
			this.type = type;
			m_content = new MemoryStream();
		}

		/// <summary>
		/// The value is the first thing in the content, an int32 (e.g. the game id of a register
		/// request).
		/// </summary>
		public Command(uint type, int value)
			: this(type)
		{
			WriteInt32(value);
		}

		/// <summary>
		/// A received command: the content is copied and read from its start.
		/// </summary>
		public Command(uint type, byte[] content)
			: this(type)
		{
			m_content.Write(content, 0, content.Length);
			m_content.Position = 0;
		}

		public uint type { get; private set; }

		/// <summary>
		/// A copy of the whole content, whatever the position.
		/// </summary>
		public byte[] content
		{
			get { return m_content.ToArray(); }
		}

		public void ResetContentPosition()
		{
			m_content.Position = 0;
		}

		public void WriteInt8(sbyte value) { Serializer.Serialize(m_content, value); }
		public void WriteUint8(byte value) { Serializer.Serialize(m_content, value); }
		public void WriteInt16(short value) { Serializer.Serialize(m_content, value); }
		public void WriteUint16(ushort value) { Serializer.Serialize(m_content, value); }
		public void WriteInt32(int value) { Serializer.Serialize(m_content, value); }
		public void WriteUint32(uint value) { Serializer.Serialize(m_content, value); }
		public void WriteFloat(float value) { Serializer.Serialize(m_content, value); }
		public void WriteDouble(double value) { Serializer.Serialize(m_content, value); }
		public void WriteBoolean(bool value) { Serializer.Serialize(m_content, value); }

		public void WriteString(string value, StringType stringType)
		{
			Serializer.Serialize(m_content, value, stringType);
		}

		public void WriteObject<T>(T value) where T : Serializable
		{
			Serializer.Serialize(m_content, (Serializable)value);
		}

		public void WriteVector<T>(List<T> values)
		{
			Serializer.Serialize(m_content, values);
		}

		public sbyte ReadInt8() { sbyte value = 0; Serializer.Deserialize(m_content, ref value); return value; }
		public byte ReadUint8() { byte value = 0; Serializer.Deserialize(m_content, ref value); return value; }
		public short ReadInt16() { short value = 0; Serializer.Deserialize(m_content, ref value); return value; }
		public ushort ReadUint16() { ushort value = 0; Serializer.Deserialize(m_content, ref value); return value; }
		public int ReadInt32() { int value = 0; Serializer.Deserialize(m_content, ref value); return value; }
		public uint ReadUint32() { uint value = 0; Serializer.Deserialize(m_content, ref value); return value; }
		public float ReadFloat() { float value = 0; Serializer.Deserialize(m_content, ref value); return value; }
		public double ReadDouble() { double value = 0; Serializer.Deserialize(m_content, ref value); return value; }
		public bool ReadBoolean() { bool value = false; Serializer.Deserialize(m_content, ref value); return value; }

		public string ReadString(StringType stringType)
		{
			string value = string.Empty;
			Serializer.Deserialize(m_content, ref value, stringType);
			return value;
		}

		/// <summary>
		/// A new T (its parameterless constructor runs first) filled from the content.
		/// </summary>
		public T ReadObject<T>() where T : Serializable
		{
			Serializable value = (Serializable)Activator.CreateInstance(typeof(T), true);
			Serializer.Deserialize(m_content, ref value);
			return (T)value;
		}

		public List<T> ReadVector<T>()
		{
			List<T> values = new List<T>();
			Serializer.Deserialize(m_content, ref values);
			return values;
		}
	}
}

/*
 * Wraps a ushort id as a Serializable value that writes only that id, as two bytes, and compares
 * by id rather than by reference.
 */
using System;
using Bralefen.Serialization;

namespace Bralefen.Types
{
    public class GameId : Serializable
    {
        /// <summary>
        /// The default id is UInt16.MaxValue, which INVALID also holds.
        /// </summary>
        public GameId() : this(UInt16.MaxValue) { }
        public GameId(ushort id)
        {
            this.id = id;
        }

        public static readonly GameId INVALID = new GameId();

        public void GetObjectData(SerializationInfo info)
        {
            info.AddValue(() => id);
        }

        public ushort id { get; private set; }

        public override int GetHashCode()
        {
            // The hash is the id itself, so equal ids hash alike.
            return Convert.ToInt32(id);
        }

        public override bool Equals(object obj)
        {
            if (null == obj)
            {
                return false;
            }

            // Any object that is not a GameId compares unequal.
            GameId other = obj as GameId;
            if (null == (object)other)
            {
                return false;
            }

            return this.id == other.id;
        }
        /// <summary>
        /// Null operands are compared by reference; otherwise the ids are compared.
        /// </summary>
        public static bool operator ==(GameId a, GameId b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (null == (object)a || null == (object)b)
            {
                return false;
            }
            return a.id == b.id;
        }

        /// <summary>
        /// Defined through ==, so its null handling matches.
        /// </summary>
        public static bool operator !=(GameId a, GameId b)
        {
            return !(a == b);
        }
    }
}

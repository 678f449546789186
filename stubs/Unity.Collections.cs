// Stand-in for Unity.Collections, Unity.Mathematics and Unity.Transforms: the native array that queries
// return, the fixed-size UTF-8 strings that components and chat carry, the vectors and the position.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Unity.Collections
{
    public enum Allocator { Temp = 2 }

    public struct NativeArray<T> : IEnumerable<T>, IDisposable where T : struct
    {
        private readonly T[] items;

        public NativeArray(T[] items) => this.items = items;

        public int Length => items.Length;

        /// <summary>
        /// This indexer only reads, while Unity's NativeArray indexer can also write.
        /// </summary>
        public T this[int index] => items[index];

        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)items).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        /// <summary>
        /// Dispose does nothing here, while Unity's Dispose frees the array's native memory.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>A UTF-8 text of up to 61 bytes, kept inside the struct.</summary>
    public unsafe struct FixedString64Bytes
    {
        private ushort length;
        private fixed byte bytes[62];

        public FixedString64Bytes(string text)
        {
            fixed (byte* p = bytes) length = FixedText.Write(text, p, 61);
        }

        public static implicit operator FixedString64Bytes(string text) => new(text);

        public override string ToString()
        {
            fixed (byte* p = bytes) return Encoding.UTF8.GetString(p, length);
        }
    }

    /// <summary>A UTF-8 text of up to 509 bytes, kept inside the struct.</summary>
    public unsafe struct FixedString512Bytes
    {
        private ushort length;
        private fixed byte bytes[510];

        public FixedString512Bytes(string text)
        {
            fixed (byte* p = bytes) length = FixedText.Write(text, p, 509);
        }

        public static implicit operator FixedString512Bytes(string text) => new(text);

        public override string ToString()
        {
            fixed (byte* p = bytes) return Encoding.UTF8.GetString(p, length);
        }
    }

    internal static unsafe class FixedText
    {
        public static ushort Write(string text, byte* target, int capacity)
        {
            var utf8 = Encoding.UTF8.GetBytes(text ?? "");
            if (utf8.Length > capacity)
                throw new ArgumentException($"{utf8.Length} bytes do not fit a fixed string of {capacity}.");
            for (int i = 0; i < utf8.Length; i++) target[i] = utf8[i];
            return (ushort)utf8.Length;
        }
    }
}

namespace Unity.Mathematics
{
    public struct float2
    {
        public float x, y;

        public float2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct float3
    {
        public float x, y, z;

        public float3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float2 xz => new(x, z);
    }

    public static class math
    {
        public static float distance(float2 a, float2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

        public static int max(int a, int b) => a > b ? a : b;
    }
}

namespace Unity.Transforms
{
    public struct Translation
    {
        public Unity.Mathematics.float3 Value;
    }
}

/*
 * Caches objects under the MD5 hash of a stream's content, so identical data supplied through
 * different streams maps to one entry. Keys are the 16 hash bytes as 32 uppercase hex characters.
 * GetOrAdd stores the stream itself on a miss, and Replace lets the caller put another object
 * under the same content key, found again by stream or by key string.
 */
namespace Dalronia.IO
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    internal class ImageLoader : IDisposable
    {
        protected MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        protected SortedDictionary<string, object> entries = new SortedDictionary<string, object>();

        public bool Contains(Stream stream)
        {
            string key = ComputeKey(stream);

            return entries.ContainsKey(key);
        }

        /// <summary>
        /// A seekable stream is hashed from its start and rewound afterwards; a non-seekable one is
        /// hashed from its current position and left consumed.
        /// </summary>
        private string ComputeKey(Stream value)
        {
            if (value.CanSeek)
            {
                value.Position = 0;
            }

            byte[] hash = md5.ComputeHash(value);

            if (value.CanSeek)
            {
                value.Position = 0;
            }

            StringBuilder builder = new StringBuilder();

            for (int i = 0; i < hash.Length; i++)
            {
                builder.Append(hash[i].ToString("X2"));
            }

            return builder.ToString();
        }

        public T GetOrAdd<T>(Stream value) where T : class
        {
            string key = ComputeKey(value);
            object existing = null;

            if (entries.TryGetValue(key, out existing))
            {
                return (T)existing;
            }

            entries.Add(key, value);

            if (value.CanSeek)
            {
                value.Position = 0;
            }

            // On a miss the stream itself is stored and returned, so the cast succeeds only when T
            // is a type the stream is an instance of.
            return (T)((object)value);
        }

        public T Find<T>(string key)
        {
            object found = null;

            // A missing key leaves found null, so a reference-type T gets null.
            entries.TryGetValue(key, out found);

            return (T)found;
        }

        public T Replace<T>(Stream stream, T value)
        {
            string key = ComputeKey(stream);

            entries[key] = value;

            return value;
        }

        public T Replace<T>(string key, T value)
        {
            entries[key] = value;
            return value;
        }

        public void Clear()
        {
            entries.Clear();
        }

        public void Dispose()
        {
            Clear();
        }
    }
}

// Stand-in for the QuaraNo common library, which is not to be had: value conversion and string
// extensions, progress counting and file type detection.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UtfUnknown;

namespace QuaraNo.Common
{
    public class ProgressPercentage
    {
        private readonly int total;
        private int count;
        private int percentage;

        public ProgressPercentage(int total)
        {
            this.total = total;
        }

        /// <summary>Raised with the whole percentage each time it changes.</summary>
        public event Action<int> OnUpdate;

        public void Increment()
        {
            var current = (int)(++count * 100L / total);
            if (current != percentage)
            {
                percentage = current;
                OnUpdate?.Invoke(current);
            }
        }
    }
}

namespace QuaraNo.Common.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>Turns a cell (text, or an Excel number or date) into T; default(T) for null, empty or unconvertible input.</summary>
        public static T To<T>(this object value)
        {
            return value.To<T>(CultureInfo.CurrentCulture);
        }

        public static T To<T>(this object value, IFormatProvider provider)
        {
            try
            {
                return value is string text && text.Length == 0 || ConvertTo(value, typeof(T), provider) is not object converted
                    ? default
                    : (T)converted;
            }
            catch (Exception)
            {
                return default;
            }
        }

        internal static object ConvertTo(object value, Type type, IFormatProvider provider)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            return value == null || value is DBNull ? null
                : target.IsInstanceOfType(value) ? value
                : Convert.ChangeType(value, target, provider);
        }

        public static string Combine(this IEnumerable<string> values, string separator)
        {
            return values == null ? null : string.Join(separator, values);
        }
    }
}

namespace QuaraNo.Common.Mimetypes
{
    public enum eMimeType
    {
        Unknown,
        TextCsv,
        MsExcel2003,
        MsExcel2007
    }

    public class Mimetype
    {
        public Mimetype(eMimeType mimeType)
        {
            eMimeType = mimeType;
        }

        public eMimeType eMimeType { get; }
    }

    public class MimetypeDetectionHelper
    {
        private static readonly byte[] Ole2Signature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };
        private static readonly byte[] ZipSignature = { 0x50, 0x4B, 0x03, 0x04 };

        /// <summary>From the file's first bytes: OLE2 is Excel 2003, a zip Excel 2007, text without a NUL byte CSV.</summary>
        public Mimetype FindMimetype(FileInfo file)
        {
            var head = new byte[4096];
            int length;
            using (var stream = file.OpenRead())
            {
                length = stream.ReadAtLeast(head, head.Length, false);
            }
            var bytes = head.AsSpan(0, length);
            return new Mimetype(bytes.StartsWith(Ole2Signature) ? eMimeType.MsExcel2003
                : bytes.StartsWith(ZipSignature) ? eMimeType.MsExcel2007
                : bytes.IndexOf((byte)0) < 0 ? eMimeType.TextCsv
                : eMimeType.Unknown);
        }

        public Encoding DetectEncoding(FileInfo file)
        {
            return CharsetDetector.DetectFromFile(file).Detected?.Encoding ?? Encoding.UTF8;
        }
    }
}

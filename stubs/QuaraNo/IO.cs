// Stand-in for the QuaraNo IO library, which is not to be had: the records of a CSV file (through
// CsvHelper) or of an Excel sheet (through ExcelDataReader), in file order.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using CsvHelper;
using CsvHelper.Configuration;
using ExcelDataReader;

namespace QuaraNo.IO
{
    public class FileRecord
    {
        private readonly object[] values;

        public FileRecord(object[] values)
        {
            this.values = values;
        }

        /// <summary>Column index; null past the end of the row.</summary>
        public object this[int index] => index < values.Length ? values[index] : null;
    }

    public abstract class FileCollectionBase : IEnumerable<FileRecord>
    {
        private List<FileRecord> records;

        public string Filename { get; set; }

        public int Count => Records.Count;

        private List<FileRecord> Records => records ??= ReadRecords().ToList();

        protected abstract IEnumerable<FileRecord> ReadRecords();

        public IEnumerator<FileRecord> GetEnumerator()
        {
            return Records.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace QuaraNo.IO.Csv
{
    public class CsvFile : FileCollectionBase
    {
        private static readonly string[] Delimiters = { "\t", ";", "," };

        public Encoding Encoding { get; set; } = Encoding.UTF8;

        /// <summary>The number of rows before the first record.</summary>
        public int HeaderRow { get; set; }

        protected override IEnumerable<FileRecord> ReadRecords()
        {
            var firstLine = File.ReadLines(Filename, Encoding).FirstOrDefault() ?? "";
            var delimiter = Delimiters.FirstOrDefault(firstLine.Contains) ?? ",";
            var configuration = new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                Delimiter = delimiter,
                HasHeaderRecord = false,
                // geonames dumps are tab separated and never quoted
                Mode = delimiter == "\t" ? CsvMode.NoEscape : CsvMode.RFC4180,
            };
            using var parser = new CsvParser(new StreamReader(Filename, Encoding), configuration);
            for (var row = 0; parser.Read(); row++)
            {
                if (row >= HeaderRow)
                {
                    yield return new FileRecord(parser.Record);
                }
            }
        }
    }
}

namespace QuaraNo.IO.Excel
{
    public class ExcelFile : FileCollectionBase
    {
        static ExcelFile()
        {
            // .xls files name their code page
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>The rows of the first sheet.</summary>
        protected override IEnumerable<FileRecord> ReadRecords()
        {
            using var stream = File.OpenRead(Filename);
            using var reader = ExcelReaderFactory.CreateReader(stream);
            while (reader.Read())
            {
                yield return new FileRecord(Enumerable.Range(0, reader.FieldCount).Select(reader.GetValue).ToArray());
            }
        }
    }
}

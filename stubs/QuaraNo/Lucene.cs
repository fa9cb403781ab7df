// Stand-in for the QuaraNo Lucene integration, which is not to be had: model indexes on Lucene.Net,
// each in a folder of its own under the QUARANO_LUCENE setting.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Analysis.TokenAttributes;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.Util;
using QuaraNo.Cms.Lucene.Entities;
using QuaraNo.Common.Extensions;
using QuaraNo.Common.Lucene;

namespace QuaraNo.Common.Lucene
{
    [AttributeUsage(AttributeTargets.Property)]
    public class LuceneIndexAttribute : System.Attribute
    {
        /// <summary>The document's key.</summary>
        public bool UniqueInResult { get; set; }

        /// <summary>Stored and returned with the results; else only indexed.</summary>
        public bool AddToResult { get; set; } = true;
    }
}

namespace QuaraNo.Cms.Lucene
{
    /// <summary>A model whose search results carry their score.</summary>
    public interface LuceneScoreModel
    {
        float? Score { get; set; }
    }

    public class LuceneHelper
    {
        public LuceneModelIndexer<T> Get<T>() where T : new()
        {
            var root = Environment.GetEnvironmentVariable("QUARANO_LUCENE") ?? Path.Combine(Path.GetTempPath(), "quarano-lucene");
            return new LuceneModelIndexer<T>(Path.Combine(root, typeof(T).Name));
        }
    }
}

namespace QuaraNo.Cms.Lucene.Entities
{
    public class LuceneModelIndexer<T> where T : new()
    {
        private const LuceneVersion Version = LuceneVersion.LUCENE_48;
        private readonly Analyzer analyzer = new StandardAnalyzer(Version);
        private readonly string folder;
        private readonly PropertyInfo key;

        public LuceneModelIndexer(string folder)
        {
            this.folder = folder;
            Properties = typeof(T).GetProperties()
                .Select(p => (p, p.GetCustomAttribute<LuceneIndexAttribute>()))
                .Where(p => p.Item2 != null)
                .ToList();
            key = Properties.First(p => p.Index.UniqueInResult).Property;
        }

        internal List<(PropertyInfo Property, LuceneIndexAttribute Index)> Properties { get; }

        /// <summary>Replaces the whole index.</summary>
        public void CreateIndex(IEnumerable<T> models)
        {
            Write(OpenMode.CREATE, writer => writer.AddDocuments(models.Select(ToDocument)));
        }

        public void AddOrUpdateDocument(T model)
        {
            Write(OpenMode.CREATE_OR_APPEND, writer => writer.UpdateDocument(KeyTerm(model), ToDocument(model)));
        }

        public void DeleteFromIndex(T model)
        {
            Write(OpenMode.CREATE_OR_APPEND, writer => writer.DeleteDocuments(KeyTerm(model)));
        }

        /// <summary>
        /// The documents where any non-empty indexed property of the example matches that field, each word
        /// of the value the start of a word there; best score first, one per key.
        /// </summary>
        public IEnumerable<T> QueryIndex(T example)
        {
            var query = new BooleanQuery();
            foreach (var (property, _) in Properties)
            {
                foreach (var value in Values(property.GetValue(example)))
                {
                    var words = new BooleanQuery();
                    foreach (var word in Words(property.Name, value))
                    {
                        words.Add(new PrefixQuery(new Term(property.Name, word)), Occur.MUST);
                    }
                    if (words.Clauses.Count > 0)
                    {
                        query.Add(words, Occur.SHOULD);
                    }
                }
            }
            using var directory = FSDirectory.Open(folder);
            if (query.Clauses.Count == 0 || !DirectoryReader.IndexExists(directory))
            {
                return new List<T>();
            }
            using var reader = DirectoryReader.Open(directory);
            var searcher = new IndexSearcher(reader);
            var keys = new HashSet<string>();
            return searcher.Search(query, Math.Max(1, reader.MaxDoc)).ScoreDocs
                .Select(hit => (Document: searcher.Doc(hit.Doc), hit.Score))
                .Where(hit => keys.Add(hit.Document.Get(key.Name)))
                .Select(hit => ToModel(hit.Document, hit.Score))
                .ToList();
        }

        private void Write(OpenMode mode, Action<IndexWriter> change)
        {
            using var directory = FSDirectory.Open(folder);
            using var writer = new IndexWriter(directory, new IndexWriterConfig(Version, analyzer) { OpenMode = mode });
            change(writer);
            writer.Commit();
        }

        private Term KeyTerm(T model)
        {
            return new Term(key.Name, Values(key.GetValue(model)).Single());
        }

        /// <summary>A property's values as text: a list gives several.</summary>
        private static IEnumerable<string> Values(object value)
        {
            return value switch
            {
                null => Enumerable.Empty<string>(),
                string text => new[] { text },
                IEnumerable<string> list => list,
                _ => new[] { Convert.ToString(value, CultureInfo.InvariantCulture) },
            };
        }

        private List<string> Words(string field, string value)
        {
            var words = new List<string>();
            using var stream = analyzer.GetTokenStream(field, value);
            var term = stream.AddAttribute<ICharTermAttribute>();
            stream.Reset();
            while (stream.IncrementToken())
            {
                words.Add(term.ToString());
            }
            stream.End();
            return words;
        }

        private Document ToDocument(T model)
        {
            var document = new Document();
            foreach (var (property, index) in Properties)
            {
                var store = index.AddToResult ? Field.Store.YES : Field.Store.NO;
                foreach (var value in Values(property.GetValue(model)))
                {
                    document.Add(property == key ? new StringField(property.Name, value, store) : new TextField(property.Name, value, store));
                }
            }
            return document;
        }

        private T ToModel(Document document, float score)
        {
            var model = new T();
            foreach (var (property, _) in Properties.Where(p => p.Index.AddToResult))
            {
                var values = document.GetValues(property.Name);
                if (values.Length > 0)
                {
                    property.SetValue(model, property.PropertyType == typeof(List<string>)
                        ? values.ToList()
                        : ObjectExtensions.ConvertTo(values[0], property.PropertyType, CultureInfo.InvariantCulture));
                }
            }
            if (model is LuceneScoreModel scored)
            {
                scored.Score = score;
            }
            return model;
        }
    }
}

namespace QuaraNo.Cms.Lucene.Extensions
{
    public static class LuceneExtensions
    {
        /// <summary>Trims the text and folds each run of white space into one space.</summary>
        public static string Slim(this string value)
        {
            return Regex.Replace(value.Trim(), @"\s+", " ");
        }

        /// <summary>A hash of T's name and its indexed properties with their options: a changed model gives another.</summary>
        public static string IndexerHash<T>(this LuceneModelIndexer<T> indexer) where T : new()
        {
            var description = typeof(T).FullName + string.Concat(indexer.Properties.Select(p =>
                $";{p.Property.Name}:{p.Property.PropertyType}:{p.Index.UniqueInResult}:{p.Index.AddToResult}"));
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(description)));
        }
    }
}

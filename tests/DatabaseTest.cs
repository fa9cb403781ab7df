/*
 * Sets up each database test with its own empty Lucene folder, emptied geonames tables and a
 * request context from GeonamesHost.Start, in that order in the constructor. Helpers run raw SQL
 * on fresh connections, write temporary input files and feed lines through the two import
 * activities. Test parallelization is off for the whole assembly because every test truncates the
 * same tables and replaces the process-wide QUARANO_LUCENE variable.
 */
using System;
using System.Globalization;
using System.IO;
using MySqlConnector;
using QuaraNo.Cms.Geonames.Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuaraNo.Cms.Geonames.Tests
{
    /// <summary>Each test starts from empty tables and an empty index, with the services as the example builds them.</summary>
    public abstract class DatabaseTest
    {
        protected readonly CmsRequestContext Context;

        protected DatabaseTest()
        {
            // Each test gets a new empty folder under the system temp directory, so no index
            // entries carry over from an earlier test.
            Environment.SetEnvironmentVariable("QUARANO_LUCENE", Directory.CreateTempSubdirectory().FullName);
            Execute("TRUNCATE geonames_admin1_code; TRUNCATE geonames_city; TRUNCATE geonames_zipcode");
            Context = GeonamesHost.Start();
        }

        protected static object Execute(string sql)
        {
            // Each call opens its own connection, from QUARANO_DB or a local default, and gets the
            // first column of the first row, or null when the statement returns no rows, as
            // TRUNCATE does.
            using var connection = new MySqlConnection(Environment.GetEnvironmentVariable("QUARANO_DB")
                ?? "Server=localhost;Database=geonames;User ID=geonames;Password=geonames");
            connection.Open();
            return new MySqlCommand(sql, connection).ExecuteScalar();
        }

        protected static long Count(string table)
        {
            // MySQL returns COUNT(*) as a 64-bit integer, hence the cast to long and the 2L-style
            // expectations in the tests.
            return (long)Execute($"SELECT COUNT(*) FROM {table}");
        }

        protected static FileInfo WriteFile(params string[] lines)
        {
            var file = new FileInfo(Path.GetTempFileName());
            File.WriteAllLines(file.FullName, lines);
            return file;
        }

        /// <summary>A line of a geonames country dump: 19 tab-separated columns.</summary>
        protected static string Town(uint geonameId, string name, string alternateNames, double latitude, double longitude,
            string featureClass, string featureCode, string admin1Code)
        {
            // The fields are geonames id, name, upper-cased ASCII name, alternate names, latitude,
            // longitude, feature class and code, NL, an empty cc2, admin1, admin2 0363, empty
            // admin3 and admin4, then population, elevation, dem, time zone and date. The
            // invariant culture keeps the decimal point, e.g. 52.38084 rather than 52,38084.
            return string.Join("\t", geonameId, name, name.ToUpperInvariant(), alternateNames,
                latitude.ToString(CultureInfo.InvariantCulture), longitude.ToString(CultureInfo.InvariantCulture),
                featureClass, featureCode, "NL", "", admin1Code, "0363", "", "", "1000", "4", "13", "Europe/Amsterdam", "2023-01-05");
        }

        protected ImportGeonamesAdmin1codeTaskActivity ImportAdmin1(FileInfo file)
        {
            // The activity is returned so a test can read its Progress; the bool from ExecuteTask
            // is ignored.
            var activity = new ImportGeonamesAdmin1codeTaskActivity { ImportFile = file };
            activity.ExecuteTask(Context);
            return activity;
        }

        protected void ImportTowns(params string[] lines)
        {
            new ImportGeonamesTaskActivity { ImportFile = WriteFile(lines) }.ExecuteTask(Context);
        }

        /// <summary>Two provinces and six places, through the import activities.</summary>
        protected void ImportNetherlands()
        {
            // Each admin1 line is code, name, ASCII name and geonames id, separated by tabs.
            ImportAdmin1(WriteFile("NL.07\tNorth Holland\tNorth Holland\t2749879", "NL.11\tSouth Holland\tSouth Holland\t2743698"));
            // Texel and Oudeschild use admin1 00, which matches neither imported province.
            ImportTowns(
                Town(2759794, "Amsterdam", "AMS,Mokum", 52.37403, 4.88969, "P", "PPLC", "07"),
                Town(2754669, "Haarlem", "Harlem", 52.38084, 4.63683, "P", "PPL", "07"),
                Town(2744118, "Zandvoort", "", 52.37167, 4.53333, "P", "PPL", "07"),
                Town(2747373, "Den Haag", "'s-Gravenhage,The Hague", 52.07667, 4.29861, "P", "PPLG", "11"),
                Town(2746331, "Texel", "", 53.05, 4.8, "T", "ISL", "00"),
                Town(2749234, "Oudeschild", "", 53.03917, 4.84722, "P", "PPL", "00"));
        }
    }
}

/*
 * Runs the two import activities against the real database. A second import is expected to update
 * rows in place, matched by geonames id, rather than add rows. Towns are expected to link to their
 * province row, and empty cells come back as null. Excel input is accepted, while a missing or
 * binary file fails with a plain Exception and leaves the city table empty.
 */
using System;
using System.IO;
using QuaraNo.Cms.Geonames.Entities;
using QuaraNo.Orm.Entities;
using Xunit;

namespace QuaraNo.Cms.Geonames.Tests
{
    public class ImportTests : DatabaseTest
    {
        [Fact]
        public void ImportsAdmin1CodesAndUpdatesThemOnASecondImport()
        {
            var activity = ImportAdmin1(WriteFile("NL.07\tNorth Holland\tNorth Holland\t2749879", "NL.11\tSouth Holland\tSouth Holland\t2743698"));
            Assert.Equal(100, activity.Progress);

            // NL.07 comes back renamed, and NL.09 has "none" where the geonames id belongs. The
            // count of 2 below means the renamed line updated the existing row and the NL.09 line
            // added nothing.
            ImportAdmin1(WriteFile("NL.07\tNoord-Holland\tNorth Holland\t2749879", "NL.09\tUtrecht\tUtrecht\tnone"));

            Assert.Equal(2L, Count("geonames_admin1_code"));
            using var helper = EntityHelper.Create();
            var northHolland = helper.FetchEntity<GeonamesAdmin1CodeEntity>(GeonamesAdmin1CodeFields.FkGeonamesAdmin1 == 2749879u);
            Assert.Equal(("NL.07", "Noord-Holland", "North Holland"), (northHolland.Admin1Code, northHolland.Description1, northHolland.Description2));
        }

        [Fact]
        public void ImportsTownsWithTheirProvinceAndUpdatesThemOnASecondImport()
        {
            ImportNetherlands();
            // Haarlem comes back with the same id 2754669 and a new name, so this import should
            // update its row.
            ImportTowns(Town(2754669, "Haarlem-Centrum", "Harlem", 52.38084, 4.63683, "P", "PPL", "07"));

            Assert.Equal(6L, Count("geonames_city"));
            using var helper = EntityHelper.Create();
            var haarlem = helper.FetchEntity<GeonamesCityEntity>(GeonamesCityFields.FkGeonames == 2754669u);
            var northHolland = helper.FetchEntity<GeonamesAdmin1CodeEntity>(GeonamesAdmin1CodeFields.Admin1Code == "NL.07");
            // The town's admin1 07 is expected to point at the NL.07 row's Id, not at the code
            // text.
            Assert.Equal(northHolland.Id, haarlem.FkAdmin1Code);
            // Population stays text ("1000"), while elevation and dem become numbers, and the
            // empty cc2, admin3 and admin4 columns read back as null.
            Assert.Equal(
                ("Haarlem-Centrum", "HAARLEM-CENTRUM", "Harlem", 52.38084, 4.63683, "P", "PPL", "NL", null, "07", "0363", null, null),
                (haarlem.Name, haarlem.NameAscii, haarlem.NameAlternate, haarlem.Latitude, haarlem.Longitude, haarlem.FeatureClass,
                    haarlem.FeatureCode, haarlem.CountryCode, haarlem.Cc2, haarlem.Admin1Code, haarlem.Admin2Code, haarlem.Admin3Code, haarlem.Admin4Code));
            Assert.Equal(("1000", 4, 13, "Europe/Amsterdam", new DateTime(2023, 1, 5)),
                (haarlem.Population, haarlem.Elevation, haarlem.Dem, haarlem.Timezone, haarlem.ModificationDate));
            // Texel's admin1 00 matches no imported province, so it has no province key.
            Assert.Null(helper.FetchEntity<GeonamesCityEntity>(GeonamesCityFields.Name == "Texel").FkAdmin1Code);
        }

        [Fact]
        public void ImportsExcelAndRejectsMissingOrBinaryFiles()
        {
            // A relative path, so the file is looked up in the test run's working directory.
            ImportAdmin1(new FileInfo("admin1.xlsx"));
            Assert.Equal(2L, Count("geonames_admin1_code"));

            var binary = new FileInfo(Path.GetTempFileName());
            // The content holds zero bytes and starts with neither spreadsheet signature, so it is
            // not taken as text or Excel.
            File.WriteAllBytes(binary.FullName, new byte[] { 0x7F, 0x45, 0x4C, 0x46, 0, 1, 2 });
            // xUnit's Throws wants exactly Exception, not a subclass.
            var missing = Assert.Throws<Exception>(() => new ImportGeonamesTaskActivity { ImportFile = new FileInfo("missing.txt") }.ExecuteTask(Context));
            var invalid = Assert.Throws<Exception>(() => new ImportGeonamesTaskActivity { ImportFile = binary }.ExecuteTask(Context));

            Assert.Equal(("Import file missing", "Invalid filetype"), (missing.Message, invalid.Message));
            Assert.Equal(0L, Count("geonames_city"));
        }
    }
}

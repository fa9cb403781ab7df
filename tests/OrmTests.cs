/*
 * Tests GeonamesHelper's lookups over the imported Netherlands data, then the ORM directly. It
 * saves zip codes, reads them back as entities and through an attribute-mapped projection, and
 * checks dirty tracking, update on a second save and the rollback of an uncommitted transaction.
 */
using System.Linq;
using QuaraNo.Cms.Geonames.Entities;
using QuaraNo.Orm;
using QuaraNo.Orm.Entities;
using Xunit;

namespace QuaraNo.Cms.Geonames.Tests
{
    public class OrmTests : DatabaseTest
    {
        /// <summary>
        /// Only the attributed properties are filled by the projection, and Latitude is read into a
        /// float.
        /// </summary>
        public class ZipcodeModel
        {
            [GeonamesZipcodeField(GeonamesZipcodeFieldIndex.City)]
            public string City { get; set; }

            [GeonamesZipcodeField(GeonamesZipcodeFieldIndex.Latitude)]
            public float? Latitude { get; set; }
        }

        [Fact]
        public void NearbyFindsTheNearestPlainTownWithItsProvince()
        {
            ImportNetherlands();

            // Amsterdam (PPLC) is nearer, but only PPL towns count
            var town = Context.GetService<GeonamesHelper>().Nearby(52.37, 4.89);

            Assert.Equal(("Haarlem", "North Holland"), (town.Name, town.County));
            // Distance is in kilometres. Haarlem is 0.253° east and 0.011° north of the point; at
            // latitude 52.37 this is about 17.2 km east and 1.2 km north, about 17.25 km in all.
            // Zandvoort, the next PPL town, is about 24 km away.
            Assert.InRange(town.Distance.Value, 16.5, 18);
        }

        [Fact]
        public void CityDetailsGivesTheTownOrNull()
        {
            ImportNetherlands();
            var helper = Context.GetService<GeonamesHelper>();

            // TRUNCATE resets the auto-increment counter, so ids follow import order and Den Haag,
            // the fourth town, gets 4.
            var town = helper.CityDetails(4);

            Assert.Equal(("Den Haag", "South Holland", 52.07667f, 4.29861f), (town.Name, town.County, town.Latitude, town.Longitude));
            // No town has id 99.
            Assert.Null(helper.CityDetails(99));
        }

        [Fact]
        public void SavesZipcodesAndReadsThemBack()
        {
            using var helper = EntityHelper.Create();
            new GeonamesZipcodeEntity { Cn = "NL", Zipcode = 1012, City = "Amsterdam", Latitude = 52.37 }.Save(helper);
            new GeonamesZipcodeEntity { Cn = "NL", Zipcode = 2011, City = "Haarlem", Latitude = 52.38 }.Save(helper);

            // The & operator joins both conditions with AND, so only the NL row with zip code 2011
            // matches.
            var zipcode = helper.FetchEntity<GeonamesZipcodeEntity>(GeonamesZipcodeFields.Cn == "NL" & GeonamesZipcodeFields.Zipcode == 2011);
            var model = helper.FetchProjection(EntityProjectorMapping<ZipcodeModel>.CreateFromModel(),
                new Query().SetTable(GeonamesZipcodeFields.Table).AddCondition(GeonamesZipcodeFields.Id == zipcode.Id)).Single();

            // Haarlem gets Id 2 because it was saved second after the truncate.
            Assert.Equal(("Haarlem", 2u), (zipcode.City, zipcode.Id));
            // The double 52.38 saved earlier reads back through the float property as 52.38f.
            Assert.Equal(("Haarlem", 52.38f), (model.City, model.Latitude));
        }

        [Fact]
        public void EntitiesAreDirtyOnlyWhenChangedUpdateOnASecondSaveAndNeedCommit()
        {
            using (var helper = EntityHelper.Create())
            {
                var zipcode = new GeonamesZipcodeEntity { Cn = "NL", City = "Amsterdam" };
                zipcode.Save(helper);
                zipcode = helper.FetchEntity<GeonamesZipcodeEntity>(GeonamesZipcodeFields.Id == zipcode.Id);
                // Assigning the value the entity already holds does not mark it dirty; only a real
                // change does.
                zipcode.City = "Amsterdam";
                Assert.False(zipcode.IsDirty);

                zipcode.City = "Mokum";
                Assert.True(zipcode.IsDirty);
                zipcode.Save(helper);
                Assert.Equal("Mokum", helper.FetchEntity<GeonamesZipcodeEntity>(GeonamesZipcodeFields.Id == zipcode.Id).City);
                // Still one row: the second Save updated the fetched entity instead of inserting.
                Assert.Equal(1L, Count("geonames_zipcode"));
            }
            using (var helper = EntityHelper.Create())
            {
                // The helper is disposed without a commit, so the count, taken on a separate
                // connection, expects the BE row to be gone.
                helper.Transaction();
                new GeonamesZipcodeEntity { Cn = "BE" }.Save(helper);
            }
            Assert.Equal(1L, Count("geonames_zipcode"));
        }
    }
}

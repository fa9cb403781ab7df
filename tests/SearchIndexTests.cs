/*
 * Tests the geonames city search index held by GeonamesMutationHandler against the shared test
 * database in Context. Each test imports the Netherlands data and calls RecreateFull before any
 * query, because queries read only the built index. Later tests then edit geonames_city with raw
 * SQL and pass the matching mutation to HandleMutation, which must bring the index up to date.
 */
using System.Linq;
using QuaraNo.Cms.Entities;
using QuaraNo.Cms.TrackMutations;
using Xunit;

namespace QuaraNo.Cms.Geonames.Tests
{
    public class SearchIndexTests : DatabaseTest
    {
        /// <summary>
        /// Resolved from Context on every access rather than cached in a field.
        /// </summary>
        private GeonamesMutationHandler Handler => Context.GetService<GeonamesMutationHandler>();

        private string[] Search(string text)
        {
            return Handler.Query(text).Select(t => t.Name).ToArray();
        }

        /// <summary>A mutation of geonames_city, as the CMS's mutation log hands it on.</summary>
        private bool Mutation(TypeOfMutation type, uint? id, uint sourceOffset = 0)
        {
            // FkSource is this source's id plus sourceOffset, so any nonzero offset makes the
            // mutation look as if it came from another source.
            var source = Context.GetService<MutationLoggerHelper>().GetSource("geonames_city");
            return Handler.HandleMutation(Context, new TrackMutationModel { Id = id, FkSource = source.Id + sourceOffset, TypeOfMutation = type });
        }

        [Fact]
        public void RecreateFullIndexesThePlacesOfClassP()
        {
            ImportNetherlands();

            Assert.True(Handler.RecreateFull(Context));

            var amsterdam = Handler.Query("amsterdam").Single();
            Assert.Equal(("Amsterdam", "North Holland", 52.37403f, 4.88969f), (amsterdam.Name, amsterdam.County, amsterdam.Latitude, amsterdam.Longitude));
            // Oudeschild is indexed even though it has no county.
            Assert.Null(Handler.Query("oudeschild").Single().County);
            Assert.Empty(Search("texel"));
        }

        [Fact]
        public void QueryFindsTownsByTheStartOfTheirNamesOrAlternateNames()
        {
            ImportNetherlands();
            Handler.RecreateFull(Context);

            // The leading, trailing and doubled spaces check that the query text is normalised
            // before matching.
            var towns = Handler.Query(" den  ha ");

            Assert.Equal("Den Haag", towns.Single().Name);
            Assert.True(towns.Single().Score > 0);
            // "mok" does not begin the name "Amsterdam", so this hit must come from an alternate
            // name.
            Assert.Equal(new[] { "Amsterdam" }, Search("mok"));
            Assert.Equal(new[] { "Den Haag" }, Search("hague"));
            Assert.Empty(Search("  "));
        }

        [Fact]
        public void HandleMutationKeepsTheIndexCurrent()
        {
            ImportNetherlands();
            Handler.RecreateFull(Context);
            var haarlem = Handler.Query("haarlem").Single();

            // The SQL edit alone leaves the index stale until the mutation below is handled.
            Execute($"UPDATE geonames_city SET name = 'Spaarnestad' WHERE id = {haarlem.Id}");
            Assert.True(Mutation(TypeOfMutation.Update, haarlem.Id));
            Assert.Equal(new[] { "Spaarnestad" }, Search("spaarne"));
            Assert.Empty(Search("haarlem"));

            Execute($"DELETE FROM geonames_city WHERE id = {haarlem.Id}");
            Assert.True(Mutation(TypeOfMutation.Delete, haarlem.Id));
            Assert.Empty(Search("spaarne"));
        }

        [Fact]
        public void HandleMutationIgnoresOtherSourcesAndDropsPlacesNoLongerOfClassP()
        {
            ImportNetherlands();
            Handler.RecreateFull(Context);
            var zandvoort = Handler.Query("zandvoort").Single();
            Execute($"UPDATE geonames_city SET feature_class = 'A' WHERE id = {zandvoort.Id}");

            // Returns false and leaves the index unchanged, although the row is no longer of class
            // P.
            Assert.False(Mutation(TypeOfMutation.Update, zandvoort.Id, sourceOffset: 1));
            Assert.Equal(new[] { "Zandvoort" }, Search("zandvoort"));

            Assert.True(Mutation(TypeOfMutation.Update, zandvoort.Id));
            Assert.Empty(Search("zandvoort"));
        }
    }
}

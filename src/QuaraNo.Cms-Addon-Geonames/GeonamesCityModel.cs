/*
 * Projection target for one city's details. Its properties map to city table columns, except
 * County, which comes from Description1 of the admin1 code table, so any query that fills it must
 * join that table.
 */
using QuaraNo.Cms.Geonames.Entities;
using QuaraNo.Cms.Lucene;
using QuaraNo.Common.Lucene;

namespace QuaraNo.Cms.Geonames
{
    public class GeonamesCityModel
    {
        [GeonamesCityField(GeonamesCityFieldIndex.Id)]
        public uint? Id { get; set; }

        [GeonamesCityField(GeonamesCityFieldIndex.Name)]
        public string? Name { get; set; }

		[GeonamesAdmin1CodeField(GeonamesAdmin1CodeFieldIndex.Description1)]
		public string? County { get; set; }

		[GeonamesCityField(GeonamesCityFieldIndex.Latitude)]
		public float? Latitude { get; set; }

        [GeonamesCityField(GeonamesCityFieldIndex.Longitude)]
        public float? Longitude { get; set; }
    }
}

/*
 * Imports geonames data from Excel or CSV files into the city and admin1 code tables, and answers
 * location queries against them. GetFile chooses a reader by detected mimetype. The two import
 * methods walk its rows, upsert one entity per row keyed on a geonames id, and report progress by
 * saving the calling activity. The city import loads all admin1 codes first so each city can be
 * linked by key. Nearby and CityDetails open their own EntityHelper and project cities joined with
 * admin1 codes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using QuaraNo.Cms;
using QuaraNo.Cms.Geonames;
using QuaraNo.Cms.Geonames.Entities;
using QuaraNo.Cms.Lucene;
using QuaraNo.Common;
using QuaraNo.Common.Extensions;
using QuaraNo.Common.Mimetypes;
using QuaraNo.IO;
using QuaraNo.IO.Csv;
using QuaraNo.IO.Excel;
using QuaraNo.Orm;
using QuaraNo.Orm.Entities;

namespace QuaraNo.Cms.Geonames
{
    public class GeonamesHelper
    {
        public readonly MimetypeDetectionHelper MimetypeDetectionHelper;

        public GeonamesHelper(MimetypeDetectionHelper mimetypeDetectionHelper)
        {
            MimetypeDetectionHelper = mimetypeDetectionHelper;
        }

		/// <summary>
		/// Returns the single nearest populated place (feature class P, code PPL) to the given
		/// point, or null when no row matches.
		/// </summary>
		public GeonamesCitySearchModel Nearby(double latitude, double longitude)
		{
			using (var helper = EntityHelper.Create())
			{

				var projector = EntityProjectorMapping<GeonamesCitySearchModel>.CreateFromModel();
				Query query = new Query()
					.SetTable(GeonamesCityFields.Table)
					.AddJoin(GeonamesCityFields.Relations.Admin1Code, JoinType.LeftJoin);

				// Uses the spherical law of cosines: the arc angle in degrees, times 111.111 km
				// per degree, gives kilometres. Here {0} is the latitude and {1} the longitude.
				string expression = @"111.111 * DEGREES(ACOS(COS(RADIANS({0})) * COS(RADIANS(geonames_city.latitude)) * COS(RADIANS({1} - geonames_city.longitude)) + SIN(RADIANS({0})) * SIN(RADIANS(geonames_city.latitude))))";
					// Invariant culture keeps a dot as the decimal separator, so 52.37 is written
					// into the SQL as 52.37 and not as 52,37 under a culture that uses commas.
					expression = string.Format(CultureInfo.InvariantCulture, expression, latitude, longitude);
				projector.Add(m=>m.Distance, new MetaDataExpression("distance_in_km", expression));
				query.AddCondition(GeonamesCityFields.FeatureClass == "P" & GeonamesCityFields.FeatureCode == "PPL");
				// Ordering ascending on the distance alias, together with the limit of one, makes
				// the first row the closest city.
				query.AddOrder(new LiteralExpression("distance_in_km"));
				query.AddGroup(GeonamesCityFields.Id);
				query.AddGroup(GeonamesCityFields.Latitude);
				query.AddGroup(GeonamesCityFields.Longitude);
				query.AddLimit(1);
				return helper.FetchProjection(projector, query)
					.FirstOrDefault();
			}
		}

        /// <summary>
        /// Looks up one city by primary key together with its admin1 description, and returns null
        /// when no city has that Id.
        /// </summary>
        public GeonamesCityModel CityDetails(uint fkGeonamesCity)
        {
            Query query = new Query();
            query.SetTable(GeonamesCityFields.Table);
            query.AddCondition(GeonamesCityFields.Id == fkGeonamesCity);
            query.AddJoin(GeonamesCityFields.Relations.Admin1Code, JoinType.LeftJoin);
            using (var helper = EntityHelper.Create())
            {
                return helper.FetchProjection(Orm.Entities.EntityProjectorMapping<GeonamesCityModel>.CreateFromModel(), query)
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Picks a reader from the detected mimetype. Excel 2003 and 2007 share one reader, and any
        /// other type throws.
        /// </summary>
        public FileCollectionBase GetFile(FileInfo importFile)
        {
            var mimetype = MimetypeDetectionHelper.FindMimetype(importFile);

            switch (mimetype.eMimeType)
            {
                case eMimeType.MsExcel2007:
                case eMimeType.MsExcel2003:
                    var excelFile = new ExcelFile();
                    excelFile.Filename = importFile.FullName;
                    return excelFile;
                case eMimeType.TextCsv:
                    var csvFile = new CsvFile();
                    csvFile.Filename = importFile.FullName;
                    // Row 0 is treated as the header, and the encoding is detected from the file
                    // rather than assumed.
                    csvFile.HeaderRow = 0;
                    csvFile.Encoding = MimetypeDetectionHelper.DetectEncoding(importFile);
                    return csvFile;
            }
            throw new Exception("Invalid filetype");
        }

        /// <summary>
        /// Upserts admin1 codes. Columns 0 to 2 give the code and two descriptions, and column 3
        /// holds the numeric id that identifies the row. Rows whose column 3 is not a number are
        /// skipped and do not advance progress.
        /// </summary>
        public void ImportAdmin1CodeFile(ImportGeonamesAdmin1codeTaskActivity activity, CmsRequestContext requestContext, EntityHelper entityHelper, FileInfo importFile)
        {
            FileCollectionBase collection = GetFile(importFile);

            // progress
            ProgressPercentage progressPercentage = new ProgressPercentage(collection.Count);
            // Each progress update saves the activity through the request context, so progress is
            // stored while the import runs.
            progressPercentage.OnUpdate += (percentage) => {
                activity.Progress = percentage;
                activity.Save(requestContext);
            };

            foreach (var record in collection)
            {
                uint? fkGeonamesAdmin1 = record[3].To<uint?>();
                if (fkGeonamesAdmin1.HasValue) {
                    // An existing row with the same FkGeonamesAdmin1 is updated; otherwise a new
                    // entity is created carrying that id.
                    GeonamesAdmin1CodeEntity? geonamesAdmin1Code =
                        entityHelper.FetchEntity<GeonamesAdmin1CodeEntity>(
						GeonamesAdmin1CodeFields.FkGeonamesAdmin1 == fkGeonamesAdmin1
						) ?? new GeonamesAdmin1CodeEntity() { FkGeonamesAdmin1 = fkGeonamesAdmin1.Value};

                    geonamesAdmin1Code.Admin1Code = record[0].To<string>();
                    geonamesAdmin1Code.Description1 = record[1].To<string>();
                    geonamesAdmin1Code.Description2 = record[2].To<string>();

                    // Saving only dirty entities skips the write when a re-imported row matches
                    // what is already stored.
                    if (geonamesAdmin1Code.IsDirty)
                    {
                        geonamesAdmin1Code.Save(entityHelper);
                    }
                    progressPercentage.Increment();
                }
            }
        }

        /// <summary>
        /// Upserts cities keyed on the geonames id in column 0, with columns 1 to 18 mapped in
        /// order to the city fields. Rows without a numeric id are skipped.
        /// </summary>
        public void ImportFile(ImportGeonamesTaskActivity activity, CmsRequestContext requestContext, EntityHelper entityHelper, FileInfo importFile)
        {
            FileCollectionBase collection = GetFile(importFile);

            // progress
            ProgressPercentage progressPercentage = new ProgressPercentage(collection.Count);
            progressPercentage.OnUpdate += (percentage) => {
                activity.Progress = percentage;
                activity.Save(requestContext);
            };

            // Maps each admin1 code, lower-cased, to its Id. ToDictionary throws if two stored
            // codes repeat or differ only by case.
            var admin1Codes = entityHelper.FetchCollection<GeonamesAdmin1CodeEntity>()
                    .ToDictionary(k => k.Admin1Code.ToLower(), v => v.Id);

            foreach (var record in collection)
            {
                uint? fkGeonames = record[0].To<uint?>();
                if (fkGeonames.HasValue) {
                    GeonamesCityEntity? geonamesCity =
                        entityHelper.FetchEntity<GeonamesCityEntity>(
                        GeonamesCityFields.FkGeonames == fkGeonames
                        ) ?? new GeonamesCityEntity();
                    // The key is written only for new entities, so an existing row with unchanged
                    // data stays clean.
                    if (geonamesCity.IsNew)
                    {
                        geonamesCity.FkGeonames = fkGeonames.Value;
                    }

                    geonamesCity.Name = record[1].To<string>();
                    geonamesCity.NameAscii = record[2].To<string>();
                    geonamesCity.NameAlternate = record[3].To<string>();
                    // Invariant culture parses coordinates with a dot as the decimal separator,
                    // whatever the server culture is.
                    geonamesCity.Latitude = record[4].To<double?>(CultureInfo.InvariantCulture);
                    geonamesCity.Longitude = record[5].To<double?>(CultureInfo.InvariantCulture);
                    geonamesCity.FeatureClass = record[6].To<string>();
                    geonamesCity.FeatureCode = record[7].To<string>();
                    geonamesCity.CountryCode = record[8].To<string>();
                    geonamesCity.Cc2 = record[9].To<string>();
                    geonamesCity.Admin1Code = record[10].To<string>();
                    geonamesCity.Admin2Code = record[11].To<string>();
                    geonamesCity.Admin3Code = record[12].To<string>();
                    geonamesCity.Admin4Code = record[13].To<string>();
                    geonamesCity.Population = record[14].To<string>();
                    geonamesCity.Elevation = record[15].To<int?>(CultureInfo.InvariantCulture);
                    geonamesCity.Dem = record[16].To<int?>(CultureInfo.InvariantCulture);
                    geonamesCity.Timezone = record[17].To<string>();
                    geonamesCity.ModificationDate = record[18].To<DateTime?>();

                    // Builds the lookup key from column 10 as a two-digit number with an nl.
                    // prefix, so a value of 7 gives "nl.07". A city whose key is not among the
                    // stored admin1 codes gets a null FkAdmin1Code.
                    var admin1Number = record[10].To<uint>();
                    var admin1Code = $"nl.{admin1Number:D2}".ToLower();
                    geonamesCity.FkAdmin1Code = admin1Codes.ContainsKey(admin1Code) ? admin1Codes[admin1Code] : null;

                    if (geonamesCity.IsDirty)
                    {
                        geonamesCity.Save(entityHelper);
                    }
                    progressPercentage.Increment();
                }
            }
        }
    }
}

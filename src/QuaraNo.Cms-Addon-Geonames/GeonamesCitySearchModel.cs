/*
 * Search document for cities, used both as a Lucene index entry and as a projection target for
 * database queries. Its attributes choose which columns are read and which fields are indexed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using QuaraNo.Cms.Geonames.Entities;
using QuaraNo.Cms.Lucene;
using QuaraNo.Common.Extensions;
using QuaraNo.Common.Lucene;

namespace QuaraNo.Cms.Geonames
{
    public class GeonamesCitySearchModel : LuceneScoreModel
    {
        [LuceneIndex(UniqueInResult = true)]
        [GeonamesCityField(GeonamesCityFieldIndex.Id)]
        public uint? Id { get; set; }

        [LuceneIndex]
        [GeonamesCityField(GeonamesCityFieldIndex.Name)]
        public string? Name { get; set; }

        [LuceneIndex]
        [GeonamesAdmin1CodeField(GeonamesAdmin1CodeFieldIndex.Description1)]
        public string? County { get; set; }

        /// <summary>
        /// Converts between the comma-separated column and the list. Reading joins AlternateNames
        /// with commas, and writing splits on commas, so "Amsterdam,Mokum" becomes two entries; a
        /// null value gives a null list.
        /// </summary>
        [IgnoreDataMember]
        [GeonamesCityField(GeonamesCityFieldIndex.NameAlternate)]
        public string? NameAlternate {
            get {
                return AlternateNames.Combine(",");
            }
            set {
                AlternateNames = value?.Split(',').ToList();
            }
        }
        
        /// <summary>
        /// This list is indexed for matching but left out of returned results.
        /// </summary>
        [IgnoreDataMember]
        [LuceneIndex(AddToResult=false)]
        public List<string>? AlternateNames { get; set; }

        [LuceneIndex]
        [GeonamesCityField(GeonamesCityFieldIndex.Latitude)]
        public float? Latitude { get; set; }

        [LuceneIndex]
        [GeonamesCityField(GeonamesCityFieldIndex.Longitude)]
        public float? Longitude { get; set; }

		/// <summary>
		/// Distance is filled only by the distance expression in Nearby and stays null otherwise.
		/// </summary>
		public double? Distance { get; set; }

        public float? Score { get; set; }
    }
}

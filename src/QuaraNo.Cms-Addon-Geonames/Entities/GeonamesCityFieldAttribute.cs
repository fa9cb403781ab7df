/*
 * Lets a property be tagged with a GeonamesCityFieldIndex value and turns that value, through the
 * Field override, into the matching static descriptor on GeonamesCityFields. The constructor only
 * stores the index; nothing is looked up until Field is read. Because FieldIndex has a public
 * setter, changing it after construction changes what Field returns.
 */
using System;
using System.Data.SqlTypes;
using QuaraNo.Orm.Entities;
using QuaraNo.Orm.Entities.Internal;
                
namespace QuaraNo.Cms.Geonames.Entities
{
  /// <summary>
  /// AllowMultiple=true permits stacking: a single property may carry two attributes, for example
  /// one with Latitude and one with Longitude, each resolving to its own column.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple=true)]
	public class GeonamesCityFieldAttribute : EntityFieldReferenceAttribute
	{
    public GeonamesCityFieldAttribute(GeonamesCityFieldIndex fieldIndex)
    {
      this.FieldIndex = fieldIndex;
    }


    public GeonamesCityFieldIndex FieldIndex { get; set; }

    /// <summary>
    /// Maps the stored index to its descriptor with a plain switch. Case order has no effect, which
    /// is why FkAdmin1Code can come last even though its entity property sits third. The 21 cases
    /// match the 21 properties of GeonamesCityEntity one to one.
    /// </summary>
    public override iEntityField Field
    {
      get
      {
        switch (this.FieldIndex)
        {
          case GeonamesCityFieldIndex.Id:
                        return GeonamesCityFields.Id;
          case GeonamesCityFieldIndex.FkGeonames:
                        return GeonamesCityFields.FkGeonames;
          case GeonamesCityFieldIndex.Name:
                        return GeonamesCityFields.Name;
          case GeonamesCityFieldIndex.NameAscii:
                        return GeonamesCityFields.NameAscii;
          case GeonamesCityFieldIndex.NameAlternate:
                        return GeonamesCityFields.NameAlternate;
          case GeonamesCityFieldIndex.Latitude:
                        return GeonamesCityFields.Latitude;
          case GeonamesCityFieldIndex.Longitude:
                        return GeonamesCityFields.Longitude;
          case GeonamesCityFieldIndex.FeatureClass:
                        return GeonamesCityFields.FeatureClass;
          case GeonamesCityFieldIndex.FeatureCode:
                        return GeonamesCityFields.FeatureCode;
          case GeonamesCityFieldIndex.CountryCode:
                        return GeonamesCityFields.CountryCode;
          case GeonamesCityFieldIndex.Cc2:
                        return GeonamesCityFields.Cc2;
          case GeonamesCityFieldIndex.Admin1Code:
                        return GeonamesCityFields.Admin1Code;
          case GeonamesCityFieldIndex.Admin2Code:
                        return GeonamesCityFields.Admin2Code;
          case GeonamesCityFieldIndex.Admin3Code:
                        return GeonamesCityFields.Admin3Code;
          case GeonamesCityFieldIndex.Admin4Code:
                        return GeonamesCityFields.Admin4Code;
          case GeonamesCityFieldIndex.Population:
                        return GeonamesCityFields.Population;
          case GeonamesCityFieldIndex.Elevation:
                        return GeonamesCityFields.Elevation;
          case GeonamesCityFieldIndex.Dem:
                        return GeonamesCityFields.Dem;
          case GeonamesCityFieldIndex.Timezone:
                        return GeonamesCityFields.Timezone;
          case GeonamesCityFieldIndex.ModificationDate:
                        return GeonamesCityFields.ModificationDate;
          case GeonamesCityFieldIndex.FkAdmin1Code:
                        return GeonamesCityFields.FkAdmin1Code;
        }

        // Reached only when no case matched, such as an integer cast to the enum that names no
        // listed member. It returns null instead of throwing, so code reading Field has to handle
        // a null descriptor.
        return null;
      }
     }
	}
	
}

/*
 * Works like the city attribute, but for zipcode columns: the stored GeonamesZipcodeFieldIndex is
 * resolved to its GeonamesZipcodeFields descriptor each time Field is read.
 */
using System;
using System.Data.SqlTypes;
using QuaraNo.Orm.Entities;
using QuaraNo.Orm.Entities.Internal;
                
namespace QuaraNo.Cms.Geonames.Entities
{
  [AttributeUsage(AttributeTargets.Property, AllowMultiple=true)]
	public class GeonamesZipcodeFieldAttribute : EntityFieldReferenceAttribute
	{
    public GeonamesZipcodeFieldAttribute(GeonamesZipcodeFieldIndex fieldIndex)
    {
      this.FieldIndex = fieldIndex;
    }


    public GeonamesZipcodeFieldIndex FieldIndex { get; set; }

    /// <summary>
    /// Seven cases, one for each property of GeonamesZipcodeEntity. For example, an attribute built
    /// with GeonamesZipcodeFieldIndex.City returns GeonamesZipcodeFields.City.
    /// </summary>
    public override iEntityField Field
    {
      get
      {
        switch (this.FieldIndex)
        {
          case GeonamesZipcodeFieldIndex.Id:
                        return GeonamesZipcodeFields.Id;
          case GeonamesZipcodeFieldIndex.Cn:
                        return GeonamesZipcodeFields.Cn;
          case GeonamesZipcodeFieldIndex.Zipcode:
                        return GeonamesZipcodeFields.Zipcode;
          case GeonamesZipcodeFieldIndex.City:
                        return GeonamesZipcodeFields.City;
          case GeonamesZipcodeFieldIndex.State:
                        return GeonamesZipcodeFields.State;
          case GeonamesZipcodeFieldIndex.Latitude:
                        return GeonamesZipcodeFields.Latitude;
          case GeonamesZipcodeFieldIndex.Longitude:
                        return GeonamesZipcodeFields.Longitude;
        }

        // Any index value without a case, such as a cast integer, falls through to null.
        return null;
      }
     }
	}
	
}

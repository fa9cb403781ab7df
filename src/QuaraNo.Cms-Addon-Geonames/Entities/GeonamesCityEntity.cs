/*
 * Represents one row of the GeonamesCityFields table as a typed object. Each property reads its
 * column by passing that column's Field descriptor to the inherited GetValue<T>, and writes it
 * through the base class indexer keyed by the same descriptor. Values live in EntityBase storage
 * rather than in fields of this class, so a getter and setter stay in step only while both name
 * the same GeonamesCityFields member. The type written on each property decides the conversion
 * asked of the base; for example, Latitude asks for double? and Population asks for string.
 */
using System;
using System.Data;
using QuaraNo.Orm.Entities;

namespace QuaraNo.Cms.Geonames.Entities
{
  #region Entity


  public class GeonamesCityEntity :
    EntityBase
  {
    #region Constructor
        
    /// <summary>
    /// Passes GeonamesCityFields.Table to the base, so the entity is bound to the same table whose
    /// column descriptors every property below uses as its key.
    /// </summary>
    public GeonamesCityEntity() : 
      base(GeonamesCityFields.Table)
    {
    }
        
    #endregion
        
    #region Table properties
    
    /// <summary>
    /// Declared uint?, so the getter can report an absent key as null; compare
    /// GeonamesZipcodeEntity.Id, which asks for a non-nullable uint.
    /// </summary>
    public uint? Id
    {
      get
      {
        return GetValue<uint?>( GeonamesCityFields.Id.Field );
      }
      set
      {
        this [GeonamesCityFields.Id.Field] = value;
      }
    }
    
    /// <summary>
    /// FkGeonames and FkAdmin1Code are numeric uint? references, kept apart from the string
    /// Admin1Code further down; each setter writes only its own column, so setting FkAdmin1Code
    /// leaves Admin1Code unchanged.
    /// </summary>
    public uint? FkGeonames
    {
      get
      {
        return GetValue<uint?>( GeonamesCityFields.FkGeonames.Field );
      }
      set
      {
        this [GeonamesCityFields.FkGeonames.Field] = value;
      }
    }
    
    public uint? FkAdmin1Code
    {
      get
      {
        return GetValue<uint?>( GeonamesCityFields.FkAdmin1Code.Field );
      }
      set
      {
        this [GeonamesCityFields.FkAdmin1Code.Field] = value;
      }
    }
    
    /// <summary>
    /// Name, NameAscii and NameAlternate are three independent columns; assigning Name does not
    /// derive or refresh NameAscii.
    /// </summary>
    public string Name
    {
      get
      {
        return GetValue<string>( GeonamesCityFields.Name.Field );
      }
      set
      {
        this [GeonamesCityFields.Name.Field] = value;
      }
    }
    
    public string NameAscii
    {
      get
      {
        return GetValue<string>( GeonamesCityFields.NameAscii.Field );
      }
      set
      {
        this [GeonamesCityFields.NameAscii.Field] = value;
      }
    }
    
    public string NameAlternate
    {
      get
      {
        return GetValue<string>( GeonamesCityFields.NameAlternate.Field );
      }
      set
      {
        this [GeonamesCityFields.NameAlternate.Field] = value;
      }
    }
    
    /// <summary>
    /// Latitude and Longitude are stored separately as double?, and neither setter checks a range,
    /// so any double is written exactly as given.
    /// </summary>
    public double? Latitude
    {
      get
      {
        return GetValue<double?>( GeonamesCityFields.Latitude.Field );
      }
      set
      {
        this [GeonamesCityFields.Latitude.Field] = value;
      }
    }
    
    public double? Longitude
    {
      get
      {
        return GetValue<double?>( GeonamesCityFields.Longitude.Field );
      }
      set
      {
        this [GeonamesCityFields.Longitude.Field] = value;
      }
    }
    
    public string FeatureClass
    {
      get
      {
        return GetValue<string>( GeonamesCityFields.FeatureClass.Field );
      }
      set
      {
        this [GeonamesCityFields.FeatureClass.Field] = value;
      }
    }
    
    public string FeatureCode
    {
      get
      {
        return GetValue<string>( GeonamesCityFields.FeatureCode.Field );
      }
      set
      {
        this [GeonamesCityFields.FeatureCode.Field] = value;
      }
    }
    
    public string CountryCode
    {
      get
      {
        return GetValue<string>( GeonamesCityFields.CountryCode.Field );
      }
      set
      {
        this [GeonamesCityFields.CountryCode.Field] = value;
      }
    }
    
    public string Cc2
    {
      get
      {
        return GetValue<string>( GeonamesCityFields.Cc2.Field );
      }
      set
      {
        this [GeonamesCityFields.Cc2.Field] = value;
      }
    }
    
    /// <summary>
    /// Admin1Code through Admin4Code are plain strings, one column per level, with no link enforced
    /// between levels here.
    /// </summary>
    public string Admin1Code
    {
      get
      {
        return GetValue<string>( GeonamesCityFields.Admin1Code.Field );
      }
      set
      {
        this [GeonamesCityFields.Admin1Code.Field] = value;
      }
    }
    
    public string Admin2Code
    {
      get
      {
        return GetValue<string>( GeonamesCityFields.Admin2Code.Field );
      }
      set
      {
        this [GeonamesCityFields.Admin2Code.Field] = value;
      }
    }
    
    public string Admin3Code
    {
      get
      {
        return GetValue<string>( GeonamesCityFields.Admin3Code.Field );
      }
      set
      {
        this [GeonamesCityFields.Admin3Code.Field] = value;
      }
    }
    
    public string Admin4Code
    {
      get
      {
        return GetValue<string>( GeonamesCityFields.Admin4Code.Field );
      }
      set
      {
        this [GeonamesCityFields.Admin4Code.Field] = value;
      }
    }
    
    /// <summary>
    /// Population is asked for as a string, so a caller who needs arithmetic must parse the value
    /// first.
    /// </summary>
    public string Population
    {
      get
      {
        return GetValue<string>( GeonamesCityFields.Population.Field );
      }
      set
      {
        this [GeonamesCityFields.Population.Field] = value;
      }
    }
    
    /// <summary>
    /// Elevation and Dem are separate int? columns; setting one does not fill in the other.
    /// </summary>
    public int? Elevation
    {
      get
      {
        return GetValue<int?>( GeonamesCityFields.Elevation.Field );
      }
      set
      {
        this [GeonamesCityFields.Elevation.Field] = value;
      }
    }
    
    public int? Dem
    {
      get
      {
        return GetValue<int?>( GeonamesCityFields.Dem.Field );
      }
      set
      {
        this [GeonamesCityFields.Dem.Field] = value;
      }
    }
    
    public string Timezone
    {
      get
      {
        return GetValue<string>( GeonamesCityFields.Timezone.Field );
      }
      set
      {
        this [GeonamesCityFields.Timezone.Field] = value;
      }
    }
    
    /// <summary>
    /// Nothing in this class stamps ModificationDate; it holds only the value a caller assigns or
    /// the stored column value.
    /// </summary>
    public DateTime? ModificationDate
    {
      get
      {
        return GetValue<DateTime?>( GeonamesCityFields.ModificationDate.Field );
      }
      set
      {
        this [GeonamesCityFields.ModificationDate.Field] = value;
      }
    }
    

    #endregion
  }

  #endregion
}

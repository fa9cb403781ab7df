/*
 * Represents one row of the GeonamesZipcodeFields table in the same way as the city entity:
 * getters read through GetValue<T> keyed by each column's Field descriptor, and setters write
 * through the base indexer.
 */
using System.Data;
using QuaraNo.Orm.Entities;

namespace QuaraNo.Cms.Geonames.Entities
{
  #region Entity

  public class GeonamesZipcodeEntity :
    EntityBase
  {
    #region Constructor
        
    /// <summary>
    /// Binds the entity to GeonamesZipcodeFields.Table, the table the descriptors below come from.
    /// </summary>
    public GeonamesZipcodeEntity() : 
      base(GeonamesZipcodeFields.Table)
    {
    }
        
    #endregion
        
    #region Table properties
    
    /// <summary>
    /// Unlike every other property here, Id asks GetValue for a non-nullable uint, so its getter
    /// has no way to report an absent value as null.
    /// </summary>
    public uint Id
    {
      get
      {
        return GetValue<uint>( GeonamesZipcodeFields.Id.Field );
      }
      set
      {
        this [GeonamesZipcodeFields.Id.Field] = value;
      }
    }
    
    public string Cn
    {
      get
      {
        return GetValue<string>( GeonamesZipcodeFields.Cn.Field );
      }
      set
      {
        this [GeonamesZipcodeFields.Cn.Field] = value;
      }
    }
    
    /// <summary>
    /// Zipcode is held as int?, while Cn, City and State are strings; Zipcode, Latitude and
    /// Longitude are the only properties here with numeric types.
    /// </summary>
    public int? Zipcode
    {
      get
      {
        return GetValue<int?>( GeonamesZipcodeFields.Zipcode.Field );
      }
      set
      {
        this [GeonamesZipcodeFields.Zipcode.Field] = value;
      }
    }
    
    public string City
    {
      get
      {
        return GetValue<string>( GeonamesZipcodeFields.City.Field );
      }
      set
      {
        this [GeonamesZipcodeFields.City.Field] = value;
      }
    }
    
    public string State
    {
      get
      {
        return GetValue<string>( GeonamesZipcodeFields.State.Field );
      }
      set
      {
        this [GeonamesZipcodeFields.State.Field] = value;
      }
    }
    
    public double? Latitude
    {
      get
      {
        return GetValue<double?>( GeonamesZipcodeFields.Latitude.Field );
      }
      set
      {
        this [GeonamesZipcodeFields.Latitude.Field] = value;
      }
    }
    
    public double? Longitude
    {
      get
      {
        return GetValue<double?>( GeonamesZipcodeFields.Longitude.Field );
      }
      set
      {
        this [GeonamesZipcodeFields.Longitude.Field] = value;
      }
    }
    

    #endregion
  }

  #endregion
}

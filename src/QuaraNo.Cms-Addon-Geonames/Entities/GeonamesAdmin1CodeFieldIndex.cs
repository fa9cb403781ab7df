using System.Data.SqlTypes;
using QuaraNo.Orm.Entities;
using QuaraNo.Orm.Entities.Internal;
                
namespace QuaraNo.Cms.Geonames.Entities
{
  /// <summary>
  /// Enumeration definition
  /// </summary>
  [EnumEntityFieldReference(typeof(GeonamesAdmin1CodeFields))]
  public enum GeonamesAdmin1CodeFieldIndex
  {
    /// <summary>member for Id</summary>
    Id = 1,
    /// <summary>member for FkGeonamesAdmin1</summary>
    FkGeonamesAdmin1 = 2,
    /// <summary>member for Admin1Code</summary>
    Admin1Code = 3,
    /// <summary>member for Description1</summary>
    Description1 = 4,
    /// <summary>member for Description2</summary>
    Description2 = 5
  };
}

using System.Linq.Expressions;
using QuaraNo.Orm;
using QuaraNo.Orm.Entities;
using QuaraNo.Common.Extensions;

namespace QuaraNo.Cms.Geonames.Entities
{
    /// <summary><see cref="GeonamesAdmin1CodeEntity"/> Entity base class</summary>
    public class GeonamesAdmin1CodeEntity : EntityBase
    {
        /// <summary>
        /// Binds the entity to the admin1 code table. The importers match existing rows on
        /// FkGeonamesAdmin1, not Id. City imports look rows up by Admin1Code lowercased, so two
        /// codes that differ only in case would collide there.
        /// </summary>
        public GeonamesAdmin1CodeEntity() : base(GeonamesAdmin1CodeFields.Table) {}

        /// <summary>Gets or sets the Id field.</summary>
        public uint Id { get { return GetValue<uint>(GeonamesAdmin1CodeFields.Id.Field); } set { base[GeonamesAdmin1CodeFields.Id.Field] = value; } }

        /// <summary>Gets or sets the FkGeonamesAdmin1 field.</summary>
        public uint? FkGeonamesAdmin1 { get { return GetValue<uint?>(GeonamesAdmin1CodeFields.FkGeonamesAdmin1.Field); } set { base[GeonamesAdmin1CodeFields.FkGeonamesAdmin1.Field] = value; } }

        /// <summary>Gets or sets the Admin1Code field.</summary>
        public string Admin1Code { get { return GetValue<string>(GeonamesAdmin1CodeFields.Admin1Code.Field); } set { base[GeonamesAdmin1CodeFields.Admin1Code.Field] = value; } }

        /// <summary>Gets or sets the Description1 field.</summary>
        public string Description1 { get { return GetValue<string>(GeonamesAdmin1CodeFields.Description1.Field); } set { base[GeonamesAdmin1CodeFields.Description1.Field] = value; } }

        /// <summary>Gets or sets the Description2 field.</summary>
        public string Description2 { get { return GetValue<string>(GeonamesAdmin1CodeFields.Description2.Field); } set { base[GeonamesAdmin1CodeFields.Description2.Field] = value; } }
    }
}

/*
 * Ties a model property to one column of the admin1 code table by enum index. The Field getter
 * resolves that index to the matching GeonamesAdmin1CodeFields descriptor each time it is read.
 */
using System;
using System.Linq.Expressions;
using QuaraNo.Orm;
using QuaraNo.Orm.Entities;
using QuaraNo.Common.Extensions;

namespace QuaraNo.Cms.Geonames.Entities
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class GeonamesAdmin1CodeFieldAttribute : EntityFieldReferenceAttribute
    {
        public GeonamesAdmin1CodeFieldIndex FieldIndex { get; set; }

        public GeonamesAdmin1CodeFieldAttribute(GeonamesAdmin1CodeFieldIndex fieldIndex)
        {
            this.FieldIndex = fieldIndex;
        }
        public override iEntityField Field
        {
            get {
                switch (FieldIndex)
                {
                    case GeonamesAdmin1CodeFieldIndex.Id:
                        return GeonamesAdmin1CodeFields.Id;
                    case GeonamesAdmin1CodeFieldIndex.FkGeonamesAdmin1:
                        return GeonamesAdmin1CodeFields.FkGeonamesAdmin1;
                    case GeonamesAdmin1CodeFieldIndex.Admin1Code:
                        return GeonamesAdmin1CodeFields.Admin1Code;
                    case GeonamesAdmin1CodeFieldIndex.Description1:
                        return GeonamesAdmin1CodeFields.Description1;
                    case GeonamesAdmin1CodeFieldIndex.Description2:
                        return GeonamesAdmin1CodeFields.Description2;
                    // An index with no case here yields null rather than a field, so any new enum
                    // member needs its own case to resolve.
                    default: return null;
                }
            }
        }
    }
}

/*
 * Keeps the Lucene city index in step with the city table. RecreateFull rebuilds the index from
 * every city of feature class P, HandleMutation updates or removes single cities as they change,
 * and Query searches the index by name. Cities are read through the same projection with an admin1
 * code join, so indexed documents carry the county.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using QuaraNo.Cms;
using QuaraNo.Cms.Geonames.Entities;
using QuaraNo.Cms.Lucene;
using QuaraNo.Cms.Lucene.Entities;
using QuaraNo.Cms.Lucene.Extensions;
using QuaraNo.Cms.TrackMutations;

using QuaraNo.Orm;
using QuaraNo.Orm.Entities;

namespace QuaraNo.Cms.Geonames
{
	public class GeonamesMutationHandler :DefaultMutationHandler<GeonamesCityEntity>
	{
		public readonly LuceneModelIndexer<GeonamesCitySearchModel> Lucene;

		public GeonamesMutationHandler(LuceneHelper luceneHelper, MutationLoggerHelper loggerHelper, IServiceScopeFactory serviceScopeFactory) 
			: base(loggerHelper, serviceScopeFactory)
		{
			// The indexer is obtained once per handler and shared by all index operations below.
			Lucene = luceneHelper.Get<GeonamesCitySearchModel>();
		}

		public override string IndexerHash => Lucene.IndexerHash();

		public override bool RecreateFull(CmsRequestContext requestContext)
		{
			using (var helper = EntityHelper.Create())
			{
				var projector = EntityProjectorMapping<GeonamesCitySearchModel>.CreateFromModel();
				Query query = new Query()
					.SetTable(GeonamesCityFields.Table)
					.AddJoin(GeonamesCityFields.Relations.Admin1Code, JoinType.LeftJoin);
				query.AddCondition(GeonamesCityFields.FeatureClass == "P");
				var cities = helper.FetchProjection(projector, query);
				Lucene.CreateIndex(cities);
			}
			return true;
		}

		public override bool HandleMutation(CmsRequestContext requestContext, TrackMutationModel mutation)
		{
			// A mutation whose source is not this handler's mutation entity is declined by
			// returning false.
			if (!mutation.FkSource.HasValue || mutation.FkSource != GetMutationEntity()?.Id) return false;

			using (var helper = EntityHelper.Create())
			{
				if (mutation.TypeOfMutation == QuaraNo.Cms.Entities.TypeOfMutation.Delete)
				{
					DeleteFromIndex(new GeonamesCitySearchModel() { Id = mutation.Id.Value });
				} else {
					var projector = EntityProjectorMapping<GeonamesCitySearchModel>.CreateFromModel();
					Query query = new Query()
						.SetTable(GeonamesCityFields.Table)
						.AddJoin(GeonamesCityFields.Relations.Admin1Code, JoinType.LeftJoin);
					query.AddCondition(GeonamesCityFields.Id == mutation.Id);
					query.AddCondition(GeonamesCityFields.FeatureClass == "P");
					var city = helper.FetchProjection(projector, query)
						.FirstOrDefault();
					// A city that no longer exists, or no longer has feature class P, is removed
					// from the index, so the index holds only P cities.
					if (city == null) {
						DeleteFromIndex(new GeonamesCitySearchModel() { Id = mutation.Id.Value });
					} else {
						UpdateIndex(city);
					}
				}
			}
			return true;
		}
		private void DeleteFromIndex(GeonamesCitySearchModel model)
		{
			this.Lucene.DeleteFromIndex(model);
		}

		private void UpdateIndex(GeonamesCitySearchModel model)
		{
			this.Lucene.AddOrUpdateDocument(model);
		}

        /// <summary>
        /// Matches the text against both Name and AlternateNames and returns at most 15 hits.
        /// </summary>
        public List<GeonamesCitySearchModel> Query(string query)
        {
			query = query.Slim();
			return this.Lucene.QueryIndex(new GeonamesCitySearchModel() { 
				Name = query , 
				AlternateNames = new List<string> { query },
			}).Take(15).ToList();
        }
    }
}

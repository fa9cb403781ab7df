using Microsoft.Extensions.DependencyInjection;

namespace QuaraNo.Cms.Geonames
{
    /// <summary>The addon's start: the CMS calls it to take the addon in.</summary>
    public static class GeonamesServiceCollectionExtensions
    {
        public static IServiceCollection AddGeonames(this IServiceCollection services)
        {
            return services
                .AddSingleton<GeonamesHelper>()
                .AddSingleton<GeonamesMutationHandler>();
        }
    }
}

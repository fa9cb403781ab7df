// The host's part: builds the services as the CMS would, takes the addon in and runs one command.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Microsoft.Extensions.DependencyInjection;
using QuaraNo.Cms.Entities;
using QuaraNo.Cms.Geonames.Entities;
using QuaraNo.Cms.Lucene;
using QuaraNo.Cms.TrackMutations;
using QuaraNo.Common.Mimetypes;

namespace QuaraNo.Cms.Geonames.Example
{
    public static class GeonamesHost
    {
        /// <summary>The framework services that the CMS provides, and the addon.</summary>
        public static CmsRequestContext Start()
        {
            // AddGeonames adds GeonamesHelper and GeonamesMutationHandler as singletons to this
            // same collection, so every GetService call in one run gets the same instance of each.
            var services = new ServiceCollection()
                .AddSingleton<MimetypeDetectionHelper>()
                .AddSingleton<LuceneHelper>()
                .AddSingleton<MutationLoggerHelper>()
                .AddGeonames();
            // Main uses the returned context both to resolve services and to pass to the task
            // activities and the mutation handler.
            return new CmsRequestContext(services.BuildServiceProvider());
        }
    }

    public static class Program
    {
        private const string Usage = "usage: import-admin1 FILE | import FILE | nearby LAT LON | details ID | reindex"
            + " | mutation insert|update|delete ID | search TEXT";

        public static int Main(string[] args)
        {
            // Services are resolved before the try block, so an exception while resolving them is
            // not turned into exit code 1 below.
            var context = GeonamesHost.Start();
            var helper = context.GetService<GeonamesHelper>();
            var handler = context.GetService<GeonamesMutationHandler>();
            try
            {
                // List patterns match on exact argument count: "nearby 1.5" has two elements,
                // falls to default and returns 2; only search takes any number of trailing words.
                switch (args)
                {
                    case ["import-admin1", var file]:
                        Console.WriteLine(new ImportGeonamesAdmin1codeTaskActivity { ImportFile = new FileInfo(file) }.ExecuteTask(context));
                        break;
                    case ["import", var file]:
                        Console.WriteLine(new ImportGeonamesTaskActivity { ImportFile = new FileInfo(file) }.ExecuteTask(context));
                        break;
                    case ["nearby", var latitude, var longitude]:
                        // The invariant culture makes the dot the decimal separator, as in nearby
                        // 52.37 4.89; text that is not a number throws FormatException, reported
                        // as exit code 1.
                        Print(helper.Nearby(double.Parse(latitude, CultureInfo.InvariantCulture), double.Parse(longitude, CultureInfo.InvariantCulture)));
                        break;
                    case ["details", var id]:
                        // A negative or too large id makes uint.Parse throw, which ends in exit
                        // code 1.
                        Print(helper.CityDetails(uint.Parse(id)));
                        break;
                    case ["reindex"]:
                        Console.WriteLine(handler.RecreateFull(context));
                        break;
                    case ["mutation", var type, var id]:
                        var source = context.GetService<MutationLoggerHelper>().GetSource(GeonamesCityFields.Table.TableName);
                        // Enum.Parse with ignoreCase true accepts a member name in any letter
                        // case; an unknown name throws ArgumentException.
                        Console.WriteLine(handler.HandleMutation(context, new TrackMutationModel
                        {
                            Id = uint.Parse(id),
                            FkSource = source.Id,
                            TypeOfMutation = Enum.Parse<TypeOfMutation>(type, true),
                        }));
                        break;
                    // The slice collects every word after search, even none, and joins them with
                    // single spaces, so "search New York" queries "New York".
                    case ["search", .. var words]:
                        var towns = handler.Query(string.Join(" ", words));
                        towns.ForEach(Print);
                        Console.WriteLine($"{towns.Count} found");
                        break;
                    default:
                        Console.Error.WriteLine(Usage);
                        return 2;
                }
                return 0;
            }
            catch (Exception exception)
            {
                // Only the message is written, and exit code 1 separates runtime failures from
                // usage errors, which return 2.
                Console.Error.WriteLine(exception.Message);
                return 1;
            }
        }

        /// <summary>One line of the model's properties by name.</summary>
        private static void Print(object model)
        {
            // Properties marked IgnoreDataMember, inherited attributes included, are left out; a
            // null property value prints as "Name=" because Convert.ToString gives an empty
            // string.
            Console.WriteLine(model == null ? "Nothing found" : string.Join(", ", model.GetType().GetProperties()
                .Where(p => !p.IsDefined(typeof(IgnoreDataMemberAttribute), true))
                .Select(p => $"{p.Name}={Convert.ToString(p.GetValue(model), CultureInfo.InvariantCulture)}")));
        }
    }
}

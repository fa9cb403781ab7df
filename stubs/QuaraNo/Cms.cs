// Stand-in for the QuaraNo CMS host, which is not to be had: the request context, the activity base
// (whose store is a plain stand-in that prints), the mutation tracking base and its plain mutation log.
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using QuaraNo.Cms.Entities;
using QuaraNo.Orm.Entities;

namespace QuaraNo.Cms
{
    public class CmsRequestContext
    {
        private readonly IServiceProvider services;

        public CmsRequestContext(IServiceProvider services)
        {
            this.services = services;
        }

        public T GetService<T>()
        {
            return services.GetRequiredService<T>();
        }
    }
}

namespace QuaraNo.Cms.Activities
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityLabelAttribute : Attribute
    {
        public ActivityLabelAttribute(string label)
        {
            Label = label;
        }

        public string Label { get; }
    }

    public abstract class ActivityBase<T>
    {
        /// <summary>A whole percentage.</summary>
        public int Progress { get; set; }

        public string ActivityLabel => typeof(T).GetCustomAttribute<ActivityLabelAttribute>()?.Label;

        /// <summary>Plain stand-in for the CMS's activity store: prints the activity's label and progress.</summary>
        public void Save(CmsRequestContext requestContext)
        {
            Console.WriteLine($"{ActivityLabel}: {Progress}%");
        }
    }
}

namespace QuaraNo.Cms.Threading
{
    public interface ActivityTask
    {
        string TaskID { get; set; }

        bool ExecuteTask(CmsRequestContext requestContext);
    }
}

namespace QuaraNo.Cms.Entities
{
    public enum TypeOfMutation
    {
        Insert,
        Update,
        Delete
    }

    /// <summary>A table whose mutations the CMS logs.</summary>
    public class MutationSourceEntity
    {
        public uint Id { get; set; }
        public string TableName { get; set; }
    }
}

namespace QuaraNo.Cms.TrackMutations
{
    public class TrackMutationModel
    {
        public uint? Id { get; set; }
        public uint? FkSource { get; set; }
        public TypeOfMutation TypeOfMutation { get; set; }
    }

    /// <summary>Plain stand-in for the CMS's mutation log: hands out one mutation source per table.</summary>
    public class MutationLoggerHelper
    {
        private readonly Dictionary<string, MutationSourceEntity> sources = new Dictionary<string, MutationSourceEntity>();

        public MutationSourceEntity GetSource(string tableName)
        {
            if (!sources.TryGetValue(tableName, out var source))
            {
                source = new MutationSourceEntity { Id = (uint)sources.Count + 1, TableName = tableName };
                sources[tableName] = source;
            }
            return source;
        }
    }

    public abstract class DefaultMutationHandler<TEntity> where TEntity : EntityBase, new()
    {
        private readonly MutationLoggerHelper loggerHelper;

        /// <summary>The CMS hands in its scope factory; this stand-in has no use for it.</summary>
        protected DefaultMutationHandler(MutationLoggerHelper loggerHelper, IServiceScopeFactory serviceScopeFactory)
        {
            this.loggerHelper = loggerHelper;
        }

        public abstract string IndexerHash { get; }

        public abstract bool RecreateFull(CmsRequestContext requestContext);

        public abstract bool HandleMutation(CmsRequestContext requestContext, TrackMutationModel mutation);

        /// <summary>The mutation source that the mutation log holds for TEntity's table.</summary>
        public MutationSourceEntity GetMutationEntity()
        {
            return loggerHelper.GetSource(new TEntity().Table.TableName);
        }
    }
}

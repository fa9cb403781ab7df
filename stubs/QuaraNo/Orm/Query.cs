// Stand-in for the QuaraNo ORM, which is not to be had: conditions and queries that become one
// parameterised MariaDB SELECT.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using QuaraNo.Orm.Entities;

namespace QuaraNo.Orm
{
    public enum JoinType
    {
        InnerJoin,
        LeftJoin
    }

    public class Condition
    {
        private static int parameterCount;

        public Condition(string column, string comparison, object value)
        {
            var name = "@p" + Interlocked.Increment(ref parameterCount);
            Sql = $"{column} {comparison} {name}";
            Parameters = new Dictionary<string, object> { [name] = value };
        }

        private Condition(string sql, Dictionary<string, object> parameters)
        {
            Sql = sql;
            Parameters = parameters;
        }

        public string Sql { get; }
        public Dictionary<string, object> Parameters { get; }

        public static Condition operator &(Condition left, Condition right)
        {
            return new Condition($"({left.Sql} AND {right.Sql})", left.Parameters.Concat(right.Parameters).ToDictionary());
        }
    }

    public class LiteralExpression
    {
        public LiteralExpression(string sql)
        {
            Sql = sql;
        }

        public string Sql { get; }
    }

    public class MetaDataExpression : LiteralExpression
    {
        public MetaDataExpression(string alias, string sql) : base(sql)
        {
            Alias = alias;
        }

        public string Alias { get; }
    }

    public class Query
    {
        private EntityTableAttribute table;
        private readonly List<string> joins = new List<string>();
        private readonly List<Condition> conditions = new List<Condition>();
        private readonly List<string> orders = new List<string>();
        private readonly List<string> groups = new List<string>();
        private int? limit;

        public Query SetTable(EntityTableAttribute table)
        {
            this.table = table;
            return this;
        }

        public Query AddJoin(EntityRelation relation, JoinType joinType)
        {
            var join = joinType == JoinType.LeftJoin ? "LEFT JOIN" : "JOIN";
            joins.Add($" {join} `{relation.To.Table.TableName}` ON {relation.From.Sql} = {relation.To.Sql}");
            return this;
        }

        public Query AddCondition(Condition condition)
        {
            conditions.Add(condition);
            return this;
        }

        public Query AddOrder(LiteralExpression expression)
        {
            orders.Add(expression.Sql);
            return this;
        }

        public Query AddGroup(EntityField field)
        {
            groups.Add(field.Sql);
            return this;
        }

        public Query AddLimit(int count)
        {
            limit = count;
            return this;
        }

        internal IEnumerable<KeyValuePair<string, object>> Parameters => conditions.SelectMany(c => c.Parameters);

        internal string ToSql(string columns)
        {
            var sql = $"SELECT {columns} FROM `{table.TableName}`" + string.Concat(joins);
            if (conditions.Count > 0) sql += " WHERE " + string.Join(" AND ", conditions.Select(c => c.Sql));
            if (groups.Count > 0) sql += " GROUP BY " + string.Join(", ", groups);
            if (orders.Count > 0) sql += " ORDER BY " + string.Join(", ", orders);
            if (limit.HasValue) sql += " LIMIT " + limit;
            return sql;
        }
    }
}

// Stand-in for EntityFramework.Firebird (the EF6 provider for FirebirdSql.Data.FirebirdClient): turns the
// query, insert, update and delete command trees into Firebird 3 SQL. Every relational node becomes one
// SELECT with numbered column aliases; a node's input is either a table or the input's SELECT as a
// derived table, so no SQL scope is shared between nodes except the rows a sort or limit passes on.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Common.CommandTrees.ExpressionBuilder;
using System.Data.Entity.Core.Metadata.Edm;
using System.Globalization;
using System.Linq;
using System.Text;
using FirebirdSql.Data.FirebirdClient;

namespace EntityFramework.Firebird
{
    /// <summary>
    /// The real generator folds filters, projections and sorts into as few SELECTs as it can. Here
    /// each node adds a derived table, so the SQL text nests more deeply than the real provider's.
    /// </summary>
    internal sealed class FbSqlGenerator
    {
        /// <summary>A row source: a table, or a SELECT whose columns are named in Cols (path of the row property -> column).</summary>
        private sealed class Source
        {
            public string Table;
            public string Select;
            public List<KeyValuePair<string, string>> Cols = new List<KeyValuePair<string, string>>();
            public string From => Table != null ? Q(Table) : "(" + Select + ")";
        }

        /// <summary>What a bound variable stands for: the alias of its source in the SQL and that source's columns.</summary>
        private sealed class Scope
        {
            public string Alias;
            public List<KeyValuePair<string, string>> Cols;
        }

        private readonly FbCommand _command;
        private readonly DbProviderManifest _manifest;
        private readonly Dictionary<string, Scope> _vars = new Dictionary<string, Scope>();
        private bool _dml;
        private int _aliasCount;

        private FbSqlGenerator(FbCommand command, DbProviderManifest manifest)
        {
            _command = command;
            _manifest = manifest;
        }

        public static void Generate(DbCommandTree tree, FbCommand command, DbProviderManifest manifest)
        {
            var g = new FbSqlGenerator(command, manifest);
            switch (tree)
            {
                case DbQueryCommandTree q: command.CommandText = g.Query(q.Query); break;
                case DbInsertCommandTree i: command.CommandText = g.Insert(i); break;
                case DbUpdateCommandTree u: command.CommandText = g.Update(u); break;
                case DbDeleteCommandTree d: command.CommandText = g.Delete(d); break;
                default: throw new NotSupportedException("Firebird stand-in: " + tree.GetType().Name);
            }
            foreach (var p in tree.Parameters)
            {
                command.Parameters.Add(new FbParameter { ParameterName = p.Key, DbType = DbTypeOf(p.Value) });
            }
            if (Environment.GetEnvironmentVariable("FB_EF_TRACE") == "1")
            {
                Console.Error.WriteLine("[FbSqlGenerator] " + command.CommandText);
            }
        }

        #region DML

        private string Insert(DbInsertCommandTree tree)
        {
            _dml = true;
            var table = BindTarget(tree.Target);
            var cols = tree.SetClauses.Cast<DbSetClause>().Select(c => Q(((DbPropertyExpression)c.Property).Property.Name)).ToList();
            var vals = tree.SetClauses.Cast<DbSetClause>().Select(c => Val(c.Value)).ToList();
            var sql = "INSERT INTO " + Q(table) + (cols.Count == 0
                ? " DEFAULT VALUES"
                : " (" + string.Join(", ", cols) + ") VALUES (" + string.Join(", ", vals) + ")");
            return sql + Returning(tree.Returning);
        }

        private string Update(DbUpdateCommandTree tree)
        {
            _dml = true;
            var table = BindTarget(tree.Target);
            var sets = tree.SetClauses.Cast<DbSetClause>()
                .Select(c => Q(((DbPropertyExpression)c.Property).Property.Name) + " = " + Val(c.Value)).ToList();
            if (sets.Count == 0)
            {
                // nothing to change but the row must still be found: set its first key column to itself
                var key = Q(((DbScanExpression)tree.Target.Expression).Target.ElementType.KeyMembers[0].Name);
                sets.Add(key + " = " + key);
            }
            return "UPDATE " + Q(table) + " SET " + string.Join(", ", sets) + " WHERE " + Pred(tree.Predicate) + Returning(tree.Returning);
        }

        private string Delete(DbDeleteCommandTree tree)
        {
            _dml = true;
            var table = BindTarget(tree.Target);
            return "DELETE FROM " + Q(table) + " WHERE " + Pred(tree.Predicate);
        }

        private string BindTarget(DbExpressionBinding target)
        {
            var set = ((DbScanExpression)target.Expression).Target;
            _vars[target.VariableName] = new Scope { Alias = null, Cols = set.ElementType.Members.Select(p => Pair(p.Name, p.Name)).ToList() };
            return TableName(set);
        }

        private string Returning(DbExpression returning)
        {
            if (returning == null) return string.Empty;
            var items = new List<KeyValuePair<string, string>>();
            Flatten(returning, string.Empty, items);
            return " RETURNING " + string.Join(", ", items.Select(i => i.Value));
        }

        #endregion

        #region queries

        private string Query(DbExpression query)
        {
            var s = Rel(query);
            if (s.Table == null) return s.Select;
            var a = NewAlias();
            return "SELECT " + string.Join(", ", s.Cols.Select(c => a + "." + Q(c.Value))) + " FROM " + s.From + " " + a;
        }

        /// <summary>A relational (collection-typed) expression as a row source.</summary>
        private Source Rel(DbExpression e)
        {
            switch (e)
            {
                case DbScanExpression scan:
                    return new Source
                    {
                        Table = TableName(scan.Target),
                        Cols = scan.Target.ElementType.Members.Select(p => Pair(p.Name, p.Name)).ToList()
                    };

                case DbFilterExpression f:
                {
                    var (from, sc) = Bind(f.Input);
                    var sql = SelectCols(sc) + " FROM " + from + " WHERE " + Pred(f.Predicate);
                    Unbind(f.Input.VariableName);
                    return new Source { Select = sql, Cols = sc.Cols };
                }

                case DbProjectExpression p:
                {
                    // a sort/limit right under the projection is done in the same SELECT so that the order holds
                    var (from, sc, head, tail, names) = BindOrdered(p.Input);
                    var items = new List<KeyValuePair<string, string>>();
                    Flatten(p.Projection, string.Empty, items);
                    var result = Numbered(items, out var list);
                    Unbind(names);
                    return new Source { Select = "SELECT " + head + list + " FROM " + from + tail, Cols = result };
                }

                case DbSortExpression _:
                case DbLimitExpression _:
                {
                    var binding = e.Bind();
                    var (from, sc, head, tail, names) = BindOrdered(binding);
                    Unbind(names);
                    return new Source { Select = "SELECT " + head + ColList(sc) + " FROM " + from + tail, Cols = sc.Cols };
                }

                case DbGroupByExpression g:
                {
                    var s = Rel(g.Input.Expression);
                    var a = NewAlias();
                    var sc = new Scope { Alias = a, Cols = s.Cols };
                    _vars[g.Input.VariableName] = sc;
                    _vars[g.Input.GroupVariableName] = sc;
                    var keys = g.Keys.Select(Val).ToList();
                    var items = keys.Concat(g.Aggregates.Select(Aggregate)).ToList();
                    var props = ((RowType)((CollectionType)g.ResultType.EdmType).TypeUsage.EdmType).Properties;
                    var cols = items.Select((sql, i) => Pair(props[i].Name, "C" + (i + 1))).ToList();
                    var sql = "SELECT " + string.Join(", ", items.Select((x, i) => x + " AS " + Q(cols[i].Value)))
                        + " FROM " + s.From + " " + a + (keys.Count > 0 ? " GROUP BY " + string.Join(", ", keys) : string.Empty);
                    Unbind(g.Input.VariableName, g.Input.GroupVariableName);
                    return new Source { Select = sql, Cols = cols };
                }

                case DbJoinExpression j:
                {
                    var (lf, ls) = Bind(j.Left);
                    var (rf, rs) = Bind(j.Right);
                    var op = j.ExpressionKind == DbExpressionKind.InnerJoin ? " INNER JOIN "
                        : j.ExpressionKind == DbExpressionKind.LeftOuterJoin ? " LEFT OUTER JOIN " : " FULL OUTER JOIN ";
                    var from = lf + op + rf + " ON " + Pred(j.JoinCondition);
                    var src = JoinedColumns(from, new[] { j.Left.VariableName, j.Right.VariableName });
                    Unbind(j.Left.VariableName, j.Right.VariableName);
                    return src;
                }

                case DbNewInstanceExpression ni when ni.ResultType.EdmType is CollectionType:
                {
                    // a collection of literal rows, e.g. the single-row table under a top-level Any()
                    var rows = new List<string>();
                    List<KeyValuePair<string, string>> cols = null;
                    foreach (var arg in ni.Arguments)
                    {
                        var items = new List<KeyValuePair<string, string>>();
                        Flatten(arg, string.Empty, items);
                        cols = Numbered(items, out var list);
                        rows.Add("SELECT " + list + " FROM RDB$DATABASE");
                    }
                    if (rows.Count == 0) throw new NotSupportedException("Firebird stand-in: empty collection constructor");
                    return new Source { Select = string.Join(" UNION ALL ", rows), Cols = cols };
                }

                // Skip, Distinct, CrossJoin, UnionAll and Element reach this case and throw
                // NotSupportedException. The real generator translates them; for example, Skip
                // becomes SKIP.
                default:
                    throw new NotSupportedException("Firebird stand-in: relational expression " + e.ExpressionKind);
            }
        }

        private Source JoinedColumns(string from, string[] names)
        {
            var items = new List<KeyValuePair<string, string>>();
            foreach (var n in names)
            {
                var sc = _vars[n];
                items.AddRange(sc.Cols.Select(c => Pair(Path(n, c.Key), sc.Alias + "." + Q(c.Value))));
            }
            var cols = Numbered(items, out var list);
            return new Source { Select = "SELECT " + list + " FROM " + from, Cols = cols };
        }

        private (string, Scope) Bind(DbExpressionBinding b)
        {
            var s = Rel(b.Expression);
            var sc = new Scope { Alias = NewAlias(), Cols = s.Cols };
            _vars[b.VariableName] = sc;
            return (s.From + " " + sc.Alias, sc);
        }

        /// <summary>
        /// Binds an input, taking a limit and/or sort right on top of it into the same SELECT:
        /// head is "FIRST (n) ", tail is " ORDER BY ...". All variables on the way name the same rows.
        /// </summary>
        private (string from, Scope sc, string head, string tail, string[] names) BindOrdered(DbExpressionBinding b)
        {
            var names = new List<string> { b.VariableName };
            var e = b.Expression;
            DbExpression limit = null;
            IList<DbSortClause> order = null;
            if (e is DbLimitExpression l) { limit = l.Limit; e = l.Argument; }
            if (e is DbSortExpression s) { order = s.SortOrder; names.Add(s.Input.VariableName); e = s.Input.Expression; }

            var src = Rel(e);
            var sc = new Scope { Alias = NewAlias(), Cols = src.Cols };
            foreach (var n in names) _vars[n] = sc;
            var head = limit != null ? "FIRST (" + Val(limit) + ") " : string.Empty;
            var tail = order == null ? string.Empty
                : " ORDER BY " + string.Join(", ", order.Select(o => Val(o.Expression) + (o.Ascending ? " ASC" : " DESC")));
            return (src.From + " " + sc.Alias, sc, head, tail, names.ToArray());
        }

        private void Unbind(params string[] names)
        {
            foreach (var n in names) _vars.Remove(n);
        }

        private string Aggregate(DbAggregate aggregate)
        {
            var fa = aggregate as DbFunctionAggregate ?? throw new NotSupportedException("Firebird stand-in: aggregate " + aggregate.GetType().Name);
            var name = fa.Function.Name.ToUpperInvariant();
            if (name == "BIGCOUNT") name = "COUNT";
            var arg = fa.Arguments.Count == 0 || (name == "COUNT" && fa.Arguments[0] is DbConstantExpression && !fa.Distinct)
                ? "*"
                : (fa.Distinct ? "DISTINCT " : string.Empty) + Val(fa.Arguments[0]);
            var sql = name + "(" + arg + ")";
            // Firebird counts in BIGINT where EF reads Count() as INTEGER
            return name == "COUNT" ? "CAST(" + sql + " AS " + SqlType(fa.ResultType) + ")" : sql;
        }

        #endregion

        #region scalars

        private static bool IsPredicate(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Equals:
                case DbExpressionKind.NotEquals:
                case DbExpressionKind.GreaterThan:
                case DbExpressionKind.GreaterThanOrEquals:
                case DbExpressionKind.LessThan:
                case DbExpressionKind.LessThanOrEquals:
                case DbExpressionKind.And:
                case DbExpressionKind.Or:
                case DbExpressionKind.Not:
                case DbExpressionKind.IsNull:
                case DbExpressionKind.IsEmpty:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>A boolean expression where SQL wants a search condition.</summary>
        private string Pred(DbExpression e)
        {
            switch (e)
            {
                case DbComparisonExpression c:
                    return "(" + Val(c.Left) + " " + Comparison(c.ExpressionKind) + " " + Val(c.Right) + ")";
                case DbAndExpression a:
                    return "(" + Pred(a.Left) + " AND " + Pred(a.Right) + ")";
                case DbOrExpression o:
                    return "(" + Pred(o.Left) + " OR " + Pred(o.Right) + ")";
                case DbNotExpression n when n.Argument is DbIsEmptyExpression ie:
                    return "EXISTS (" + SubSelect(ie.Argument) + ")";
                case DbNotExpression n:
                    return "(NOT " + Pred(n.Argument) + ")";
                case DbIsNullExpression i:
                    return "(" + Val(i.Argument) + " IS NULL)";
                case DbIsEmptyExpression ie:
                    return "(NOT EXISTS (" + SubSelect(ie.Argument) + "))";
                case DbConstantExpression k when k.Value is bool b:
                    return b ? "(1 = 1)" : "(1 = 0)";
                default:
                    return "(" + Val(e) + " = 1)";
            }
        }

        /// <summary>A scalar expression as a value (booleans as SMALLINT 0/1).</summary>
        private string Val(DbExpression e)
        {
            if (IsPredicate(e)) return "CASE WHEN " + Pred(e) + " THEN 1 ELSE 0 END";
            switch (e)
            {
                case DbPropertyExpression _:
                case DbVariableReferenceExpression _:
                    return ColumnRef(e);
                case DbConstantExpression k:
                    return _dml ? Parameter(k.Value) : Literal(k.Value);
                case DbNullExpression n:
                    return _dml ? "NULL" : "CAST(NULL AS " + SqlType(n.ResultType) + ")";
                case DbParameterReferenceExpression p:
                    // typed, so that Firebird knows the type also in "@p IS NULL"
                    return "CAST(@" + p.ParameterName + " AS " + ParameterSqlType(p.ResultType) + ")";
                case DbCastExpression c:
                    return "CAST(" + Val(c.Argument) + " AS " + SqlType(c.ResultType) + ")";
                case DbCaseExpression c:
                {
                    var sb = new StringBuilder("CASE");
                    for (int i = 0; i < c.When.Count; i++)
                        sb.Append(" WHEN ").Append(Pred(c.When[i])).Append(" THEN ").Append(Val(c.Then[i]));
                    if (!(c.Else is DbNullExpression)) sb.Append(" ELSE ").Append(Val(c.Else));
                    return sb.Append(" END").ToString();
                }
                default:
                    // Arithmetic, function calls, LIKE and IN reach this case and throw
                    // NotSupportedException. The real generator turns them into Firebird SQL,
                    // including the canonical string, date and math functions.
                    throw new NotSupportedException("Firebird stand-in: expression " + e.ExpressionKind);
            }
        }

        private static string Comparison(DbExpressionKind kind)
        {
            switch (kind)
            {
                case DbExpressionKind.Equals: return "=";
                case DbExpressionKind.NotEquals: return "<>";
                case DbExpressionKind.GreaterThan: return ">";
                case DbExpressionKind.GreaterThanOrEquals: return ">=";
                case DbExpressionKind.LessThan: return "<";
                default: return "<=";
            }
        }

        /// <summary>The SELECT text of a relational expression used as a subquery.</summary>
        private string SubSelect(DbExpression e)
        {
            var s = Rel(e);
            return s.Table != null ? "SELECT 1 FROM " + s.From : s.Select;
        }

        /// <summary>A column of a bound variable, from a chain of property accesses down to the variable.</summary>
        private string ColumnRef(DbExpression e)
        {
            var (scope, path) = Resolve(e);
            var col = scope.Cols.FirstOrDefault(c => c.Key == path).Value
                ?? throw new InvalidOperationException("Firebird stand-in: no column for " + path);
            return scope.Alias == null ? Q(col) : scope.Alias + "." + Q(col);
        }

        private (Scope, string) Resolve(DbExpression e)
        {
            var names = new List<string>();
            while (e is DbPropertyExpression pe)
            {
                names.Insert(0, pe.Property.Name);
                e = pe.Instance;
            }
            var v = e as DbVariableReferenceExpression ?? throw new NotSupportedException("Firebird stand-in: property of " + e.ExpressionKind);
            return (_vars[v.VariableName], string.Join(".", names));
        }

        /// <summary>Lists the scalar columns of an expression, row-typed ones property by property.</summary>
        private void Flatten(DbExpression e, string prefix, List<KeyValuePair<string, string>> items)
        {
            if (!(e.ResultType.EdmType is StructuralType type))
            {
                items.Add(Pair(prefix, Val(e)));
                return;
            }
            if (e is DbNewInstanceExpression ni)
            {
                var members = type.Members;
                for (int i = 0; i < ni.Arguments.Count; i++)
                    Flatten(ni.Arguments[i], Path(prefix, members[i].Name), items);
                return;
            }
            var (scope, path) = Resolve(e);
            foreach (var c in scope.Cols)
            {
                if (path.Length == 0 || c.Key == path || c.Key.StartsWith(path + ".", StringComparison.Ordinal))
                {
                    var rest = path.Length == 0 ? c.Key : c.Key.Substring(path.Length).TrimStart('.');
                    items.Add(Pair(Path(prefix, rest), scope.Alias == null ? Q(c.Value) : scope.Alias + "." + Q(c.Value)));
                }
            }
        }

        #endregion

        #region helpers

        private string NewAlias() => "T" + (++_aliasCount);

        private static KeyValuePair<string, string> Pair(string k, string v) => new KeyValuePair<string, string>(k, v);

        private static string Path(string prefix, string name) =>
            prefix.Length == 0 ? name : name.Length == 0 ? prefix : prefix + "." + name;

        private static string Q(string identifier) => "\"" + identifier.Replace("\"", "\"\"") + "\"";

        private static string TableName(EntitySetBase set) =>
            set is EntitySet es && !string.IsNullOrEmpty(es.Table) ? es.Table : set.Name;

        private static string SelectCols(Scope sc) => "SELECT " + ColList(sc);

        private static string ColList(Scope sc) => string.Join(", ", sc.Cols.Select(c => sc.Alias + "." + Q(c.Value)));

        /// <summary>Names the items C1..Cn; gives the path -> column list and the "sql AS C1, ..." text.</summary>
        private static List<KeyValuePair<string, string>> Numbered(List<KeyValuePair<string, string>> items, out string list)
        {
            var cols = items.Select((x, i) => Pair(x.Key, "C" + (i + 1))).ToList();
            list = string.Join(", ", items.Select((x, i) => x.Value + " AS " + Q(cols[i].Value)));
            return cols;
        }

        private string SqlType(TypeUsage type) =>
            FbProviderManifest.SqlType(type.EdmType.NamespaceName == _manifest.NamespaceName ? type : _manifest.GetStoreType(type));

        private string ParameterSqlType(TypeUsage type)
        {
            var sql = SqlType(type);
            return sql.StartsWith("BLOB SUB_TYPE TEXT", StringComparison.Ordinal) ? "VARCHAR(" + FbProviderManifest.MaxVarChar + ")" : sql;
        }

        private string Parameter(object value)
        {
            var name = "@p" + _command.Parameters.Count;
            _command.Parameters.Add(new FbParameter(name, value is bool b ? (short)(b ? 1 : 0) : value ?? DBNull.Value));
            return name;
        }

        private static string Literal(object value)
        {
            switch (value)
            {
                case null: return "NULL";
                case bool b: return b ? "1" : "0";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case DateTime d: return "CAST('" + d.ToString("yyyy-MM-dd HH:mm:ss.ffff", CultureInfo.InvariantCulture) + "' AS TIMESTAMP)";
                case double x: return "CAST(" + x.ToString("R", CultureInfo.InvariantCulture) + " AS DOUBLE PRECISION)";
                case float x: return "CAST(" + x.ToString("R", CultureInfo.InvariantCulture) + " AS FLOAT)";
                case byte[] bytes: return "X'" + string.Concat(bytes.Select(x => x.ToString("X2"))) + "'";
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: throw new NotSupportedException("Firebird stand-in: constant of type " + value.GetType().Name);
            }
        }

        private static DbType DbTypeOf(TypeUsage type)
        {
            switch (((PrimitiveType)type.EdmType).PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Boolean:
                case PrimitiveTypeKind.Byte:
                case PrimitiveTypeKind.SByte:
                case PrimitiveTypeKind.Int16: return DbType.Int16;
                case PrimitiveTypeKind.Int32: return DbType.Int32;
                case PrimitiveTypeKind.Int64: return DbType.Int64;
                case PrimitiveTypeKind.Decimal: return DbType.Decimal;
                case PrimitiveTypeKind.Double: return DbType.Double;
                case PrimitiveTypeKind.Single: return DbType.Single;
                case PrimitiveTypeKind.DateTime: return DbType.DateTime;
                case PrimitiveTypeKind.Binary: return DbType.Binary;
                case PrimitiveTypeKind.Guid: return DbType.Guid;
                default: return DbType.String;
            }
        }

        #endregion
    }
}

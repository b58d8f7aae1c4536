// Заменитель SQL Server (stand-in): перевод T-SQL в SQLite для каждой команды, и EF, и своего SQL библиотеки.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Data.Entity.Infrastructure.Interception;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    internal class TSqlRewriter : IDbCommandInterceptor
    {
        private static readonly Regex Literal = new Regex(@"(\bN)?'(?:[^']|'')*'");
        private static readonly Regex Placeholder = new Regex("\u0001(\\d+)\u0002");
        private static readonly Regex Top = new Regex(@"\bSELECT\s+TOP\s*\(\s*(\d+)\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex Group = new Regex("[\u0003\u0005](\\d+)[\u0004\u0006]");
        private static readonly Regex Case = new Regex(@"\bCASE\b((?:(?!\bCASE\b).)*?)\bEND\b", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Boundary = new Regex(@",|;|<>|<=|>=|=|<|>|\b(?:SELECT|FROM|WHERE|AND|OR|AS|THEN|ELSE|WHEN|CASE|END|ON|JOIN|BETWEEN|IN|LIKE|NOT|IS|ORDER|BY|GROUP|HAVING|UNION|SET|VALUES)\b", RegexOptions.IgnoreCase);
        private static readonly Regex FunctionDefinition = new Regex(@"^(?:\s*--[^\n]*\n)*\s*CREATE\s+FUNCTION\s+(?:\[dbo\]\.)?\[?(\w+)\]?\s*\((.*?)\)\s*RETURNS\s+TABLE\s+AS\s+RETURN\s*(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly ConcurrentDictionary<string, Function> Functions = new ConcurrentDictionary<string, Function>(System.StringComparer.OrdinalIgnoreCase);

        private static readonly KeyValuePair<Regex, string>[] Rules =
        {
            Rule(@"\[dbo\]\.|\bdbo\.", ""),
            Rule(@"\bBIGINT\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)", "INTEGER"),
            Rule(@"\(\s*MAX\s*\)", ""),
            Rule(@"\s+(?=SELECT\b[^;]*@@ROWCOUNT)", ";\n"),
            Rule(@"@@ROWCOUNT", "changes()"),
            Rule(@"\bscope_identity\(\)", "last_insert_rowid()"),
            Rule(@"\bINSERT\s+(?!INTO\b)", "INSERT INTO "),
            Rule(@"\bDELETE\s+(?!FROM\b)", "DELETE FROM "),
            Rule(@"\bDATEPART\s*\(\s*(\w+)\s*,", "datepart('$1',"),
            Rule(@"\bDATEADD\s*\(\s*(\w+)\s*,", "dateadd('$1',"),
            Rule(@"\bCONVERT\s*\(\s*N?VARCHAR\s*(?:\(\s*\d+\s*\))?\s*,", "convert_varchar("),
            Rule(@"\bISNULL\s*\(", "ifnull("),
            // число, за которым сразу идёт слово («22GROUP»): SQL Server читает их как два слова
            Rule(@"\b(\d+)(?=[A-Za-z_])", "$1 "),
        };

        /// <summary>
        /// Запоминает встроенную табличную функцию схемы (CREATE FUNCTION … RETURNS TABLE AS RETURN (…)):
        /// её вызов заменяется её телом
        /// </summary>
        public static bool DefineFunction(string batch)
        {
            // Only inline table functions match; scalar and multi-statement functions, which SQL
            // Server also accepts, return false.
            var definition = FunctionDefinition.Match(batch);
            if (!definition.Success)
                return false;
            var name = definition.Groups[1].Value;
            Functions[name] = new Function
            {
                Call = new Regex(@"(?:\[?dbo\]?\.)?\[?\b" + name + @"\]?\s*\(", RegexOptions.IgnoreCase),
                Parameters = Regex.Matches(definition.Groups[2].Value, @"@(\w+)").Cast<Match>().Select(x => x.Groups[1].Value).ToArray(),
                Body = definition.Groups[3].Value.Trim()
            };
            return true;
        }

        /// <summary>
        /// Переводит текст T-SQL в SQLite; строковые литералы не трогает
        /// </summary>
        public static string Translate(string sql)
        {
            var literals = new List<string>();
            var code = Literal.Replace(InlineFunctions(sql), m =>
            {
                literals.Add(m.Value.StartsWith("N") ? m.Value.Substring(1) : m.Value);
                return "\u0001" + (literals.Count - 1) + "\u0002";
            });
            foreach (var rule in Rules)
                code = rule.Key.Replace(code, rule.Value);
            code = TopToLimit(Concatenation(code));
            return Placeholder.Replace(code, m => literals[int.Parse(m.Groups[1].Value)]);
        }

        /// <summary>
        /// fnИмя(аргументы) → (тело функции с аргументами на месте параметров); тело может вызывать другие функции
        /// </summary>
        private static string InlineFunctions(string sql)
        {
            for (var inlined = true; inlined;)
            {
                inlined = false;
                foreach (var function in Functions.Values)
                {
                    Match call;
                    while ((call = function.Call.Match(sql)).Success)
                    {
                        var arguments = new List<string>();
                        var end = call.Index + call.Length;
                        var start = end;
                        for (int depth = 0, quoted = 0; ; end++)
                        {
                            var c = sql[end];
                            if (c == '\'')
                                quoted ^= 1;
                            else if (quoted == 0 && c == '(')
                                depth++;
                            else if (quoted == 0 && (c == ',' && depth == 0 || c == ')' && depth-- == 0))
                            {
                                arguments.Add(sql.Substring(start, end - start).Trim());
                                start = end + 1;
                                if (c == ')')
                                    break;
                            }
                        }
                        var body = function.Body;
                        for (var i = 0; i < function.Parameters.Length; i++)
                            body = Regex.Replace(body, "@" + function.Parameters[i] + @"\b", "(" + arguments[i].Replace("$", "$$") + ")", RegexOptions.IgnoreCase);
                        sql = sql.Substring(0, call.Index) + body + sql.Substring(end + 1);
                        inlined = true;
                    }
                }
            }
            return sql;
        }

        /// <summary>
        /// + между строками → ||: в цепочке слагаемых, где есть строковый литерал или CASE со строковым результатом
        /// (вложенные скобки и CASE … END — отдельно)
        /// </summary>
        private static string Concatenation(string code)
        {
            var groups = new List<string>();
            var top = new StringBuilder();
            int depth = 0, start = 0;
            for (var i = 0; i < code.Length; i++)
            {
                if (code[i] == '(' && depth++ == 0)
                    start = i;
                else if (code[i] == ')' && depth > 0 && --depth == 0)
                {
                    groups.Add("(" + Concatenation(code.Substring(start + 1, i - start - 1)) + ")");
                    top.Append('\u0003').Append(groups.Count - 1).Append('\u0004');
                }
                else if (depth == 0)
                    top.Append(code[i]);
            }
            var text = depth > 0 ? top + code.Substring(start) : top.ToString();
            Match block;
            while ((block = Case.Match(text)).Success)
            {
                var inner = block.Groups[1].Value;
                groups.Add("CASE" + Chains(inner) + "END");
                var marker = inner.Contains('\u0001') || inner.Contains('\u0005') ? "\u0005{0}\u0006" : "\u0003{0}\u0004";
                text = text.Substring(0, block.Index) + string.Format(marker, groups.Count - 1) + text.Substring(block.Index + block.Length);
            }
            text = Chains(text);
            while (Group.IsMatch(text))
                text = Group.Replace(text, m => groups[int.Parse(m.Groups[1].Value)]);
            return text;
        }

        private static string Chains(string text)
        {
            var result = new StringBuilder();
            var last = 0;
            foreach (var boundary in Boundary.Matches(text).Cast<Match>().Concat(new[] { Match.Empty }))
            {
                var end = boundary == Match.Empty ? text.Length : boundary.Index;
                var segment = text.Substring(last, end - last);
                // A + turns into || only where its segment holds a string literal or string-valued
                // CASE; two string columns joined by + stay +, which SQLite adds as numbers where
                // SQL Server concatenates.
                result.Append(segment.Contains('\u0001') || segment.Contains('\u0005') ? segment.Replace("+", "||") : segment).Append(boundary.Value);
                last = end + boundary.Length;
            }
            return result.ToString();
        }

        /// <summary>
        /// SELECT TOP (n) … → SELECT … LIMIT n в конце этого SELECT (до его закрывающей скобки)
        /// </summary>
        private static string TopToLimit(string code)
        {
            Match top;
            while ((top = LastMatch(Top, code)) != null)
            {
                var end = top.Index + top.Length;
                for (var depth = 0; end < code.Length; end++)
                {
                    if (code[end] == '(')
                        depth++;
                    else if (code[end] == ')' && depth-- == 0)
                        break;
                    else if (code[end] == ';' && depth == 0)
                        break;
                }
                code = code.Substring(0, top.Index) + "SELECT"
                    + code.Substring(top.Index + top.Length, end - top.Index - top.Length).TrimEnd()
                    + " LIMIT " + top.Groups[1].Value + code.Substring(end);
            }
            return code;
        }

        private static Match LastMatch(Regex regex, string text)
        {
            Match last = null;
            for (var m = regex.Match(text); m.Success; m = m.NextMatch())
                last = m;
            return last;
        }

        /// <summary>
        /// Встроенная табличная функция схемы
        /// </summary>
        private class Function
        {
            public Regex Call;

            public string[] Parameters;

            public string Body;
        }

        private static KeyValuePair<Regex, string> Rule(string pattern, string replacement)
        {
            return new KeyValuePair<Regex, string>(new Regex(pattern, RegexOptions.IgnoreCase), replacement);
        }

        /// <summary>
        /// Текст — в SQLite; даты параметров — в тот же вид, что и литералы BuildQueryString: SQLite сравнивает их как текст
        /// (EF задаёт значения параметров после создания команды, поэтому здесь, перед выполнением)
        /// </summary>
        private static void Rewrite(DbCommand command)
        {
            command.CommandText = Translate(command.CommandText);
            foreach (DbParameter parameter in command.Parameters)
                if (parameter.Value is System.DateTime)
                    parameter.Value = SqlServerFunctions.Date((System.DateTime)parameter.Value);
        }

        public void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> interceptionContext)
        {
            Rewrite(command);
        }

        public void NonQueryExecuted(DbCommand command, DbCommandInterceptionContext<int> interceptionContext)
        {
        }

        public void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            Rewrite(command);
        }

        public void ReaderExecuted(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            if (interceptionContext.Result != null)
                interceptionContext.Result = new FirstColumnReader(interceptionContext.Result);
        }

        public void ScalarExecuting(DbCommand command, DbCommandInterceptionContext<object> interceptionContext)
        {
            Rewrite(command);
        }

        public void ScalarExecuted(DbCommand command, DbCommandInterceptionContext<object> interceptionContext)
        {
        }
    }
}

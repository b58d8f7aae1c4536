// Заменитель SQL Server (stand-in): перевод T-SQL в SQLite для каждой команды, и EF, и своего SQL библиотеки.
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    internal class TSqlRewriter : IDbCommandInterceptor
    {
        private static readonly Regex Literal = new Regex(@"(\bN)?'(?:[^']|'')*'");
        private static readonly Regex Placeholder = new Regex("\u0001(\\d+)\u0002");
        private static readonly Regex Top = new Regex(@"\bSELECT\s+TOP\s*\(\s*(\d+)\s*\)", RegexOptions.IgnoreCase);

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
        };

        /// <summary>
        /// Переводит текст T-SQL в SQLite; строковые литералы не трогает
        /// </summary>
        public static string Translate(string sql)
        {
            var literals = new List<string>();
            var code = Literal.Replace(sql, m =>
            {
                literals.Add(m.Value.StartsWith("N") ? m.Value.Substring(1) : m.Value);
                return "\u0001" + (literals.Count - 1) + "\u0002";
            });
            foreach (var rule in Rules)
                code = rule.Key.Replace(code, rule.Value);
            code = TopToLimit(code);
            return Placeholder.Replace(code, m => literals[int.Parse(m.Groups[1].Value)]);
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

        private static KeyValuePair<Regex, string> Rule(string pattern, string replacement)
        {
            return new KeyValuePair<Regex, string>(new Regex(pattern, RegexOptions.IgnoreCase), replacement);
        }

        private static void Rewrite(DbCommand command)
        {
            command.CommandText = Translate(command.CommandText);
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

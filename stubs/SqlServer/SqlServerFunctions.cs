// Заменитель SQL Server (stand-in): функции SQL Server, которых нет в SQLite, на каждом подключении.
using System.Collections.Concurrent;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    internal static class SqlServerFunctions
    {
        private static readonly ConcurrentDictionary<string, Regex> Patterns = new ConcurrentDictionary<string, Regex>();

        public static void Register(SqliteConnection connection)
        {
            // LIKE без учёта регистра для любых букв, как в сортировке SQL Server по умолчанию, с классами [...]
            connection.CreateFunction("like", (string pattern, string value) => Like(pattern, value, null));
            connection.CreateFunction("like", (string pattern, string value, string escape) => Like(pattern, value, escape));
        }

        private static bool? Like(string pattern, string value, string escape)
        {
            if (pattern == null || value == null)
                return null;
            return Patterns.GetOrAdd(escape + "\u0001" + pattern, key => ToRegex(pattern, escape)).IsMatch(value);
        }

        private static Regex ToRegex(string pattern, string escape)
        {
            var regex = new StringBuilder("^");
            for (var i = 0; i < pattern.Length; i++)
            {
                var c = pattern[i];
                if (escape != null && c == escape[0] && i + 1 < pattern.Length)
                    regex.Append(Regex.Escape(pattern[++i].ToString()));
                else if (c == '%')
                    regex.Append(".*");
                else if (c == '_')
                    regex.Append('.');
                else if (c == '[' && pattern.IndexOf(']', i + 1) > i)
                {
                    var end = pattern.IndexOf(']', i + 1);
                    var set = pattern.Substring(i + 1, end - i - 1);
                    regex.Append('[').Append(set.StartsWith("^") ? "^" + Regex.Escape(set.Substring(1)) : Regex.Escape(set)).Append(']');
                    i = end;
                }
                else
                    regex.Append(Regex.Escape(c.ToString()));
            }
            return new Regex(regex.Append('$').ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        }
    }
}

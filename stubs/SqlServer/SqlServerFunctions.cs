// Заменитель SQL Server (stand-in): функции SQL Server, которых нет в SQLite, на каждом подключении.
using System;
using System.Collections.Concurrent;
using System.Globalization;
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
            // SQL Server's optional start-position argument has no overload here.
            connection.CreateFunction("charindex", (string find, string value) => find == null || value == null ? (int?)null : value.IndexOf(find, StringComparison.OrdinalIgnoreCase) + 1);
            connection.CreateFunction("len", (string value) => value?.TrimEnd(' ').Length);
            connection.CreateFunction("upper", (string value) => value?.ToUpperInvariant());
            // Millisecond text; SQL Server's SYSDATETIME has 100-nanosecond precision.
            connection.CreateFunction("sysdatetime", () => Date(DateTime.Now));
            connection.CreateFunction("getdate", () => Date(DateTime.Now));
            // DATEPART(year, d) и DATEADD(minute, n, d) приходят как datepart('year', d) и dateadd('minute', n, d),
            // CONVERT(varchar, d, 104) — как convert_varchar(d, 104)
            connection.CreateFunction("datepart", (string part, string value) => value == null ? (int?)null : DatePart(part, DateTime.Parse(value, CultureInfo.InvariantCulture)));
            connection.CreateFunction("year", (string value) => value == null ? (int?)null : DatePart("year", DateTime.Parse(value, CultureInfo.InvariantCulture)));
            connection.CreateFunction("month", (string value) => value == null ? (int?)null : DatePart("month", DateTime.Parse(value, CultureInfo.InvariantCulture)));
            connection.CreateFunction("day", (string value) => value == null ? (int?)null : DatePart("day", DateTime.Parse(value, CultureInfo.InvariantCulture)));
            // Fractions count here (1.5 adds 90 seconds), while SQL Server's DATEADD truncates 1.5
            // to 1.
            connection.CreateFunction("dateadd", (string part, double? number, string value) => value == null || number == null ? null : Date(DateAdd(part, number.Value, DateTime.Parse(value, CultureInfo.InvariantCulture))));
            // Styles other than 104 return the stored text unformatted, unlike SQL Server CONVERT.
            connection.CreateFunction("convert_varchar", (string value, int style) => value == null ? null : style == 104 ? DateTime.Parse(value, CultureInfo.InvariantCulture).ToString("dd.MM.yyyy", CultureInfo.InvariantCulture) : value);
        }

        /// <summary>
        /// Дата в том виде, в каком её хранят база и литералы BuildQueryString
        /// </summary>
        public static string Date(DateTime value)
        {
            return value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        private static DateTime DateAdd(string part, double number, DateTime date)
        {
            // Parts other than minute throw, whereas SQL Server accepts every date part.
            if (!string.Equals(part, "minute", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("DATEADD " + part);
            return date.AddMinutes(number);
        }

        private static int DatePart(string part, DateTime date)
        {
            switch (part.ToLowerInvariant())
            {
                case "year":
                    return date.Year;
                case "month":
                    return date.Month;
                case "day":
                    return date.Day;
                // Parts other than year, month and day throw, whereas SQL Server supports more.
                default:
                    throw new NotSupportedException("DATEPART " + part);
            }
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

/*
 * Builds filters and sort order at run time from property names given as strings, by assembling
 * expression trees over a parameter x. WhereDynamic adds one Where per non-empty search value, so
 * the conditions combine with AND. OrderDynamic chains one OrderBy followed by ThenBy calls. The
 * IEnumerable overload wraps the source with AsQueryable and reuses the IQueryable version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// Поиск и сортировка таблиц по именам полей
    /// </summary>
    public static class LinqToQueryableExtensions
    {
        /// <summary>
        /// Отбор по значениям полей: тип "string" — по вхождению строки, иначе — по равенству значению
        /// </summary>
        public static IQueryable<T> WhereDynamic<T>(this IQueryable<T> source, IDictionary<string, SearchItem> searchBy, IDictionary<string, string> searchByType)
        {
            // A null dictionary returns the source unfiltered.
            if (searchBy == null)
                return source;
            // Entries whose SearchItem is null or whose text is empty add no condition.
            foreach (var search in searchBy.Where(x => x.Value != null && !string.IsNullOrEmpty(x.Value.Value)))
            {
                var parameter = Expression.Parameter(typeof(T), "x");
                // Throws ArgumentException when T has no property with this name.
                var property = Expression.Property(parameter, search.Key);
                string type;
                // A type given in searchByType wins; otherwise string properties get "string" and
                // all other types null, which means equality.
                if (searchByType == null || !searchByType.TryGetValue(search.Key, out type))
                    type = property.Type == typeof(string) ? "string" : null;
                Expression condition;
                if (type == "string")
                {
                    // Substring match: "ab" matches "cab".
                    condition = Expression.Call(property, "Contains", null, Expression.Constant(search.Value.Value));
                }
                else
                {
                    // For an int? property the text is converted to int, so "15" becomes 15.
                    var valueType = Nullable.GetUnderlyingType(property.Type) ?? property.Type;
                    // Convert.ChangeType uses the current culture and throws when the text doesn't
                    // parse as the target type.
                    var value = Convert.ChangeType(search.Value.Value, valueType);
                    // The constant is typed as the property's own type, so Equal doesn't fail on
                    // an int? property compared with an int value.
                    condition = Expression.Equal(property, Expression.Constant(value, property.Type));
                }
                // Each pass narrows the already filtered source, so the conditions combine with
                // AND.
                source = source.Where(Expression.Lambda<Func<T, bool>>(condition, parameter));
            }
            return source;
        }

        public static IQueryable<T> WhereDynamic<T>(this IEnumerable<T> source, IDictionary<string, SearchItem> searchBy, IDictionary<string, string> searchByType)
        {
            return source.AsQueryable().WhereDynamic(searchBy, searchByType);
        }

        /// <summary>
        /// Сортировка по строке вида "Поле: true, Поле2: false" (true — по убыванию); пустая — по defaultSort
        /// </summary>
        public static IQueryable<T> OrderDynamic<T>(this IQueryable<T> source, string sort, string defaultSort)
        {
            var first = true;
            // A blank sort falls back to defaultSort; if that is null too, the source is returned
            // unordered.
            foreach (var item in (string.IsNullOrWhiteSpace(sort) ? defaultSort ?? string.Empty : sort).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = item.Split(':');
                // "Date: true" sorts descending, a missing part sorts ascending, and text that
                // isn't a bool throws FormatException.
                var descending = parts.Length > 1 && bool.Parse(parts[1].Trim());
                var parameter = Expression.Parameter(typeof(T), "x");
                var property = Expression.Property(parameter, parts[0].Trim());
                // "Name, Date: true" gives OrderBy(Name) then ThenByDescending(Date); later keys
                // only break ties of earlier ones.
                var method = (first ? "OrderBy" : "ThenBy") + (descending ? "Descending" : string.Empty);
                // The key type is known only at run time, so the generic Queryable method is
                // called through an expression with T and the property type.
                source = source.Provider.CreateQuery<T>(Expression.Call(typeof(Queryable), method, new[] { typeof(T), property.Type },
                    source.Expression, Expression.Quote(Expression.Lambda(property, parameter))));
                first = false;
            }
            return source;
        }
    }
}

// Stand-in for Syncfusion Essential JS 1 (not served here): the server-side grid query operations.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Syncfusion.JavaScript.DataSources
{
    /// <summary>
    /// Filters, searches, sorts and pages a list by property names. Each result is a List of the
    /// source's own element type.
    /// </summary>
    public class DataOperations
    {
        public IEnumerable PerformWhereFilter(IEnumerable dataSource, List<WhereFilter> whereFilter, string condition)
        {
            bool any = string.Equals(condition, "or", StringComparison.OrdinalIgnoreCase);
            return Typed(dataSource, dataSource.Cast<object>().Where(item => any ? whereFilter.Any(f => Matches(item, f)) : whereFilter.All(f => Matches(item, f))));
        }

        public IEnumerable PerformSearching(IEnumerable dataSource, List<SearchFilter> searchFilter)
        {
            return Typed(dataSource, dataSource.Cast<object>().Where(item => searchFilter.All(s =>
                s.Fields.Any(field => Compare(Value(item, field), s.Operator ?? "contains", s.Key, s.IgnoreCase)))));
        }

        public IEnumerable PerformSorting(IEnumerable dataSource, List<Sort> sortedColumns)
        {
            IEnumerable<object> items = dataSource.Cast<object>();
            IOrderedEnumerable<object> ordered = null;
            foreach (Sort sort in sortedColumns)
            {
                Func<object, object> key = item => Value(item, sort.Name);
                bool descending = string.Equals(sort.Direction, "descending", StringComparison.OrdinalIgnoreCase);
                if (ordered == null)
                {
                    ordered = descending ? items.OrderByDescending(key, Comparer<object>.Default) : items.OrderBy(key, Comparer<object>.Default);
                }
                else
                {
                    ordered = descending ? ordered.ThenByDescending(key, Comparer<object>.Default) : ordered.ThenBy(key, Comparer<object>.Default);
                }
            }
            return Typed(dataSource, ordered ?? items);
        }

        public IEnumerable PerformSkip(IEnumerable dataSource, int skip)
        {
            return Typed(dataSource, dataSource.Cast<object>().Skip(skip));
        }

        public IEnumerable PerformTake(IEnumerable dataSource, int take)
        {
            return Typed(dataSource, dataSource.Cast<object>().Take(take));
        }

        /// <summary>
        /// The value of a public property, found by name ignoring case, or of a path such as
        /// "Trainee.LastName"; null where there is none.
        /// </summary>
        internal static object Value(object item, string name)
        {
            foreach (string part in (name ?? string.Empty).Split('.'))
            {
                PropertyInfo property = item == null ? null : item.GetType().GetProperty(part, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                item = property == null ? null : property.GetValue(item, null);
            }
            return item;
        }

        private static bool Matches(object item, WhereFilter filter)
        {
            if (filter.IsComplex)
            {
                return string.Equals(filter.Condition, "or", StringComparison.OrdinalIgnoreCase)
                    ? filter.Predicates.Any(p => Matches(item, p))
                    : filter.Predicates.All(p => Matches(item, p));
            }
            return Compare(Value(item, filter.Field), filter.Operator, filter.Value, filter.IgnoreCase);
        }

        private static bool Compare(object value, string op, object expected, bool ignoreCase)
        {
            op = (op ?? "equal").ToLowerInvariant();
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            if (op == "contains" || op == "startswith" || op == "endswith")
            {
                string text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
                string key = Convert.ToString(expected, CultureInfo.InvariantCulture) ?? string.Empty;
                return op == "contains" ? text.IndexOf(key, comparison) >= 0 : op == "startswith" ? text.StartsWith(key, comparison) : text.EndsWith(key, comparison);
            }

            int order;
            if (value == null || expected == null)
            {
                order = value == null ? (expected == null ? 0 : -1) : 1;
            }
            else if (value is string)
            {
                order = string.Compare((string)value, Convert.ToString(expected, CultureInfo.InvariantCulture), comparison);
            }
            else
            {
                object converted = value.GetType().IsInstanceOfType(expected) ? expected : TypeDescriptor.GetConverter(value.GetType()).ConvertFromInvariantString(Convert.ToString(expected, CultureInfo.InvariantCulture));
                order = Comparer.Default.Compare(value, converted);
            }
            switch (op)
            {
                case "notequal": return order != 0;
                case "greaterthan": return order > 0;
                case "greaterthanorequal": return order >= 0;
                case "lessthan": return order < 0;
                case "lessthanorequal": return order <= 0;
                default: return order == 0;
            }
        }

        private static IEnumerable Typed(IEnumerable source, IEnumerable<object> items)
        {
            Type enumerable = source.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            Type elementType = enumerable == null ? typeof(object) : enumerable.GetGenericArguments()[0];
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
            foreach (object item in items)
            {
                list.Add(item);
            }
            return list;
        }
    }
}

/*
 * General-purpose extension methods. They cover collection comparison with optional item
 * comparers, moving list elements, debouncing actions, clamping values and parent-assembly lookup
 * through ParentAssemblyAttribute. They also provide pairwise set filters, async regex replacement
 * and filtering, argument guards and initials from text. Both CollectionEquals overloads copy
 * their inputs into lists and pass them to ListEquals, which compares element pairs through
 * CompareElement. The task-based WhereAsync overloads await their source, then call the sequence
 * overload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Diagnostics;
using Lantedor.Client.Attributes;

namespace Lantedor.Client.Extensions;

public static class Extensions
{
    public static bool CollectionEquals<T>(this IEnumerable<T>? a, IEnumerable<T>? b,
        Func<T, T, bool>? itemComparer = null, bool ordered = false)
    {
        // Each input is copied into a list once, so ListEquals can count and index it; a null
        // input stays null.
        List<T>? aList = a?.ToList();
        List<T>? bList = b?.ToList();
        return aList.ListEquals(bList, itemComparer, ordered);
    }

    public static bool CollectionEquals<T>(this ICollection<T>? a, ICollection<T>? b, Func<T, T, bool>? itemComparer = null,
        bool ordered = false)
    {
        List<T>? aList = a?.ToList();
        List<T>? bList = b?.ToList();
        return aList.ListEquals(bList, itemComparer, ordered);
    }

    /// <summary>
    /// Two nulls are equal; one null is not. Unordered mode only checks that every element has some
    /// match on the other side, so duplicate counts are ignored: [1,1,2] and [1,2,2] have the same
    /// length and every element matches, so the result is true.
    /// </summary>
    public static bool ListEquals<T>(this List<T>? a, List<T>? b, Func<T, T, bool>? itemComparer = null, bool ordered = false)
    {
        if (a == null)
        {
            return b == null;
        }

        if (b == null)
        {
            return false;
        }

        if (a.Count != b.Count)
            return false;

        bool result = true;
        if (ordered)
        {
            // Ordered mode compares by position and returns at the first pair that differs.
            for (int i = 0; i < a.Count; i++)
            {
                result &= CompareElement(a[i], b[i], itemComparer);
                if (result == false)
                    return false;
            }
        }
        else
        {
            result &= a.TrueForAll(ai => b.Any(bi => CompareElement(ai, bi, itemComparer)));
            result &= b.TrueForAll(bi => a.Any(ai => CompareElement(ai, bi, itemComparer)));
        }

        return result;
    }

    /// <summary>
    /// A null matches only a null; otherwise a supplied comparer takes precedence over Equals.
    /// </summary>
    private static bool CompareElement<T>(T ai, T bi, Func<T, T, bool>? itemComparer = null)
    {
        if (ai == null)
        {
            return bi == null;
        }

        if (bi == null)
        {
            return false;
        }

        if (itemComparer != null)
        {
            return itemComparer.Invoke(ai, bi);
        }

        return ai.Equals(bi);
    }

    /// <summary>
    /// True only when the difference is zero, because double.Epsilon is the smallest positive
    /// double.
    /// </summary>
    public static bool AlmostEqual(this double d1, double d2) => Math.Abs(d1 - d2) < double.Epsilon;
    public static bool AlmostEqual(this float f1, float f2) => Math.Abs(f1 - f2) < float.Epsilon;

    /// <summary>
    /// Moves an element to a new index in a list.
    /// </summary>
    /// <param name="element">Element to move</param>
    /// <param name="toIndex">Location to move the element to</param>
    /// <returns>True if the element was found and moved, false otherwise</returns>
    public static bool MoveElement<T>(this IList<T> list, T element, int toIndex)
    {
        var fromIndex = list.IndexOf(element);
        if (fromIndex >= 0)
        {
            if (fromIndex == toIndex)
                return true;

            // toIndex applies after the removal: moving a in [a,b,c] to 2 first gives [b,c], then
            // inserting at 2 gives [b,c,a].
            T item = list[fromIndex];
            list.RemoveAt(fromIndex);
            list.Insert(toIndex, item);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Debounce a function to be executed after a certain delay.
    /// </summary>
    /// <param name="func">The function to debounce</param>
    /// <param name="milliseconds">The delay in milliseconds</param>
    public static Action Debounce(this Action func, int milliseconds = 500)
    {
        // This counter is shared by every call of the returned action. Each call takes the next
        // number; after the delay, func runs only if no later call has taken a number. For
        // example, with calls at 0 ms and 200 ms and a 500 ms delay, the first wakes at 500 ms,
        // sees 2 and skips, and the second runs at 700 ms.
        var last = 0;

        return () =>
        {
            var current = Interlocked.Increment(ref last);

            Task.Delay(milliseconds).ContinueWith(task =>
            {
                if (current == last)
                {
                    func();
                }

                task.Dispose();
            });
        };
    }

    /// <summary>
    /// Debounce a function to be executed after a certain delay.
    /// </summary>
    /// <param name="func">The function to debounce.</param>
    /// <param name="milliseconds">The delay in milliseconds</param>
    public static Action<T> Debounce<T>(this Action<T> func, int milliseconds = 500)
    {
        // Same counter scheme as the parameterless overload; only the argument of the last call
        // within the delay reaches func.
        var last = 0;

        return arg =>
        {
            var current = Interlocked.Increment(ref last);

            Task.Delay(milliseconds).ContinueWith(task =>
            {
                if (current == last)
                {
                    func(arg);
                }

                task.Dispose();
            });
        };
    }

    /// <summary>
    /// Ensures the value is within the specified bounds.
    /// </summary>
    /// <param name="value">The value to restrict within a range.</param>
    public static T Limit<T>(this T value, T min, T max)
        where T : IComparable
    {
        if (value.CompareTo(min) < 0)
            return min;

        if (value.CompareTo(max) > 0)
            return max;

        return value;
    }

    public static Assembly? GetParentAssembly(this Assembly assembly)
    {
        // Searches every assembly currently loaded into the application domain.
        Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
        return GetParentAssembly(assembly, assemblies);
    }

    /// <summary>
    /// Returns the assembly that's the parent of the specified assembly or null if there isn't one defined.
    /// </summary>
    public static Assembly? GetParentAssembly(this Assembly assembly, IEnumerable<Assembly> assemblies)
    {
        if (assembly != null)
        {
            var parentAssemblyAttribute =
                (Attribute.GetCustomAttribute(assembly, typeof(ParentAssemblyAttribute)) as ParentAssemblyAttribute);

            if (parentAssemblyAttribute != null)
            {
                // The trailing comma anchors the simple name at the start of the full name, so Foo
                // matches "Foo, Version=..." but not "Foo.Bar, Version=..."; the first match found
                // is returned.
                var lookup = parentAssemblyAttribute.Name + ",";

                var result = assemblies.FirstOrDefault(x => x.FullName?.StartsWith(lookup) ?? false);
                if (result != null)
                {
                    return result;
                }
            }
        }

        return null;
    }

    public static IEnumerable<TSource> Except<TSource>(this IEnumerable<TSource> first, IEnumerable<TSource> second,
        Func<TSource, TSource, bool> comparer)
    {
        // Calls comparer for every pair and enumerates second again for each element of first; the
        // result is lazy and keeps first's order.
        return first.Where(x => second.Count(y => comparer.Invoke(x, y)) == 0);
    }

    public static IEnumerable<TSource> Intersect<TSource>(this IEnumerable<TSource> first, IEnumerable<TSource> second,
        Func<TSource, TSource, bool> comparer)
    {
        // Keeps the elements of first that have at least one comparer match in second, using the
        // same pairwise scheme.
        return first.Where(x => second.Count(y => comparer.Invoke(x, y)) > 0);
    }

    /// <summary>
    /// Returns a new list containing the object instance
    /// </summary>
    public static IList<T> ObjectToList<T>(this T instance)
    {
        return new List<T>()
        {
            instance
        };
    }

    /// <summary>
    /// Replacements are awaited one after another in match order, and the text between matches is
    /// copied unchanged. With pattern \d on "a1b2", the output is a, then r(1), then b, then r(2),
    /// then the empty tail.
    /// </summary>
    public static async Task<string> ReplaceAsync(this Regex regex, string input, Func<Match, Task<string>> replacementFn)
    {
        var sb = new StringBuilder();
        var lastIndex = 0;

        foreach (Match match in regex.Matches(input))
        {
            sb.Append(input, lastIndex, match.Index - lastIndex)
              .Append(await replacementFn(match).ConfigureAwait(false));

            lastIndex = match.Index + match.Length;
        }

        sb.Append(input, lastIndex, input.Length - lastIndex);
        return sb.ToString();
    }

    public static async Task<IEnumerable<T>> WhereAsync<T>(this IEnumerable<T> source, Func<T, Task<bool>> predicate)
    {
        // Every predicate is started before any is awaited, so they run concurrently; the filtered
        // result keeps source order and is evaluated lazily over the completed array.
        var results = await Task.WhenAll(source.Select(async x => (x, await predicate(x))));
        return results.Where(x => x.Item2).Select(x => x.Item1);
    }

    public static async Task<IEnumerable<T>> WhereAsync<T>(this Task<IEnumerable<T>> sourceTask, Func<T, Task<bool>> predicate)
    {
        var source = await sourceTask;
        return await source.WhereAsync(predicate);
    }

    public static async Task<IEnumerable<T>> WhereAsync<T>(this Task<ReadOnlyCollection<T>> sourceTask, Func<T, Task<bool>> predicate)
    {
        var source = await sourceTask;
        return await source.WhereAsync(predicate);
    }

    public static T ThrowIfNull<T>(this T arg) where T : class
    {
        // Guard throws ArgumentNullException when arg is null.
        Guard.IsNotNull((object?)arg, nameof(arg));
        return arg;
    }

    /// <summary>
    /// Throws an ArgumentException if the condition is true.
    /// </summary>
    public static T ThrowIf<T>(this T arg, bool throwCondition)
    {
        // Guard throws ArgumentException when throwCondition is true; otherwise arg is returned so
        // calls can be chained.
        Guard.IsFalse(throwCondition, nameof(throwCondition));
        return arg;
    }

    public static string ToInitials(this string arg)
    {
        // Splits on single spaces, drops the empty pieces left by repeated spaces and uppercases
        // each first letter. With two or more words, only the first and last letters are kept, so
        // "alpha beta gamma" gives "AG" and an empty string gives an empty result.
        var words = arg.Split(' ');
        if (words.Length > 0)
        {
            var acronym = words.Where(word => !string.IsNullOrEmpty(word)).Select(word => word[0].ToString().ToUpper()).ToArray();
            if (acronym.Length > 1)
            {
                acronym = new[] { acronym.First(), acronym.Last() };
            }

            return string.Join(string.Empty, acronym);
        }
        else
        {
            return string.Empty;
        }
    }
}

/*
 * Starts the async action for every item at once, not one after another, and returns one task that
 * covers them all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EventCheckIn.DAL.Models
{
    public static class EnumerableExtension
    {
        public static Task ForEachAsync<T>(this IEnumerable<T> enumerable, Func<T, Task> action)
        {
            return Task.WhenAll(enumerable.Select(item => action(item)));
        }
    }
    }

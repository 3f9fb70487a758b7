/*
 * Gives any IEnumerable a ForEach extension that runs the action on each element in order.
 */
using System;
using System.Collections.Generic;

namespace Eldelin
{
    static class JsonHelperExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> ie, Action<T> action)
        {
            foreach (var i in ie)
            {
                action(i);
            }
        }
    }
}

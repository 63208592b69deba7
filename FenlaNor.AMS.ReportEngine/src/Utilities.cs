/*
 * Maps every element of an array through the converter into a new array of the same length, in
 * index order.
 */
namespace FenlaNor.AMS.ReportEngine
{
    using System;
    using System.Linq;

    static class Utilities
    {
        public static To[] ArrayConvertAll<From, To>(From[] from, Func<From, To> converter)
        {
            To[] to = new To[from.Length];
            for (int i = 0; i < from.Length; i++) to[i] = converter(from[i]);
            return to;
        }
    }
}

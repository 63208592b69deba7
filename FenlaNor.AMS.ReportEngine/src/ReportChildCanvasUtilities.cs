using DalneTor.Core;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
    /// <summary>
    /// Helpers for the child canvases that group header and footer canvases bind against.
    /// </summary>
    internal static class ReportChildCanvasUtilities
    {
        /// <summary>
        /// Finds the run of items around the resolver's current item whose group key fields hold the
        /// same values, so a group canvas aggregates only its own group's items. Keys are read as
        /// the loader reads them: a value not resolved as Int32 counts as -1. The resolver is left on
        /// the item it was on.
        /// </summary>
        public static void DeriveGroupCanvasChildIndexes(IReportResolver resolver, string[] keyFields, out int firstChildCanvasIndex, out int lastChildCanvasIndex)
        {
            int itemIndexSaved = resolver.ItemIndex;
            int itemCount = resolver.ItemCount;

            int[] groupKeys = GetKeys(resolver, keyFields);

            firstChildCanvasIndex = itemIndexSaved;
            while (firstChildCanvasIndex > 0)
            {
                resolver.ItemIndex = firstChildCanvasIndex - 1;
                if (!KeysEqual(groupKeys, GetKeys(resolver, keyFields)))
                {
                    break;
                }
                firstChildCanvasIndex--;
            }

            lastChildCanvasIndex = itemIndexSaved;
            while (lastChildCanvasIndex < itemCount - 1)
            {
                resolver.ItemIndex = lastChildCanvasIndex + 1;
                if (!KeysEqual(groupKeys, GetKeys(resolver, keyFields)))
                {
                    break;
                }
                lastChildCanvasIndex++;
            }

            resolver.ItemIndex = itemIndexSaved;
        }

        private static int[] GetKeys(IReportResolver resolver, string[] keyFields)
        {
            int[] keys = new int[keyFields.Length];
            for (int i = 0; i < keyFields.Length; i++)
            {
                object result;
                ReportBenchmarkInfo resultBenchmark;
                ReportResolverValueType valueType = resolver.ResolveValue(
                    keyFields[i], keyFields[i], out result, FP.BenchmarkSet.Raw, out resultBenchmark, ReportAggregateFunction.None_, 0);
                keys[i] = valueType == ReportResolverValueType.Int32 ? (int)result : -1;
            }
            return keys;
        }

        private static bool KeysEqual(int[] a, int[] b)
        {
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}

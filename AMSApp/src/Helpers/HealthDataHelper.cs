/*
 * Turns health data, gathered as points with one field array per point, into a flat container.
 * Each point and its fields get a new number from the data access layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using AMSApp.ViewModels;

namespace AMSApp.Helpers
{
    public class HealthDataContainer
    {
        public List<HealthDataField> Fields { get; set; }
        public List<HealthDataPoint> Points { get; set; }

        public HealthDataContainer()
        {
            Fields = new List<HealthDataField>();
            Points = new List<HealthDataPoint>();
        }
    }

    public class NativeHealthDataContainer
    {
        public List<HealthDataPoint> Points { get; set; }
        public List<HealthDataField[]> Fields { get; set; }

        public NativeHealthDataContainer()
        {
            Fields = new List<HealthDataField[]>();
            Points = new List<HealthDataPoint>();
        }

        public static HealthDataContainer ToHealthDataContainer(IDataAccess dal, NativeHealthDataContainer result)
        {
            // Points and field arrays are paired by index, so Fields needs at least as many arrays
            // as Points. The returned number is the first of Points.Count consecutive ids; a first
            // id of 500 with three points gives 500, 501 and 502. With no points, no number is
            // requested.
            if (result.Points.Count > 0)
            {
                var id = dal.GetNextNumber(AutoNumberType.HealthDataPoint, result.Points.Count);
                for (var i = 0; i < result.Points.Count; i++)
                {
                    var point = result.Points[i];
                    var fields = result.Fields[i];
                    point.HealthDataPointId = id;
                    foreach (var f in fields)
                        f.HealthDataPointId = id;
                    id++;
                }
            }
            var container = new HealthDataContainer();
            container.Points = result.Points;
            // Arrays are flattened in point order, so afterwards fields belong to their points
            // only through HealthDataPointId.
            container.Fields = result.Fields.SelectMany((x) => x).ToList();
            return container;
        }
    }
}

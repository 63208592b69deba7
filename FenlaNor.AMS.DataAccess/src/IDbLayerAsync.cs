using System;
using System.IO;
using System.Linq;

namespace FenlaNor.AMS.DataAccess
{
    /// <summary>
    /// Delegate to be called when a LoadAsync method completes.
    /// </summary>
    public delegate void LoadCompletedEventHandler(Exception ex, Stream data, object state);

    /// <summary>
    /// Delegate to be called when a SaveAsync method completes.
    /// </summary>
    public delegate void SaveCompletedEventHandler(Exception ex, string data, object state);

    /// <summary>
    /// Defines an asynchronous data access layer.
    /// </summary>
    public interface IDbLayerAsync
    {
        /// <summary>
        /// Begins an asynchronous operation to load data.
        /// </summary>
        /// <param name="condition">condition for data to be loaded (null = load all data from all tables)</param>
        /// <param name="state">custom data associated with this method</param>
        void LoadAsync(string condition, string[] tableNames, string[] tableConditions, int[] tableTopN, OrderByField[][] orderBy, object state);

        /// <summary>
        /// Begins an asynchronous operation to save data.
        /// </summary>
        /// <param name="data">xml database with data</param>
        /// <param name="state">custom data associated with this method</param>
        void SaveAsync(string data, object state);

        /// <summary>
        /// Adds an event handler to the LoadCompleted event.
        /// </summary>
        event LoadCompletedEventHandler LoadCompleted;

        /// <summary>
        /// Adds an event handler to the SaveCompleted event.
        /// </summary>
        event SaveCompletedEventHandler SaveCompleted;

        /// <summary>
        /// Share of the current load received so far, from 0 to 1.
        /// </summary>
        double Progress { get; }
    }
}

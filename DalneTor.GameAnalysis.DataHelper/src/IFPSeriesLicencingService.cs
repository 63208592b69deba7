/*
 * Immutable holders describe which series and licencees are permitted, each tagged with an integer
 * series type. A service interface hands out one snapshot of both lists together with its UTC
 * update time. The fields are readonly, but the lists are stored exactly as passed in, so their
 * contents can still change through the caller's references.
 */
using System;
using System.Collections.Generic;

namespace DalneTor.GameAnalysis.DataHelper
  {
  public sealed class PermittedSeriesDef
    {
    public readonly int SeriesType;
    public readonly int SeriesId;
    public readonly string Name;

    public PermittedSeriesDef( int seriesType, int seriesId, string name )
      {
      this.SeriesType = seriesType;
      this.SeriesId = seriesId;
      this.Name = name;
      }
    }

  public sealed class PermittedLicenceeDef
    {
    public readonly int SeriesType;
    public readonly string Name;

    public PermittedLicenceeDef( int seriesType, string name )
      {
      this.SeriesType = seriesType;
      this.Name = name;
      }
    }

  public sealed class PermittedSeriesLicenceees
    {
    public readonly IList<PermittedSeriesDef> PermittedSeries;
    public readonly IList<PermittedLicenceeDef> PermittedLicencees;
    /// <summary>
    /// Stored as given by the constructor; nothing here converts it or checks its DateTimeKind.
    /// </summary>
    public readonly DateTime DateTimeUpdatedUtc;

    public PermittedSeriesLicenceees(
      IList<PermittedSeriesDef> permittedSeries,
      IList<PermittedLicenceeDef> permittedLicencees,
      DateTime dateTimeUpdatedUtc
      )
      {
      this.PermittedSeries = permittedSeries;
      this.PermittedLicencees = permittedLicencees;
      this.DateTimeUpdatedUtc = dateTimeUpdatedUtc;
      }
    }

  public interface IFPSeriesLicencingService
    {
    PermittedSeriesLicenceees GetPermittedSeriesLicencees();
    }

  }

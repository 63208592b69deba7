/*
 * Holds one IANA time zone entry: its id, name, country code, designation and UTC offset in
 * minutes, plus the start date it applies from, built at midnight from the given year, month and
 * day.
 */
using System;

namespace DalneTor.GameAnalysis.Metadata
{
  public class IanaTimeZone
  {
    public IanaTimeZoneId Id { get; }

    public string Name { get; }

    public string CountryCode { get; }

    public string Designation { get; }

    public int UtcOffsetMinutes { get; }

    public DateTime DateStartUtc { get; }

    public IanaTimeZone(IanaTimeZoneId id, string name, string countryCode, string designation, int utcOffsetMinutes, int yearStart, int monthStart, int dayStart)
    {
      Id = id;
      Name = name;
      CountryCode = countryCode;
      Designation = designation;
      UtcOffsetMinutes = utcOffsetMinutes;
      DateStartUtc = new DateTime(yearStart, monthStart, dayStart, 0, 0, 0);
    }
  }

}

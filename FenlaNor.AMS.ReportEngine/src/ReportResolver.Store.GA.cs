using System;
using System.Collections.Generic;

using DalneTor.GameAnalysis.Metadata;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        private sealed partial class Store
        {
            // Internal method used to load seasons from DataSource. Null ids mean no id restriction.
            private void LoadSeasonsFromDataSourceById(IReportResolverDataSource dataSource, int[] seasonIds)
            {
                // Only the fields the season binding items read are loaded.
                var loadFields = new SeasonFieldIndex[] { SeasonFieldIndex.fldSeason, SeasonFieldIndex.fldName, SeasonFieldIndex.fldDateStart, SeasonFieldIndex.fldDateEnd };

                var newSeasons = dataSource.LoadSeasons(loadFields, seasonIds);
                if (newSeasons.Length > 0)
                {
                    var count = _seasons.Length;

                    // Grow to the worst case, skip seasons whose id is already in the map, then
                    // trim to the slots actually filled.
                    Array.Resize(ref _seasons, count + newSeasons.Length);

                    foreach (var season in newSeasons)
                    {
                        if (!_seasonIdToIndex.ContainsKey(season.SeasonId))
                        {
                            _seasons[count] = season;
                            _seasonIdToIndex.Add(season.SeasonId, count);
                            count++;
                        }
                    }

                    Array.Resize(ref _seasons, count);
                }
            }

            // Internal method used to load clubs (and their images) from DataSource. Null ids mean
            // no id restriction.
            private void LoadClubsFromDataSourceById(IReportResolverDataSource dataSource, int[] clubIds, bool loadClubImages)
            {
                // Once an unrestricted load has been done, the store already holds every club.
                if (_allClubsLoaded)
                {
                    return;
                }

                // Only the new entries get their images resolved.
                var oldClubCount = _clubs.Length;

                var loadFields = new ClubFieldIndex[] { ClubFieldIndex.fldClub, ClubFieldIndex.fldCode, ClubFieldIndex.fldName, ClubFieldIndex.fldNickName, ClubFieldIndex.fldCoach, ClubFieldIndex.fldCountry };

                var newClubs = dataSource.LoadClubs(loadFields, clubIds);
                if (newClubs.Length > 0)
                {
                    var count = _clubs.Length;

                    Array.Resize(ref _clubs, count + newClubs.Length);

                    foreach (var club in newClubs)
                    {
                        if (!_clubIdToIndex.ContainsKey(club.ClubId))
                        {
                            _clubs[count] = club;
                            _clubIdToIndex.Add(club.ClubId, count);
                            count++;
                        }
                    }

                    Array.Resize(ref _clubs, count);
                }

                if (loadClubImages)
                {
                    LoadClubImages(oldClubCount);
                }

                // Only a load with no id restriction marks the club set as complete.
                _allClubsLoaded = clubIds == null;
            }

            // Internal method used to load players from DataSource. Null ids mean no id restriction.
            private void LoadPlayersFromDataSourceById(IReportResolverDataSource dataSource, int[] playerIds)
            {
                // Once an unrestricted load has been done, the store already holds every player.
                if (_allPlayersLoaded)
                {
                    return;
                }

                // The name fields feed both the binding items and Player.FullName.
                var loadFields = new PlayerFieldIndex[] { PlayerFieldIndex.fldPlayer, PlayerFieldIndex.fldSurname, PlayerFieldIndex.fldOtherNames, PlayerFieldIndex.fldInitials, PlayerFieldIndex.fldNameFormat, PlayerFieldIndex.fldNickName };

                var newPlayers = dataSource.LoadPlayers(loadFields, playerIds);
                if (newPlayers.Length > 0)
                {
                    var count = _players.Length;

                    Array.Resize(ref _players, count + newPlayers.Length);

                    foreach (var player in newPlayers)
                    {
                        if (!_playerIdToIndex.ContainsKey(player.PlayerId))
                        {
                            _players[count] = player;
                            _playerIdToIndex.Add(player.PlayerId, count);
                            count++;
                        }
                    }

                    Array.Resize(ref _players, count);
                }

                // Only a load with no id restriction marks the player set as complete.
                _allPlayersLoaded = playerIds == null;
            }
        }
    }
}

/*
 * Builds display properties for calendar entries (description text, two colour pairs and an image
 * path) from person schedule items and personal sessions. Callers first load lookup data with
 * LoadScheduleItems or LoadSessions, which fill in-memory dictionaries of SC types, tournaments,
 * tournament types and location codes. The GetProperties methods then read only those
 * dictionaries. An item whose type or related records were not loaded gets the default properties
 * of white background, black text and empty strings. A small helper also maps a tournament's two
 * gender flags to a single id.
 */
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenlaNor.AMS.App.generic
{
    public class CalendarItemPropertiesManager
    {
        private const int SessionLocationCodeTypeId = 194;
        /// <summary>
        /// An image id equal to this value leaves the image path empty instead of resolving a
        /// stored file.
        /// </summary>
        private const int NoImage = 28;

        /// <summary>
        /// Filled by the Load methods and read by the GetProperties methods; indexer assignment
        /// lets repeated loads overwrite entries with the same id instead of throwing.
        /// </summary>
        private Dictionary<int, SCType> _scTypeDictionary;
        private Dictionary<int, Tournament> _tournamentDictionary;
        private Dictionary<int, TournamentType> _tournamentTypeDictionary;
        private Dictionary<int, Code> _locationEntityDictionary;
        private IDataAccess _dal;
        private SiteParametersContext _store;

        public CalendarItemPropertiesManager(IDataAccess dal, SiteParametersContext store)
        {
            _dal = dal;
            _store = store;

            _locationEntityDictionary = new Dictionary<int, Code>();
            _tournamentDictionary = new Dictionary<int, Tournament>();
            _tournamentTypeDictionary = new Dictionary<int, TournamentType>();
            _scTypeDictionary = new Dictionary<int, SCType>();
        }

        /// <summary>
        /// Every item's Value1 is sent as an SC type id, while only tournament items' Value1 is
        /// also sent as a tournament id; all tournament types are then loaded whatever the items
        /// are.
        /// </summary>
        public void LoadScheduleItems(IList<PersonScheduleItem> scheduleItems)
        {
            var scTypeIds = scheduleItems.Select(x => x.Value1).ToList();
            foreach (var scType in _dal.GetSCTypesByIds(scTypeIds))
            {
                _scTypeDictionary[scType.TypeId] = scType;
            }

            var tournamentIds = scheduleItems
                    .Where(x => x.Type == (int)PersonScheduleItemType.Tournament)
                    .Select(x => x.Value1)
                    .ToList();
            foreach (var tournament in _dal.GetTournamentsByTournamentIds(null, tournamentIds))
            {
                _tournamentDictionary[tournament.TournamentId] = tournament;
            }

            foreach (var tournamentType in TournamentTypeOrm.FindAll(_dal.Orm, null, null, null, -1))
            {
                _tournamentTypeDictionary[tournamentType.TournamentTypeId] = tournamentType;
            }
        }

        public void LoadSessions(IList<SCPersonSession> sessions)
        {
            var scTypeIds = sessions.Select(x => x.ProgramType).ToList();
            foreach (var scType in _dal.GetSCTypesByIds(scTypeIds))
            {
                _scTypeDictionary[scType.TypeId] = scType;
            }

            // Unlike the SC type dictionary, which accumulates across calls, the location
            // dictionary is replaced on each call; ToDictionary throws if the code list holds a
            // duplicate CodeId.
            _locationEntityDictionary = _dal
                .FindCodesByCodeTypeId(null, SessionLocationCodeTypeId)
                .ToDictionary(x => x.CodeId, y => y);
        }

        /// <summary>
        /// Value1 is read as an SC type id for sessions and as a tournament id for tournaments; any
        /// other item type, or a lookup miss, returns the default properties.
        /// </summary>
        public CalendarItemProperties GetPropertiesForScheduleItem(PersonScheduleItem item)
        {
            var result = new CalendarItemProperties();
            switch ((PersonScheduleItemType)item.Type)
            {
                case PersonScheduleItemType.Session:
                    SCType scType;
                    if (_scTypeDictionary.TryGetValue(item.Value1, out scType))
                    {
                        var location = string.Empty;
                        if (scType.Image != NoImage)
                        {
                            location = StoredFileHelper.GetStoredFileFullPath(
                                    _store.SiteId,
                                    StoredFileHelper.GetStoredFileName(scType.Image));
                        }
                        // Sessions take the item's own location as description, together with the
                        // SC type's vivid and pastel colour pairs.
                        result = new CalendarItemProperties(item.Location,
                            scType.ColorVivid, scType.ColorForecolorVivid,
                            scType.ColorPastel, scType.ColorForecolorPastel, location);
                    }
                    break;

                case PersonScheduleItemType.Tournament:
                    Tournament tournament;
                    TournamentType tournamentType;
                    // Both the tournament and its type must be loaded; a missing type falls back
                    // to defaults even when the tournament itself was found.
                    if (_tournamentDictionary.TryGetValue(item.Value1, out tournament)
                            && _tournamentTypeDictionary.TryGetValue(tournament.TournamentTypeId, out tournamentType))
                    {
                        var description = string.Empty;
                        // The venue name replaces the item's location only when the site
                        // parameters enable tournament venues.
                        if (_store.SiteSupportsTournamentVenue)
                        {
                            description = tournament.VenueName;
                        }
                        else
                        {
                            description = item.Location;
                        }
                        var backImage = string.Empty;
                        if (tournamentType.IconImage != NoImage)
                        {
                            backImage = StoredFileHelper.GetStoredFileFullPath(
                                    _store.SiteId,
                                    StoredFileHelper.GetStoredFileName(tournamentType.IconImage));
                        }
                        result = new CalendarItemProperties(description,
                            tournamentType.Color, tournamentType.ForeColor,
                            tournamentType.Color2, tournamentType.ForeColor2, backImage);
                    }
                    break;
            }
            return result;
        }

        public CalendarItemProperties GetPropertiesForSCPersonSession(SCPersonSession item)
        {
            var result = new CalendarItemProperties();
            SCType scType;
            if (_scTypeDictionary.TryGetValue(item.ProgramType, out scType))
            {
                var image = string.Empty;
                if (scType.Image != NoImage)
                {
                    image = StoredFileHelper.GetStoredFileFullPath(
                            _store.SiteId,
                            StoredFileHelper.GetStoredFileName(scType.Image));
                }
                var locationText = string.Empty;
                // The separator stays empty until a first part is written. With location text Hall
                // A and entity text North the description is Hall A, North, while entity text
                // alone gives just North.
                var separator = string.Empty;
                if (scType.HasLocationText)
                {
                    locationText = locationText + separator + item.Location;
                    separator = ", ";
                }
                Code codeLocationEntity;
                // LocationId resolves only against codes loaded by LoadSessions; an unknown id
                // drops the entity part without error.
                if (scType.HasLocationEntity
                        && _locationEntityDictionary.TryGetValue(item.LocationId, out codeLocationEntity))
                {
                    locationText = locationText + separator + codeLocationEntity.Text;
                    separator = ", ";
                }
                result = new CalendarItemProperties(locationText,
                        scType.ColorVivid, scType.ColorForecolorVivid,
                        scType.ColorPastel, scType.ColorForecolorPastel, image);
            }
            return result;
        }
    }

    
    public class CalendarItemProperties
    {
        public string Description { get; set; }
        public int BackgroundColor { get; set; }
        public int ForegroundColor { get; set; }
        public int BackgroundColor2 { get; set; }
        public int ForegroundColor2 { get; set; }
        public string ImageUrl { get; set; }
        public CalendarItemProperties(string description,
            int backgroundColor, int foregroundColor,
            int backgroundColor2, int foregroundColor2, string imageUrl)
        {
            Description = description;
            BackgroundColor = backgroundColor;
            ForegroundColor = foregroundColor;
            BackgroundColor2 = backgroundColor2;
            ForegroundColor2 = foregroundColor2;
            ImageUrl = imageUrl;
        }

        /// <summary>
        /// Used when no lookup matches: empty description and image, with white background and
        /// black foreground for both colour pairs.
        /// </summary>
        public CalendarItemProperties()
        {
            Description = string.Empty;
            BackgroundColor = FPColor.White;
            ForegroundColor = FPColor.Black;
            BackgroundColor2 = FPColor.White;
            ForegroundColor2 = FPColor.Black;
            ImageUrl = string.Empty;
        }
    }

    public static class TournamentExtensions
    {
        private const int GenderBoth = -1;
        private const int GenderMale = 1;
        private const int GenderFemale = 2;
        private const int GenderUnknown = 28;

        /// <summary>
        /// Checks the flags in order, so both set returns -1, males alone 1, females alone 2, and
        /// neither returns the GenderUnknown value 28.
        /// </summary>
        public static int GenderId(Tournament tournament)
        {
            if (tournament.GenderMales && tournament.GenderFemales)
            {
                return GenderBoth;
            }
            if (tournament.GenderMales)
            {
                return GenderMale;
            }
            if (tournament.GenderFemales)
            {
                return GenderFemale;
            }
            return GenderUnknown;
        }
    }

}

using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using AMSApp.ViewModels;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;

namespace AMSApp.Helpers.Checkable
{
    /// <summary>
    /// A check box row of a selection list whose value is not an int id (an event key, a
    /// player-and-club pair).
    /// </summary>
    public class CheckableItem<T> : IGenericCheckableItem<T>
    {
        private bool _checked;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Text { get; set; }
        public T Value { get; set; }
        public string Description { get; set; } = string.Empty;
        public string Image { get; set; } = string.Empty;
        public bool HasImage => !string.IsNullOrEmpty(Image);
        public bool IsEnabled { get; set; } = true;
        public int BackgroundColorArgb { get; set; } = FPColor.White;
        public int TextColorArgb { get; set; } = FPColor.Black;
        public CheckableItemType Type => CheckableItemType.SelectionCheckBox;

        public bool Checked
        {
            get => _checked;
            set
            {
                _checked = value;
                OnPropertyChanged();
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// A team of the selected matches; Value is the club id.
    /// </summary>
    public class ClubCheckableItem : IntCheckableItem
    {
        public ClubCheckableItem(Club club, string image, bool isChecked)
            : base(club.Name, club.ClubId)
        {
            Image = image;
            Checked = isChecked;
        }
    }

    /// <summary>
    /// An official of the selected matches, shown with the person layout; Value is the official id.
    /// </summary>
    public class OfficialCheckableItem : IntCheckableItem
    {
        public OfficialCheckableItem()
        {
        }

        public OfficialCheckableItem(Official official, string image, bool isChecked)
            : base($"{official.Surname}, {official.OtherNames}", official.OfficialId)
        {
            Image = image;
            Checked = isChecked;
        }
    }

    /// <summary>
    /// A player as listed for one club in the selected matches, shown with the person layout.
    /// Value is the match-player key: Item1 the player id, Item2 the club id.
    /// </summary>
    public class PlayerCheckableItem : CheckableItem<Tuple<int, int>>
    {
        public PlayerCheckableItem()
        {
        }

        /// <summary>
        /// The club name goes after the player's name when clubInText is set, else it is the
        /// row's description.
        /// </summary>
        public PlayerCheckableItem(string clubName, Player player, Tuple<int, int> value, bool clubInText, string image, bool isChecked)
        {
            Player = player;
            Value = value;
            var name = $"{player.Surname}, {player.OtherNames}";
            Text = clubInText && !string.IsNullOrEmpty(clubName) ? $"{name} ({clubName})" : name;
            Description = clubInText ? string.Empty : clubName;
            Image = image;
            Checked = isChecked;
        }

        public Player Player { get; set; }

        public static Tuple<int, int> GetMatchPlayerKey(MatchPlayer matchPlayer)
        {
            return Tuple.Create(matchPlayer.PlayerId, matchPlayer.ClubId);
        }
    }

    public class PossessionCheckableItem : IntCheckableItem
    {
        public PossessionCheckableItem(Possession possession)
            : base(possession.Description, possession.PossessionId)
        {
        }
    }

    public class PhaseCheckableItem : IntCheckableItem
    {
        public PhaseCheckableItem(Phase phase)
            : base(phase.Description, phase.PhaseId)
        {
        }
    }

    public class Period5MinuteCheckableItem : IntCheckableItem
    {
        public Period5MinuteCheckableItem(Period5Minute period)
            : base(period.Description, period.Period5MinId)
        {
        }
    }

    public class PeriodCheckableItem : IntCheckableItem
    {
        public PeriodCheckableItem(Period period)
            : base(period.Description, period.PeriodId)
        {
        }
    }

    /// <summary>
    /// A pitch zone; Item keeps the zone so the pitch picker can place the box by section and
    /// channel. Value is the zone id.
    /// </summary>
    public class ZoneCheckableItem : IntCheckableItem
    {
        public ZoneCheckableItem(Zone zone)
            : base(zone.SectionDescription + " " + zone.ChannelDescription, zone.ZoneId)
        {
            Item = zone;
        }

        public Zone Item { get; }
    }

    /// <summary>
    /// A source level of the event reference; Value is the level id.
    /// </summary>
    public class EventRefStatLevelCheckableItem : IntCheckableItem
    {
        public EventRefStatLevelCheckableItem(EventRefStatLevel level)
            : base(level.Text, level.Id)
        {
        }
    }

    /// <summary>
    /// A stat type offered as a source event; Value is its code, the transaction type that the
    /// selection matches.
    /// </summary>
    public class StatTypeCheckableItem : CheckableItem<string>
    {
        public StatTypeCheckableItem(StatType statType)
        {
            Value = statType.Code;
            Text = string.IsNullOrEmpty(statType.Description) ? statType.Code : statType.Description;
        }
    }

    /// <summary>
    /// An event of the selected source level; Value is its key. The event's own colours are shown,
    /// except that the event reference's default background gives way to the list's.
    /// </summary>
    public class EventRefCheckableItem : CheckableItem<string>
    {
        public EventRefCheckableItem(IEventRefItem item, int defaultBackgroundColor)
        {
            Value = item.Key;
            Text = item.Text;
            BackgroundColorArgb = item.BackColorArgb == EventRefConstants.BackColorArgbDefault
                ? defaultBackgroundColor
                : unchecked((int)0xFF000000) | item.BackColorArgb;
            TextColorArgb = unchecked((int)0xFF000000) | item.ForeColorArgb;
        }
    }
}

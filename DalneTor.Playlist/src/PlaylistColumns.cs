/*
 * Describes every playlist column twice, in two arrays that share one index,
 * (int)PlaylistColumnId. The first is a process-wide table of stored names and typed default
 * values, filled once by the static initializer through CreateInvariant. The second is built fresh
 * by each call to LoadPlaylistColumns. For every id it pairs the Invariant entry at that id with a
 * visibility flag, a long and a short heading, a width, three flags and a target id. Visibility
 * depends on whether the product number is cricket and on the feature flags and literals the
 * caller passes, and headings mix fixed text with product literals. Code that walks one array by
 * index can read the other at the same index only while both methods write the same set of ids;
 * the two note-column lists name Description to Description19 in heading order, with and without
 * the first Notes column.
 */
using DalneTor.Core;
using DalneTor.Video;
using System;

namespace DalneTor.Playlist
{
    /// <summary>
    /// Static column tables. Invariant holds stored names and defaults common to all products,
    /// LoadPlaylistColumns adds product-dependent headings, widths and visibility, and the two id
    /// lists name the note columns in order.
    /// </summary>
    public static class PlaylistColumns
    {
        /// <summary>
        /// Six periods of offset columns exist, H1 to H6. A hardMaxPeriodId above this count shows
        /// no more columns than this count does.
        /// </summary>
        public const int PeriodCount = 6;
        /// <summary>
        /// Each period has six offset columns: the unlettered one plus A to E.
        /// </summary>
        public const int CameraAngleCount = 6;

        /// <summary>
        /// Built once by the static field initializer, before any static member of the class is
        /// first used, so LoadPlaylistColumns can always index it. Static field initializers run in
        /// textual order. CreateInvariant must therefore not read DescriptionColumnIds or
        /// AdditionalDescriptionColumnIds: they are declared further down and are still null while
        /// it runs.
        /// </summary>
        public static readonly PlaylistColumnInvariant[] Invariant = CreateInvariant();

        /// <summary>
        /// Fills the table of stored names and typed defaults shared by every product, indexed by
        /// (int)PlaylistColumnId. Headings, widths and visibility are not kept here;
        /// LoadPlaylistColumns adds them per product and reads each entry through the same index.
        /// </summary>
        private static PlaylistColumnInvariant[] CreateInvariant()
        {
            // The size must cover every PlaylistColumnId cast below. An id whose value is 352 or
            // more throws IndexOutOfRangeException inside the static field initializer, which then
            // surfaces as a TypeInitializationException on first use of PlaylistColumns. There are
            // exactly 352 assignments below, one per slot. A new column therefore needs a new
            // assignment here and a larger size, and any slot that no statement writes to stays
            // null.
            var list = new PlaylistColumnInvariant[352];

            int i = 0;
            // The C# type of each default literal fixes the type of that column's default: 0 is an
            // int, 0.0 a double, "" a string, false a bool, and new DateTime(...) a DateTime.
            // Changing 0.0 to 0, or the reverse, changes that type even though the number looks
            // the same. Array position comes from the enum value, not from statement order, so
            // statements may be reordered, but each must write to the slot of its own id.
            list[(int)PlaylistColumnId.Playlist] = new PlaylistColumnInvariant("EDL", 0);
            // Stored names and id names already differ in the first two entries: Playlist is
            // stored as "EDL" and RowNumber as "Row". Mapping a stored name back to a column must
            // go through this table, because the enum's own text, "Playlist" or "RowNumber", would
            // not match. Both are int columns with a default of 0, and both stored names are fixed
            // strings that do not depend on the product.
            i++; list[(int)PlaylistColumnId.RowNumber] = new PlaylistColumnInvariant("Row", 0);
            i++; list[(int)PlaylistColumnId.MarkIn] = new PlaylistColumnInvariant("SrcIn", 0.0);
            // Mark is stored as "SrcMark", and DisplayMark further down is stored as "Mark". The
            // stored name "Mark" therefore leads to the formatted string column, not to this
            // double. MarkOut ("SrcOut") and DisplayMarkOut ("MarkOut") shift the same way. A
            // lookup that assumes the stored name equals the id name would read a string where it
            // expects a double.
            i++; list[(int)PlaylistColumnId.Mark] = new PlaylistColumnInvariant("SrcMark", 0.0);
            i++; list[(int)PlaylistColumnId.MarkOut] = new PlaylistColumnInvariant("SrcOut", 0.0);
            // Rate and Level default to 1.0 rather than 0.0, so a row built from defaults carries
            // 1.0 in both.
            i++; list[(int)PlaylistColumnId.Rate] = new PlaylistColumnInvariant("Rate", 1.0);
            i++; list[(int)PlaylistColumnId.Level] = new PlaylistColumnInvariant("Level", 1.0);
            // VolumeLabel_Unused has an empty string default. Its display column is hidden for
            // every product. It passes true only in the first of its three flags, while FileName,
            // two entries on, passes true in all three.
            i++; list[(int)PlaylistColumnId.VolumeLabel_Unused] = new PlaylistColumnInvariant("VolumeLabel", "");
            // DeviceType_Unused defaults to the int 5, not 0, so a row built from defaults carries
            // 5 in this column. Its display column uses the same argument shape as the tape and
            // raw mark columns: visible, width 0, and all three flags false.
            i++; list[(int)PlaylistColumnId.DeviceType_Unused] = new PlaylistColumnInvariant("DeviceType", 5);
            // FileName is a plain string column whose stored name matches its id. Among the
            // columns written before the notes, its display column is the only one with width 100
            // and true in all three flags.
            i++; list[(int)PlaylistColumnId.FileName] = new PlaylistColumnInvariant("FileName", "");
            // The tape columns default to -999999.0, not 0.0. Code that tests for an untouched
            // value in them must compare against this number, not zero.
            i++; list[(int)PlaylistColumnId.TapeIn_Unused] = new PlaylistColumnInvariant("TapeIn", -999999.0);
            // TapeMark and TapeOut use the same sentinel as TapeIn, so all three tape values start
            // out equal. Their display columns are visible for every product with width 0, and
            // neither the cricket test nor any feature flag affects them.
            i++; list[(int)PlaylistColumnId.TapeMark_Unused] = new PlaylistColumnInvariant("TapeMark", -999999.0);
            i++; list[(int)PlaylistColumnId.TapeOut_Unused] = new PlaylistColumnInvariant("TapeOut", -999999.0);
            // The formatted text of TimeSpan.Zero is computed once, during type initialization,
            // and shared by every formatted time default. Each display column starts with that
            // text, while its raw counterpart (MarkIn, Mark, MarkOut and the Media and game time
            // columns) starts at 0.0, so a row built from defaults has matching pairs.
            i++; list[(int)PlaylistColumnId.DisplayMarkIn] = new PlaylistColumnInvariant("MarkIn", DXTimeFormatter.FormatTime(TimeSpan.Zero, false));
            i++; list[(int)PlaylistColumnId.DisplayMark] = new PlaylistColumnInvariant("Mark", DXTimeFormatter.FormatTime(TimeSpan.Zero, false));
            i++; list[(int)PlaylistColumnId.DisplayMarkOut] = new PlaylistColumnInvariant("MarkOut", DXTimeFormatter.FormatTime(TimeSpan.Zero, false));
            // Description is the first note column. It is index 0 of DescriptionColumnIds and does
            // not appear in AdditionalDescriptionColumnIds. Its stored name matches its id, and
            // its default is the empty string, so an untouched note compares equal to "".
            i++; list[(int)PlaylistColumnId.Description] = new PlaylistColumnInvariant("Description", "");
            // Period is an int with a default of 0. Its headings come from productParams when the
            // display array is built, but its stored name is always the fixed "Period".
            i++; list[(int)PlaylistColumnId.Period] = new PlaylistColumnInvariant("Period", 0);
            // OfficialId is stored as "Official", without the "Id" suffix, while OfficialName
            // keeps its full name. The pair follows the common pattern: an int key defaulting to 0
            // beside a string name defaulting to "". A row built from defaults therefore has key 0
            // and an empty name.
            i++; list[(int)PlaylistColumnId.OfficialId] = new PlaylistColumnInvariant("Official", 0);
            i++; list[(int)PlaylistColumnId.OfficialName] = new PlaylistColumnInvariant("OfficialName", "");
            // Match is stored under its own name with an int default, and MatchDescription holds
            // the text. LoadPlaylistColumns heads both from MatchLiteralUL, so the headings change
            // with the product while these stored names stay fixed.
            i++; list[(int)PlaylistColumnId.Match] = new PlaylistColumnInvariant("Match", 0);
            i++; list[(int)PlaylistColumnId.MatchDescription] = new PlaylistColumnInvariant("MatchDescription", "");
            // Id is stored as the upper-case "ID", so an ordinal comparison with "Id" does not
            // find it. The same upper-case form appears in "VenueID", "MediaID", "TeamBattingID"
            // and "BallTypeID". By contrast, "CoderId", "ReviewerId", "StrokeId" and the weather
            // ids keep the mixed case, so no single casing rule covers every stored name.
            i++; list[(int)PlaylistColumnId.Id] = new PlaylistColumnInvariant("ID", 0);
            // Zone is an int key. Its text lives in the separate ZoneDescription column further
            // down, and the display builder shows both only for non-cricket products.
            i++; list[(int)PlaylistColumnId.Zone] = new PlaylistColumnInvariant("Zone", 0);
            // Team and TeamName pair an int key defaulting to 0 with a string name defaulting to
            // "", and both stored names match their ids. Player and PlayerName, two entries on,
            // have the same shapes. A new key and name pair that copies them keeps defaults
            // consistent across such pairs.
            i++; list[(int)PlaylistColumnId.Team] = new PlaylistColumnInvariant("Team", 0);
            i++; list[(int)PlaylistColumnId.TeamName] = new PlaylistColumnInvariant("TeamName", "");
            i++; list[(int)PlaylistColumnId.Player] = new PlaylistColumnInvariant("Player", 0);
            i++; list[(int)PlaylistColumnId.PlayerName] = new PlaylistColumnInvariant("PlayerName", "");
            // Stored names and ids swap here. GameTime is stored as "GameTimeInternal", and the
            // formatted DisplayGameTime takes the plain "GameTime" name; ElapsedTime and
            // DisplayElapsedTime follow the same pattern. The same holds for DisplayMarkIn and
            // MarkIn, stored as "MarkIn" and "SrcIn", so a stored name cannot be read as the id's
            // name.
            i++; list[(int)PlaylistColumnId.GameTime] = new PlaylistColumnInvariant("GameTimeInternal", 0.0);
            i++; list[(int)PlaylistColumnId.DisplayGameTime] = new PlaylistColumnInvariant("GameTime", DXTimeFormatter.FormatTime(TimeSpan.Zero, false));
            i++; list[(int)PlaylistColumnId.ElapsedTime] = new PlaylistColumnInvariant("ElapsedTimeInternal", 0.0);
            i++; list[(int)PlaylistColumnId.DisplayElapsedTime] = new PlaylistColumnInvariant("ElapsedTime", DXTimeFormatter.FormatTime(TimeSpan.Zero, false));
            // TOD gets its DateTime type from a default built with the year, month and day
            // constructor. Its time part is therefore midnight and its Kind is Unspecified. The
            // split int parts TOD_HH, TOD_mm and TOD_ss each default to 0, which matches the hour,
            // minute and second of that midnight value.
            i++; list[(int)PlaylistColumnId.TOD] = new PlaylistColumnInvariant("TOD", new DateTime(2001, 1, 1));
            // Round is an int with a default of 0. Its long heading comes from RoundLiteralUL and
            // changes with the product, while its short heading is always "Rnd". The stored name
            // is the only one of the three that never changes.
            i++; list[(int)PlaylistColumnId.Round] = new PlaylistColumnInvariant("Round", 0);
            i++; list[(int)PlaylistColumnId.DistanceMs] = new PlaylistColumnInvariant("Distance", 0);
            // Opposition and OppositionName have the same shapes as Team and TeamName: an int key
            // and a string name under their own stored names. Their display headings, however, are
            // fixed text rather than ClubLiteralUL.
            i++; list[(int)PlaylistColumnId.Opposition] = new PlaylistColumnInvariant("Opposition", 0);
            i++; list[(int)PlaylistColumnId.OppositionName] = new PlaylistColumnInvariant("OppositionName", "");
            // FreeReason is stored as "Reason" and FreeReasonDescription as "ReasonDescription";
            // neither stored name contains the "Free" part of the id. Both columns show only when
            // the caller enables free reasons for a non-cricket product.
            i++; list[(int)PlaylistColumnId.FreeReason] = new PlaylistColumnInvariant("Reason", 0);
            i++; list[(int)PlaylistColumnId.FreeReasonDescription] = new PlaylistColumnInvariant("ReasonDescription", "");
            // SeqNo_Unused is an int slot with a default of 0, stored as "SeqNo". Its display
            // column is hidden for every product but still carries headings and a width of 33.
            i++; list[(int)PlaylistColumnId.SeqNo_Unused] = new PlaylistColumnInvariant("SeqNo", 0);
            // Tackle is an int. Its long and short headings are both TackleLiteralUL, so the
            // heading text depends entirely on the product.
            i++; list[(int)PlaylistColumnId.Tackle] = new PlaylistColumnInvariant("Tackle", 0);
            // StatTypeDescription and StatType are both strings defaulting to "". StatType is
            // therefore text, not an int key like BallTypeId or TemperatureId. The display builder
            // heads both with the word "Code".
            i++; list[(int)PlaylistColumnId.StatTypeDescription] = new PlaylistColumnInvariant("StatTypeDescription", "");
            i++; list[(int)PlaylistColumnId.StatType] = new PlaylistColumnInvariant("StatType", "");
            // PeriodOffset is a double stored as "Offset". The per-period offset columns below
            // have stored names that begin with "Offset" and end in "PeriodN". A prefix match on
            // "Offset" therefore finds 37 columns, this one plus six periods of six, not this
            // column alone.
            i++; list[(int)PlaylistColumnId.PeriodOffset] = new PlaylistColumnInvariant("Offset", 0.0);
            // JumperText is stored as "No" and has a string default, so its value is text, not an
            // int. Its headings are "Number" and "No.".
            i++; list[(int)PlaylistColumnId.JumperText] = new PlaylistColumnInvariant("No", "");
            // TeamBattingName and TeamBattingId form the batting pair, and the id is stored as
            // "TeamBattingID" in upper case. TeamBowlingName has only a name column; no bowling id
            // is written in this table.
            i++; list[(int)PlaylistColumnId.TeamBattingName] = new PlaylistColumnInvariant("TeamBattingName", "");
            i++; list[(int)PlaylistColumnId.TeamBattingId] = new PlaylistColumnInvariant("TeamBattingID", 0);
            i++; list[(int)PlaylistColumnId.TeamBowlingName] = new PlaylistColumnInvariant("TeamBowlingName", "");
            // Innings, Over and Ball are plain ints defaulting to 0. A row built from defaults
            // reads innings 0, over 0, ball 0, and nothing in this table marks those zeros as
            // untouched.
            i++; list[(int)PlaylistColumnId.Innings] = new PlaylistColumnInvariant("Innings", 0);
            i++; list[(int)PlaylistColumnId.Over] = new PlaylistColumnInvariant("Over", 0);
            i++; list[(int)PlaylistColumnId.Ball] = new PlaylistColumnInvariant("Ball", 0);
            // Day is stored as "NumDay", not under its id name, and is an int. Session follows as
            // an int under its own name.
            i++; list[(int)PlaylistColumnId.Day] = new PlaylistColumnInvariant("NumDay", 0);
            i++; list[(int)PlaylistColumnId.Session] = new PlaylistColumnInvariant("Session", 0);
            // The four official name columns are strings defaulting to "", stored as
            // "Official1Name" to "Official4Name". Their headings vary with the product, but these
            // stored names do not.
            i++; list[(int)PlaylistColumnId.Official1Name] = new PlaylistColumnInvariant("Official1Name", "");
            i++; list[(int)PlaylistColumnId.Official2Name] = new PlaylistColumnInvariant("Official2Name", "");
            i++; list[(int)PlaylistColumnId.Official3Name] = new PlaylistColumnInvariant("Official3Name", "");
            i++; list[(int)PlaylistColumnId.Official4Name] = new PlaylistColumnInvariant("Official4Name", "");
            // The striker columns are strings defaulting to "", apart from SPos two entries on.
            // The non-striker and bowler columns that follow use the same empty-string default.
            i++; list[(int)PlaylistColumnId.StrikerName] = new PlaylistColumnInvariant("StrikerName", "");
            i++; list[(int)PlaylistColumnId.StrikerHand] = new PlaylistColumnInvariant("StrikerHand", "");
            // SPos is an int among string neighbours. The striker and non-striker name and hand
            // columns all default to "", while SPos defaults to 0.
            i++; list[(int)PlaylistColumnId.SPos] = new PlaylistColumnInvariant("SPos", 0);
            i++; list[(int)PlaylistColumnId.NonStrikerName] = new PlaylistColumnInvariant("NonStrikerName", "");
            i++; list[(int)PlaylistColumnId.NonStrikerHand] = new PlaylistColumnInvariant("NonStrikerHand", "");
            i++; list[(int)PlaylistColumnId.BowlerName] = new PlaylistColumnInvariant("BowlerName", "");
            i++; list[(int)PlaylistColumnId.BowlerType] = new PlaylistColumnInvariant("BowlerType", "");
            // Several string defaults are not empty. OverRound defaults to "O", CMU to "C", and
            // CameraAngle, the qualifier ids and values, the colour names and EventForced to "-".
            // CurrentScore defaults to a single space. An empty-string test does not detect an
            // untouched value in these columns; compare with the column's own default instead.
            i++; list[(int)PlaylistColumnId.OverRound] = new PlaylistColumnInvariant("OverRound", "O");
            // Spell is an int with a default of 0, placed between the string columns OverRound and
            // BallLen.
            i++; list[(int)PlaylistColumnId.Spell] = new PlaylistColumnInvariant("Spell", 0);
            i++; list[(int)PlaylistColumnId.BallLen] = new PlaylistColumnInvariant("BallLen", "");
            i++; list[(int)PlaylistColumnId.BallDir] = new PlaylistColumnInvariant("BallDir", "");
            i++; list[(int)PlaylistColumnId.Extras] = new PlaylistColumnInvariant("Extras", "");
            // HitToLen is an int, HitToAngleOctant beside it is a string, and HitToAngle further
            // down is an int again. Code that reads the hit-to columns must use the type of each
            // column's own default, not the shared prefix.
            i++; list[(int)PlaylistColumnId.HitToLen] = new PlaylistColumnInvariant("HitToLen", 0);
            i++; list[(int)PlaylistColumnId.HitToAngleOctant] = new PlaylistColumnInvariant("HitToAngleOctant", "");
            // Mins and SMins are ints defaulting to 0. The display builder heads them "Inning
            // Mins" and "Striker Mins".
            i++; list[(int)PlaylistColumnId.Mins] = new PlaylistColumnInvariant("Mins", 0);
            i++; list[(int)PlaylistColumnId.SMins] = new PlaylistColumnInvariant("SMins", 0);
            i++; list[(int)PlaylistColumnId.HowOut] = new PlaylistColumnInvariant("HowOut", "");
            // BatterOutName is stored as "BatterOut", without "Name", whereas StrikerName,
            // NonStrikerName and BowlerName keep "Name" in their stored names.
            i++; list[(int)PlaylistColumnId.BatterOutName] = new PlaylistColumnInvariant("BatterOut", "");
            i++; list[(int)PlaylistColumnId.AlternateFileName_Unused] = new PlaylistColumnInvariant("AlternateFileName", "");
            // RunsSaved is an int and FielderSaving beside it is a string. The display builder
            // heads them "Runs Saved/Cost" and "Fielder Saving/Costing".
            i++; list[(int)PlaylistColumnId.RunsSaved] = new PlaylistColumnInvariant("RunsSaved", 0);
            i++; list[(int)PlaylistColumnId.FielderSaving] = new PlaylistColumnInvariant("FielderSaving", "");
            // AddOn is a bool stored as "AddOnFlag". VideoExists below defaults to true, and
            // MatchIsDayNight defaults to false.
            i++; list[(int)PlaylistColumnId.AddOn] = new PlaylistColumnInvariant("AddOnFlag", false);
            // Fielder and Fielder2 are strings defaulting to "". Fielder3 to Fielder5 continue the
            // sequence much further down with the same default. The five fielder slots are not
            // adjacent in the statements, but each still lands at its own id.
            i++; list[(int)PlaylistColumnId.Fielder] = new PlaylistColumnInvariant("Fielder", "");
            i++; list[(int)PlaylistColumnId.Fielder2] = new PlaylistColumnInvariant("Fielder2", "");
            // BatScore is an int and Special a string. Both close the cricket block in the display
            // builder.
            i++; list[(int)PlaylistColumnId.BatScore] = new PlaylistColumnInvariant("BatScore", 0);
            i++; list[(int)PlaylistColumnId.Special] = new PlaylistColumnInvariant("Special", "");
            i++; list[(int)PlaylistColumnId.CMU] = new PlaylistColumnInvariant("CMU", "C");
            // MediaId is stored as "MediaID" and is a string, not an int. Most other stored names
            // ending in "ID" hold int keys.
            i++; list[(int)PlaylistColumnId.MediaId] = new PlaylistColumnInvariant("MediaID", "");
            // The Media positions are doubles stored as "MediaIn", "MediaMark" and "MediaOut".
            // Unlike the main marks, they have no "Src" prefix, and their formatted partners add
            // "Display" rather than taking these plain names.
            i++; list[(int)PlaylistColumnId.MediaMarkIn] = new PlaylistColumnInvariant("MediaIn", 0.0);
            i++; list[(int)PlaylistColumnId.MediaMark] = new PlaylistColumnInvariant("MediaMark", 0.0);
            i++; list[(int)PlaylistColumnId.MediaMarkOut] = new PlaylistColumnInvariant("MediaOut", 0.0);
            // Here the formatted columns put "Display" in front of the stored name, the reverse of
            // the main mark pair. Stored "DisplayMediaIn" is the formatted text and "MediaIn" the
            // double. For the main marks, stored "MarkIn" is the formatted text and "SrcIn" the
            // double. Code that derives one stored name from another must use the rule that
            // belongs to each family.
            i++; list[(int)PlaylistColumnId.MediaDisplayMarkIn] = new PlaylistColumnInvariant("DisplayMediaIn", DXTimeFormatter.FormatTime(TimeSpan.Zero, false));
            i++; list[(int)PlaylistColumnId.MediaDisplayMark] = new PlaylistColumnInvariant("DisplayMediaMark", DXTimeFormatter.FormatTime(TimeSpan.Zero, false));
            i++; list[(int)PlaylistColumnId.MediaDisplayMarkOut] = new PlaylistColumnInvariant("DisplayMediaOut", DXTimeFormatter.FormatTime(TimeSpan.Zero, false));
            i++; list[(int)PlaylistColumnId.VideoExists] = new PlaylistColumnInvariant("VideoExists", true);
            // MarkRaw is another double, stored as "SrcMarkRaw" and kept apart from Mark
            // ("SrcMark"). Both default to 0.0, so a row built from defaults has them equal. Its
            // display column is visible with width 0.
            i++; list[(int)PlaylistColumnId.MarkRaw] = new PlaylistColumnInvariant("SrcMarkRaw", 0.0);
            // LeadIn and LeadOut default to 7.0 and 10.0, so a row built from defaults carries
            // 17.0 across the two rather than zero.
            i++; list[(int)PlaylistColumnId.LeadIn] = new PlaylistColumnInvariant("LeadIn", 7.0);
            i++; list[(int)PlaylistColumnId.LeadOut] = new PlaylistColumnInvariant("LeadOut", 10.0);
            // Six offset columns per period, the unlettered one and A to E, match
            // CameraAngleCount. The six periods H1 to H6 match PeriodCount. Stored names put the
            // letter before "Period" (OffsetAPeriod1), while the ids put it after VideoFile
            // (VideoFileAOffsetH1).
            i++; list[(int)PlaylistColumnId.VideoFileOffsetH1] = new PlaylistColumnInvariant("OffsetPeriod1", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileAOffsetH1] = new PlaylistColumnInvariant("OffsetAPeriod1", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileBOffsetH1] = new PlaylistColumnInvariant("OffsetBPeriod1", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileCOffsetH1] = new PlaylistColumnInvariant("OffsetCPeriod1", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileDOffsetH1] = new PlaylistColumnInvariant("OffsetDPeriod1", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileEOffsetH1] = new PlaylistColumnInvariant("OffsetEPeriod1", 0.0);
            // Each period's block repeats these six statements with only the digit changed. If a
            // statement names the wrong period's id, two statements write the same slot: the later
            // one wins, and the intended slot stays null.
            i++; list[(int)PlaylistColumnId.VideoFileOffsetH2] = new PlaylistColumnInvariant("OffsetPeriod2", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileAOffsetH2] = new PlaylistColumnInvariant("OffsetAPeriod2", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileBOffsetH2] = new PlaylistColumnInvariant("OffsetBPeriod2", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileCOffsetH2] = new PlaylistColumnInvariant("OffsetCPeriod2", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileDOffsetH2] = new PlaylistColumnInvariant("OffsetDPeriod2", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileEOffsetH2] = new PlaylistColumnInvariant("OffsetEPeriod2", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileOffsetH3] = new PlaylistColumnInvariant("OffsetPeriod3", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileAOffsetH3] = new PlaylistColumnInvariant("OffsetAPeriod3", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileBOffsetH3] = new PlaylistColumnInvariant("OffsetBPeriod3", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileCOffsetH3] = new PlaylistColumnInvariant("OffsetCPeriod3", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileDOffsetH3] = new PlaylistColumnInvariant("OffsetDPeriod3", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileEOffsetH3] = new PlaylistColumnInvariant("OffsetEPeriod3", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileOffsetH4] = new PlaylistColumnInvariant("OffsetPeriod4", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileAOffsetH4] = new PlaylistColumnInvariant("OffsetAPeriod4", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileBOffsetH4] = new PlaylistColumnInvariant("OffsetBPeriod4", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileCOffsetH4] = new PlaylistColumnInvariant("OffsetCPeriod4", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileDOffsetH4] = new PlaylistColumnInvariant("OffsetDPeriod4", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileEOffsetH4] = new PlaylistColumnInvariant("OffsetEPeriod4", 0.0);
            // BallSpeed sits between the period 4 and period 5 offsets in the statements, but its
            // slot comes from its enum value, so this placement has no effect. Its stored name
            // contains a space, as does "Current Score", and any lookup by stored name must keep
            // that space.
            i++; list[(int)PlaylistColumnId.BallSpeed] = new PlaylistColumnInvariant("Ball Speed", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileOffsetH5] = new PlaylistColumnInvariant("OffsetPeriod5", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileAOffsetH5] = new PlaylistColumnInvariant("OffsetAPeriod5", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileBOffsetH5] = new PlaylistColumnInvariant("OffsetBPeriod5", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileCOffsetH5] = new PlaylistColumnInvariant("OffsetCPeriod5", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileDOffsetH5] = new PlaylistColumnInvariant("OffsetDPeriod5", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileEOffsetH5] = new PlaylistColumnInvariant("OffsetEPeriod5", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileOffsetH6] = new PlaylistColumnInvariant("OffsetPeriod6", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileAOffsetH6] = new PlaylistColumnInvariant("OffsetAPeriod6", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileBOffsetH6] = new PlaylistColumnInvariant("OffsetBPeriod6", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileCOffsetH6] = new PlaylistColumnInvariant("OffsetCPeriod6", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileDOffsetH6] = new PlaylistColumnInvariant("OffsetDPeriod6", 0.0);
            i++; list[(int)PlaylistColumnId.VideoFileEOffsetH6] = new PlaylistColumnInvariant("OffsetEPeriod6", 0.0);
            // CallNumber defaults to 1, not 0, and Acceleration below defaults to 1.0 while Speed,
            // Latitude and Longitude default to 0.0.
            i++; list[(int)PlaylistColumnId.CallNumber] = new PlaylistColumnInvariant("CallNumber", 1);
            // HeartRate is the only int among the five GPS columns. Latitude, Longitude, Speed and
            // Acceleration are doubles because their defaults are decimal literals.
            i++; list[(int)PlaylistColumnId.HeartRate] = new PlaylistColumnInvariant("HeartRate", 0);
            i++; list[(int)PlaylistColumnId.Latitude] = new PlaylistColumnInvariant("Latitude", 0.0);
            i++; list[(int)PlaylistColumnId.Longitude] = new PlaylistColumnInvariant("Longitude", 0.0);
            i++; list[(int)PlaylistColumnId.Speed] = new PlaylistColumnInvariant("Speed", 0.0);
            i++; list[(int)PlaylistColumnId.Acceleration] = new PlaylistColumnInvariant("Acceleration", 1.0);
            // PlayerScore is a string defaulting to "", while Score and OppScore further down are
            // ints. The two kinds of score cannot be compared without converting one of them.
            i++; list[(int)PlaylistColumnId.PlayerScore] = new PlaylistColumnInvariant("PlayerScore", "");
            // Possession is an int key and ZoneDescription a string. Possession's headings both
            // come from PossessionLiteralUL.
            i++; list[(int)PlaylistColumnId.Possession] = new PlaylistColumnInvariant("Possession", 0);
            i++; list[(int)PlaylistColumnId.ZoneDescription] = new PlaylistColumnInvariant("ZoneDescription", "");
            i++; list[(int)PlaylistColumnId.CameraAngle] = new PlaylistColumnInvariant("CameraAngle", "-");
            i++; list[(int)PlaylistColumnId.CurrentScore] = new PlaylistColumnInvariant("Current Score", " ");
            // Caller and Recorder are strings defaulting to "". Only the display builder separates
            // them: Caller is hidden for cricket, and Recorder is visible for every product.
            i++; list[(int)PlaylistColumnId.Caller] = new PlaylistColumnInvariant("Caller", "");
            i++; list[(int)PlaylistColumnId.Recorder] = new PlaylistColumnInvariant("Recorder", "");
            // The five match extra columns are strings defaulting to "", stored as "MatchExtras0"
            // to "MatchExtras4" with zero-based numbering.
            i++; list[(int)PlaylistColumnId.MatchExtras0] = new PlaylistColumnInvariant("MatchExtras0", "");
            i++; list[(int)PlaylistColumnId.MatchExtras1] = new PlaylistColumnInvariant("MatchExtras1", "");
            i++; list[(int)PlaylistColumnId.MatchExtras2] = new PlaylistColumnInvariant("MatchExtras2", "");
            i++; list[(int)PlaylistColumnId.MatchExtras3] = new PlaylistColumnInvariant("MatchExtras3", "");
            i++; list[(int)PlaylistColumnId.MatchExtras4] = new PlaylistColumnInvariant("MatchExtras4", "");
            // LocationX, LocationY and DistanceOut are doubles defaulting to 0.0. The cricket
            // position columns, such as HorizontalX and HitToX, are ints instead, so the two
            // families cannot share type-specific code.
            i++; list[(int)PlaylistColumnId.LocationX] = new PlaylistColumnInvariant("LocationX", 0.0);
            i++; list[(int)PlaylistColumnId.LocationY] = new PlaylistColumnInvariant("LocationY", 0.0);
            i++; list[(int)PlaylistColumnId.DistanceOut] = new PlaylistColumnInvariant("DistanceOut", 0.0);
            // DrawXml is a string defaulting to "". Its display column is visible for every
            // product and, at 300, has the largest width passed anywhere in LoadPlaylistColumns.
            i++; list[(int)PlaylistColumnId.DrawXml] = new PlaylistColumnInvariant("DrawXml", "");
            // Qualifier ids and stored names are off by one. Long2QualifierId is stored as "Q1ID",
            // Long3QualifierId as "Q2ID", and so on up to Long9QualifierId as "Q8ID". The headings
            // in LoadPlaylistColumns follow the stored names, so a new LongN id would take the
            // name and heading Q(N-1). Ids and values default to "-" and descriptions to "", so an
            // untouched qualifier id is not an empty string.
            i++; list[(int)PlaylistColumnId.Long2QualifierId] = new PlaylistColumnInvariant("Q1ID", "-");
            // Each qualifier has four slots: the id and value default to "-" and both description
            // columns default to "". Long2 to Long7 are written here as one run, and Long8 and
            // Long9 come much later, yet all eight qualifiers use the same four-column shape.
            i++; list[(int)PlaylistColumnId.Long2QualifierDescription] = new PlaylistColumnInvariant("Q1Description", "");
            i++; list[(int)PlaylistColumnId.Long2QualifierValue] = new PlaylistColumnInvariant("Q1Value", "-");
            i++; list[(int)PlaylistColumnId.Long2QualifierValueDescription] = new PlaylistColumnInvariant("Q1ValueDescription", "");
            i++; list[(int)PlaylistColumnId.Long3QualifierId] = new PlaylistColumnInvariant("Q2ID", "-");
            i++; list[(int)PlaylistColumnId.Long3QualifierDescription] = new PlaylistColumnInvariant("Q2Description", "");
            i++; list[(int)PlaylistColumnId.Long3QualifierValue] = new PlaylistColumnInvariant("Q2Value", "-");
            i++; list[(int)PlaylistColumnId.Long3QualifierValueDescription] = new PlaylistColumnInvariant("Q2ValueDescription", "");
            i++; list[(int)PlaylistColumnId.Long4QualifierId] = new PlaylistColumnInvariant("Q3ID", "-");
            i++; list[(int)PlaylistColumnId.Long4QualifierDescription] = new PlaylistColumnInvariant("Q3Description", "");
            i++; list[(int)PlaylistColumnId.Long4QualifierValue] = new PlaylistColumnInvariant("Q3Value", "-");
            i++; list[(int)PlaylistColumnId.Long4QualifierValueDescription] = new PlaylistColumnInvariant("Q3ValueDescription", "");
            i++; list[(int)PlaylistColumnId.Long5QualifierId] = new PlaylistColumnInvariant("Q4ID", "-");
            i++; list[(int)PlaylistColumnId.Long5QualifierDescription] = new PlaylistColumnInvariant("Q4Description", "");
            i++; list[(int)PlaylistColumnId.Long5QualifierValue] = new PlaylistColumnInvariant("Q4Value", "-");
            i++; list[(int)PlaylistColumnId.Long5QualifierValueDescription] = new PlaylistColumnInvariant("Q4ValueDescription", "");
            i++; list[(int)PlaylistColumnId.Long6QualifierId] = new PlaylistColumnInvariant("Q5ID", "-");
            i++; list[(int)PlaylistColumnId.Long6QualifierDescription] = new PlaylistColumnInvariant("Q5Description", "");
            i++; list[(int)PlaylistColumnId.Long6QualifierValue] = new PlaylistColumnInvariant("Q5Value", "-");
            i++; list[(int)PlaylistColumnId.Long6QualifierValueDescription] = new PlaylistColumnInvariant("Q5ValueDescription", "");
            i++; list[(int)PlaylistColumnId.Long7QualifierId] = new PlaylistColumnInvariant("Q6ID", "-");
            i++; list[(int)PlaylistColumnId.Long7QualifierDescription] = new PlaylistColumnInvariant("Q6Description", "");
            i++; list[(int)PlaylistColumnId.Long7QualifierValue] = new PlaylistColumnInvariant("Q6Value", "-");
            i++; list[(int)PlaylistColumnId.Long7QualifierValueDescription] = new PlaylistColumnInvariant("Q6ValueDescription", "");
            // DistanceCms has a string default, while DistanceMs, stored as "Distance", has an int
            // default of 0. The two columns do not share a type even though one check in
            // LoadPlaylistColumns shows both.
            i++; list[(int)PlaylistColumnId.DistanceCms] = new PlaylistColumnInvariant("DistanceCms", "");
            // EventGrade is an int and EventForced a string defaulting to "-". An untouched grade
            // is therefore 0, while an untouched forced value is "-".
            i++; list[(int)PlaylistColumnId.EventGrade] = new PlaylistColumnInvariant("EventGrade", 0);
            i++; list[(int)PlaylistColumnId.EventForced] = new PlaylistColumnInvariant("EventForced", "-");
            // ZoneSection and ZoneChannel are strings that default to "-", not "". They differ
            // from ZoneDescription, whose default is "".
            i++; list[(int)PlaylistColumnId.ZoneSection] = new PlaylistColumnInvariant("ZoneSection", "-");
            i++; list[(int)PlaylistColumnId.ZoneChannel] = new PlaylistColumnInvariant("ZoneChannel", "-");
            // Most position columns are ints defaulting to 0. VerticalYAtStumps and
            // VerticalYAtBatterCoded default to -1 instead, and HorizontalYCoded to -20000. A
            // check for an unset coordinate must use the default of that particular column.
            i++; list[(int)PlaylistColumnId.HorizontalX] = new PlaylistColumnInvariant("HorizontalX", 0);
            i++; list[(int)PlaylistColumnId.HorizontalY] = new PlaylistColumnInvariant("HorizontalY", 0);
            // VerticalXAtBatter and VerticalYAtBatter are stored as "VerticalX" and "VerticalY",
            // without "AtBatter". The later stumps, coded and HorizontalYAtBatter columns keep
            // their full names in storage, so only this pair drops part of its id.
            i++; list[(int)PlaylistColumnId.VerticalXAtBatter] = new PlaylistColumnInvariant("VerticalX", 0);
            i++; list[(int)PlaylistColumnId.VerticalYAtBatter] = new PlaylistColumnInvariant("VerticalY", 0);
            // ForeColorArgb and BackColorArgb hold colours as ints defaulting to 0, while the two
            // colour name columns hold text defaulting to "-". This table keeps the number and the
            // name as separate columns with nothing linking them.
            i++; list[(int)PlaylistColumnId.ForeColorArgb] = new PlaylistColumnInvariant("ForeColorArgb", 0);
            i++; list[(int)PlaylistColumnId.BackColorArgb] = new PlaylistColumnInvariant("BackColorArgb", 0);
            i++; list[(int)PlaylistColumnId.ForeColorName] = new PlaylistColumnInvariant("ForeColorName", "-");
            i++; list[(int)PlaylistColumnId.BackColorName] = new PlaylistColumnInvariant("BackColorName", "-");
            // Description2 to Description6 continue the notes with the same empty default and
            // stored names that match their ids. All five appear in both id lists at the end of
            // the class.
            i++; list[(int)PlaylistColumnId.Description2] = new PlaylistColumnInvariant("Description2", "");
            i++; list[(int)PlaylistColumnId.Description3] = new PlaylistColumnInvariant("Description3", "");
            i++; list[(int)PlaylistColumnId.Description4] = new PlaylistColumnInvariant("Description4", "");
            i++; list[(int)PlaylistColumnId.Description5] = new PlaylistColumnInvariant("Description5", "");
            i++; list[(int)PlaylistColumnId.Description6] = new PlaylistColumnInvariant("Description6", "");
            // VenueId is stored as "VenueID" with an int default, and VenueName is a string. The
            // display builder shows both for every product.
            i++; list[(int)PlaylistColumnId.VenueId] = new PlaylistColumnInvariant("VenueID", 0);
            i++; list[(int)PlaylistColumnId.VenueName] = new PlaylistColumnInvariant("VenueName", "");
            // The winning team columns are an int id stored as "WinningTeamID", then a name and a
            // result description, both strings defaulting to "".
            i++; list[(int)PlaylistColumnId.WinningTeamId] = new PlaylistColumnInvariant("WinningTeamID", 0);
            i++; list[(int)PlaylistColumnId.WinningTeamName] = new PlaylistColumnInvariant("WinningTeamName", "");
            i++; list[(int)PlaylistColumnId.WinningTeamResultDescription] = new PlaylistColumnInvariant("WinningTeamResultDescription", "");
            i++; list[(int)PlaylistColumnId.MatchIsDayNight] = new PlaylistColumnInvariant("MatchIsDayNight", false);
            // The four batting-order slots each pair an int id, stored with upper-case "ID", with
            // a string name. They are written in order 1 to 4, id before name.
            i++; list[(int)PlaylistColumnId.MatchTeamBatting1Id] = new PlaylistColumnInvariant("MatchTeamBatting1ID", 0);
            i++; list[(int)PlaylistColumnId.MatchTeamBatting1Name] = new PlaylistColumnInvariant("MatchTeamBatting1Name", "");
            i++; list[(int)PlaylistColumnId.MatchTeamBatting2Id] = new PlaylistColumnInvariant("MatchTeamBatting2ID", 0);
            i++; list[(int)PlaylistColumnId.MatchTeamBatting2Name] = new PlaylistColumnInvariant("MatchTeamBatting2Name", "");
            i++; list[(int)PlaylistColumnId.MatchTeamBatting3Id] = new PlaylistColumnInvariant("MatchTeamBatting3ID", 0);
            i++; list[(int)PlaylistColumnId.MatchTeamBatting3Name] = new PlaylistColumnInvariant("MatchTeamBatting3Name", "");
            i++; list[(int)PlaylistColumnId.MatchTeamBatting4Id] = new PlaylistColumnInvariant("MatchTeamBatting4ID", 0);
            i++; list[(int)PlaylistColumnId.MatchTeamBatting4Name] = new PlaylistColumnInvariant("MatchTeamBatting4Name", "");
            // StrikerEnd is a string defaulting to "". The display builder shows it for cricket
            // only, headed "End" in short form.
            i++; list[(int)PlaylistColumnId.StrikerEnd] = new PlaylistColumnInvariant("StrikerEnd", "");
            // DurationMsecs is stored as "DurationMSecs", with a capital S, so an ordinal lookup
            // by "DurationMsecs" does not find it. It is an int, so it can hold at most
            // 2,147,483,647 milliseconds, just under 24.9 days. Duration beside it is a string.
            i++; list[(int)PlaylistColumnId.DurationMsecs] = new PlaylistColumnInvariant("DurationMSecs", 0);
            i++; list[(int)PlaylistColumnId.Duration] = new PlaylistColumnInvariant("Duration", "");
            // The toss pair is an int id stored as "TossWonByTeamID" and a string name. The
            // display builder shows both for every product.
            i++; list[(int)PlaylistColumnId.TossWonByTeamId] = new PlaylistColumnInvariant("TossWonByTeamID", 0);
            i++; list[(int)PlaylistColumnId.TossWonByTeamName] = new PlaylistColumnInvariant("TossWonByTeamName", "");
            i++; list[(int)PlaylistColumnId.Fielder3] = new PlaylistColumnInvariant("Fielder3", "");
            i++; list[(int)PlaylistColumnId.Fielder4] = new PlaylistColumnInvariant("Fielder4", "");
            i++; list[(int)PlaylistColumnId.Fielder5] = new PlaylistColumnInvariant("Fielder5", "");
            i++; list[(int)PlaylistColumnId.FieldXm] = new PlaylistColumnInvariant("FieldXm", "");
            i++; list[(int)PlaylistColumnId.FieldYm] = new PlaylistColumnInvariant("FieldYm", "");
            // BallRevolutions is an int defaulting to 0, and its short heading in the display
            // builder is "RPM".
            i++; list[(int)PlaylistColumnId.BallRevolutions] = new PlaylistColumnInvariant("BallRevolutions", 0);
            // PositionKey is stored as "Position" and is an int, while PositionCode and
            // PositionDescription are strings. The headings use PositionLiteralUL, but these
            // stored names stay fixed.
            i++; list[(int)PlaylistColumnId.PositionKey] = new PlaylistColumnInvariant("Position", 0);
            i++; list[(int)PlaylistColumnId.PositionCode] = new PlaylistColumnInvariant("PositionCode", "");
            i++; list[(int)PlaylistColumnId.PositionDescription] = new PlaylistColumnInvariant("PositionDescription", "");
            // MatchDate and the later date columns all default to one fixed DateTime literal,
            // while TOD uses a different one. Code comparing against a default date must use the
            // value of the column in question.
            i++; list[(int)PlaylistColumnId.MatchDate] = new PlaylistColumnInvariant("MatchDate", FP.UnknownDate);
            // Time of day is also kept split into int parts defaulting to 0: TOD_HH here, with
            // TOD_mm and TOD_ss further down.
            i++; list[(int)PlaylistColumnId.TOD_HH] = new PlaylistColumnInvariant("TOD_hh", 0);
            // BallTypeId is stored as "BallTypeID" with an int default, and BallTypeDescription is
            // a string. The display builder gives both the short heading "Ball Type".
            i++; list[(int)PlaylistColumnId.BallTypeId] = new PlaylistColumnInvariant("BallTypeID", 0);
            i++; list[(int)PlaylistColumnId.BallTypeDescription] = new PlaylistColumnInvariant("BallTypeDescription", "");
            i++; list[(int)PlaylistColumnId.Description7] = new PlaylistColumnInvariant("Description7", "");
            i++; list[(int)PlaylistColumnId.Description8] = new PlaylistColumnInvariant("Description8", "");
            i++; list[(int)PlaylistColumnId.Description9] = new PlaylistColumnInvariant("Description9", "");
            // StrikerBalls and BowlerRuns are ints defaulting to 0, written between Description9
            // and TOD_mm. Their slots come from their ids, not from that position.
            i++; list[(int)PlaylistColumnId.StrikerBalls] = new PlaylistColumnInvariant("StrikerBalls", 0);
            i++; list[(int)PlaylistColumnId.BowlerRuns] = new PlaylistColumnInvariant("BowlerRuns", 0);
            i++; list[(int)PlaylistColumnId.TOD_mm] = new PlaylistColumnInvariant("TOD_mm", 0);
            i++; list[(int)PlaylistColumnId.VerticalXAtStumps] = new PlaylistColumnInvariant("VerticalXAtStumps", 0);
            i++; list[(int)PlaylistColumnId.VerticalYAtStumps] = new PlaylistColumnInvariant("VerticalYAtStumps", -1);
            // CoderId keeps the mixed-case "Id" in its stored name, unlike "VenueID" or
            // "BallTypeID". CoderName is a string defaulting to "".
            i++; list[(int)PlaylistColumnId.CoderId] = new PlaylistColumnInvariant("CoderId", 0);
            i++; list[(int)PlaylistColumnId.CoderName] = new PlaylistColumnInvariant("CoderName", "");
            i++; list[(int)PlaylistColumnId.Overthrows] = new PlaylistColumnInvariant("Overthrows", 0);
            // Score, OppScore and Margin are ints defaulting to 0. MarginRunsMetresEtc further
            // down is another int margin, while MarginSecs is a string.
            i++; list[(int)PlaylistColumnId.Score] = new PlaylistColumnInvariant("Score", 0);
            i++; list[(int)PlaylistColumnId.OppScore] = new PlaylistColumnInvariant("OppScore", 0);
            i++; list[(int)PlaylistColumnId.Margin] = new PlaylistColumnInvariant("Margin", 0);
            // The five weather measures are temperature, humidity, wind condition, cloud cover and
            // cloud colour. Each pairs an int id defaulting to 0 with a string description
            // defaulting to "", and all are stored under their own names with "Id" in mixed case.
            i++; list[(int)PlaylistColumnId.TemperatureId] = new PlaylistColumnInvariant("TemperatureId", 0);
            i++; list[(int)PlaylistColumnId.TemperatureDescription] = new PlaylistColumnInvariant("TemperatureDescription", "");
            i++; list[(int)PlaylistColumnId.HumidityId] = new PlaylistColumnInvariant("HumidityId", 0);
            i++; list[(int)PlaylistColumnId.HumidityDescription] = new PlaylistColumnInvariant("HumidityDescription", "");
            i++; list[(int)PlaylistColumnId.WindConditionId] = new PlaylistColumnInvariant("WindConditionId", 0);
            i++; list[(int)PlaylistColumnId.WindConditionDescription] = new PlaylistColumnInvariant("WindConditionDescription", "");
            i++; list[(int)PlaylistColumnId.CloudCoverId] = new PlaylistColumnInvariant("CloudCoverId", 0);
            i++; list[(int)PlaylistColumnId.CloudCoverDescription] = new PlaylistColumnInvariant("CloudCoverDescription", "");
            i++; list[(int)PlaylistColumnId.CloudColorId] = new PlaylistColumnInvariant("CloudColorId", 0);
            i++; list[(int)PlaylistColumnId.CloudColorDescription] = new PlaylistColumnInvariant("CloudColorDescription", "");
            // TriggerAreaDescription_Rugby is stored as "TriggerArea", not under its id's name.
            i++; list[(int)PlaylistColumnId.TriggerAreaDescription_Rugby] = new PlaylistColumnInvariant("TriggerArea", "");
            // PowerPlay is an int defaulting to 0. The display builder shows it for cricket only,
            // 57 wide.
            i++; list[(int)PlaylistColumnId.PowerPlay] = new PlaylistColumnInvariant("PowerPlay", 0);
            // HorizontalXCoded defaults to 0, while HorizontalYCoded on the next line defaults to
            // -20000. The two coordinates of one coded point therefore start from different
            // defaults.
            i++; list[(int)PlaylistColumnId.HorizontalXCoded] = new PlaylistColumnInvariant("HorizontalXCoded", 0);
            i++; list[(int)PlaylistColumnId.HorizontalYCoded] = new PlaylistColumnInvariant("HorizontalYCoded", -20000);
            i++; list[(int)PlaylistColumnId.VerticalXAtBatterCoded] = new PlaylistColumnInvariant("VerticalXAtBatterCoded", 0);
            i++; list[(int)PlaylistColumnId.VerticalYAtBatterCoded] = new PlaylistColumnInvariant("VerticalYAtBatterCoded", -1);
            // The Long8 and Long9 qualifiers are written here, well after Long7, yet they continue
            // the off-by-one naming as "Q7" and "Q8". Their display columns use the same four
            // headings and widths as Q1 to Q6.
            i++; list[(int)PlaylistColumnId.Long8QualifierId] = new PlaylistColumnInvariant("Q7ID", "-");
            i++; list[(int)PlaylistColumnId.Long8QualifierDescription] = new PlaylistColumnInvariant("Q7Description", "");
            i++; list[(int)PlaylistColumnId.Long8QualifierValue] = new PlaylistColumnInvariant("Q7Value", "-");
            i++; list[(int)PlaylistColumnId.Long8QualifierValueDescription] = new PlaylistColumnInvariant("Q7ValueDescription", "");
            i++; list[(int)PlaylistColumnId.Long9QualifierId] = new PlaylistColumnInvariant("Q8ID", "-");
            i++; list[(int)PlaylistColumnId.Long9QualifierDescription] = new PlaylistColumnInvariant("Q8Description", "");
            i++; list[(int)PlaylistColumnId.Long9QualifierValue] = new PlaylistColumnInvariant("Q8Value", "-");
            i++; list[(int)PlaylistColumnId.Long9QualifierValueDescription] = new PlaylistColumnInvariant("Q8ValueDescription", "");
            // VideoAngleCount defaults to 255, not 0.
            i++; list[(int)PlaylistColumnId.VideoAngleCount] = new PlaylistColumnInvariant("VideoAngleCount", 255);
            // HitToX and HitToY are ints defaulting to 0. Their display headings add the word
            // "Physical".
            i++; list[(int)PlaylistColumnId.HitToX] = new PlaylistColumnInvariant("HitToX", 0);
            i++; list[(int)PlaylistColumnId.HitToY] = new PlaylistColumnInvariant("HitToY", 0);
            // The two trigger id columns have distinct stored names.
            // TriggerAreaId_Rugby_Deprecated keeps "TriggerAreaId" with a string default, and
            // TriggerAreaId_Rugby uses "TriggerAreaIdInt32" with an int default, so both can exist
            // side by side.
            i++; list[(int)PlaylistColumnId.TriggerAreaId_Rugby_Deprecated] = new PlaylistColumnInvariant("TriggerAreaId", "");
            i++; list[(int)PlaylistColumnId.TriggerAreaId_Rugby] = new PlaylistColumnInvariant("TriggerAreaIdInt32", 0);
            // FiveMinuteInterval and GameFiveMinuteInterval are ints defaulting to 0. The display
            // builder shows both only for non-cricket products.
            i++; list[(int)PlaylistColumnId.FiveMinuteInterval] = new PlaylistColumnInvariant("FiveMinuteInterval", 0);
            i++; list[(int)PlaylistColumnId.GameFiveMinuteInterval] = new PlaylistColumnInvariant("GameFiveMinuteInterval", 0);
            i++; list[(int)PlaylistColumnId.FairBallInOver] = new PlaylistColumnInvariant("FairBallInOver", 0);
            // ReleaseX, ReleaseY and ReleaseZ default to the int 0, while each speed and angle
            // column that follows uses 0.0 and so is a double. The release position and release
            // speed of one delivery therefore have different column types.
            i++; list[(int)PlaylistColumnId.ReleaseX] = new PlaylistColumnInvariant("ReleaseX", 0);
            i++; list[(int)PlaylistColumnId.ReleaseY] = new PlaylistColumnInvariant("ReleaseY", 0);
            i++; list[(int)PlaylistColumnId.ReleaseZ] = new PlaylistColumnInvariant("ReleaseZ", 0);
            // The speed columns pass only a stored name and a default. The X100 in the stored name
            // is just text: nothing in this table scales the value.
            i++; list[(int)PlaylistColumnId.ReleaseSpeedKmhX100] = new PlaylistColumnInvariant("ReleaseSpeedKmhX100", 0.0);
            // The angle columns pass a further "0.00" argument that the speed columns and ReleaseX
            // to ReleaseZ do not. Any new angle column should follow the same pattern.
            i++; list[(int)PlaylistColumnId.ReleaseAngleDegreesX100] = new PlaylistColumnInvariant("ReleaseAngleDegreesX100", 0.0, "0.00");
            i++; list[(int)PlaylistColumnId.MovementInAirAngleDegreesX100] = new PlaylistColumnInvariant("MovementInAirAngleDegreesX100", 0.0, "0.00");
            i++; list[(int)PlaylistColumnId.MovementOffPitchAngleDegreesX100] = new PlaylistColumnInvariant("MovementOffPitchAngleDegreesX100", 0.0, "0.00");
            i++; list[(int)PlaylistColumnId.DropAngleDegreesX100] = new PlaylistColumnInvariant("DropAngleDegreesX100", 0.0, "0.00");
            i++; list[(int)PlaylistColumnId.DropSpeedKmhX100] = new PlaylistColumnInvariant("DropSpeedKmhX100", 0.0);
            i++; list[(int)PlaylistColumnId.BounceSpeedKmhX100] = new PlaylistColumnInvariant("BounceSpeedKmhX100", 0.0);
            i++; list[(int)PlaylistColumnId.BounceAngleDegreesX100] = new PlaylistColumnInvariant("BounceAngleDegreesX100", 0.0, "0.00");
            i++; list[(int)PlaylistColumnId.StumpSpeedKmhX100] = new PlaylistColumnInvariant("StumpSpeedKmhX100", 0.0);
            // StrokeIntentId is an int, and StrokeIntentDescription defaults to "-" rather than
            // "". The same pattern holds for StrikerMovementId and its description further down.
            i++; list[(int)PlaylistColumnId.StrokeIntentId] = new PlaylistColumnInvariant("StrokeIntentID", 0);
            i++; list[(int)PlaylistColumnId.StrokeIntentDescription] = new PlaylistColumnInvariant("StrokeIntentDescription", "-");
            // HitToAngle is an int defaulting to 0. HitToAngleOctant, much earlier, is a string.
            i++; list[(int)PlaylistColumnId.HitToAngle] = new PlaylistColumnInvariant("HitToAngle", 0);
            // TakenByWK defaults to "-". Its display column is 20 wide, the smallest nonzero width
            // in LoadPlaylistColumns.
            i++; list[(int)PlaylistColumnId.TakenByWK] = new PlaylistColumnInvariant("TakenByWK", "-");
            // StrokeId keeps its own name, but StrokeDescription is stored as "Stroke".
            // WicketKeeperId and WicketKeeperName are stored as "KeeperId" and "Keeper". Both name
            // columns default to "-", not "".
            i++; list[(int)PlaylistColumnId.StrokeId] = new PlaylistColumnInvariant("StrokeId", 0);
            i++; list[(int)PlaylistColumnId.StrokeDescription] = new PlaylistColumnInvariant("Stroke", "-");
            i++; list[(int)PlaylistColumnId.WicketKeeperId] = new PlaylistColumnInvariant("KeeperId", 0);
            i++; list[(int)PlaylistColumnId.WicketKeeperName] = new PlaylistColumnInvariant("Keeper", "-");
            // Description10 to Description19 continue the notes from Description9 with the same
            // empty default. Together with Description to Description9 they make up the nineteen
            // ids in DescriptionColumnIds.
            i++; list[(int)PlaylistColumnId.Description10] = new PlaylistColumnInvariant("Description10", "");
            i++; list[(int)PlaylistColumnId.Description11] = new PlaylistColumnInvariant("Description11", "");
            i++; list[(int)PlaylistColumnId.Description12] = new PlaylistColumnInvariant("Description12", "");
            i++; list[(int)PlaylistColumnId.Description13] = new PlaylistColumnInvariant("Description13", "");
            i++; list[(int)PlaylistColumnId.Description14] = new PlaylistColumnInvariant("Description14", "");
            i++; list[(int)PlaylistColumnId.Description15] = new PlaylistColumnInvariant("Description15", "");
            i++; list[(int)PlaylistColumnId.Description16] = new PlaylistColumnInvariant("Description16", "");
            i++; list[(int)PlaylistColumnId.Description17] = new PlaylistColumnInvariant("Description17", "");
            i++; list[(int)PlaylistColumnId.Description18] = new PlaylistColumnInvariant("Description18", "");
            i++; list[(int)PlaylistColumnId.Description19] = new PlaylistColumnInvariant("Description19", "");
            // The int literal -1 has all 32 bits set. The bool VideoExists column separately
            // defaults to true.
            i++; list[(int)PlaylistColumnId.VideoExistsMask] = new PlaylistColumnInvariant("VideoExistsMask", -1);
            // StrikerMovementId is stored with an upper-case "ID" and an int default. The
            // description defaults to "-".
            i++; list[(int)PlaylistColumnId.StrikerMovementId] = new PlaylistColumnInvariant("StrikerMovementID", 0);
            i++; list[(int)PlaylistColumnId.StrikerMovementDescription] = new PlaylistColumnInvariant("StrikerMovementDescription", "-");
            // HorizontalYAtBatter defaults to 0, unlike VerticalYAtBatterCoded (-1) and
            // HorizontalYCoded (-20000). Each coordinate column has its own notion of unset.
            i++; list[(int)PlaylistColumnId.HorizontalYAtBatter] = new PlaylistColumnInvariant("HorizontalYAtBatter", 0);
            // ReviewerId is an int and ReviewerName a string defaulting to "". Both are cricket
            // only in the display builder.
            i++; list[(int)PlaylistColumnId.ReviewerId] = new PlaylistColumnInvariant("ReviewerId", 0);
            i++; list[(int)PlaylistColumnId.ReviewerName] = new PlaylistColumnInvariant("ReviewerName", "");
            i++; list[(int)PlaylistColumnId.TeamXm] = new PlaylistColumnInvariant("TeamXm", 0.0);
            i++; list[(int)PlaylistColumnId.TeamYm] = new PlaylistColumnInvariant("TeamYm", 0.0);
            i++; list[(int)PlaylistColumnId.BounceDeltaDegreesX100] = new PlaylistColumnInvariant("BounceDeltaDegreesX100", 0.0, "0.00");
            // BallMovementId keeps its own name, and BallMovementDescription is stored as
            // "BallMovement". The description defaults to "", not "-" as the stroke intent and
            // striker movement descriptions do.
            i++; list[(int)PlaylistColumnId.BallMovementId] = new PlaylistColumnInvariant("BallMovementId", 0);
            i++; list[(int)PlaylistColumnId.BallMovementDescription] = new PlaylistColumnInvariant("BallMovement", "");
            // MaxOutfielders is an int defaulting to 0, shown for cricket only.
            i++; list[(int)PlaylistColumnId.MaxOutfielders] = new PlaylistColumnInvariant("MaxOutfielders", 0);
            // The match start and end dates, local and UTC, share one default value with
            // MatchDate. A row built from defaults therefore has start equal to end.
            i++; list[(int)PlaylistColumnId.MatchDateStart] = new PlaylistColumnInvariant("MatchDateStart", FP.UnknownDate);
            i++; list[(int)PlaylistColumnId.MatchDateStartUtc] = new PlaylistColumnInvariant("MatchDateStartUtc", FP.UnknownDate);
            i++; list[(int)PlaylistColumnId.MatchDateEnd] = new PlaylistColumnInvariant("MatchDateEnd", FP.UnknownDate);
            i++; list[(int)PlaylistColumnId.MatchDateEndUtc] = new PlaylistColumnInvariant("MatchDateEndUtc", FP.UnknownDate);
            // VenueIanaTimeZoneName defaults to "-" rather than "", and VenueUtcOffsetMinutes
            // beside it to the int 0. A default row carries "-" as the zone name alongside a zero
            // offset.
            i++; list[(int)PlaylistColumnId.VenueIanaTimeZoneName] = new PlaylistColumnInvariant("VenueIanaTimeZoneName", "-");
            i++; list[(int)PlaylistColumnId.VenueUtcOffsetMinutes] = new PlaylistColumnInvariant("VenueUtcOffsetMinutes", 0);
            // TOD_ss uses the same lower-case spelling in id and stored name. TOD_Utc beside it
            // shares the date default of the match date columns, not TOD's own constructed date.
            i++; list[(int)PlaylistColumnId.TOD_ss] = new PlaylistColumnInvariant("TOD_ss", 0);
            i++; list[(int)PlaylistColumnId.TOD_Utc] = new PlaylistColumnInvariant("TOD_Utc", FP.UnknownDate);
            i++; list[(int)PlaylistColumnId.VideoDateTimeStartUtc] = new PlaylistColumnInvariant("VideoDateTimeStartUtc", FP.UnknownDate);
            // VideoDateTimeOffsetMinutes and VideoDurationMilliseconds are ints. A duration in
            // milliseconds cannot exceed 2,147,483,647, just under 24.9 days.
            i++; list[(int)PlaylistColumnId.VideoDateTimeOffsetMinutes] = new PlaylistColumnInvariant("VideoDateTimeOffsetMinutes", 0);
            i++; list[(int)PlaylistColumnId.VideoDurationMilliseconds] = new PlaylistColumnInvariant("VideoDurationMilliseconds", 0);
            i++; list[(int)PlaylistColumnId.ExternalDateTimeLocal0] = new PlaylistColumnInvariant("ExternalDateTimeLocal0", FP.UnknownDate);
            // The _I and _B suffixes on these stored names match their default types: each _I
            // column has an int default of 0, and the one _B column has a bool default of false.
            i++; list[(int)PlaylistColumnId.Button_Flags_I] = new PlaylistColumnInvariant("Button_Flags_I", 0);
            i++; list[(int)PlaylistColumnId.ExtraRow_BallsFaced_I] = new PlaylistColumnInvariant("ExtraRow_BallsFaced_I", 0);
            i++; list[(int)PlaylistColumnId.ExtraRow_IsHBallContinuation_B] = new PlaylistColumnInvariant("ExtraRow_IsHBallContinuation_B", false);
            i++; list[(int)PlaylistColumnId.ExtraRow_LegBallsFaced_I] = new PlaylistColumnInvariant("ExtraRow_LegBallsFaced_I", 0);
            i++; list[(int)PlaylistColumnId.ExtraRow_NoBallRuns_I] = new PlaylistColumnInvariant("ExtraRow_NoBallRuns_I", 0);
            i++; list[(int)PlaylistColumnId.ExtraRow_Score_I] = new PlaylistColumnInvariant("ExtraRow_Score_I", 0);
            // ExtraText2 is a string defaulting to "", shown for cricket only, 100 wide.
            i++; list[(int)PlaylistColumnId.ExtraText2] = new PlaylistColumnInvariant("ExtraText2", "");
            i++; list[(int)PlaylistColumnId.Match_DateTime_Local] = new PlaylistColumnInvariant("Match_DateTime_Local", FP.UnknownDate);
            // NoReverse is a bool defaulting to false. MatchDateTime on the next line shares the
            // match date default.
            i++; list[(int)PlaylistColumnId.NoReverse] = new PlaylistColumnInvariant("NoReverse", false);
            i++; list[(int)PlaylistColumnId.MatchDateTime] = new PlaylistColumnInvariant("MatchDateTime", FP.UnknownDate);
            // CallTime and MatchTime are doubles defaulting to 0.0, each paired with a text column
            // that holds the formatted zero, the same pairing as the mark columns. The display
            // builder names the raw id as the final argument of each text column.
            i++; list[(int)PlaylistColumnId.CallTime] = new PlaylistColumnInvariant("CallTime", 0.0);
            i++; list[(int)PlaylistColumnId.CallTimeText] = new PlaylistColumnInvariant("CallTimeText", DXTimeFormatter.FormatTime(TimeSpan.Zero, false));
            i++; list[(int)PlaylistColumnId.MatchTime] = new PlaylistColumnInvariant("MatchTime", 0.0);
            i++; list[(int)PlaylistColumnId.MatchTimeText] = new PlaylistColumnInvariant("MatchTimeText", DXTimeFormatter.FormatTime(TimeSpan.Zero, false));
            // Distance2Decimals and MarginSecs are strings, while MarginRunsMetresEtc between them
            // is an int. These three neighbours default to "", 0 and "".
            i++; list[(int)PlaylistColumnId.Distance2Decimals] = new PlaylistColumnInvariant("Distance2Decimals", "");
            i++; list[(int)PlaylistColumnId.MarginRunsMetresEtc] = new PlaylistColumnInvariant("MarginRunsMetresEtc", 0);
            i++; list[(int)PlaylistColumnId.MarginSecs] = new PlaylistColumnInvariant("MarginSecs", "");
            // PreRoll and PostRoll default to 0.0, whereas LeadIn and LeadOut default to 7.0 and
            // 10.0. A row built from defaults therefore has zero in both roll columns but a
            // nonzero lead.
            i++; list[(int)PlaylistColumnId.PreRoll] = new PlaylistColumnInvariant("PreRoll", 0.0);
            i++; list[(int)PlaylistColumnId.PostRoll] = new PlaylistColumnInvariant("PostRoll", 0.0);
            // ResultColourTriggerFontId is an int and SetCustomOrder a string. Both are
            // non-cricket only in the display builder.
            i++; list[(int)PlaylistColumnId.ResultColourTriggerFontId] = new PlaylistColumnInvariant("ResultColourTriggerFontId", 0);
            i++; list[(int)PlaylistColumnId.SetCustomOrder] = new PlaylistColumnInvariant("SetCustomOrder", "");
            // StreamFilename is a string and StreamSeqNo an int, the same shapes as FileName and
            // SeqNo_Unused earlier.
            i++; list[(int)PlaylistColumnId.StreamFilename] = new PlaylistColumnInvariant("StreamFilename", "");
            i++; list[(int)PlaylistColumnId.StreamSeqNo] = new PlaylistColumnInvariant("StreamSeqNo", 0);
            // Highlight closes the statements as a bool defaulting to false. Its display column is
            // likewise the last statement of LoadPlaylistColumns.
            i++; list[(int)PlaylistColumnId.Highlight] = new PlaylistColumnInvariant("Highlight", false);

            // Returns the single array that Invariant keeps for the life of the process. Every
            // PlaylistColumn built later receives an element of it.
            return list;
        }


        /// <summary>
        /// Builds one display column per invariant, at the same index, and returns a new array on
        /// every call. Visibility of most columns depends on the product and the feature flags.
        /// Cricket products get the ball-by-ball and match detail columns; other products get
        /// players, zones, game time, qualifiers and period offsets. productParams must not be
        /// null: it is read in the first statement, and a null throws NullReferenceException there.
        /// Any int is accepted for hardMaxPeriodId. A value of 3 shows the period 1 to 3 offsets, 0
        /// or less shows none, and 6 or more shows all six periods.
        /// </summary>
        public static PlaylistColumn[] LoadPlaylistColumns(DalneTor.GameAnalysis.ProductParams productParams, int hardMaxPeriodId,
            bool useDistances, string distanceLiteralUL, string distanceChar,
            bool supportsDistanceOut, bool supportsScoreOnTrx, bool supportsFreeReason,
            bool supportsPlayerNumber, bool supportsBallTrace, bool supportsGpsOnPlaylist,
            string[] matchExtraLiterals, bool useTriggerArea_Rugby)
            {
                // Sized from Invariant so both arrays share indexing by (int)PlaylistColumnId. Any
                // Invariant slot left null is passed on as null to the column built for it.
                var list = new PlaylistColumn[PlaylistColumns.Invariant.Length];
                int i = 0;
                // Cricket is detected by product number alone. Every derived flag below is ANDed
                // with !cricket, so each one is false for cricket whatever the caller passed. The
                // exceptions are supportsScoreOnTrx and useTriggerArea_Rugby, which are used as
                // given.
                var cricket = (productParams.ProductNumber == GameAnalysis.ProductNumber.RDE_Cricket);
                // isPlayer hides the team and opposition columns for non-cricket products that use
                // players as clubs, while the player columns stay visible. Example: a non-cricket
                // product with UsesPlayersAsClubs true hides Team, TeamName, Opposition and
                // OppositionName but shows Player and PlayerName. For cricket, all six are hidden.
                var isPlayer = (!cricket && !productParams.UsesPlayersAsClubs);
                // hasDistanceM drives two columns, DistanceMs and DistanceCms. Turning
                // useDistances off hides both.
                var hasDistanceM = ((!cricket) && useDistances);
                // hasFreeReason drives both FreeReason and FreeReasonDescription, so the key and
                // its text always show or hide together.
                var hasFreeReason = ((!cricket) && supportsFreeReason);
                // hasJumperId drives JumperText alone. For example, a non-cricket product with
                // supportsPlayerNumber false still shows Player and PlayerName but hides the
                // number column.
                var hasJumperId = ((!cricket) && supportsPlayerNumber);
                // hasAxisXY comes from supportsGpsOnPlaylist and drives the heart rate, latitude,
                // longitude, speed and acceleration columns together; none of them can be shown on
                // its own here.
                var hasAxisXY = ((!cricket) && supportsGpsOnPlaylist);
                // hasLocationXY is false for cricket whatever supportsBallTrace says. The cricket
                // tracking columns, such as ReleaseX and BounceSpeedKmhX100, follow the cricket
                // flag instead and ignore supportsBallTrace.
                var hasLocationXY = ((!cricket) && supportsBallTrace);
                // Distance out needs both ball trace and distance out support. supportsDistanceOut
                // true with supportsBallTrace false leaves it hidden, while the X and Y columns
                // follow supportsBallTrace alone.
                var hasDistanceOut = ((!cricket) && supportsBallTrace && supportsDistanceOut);
                // Periods 4 to 6 use these precomputed flags, while periods 1 to 3 compute theirs
                // inline; both forms mean !cricket and hardMaxPeriodId at least the period number.
                // Example: hardMaxPeriodId 5 makes hasExtraPeriods4 and hasExtraPeriods5 true and
                // hasExtraPeriods6 false, so the period 6 offsets stay hidden.
                var hasExtraPeriods4 = (!cricket) && (hardMaxPeriodId >= 4);
                var hasExtraPeriods5 = (!cricket) && (hardMaxPeriodId >= 5);
                var hasExtraPeriods6 = (!cricket) && (hardMaxPeriodId >= 6);
                // Passed as the seventh argument of the three formatted mark columns only. For
                // cricket that flag is false on those three, while the rest of their arguments
                // stay the same for every product.
                var displayTimes = (!cricket);

                i = 0;

                // Arguments throughout are: the invariant, visibility, long heading, short
                // heading, width, three flags, and a PlaylistColumnId. The invariant must be read
                // from the same id as the slot written, or a column gets another column's stored
                // name and default. The final id usually equals the slot's id; the formatted time
                // columns name their raw column instead.
                list[(int)PlaylistColumnId.Playlist] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Playlist], true, "Playlist", "PL", 27, false, false, false, PlaylistColumnId.Playlist);
                // The second flag is true on only a few columns: RowNumber, FileName, Description,
                // MatchDescription, CMU, the five GPS columns, and the three formatted marks for
                // non-cricket products. RowNumber passes false, true, true, the same as the GPS
                // columns.
                i++; list[(int)PlaylistColumnId.RowNumber] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.RowNumber], true, "Row", "Row", 40, false, true, true, PlaylistColumnId.RowNumber);
                // The raw mark doubles are visible for every product with width 0 and all three
                // flags false. The formatted DisplayMark columns that name them are 55 wide.
                i++; list[(int)PlaylistColumnId.MarkIn] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MarkIn], true, "Src. In", "Src. In", 0, false, false, false, PlaylistColumnId.MarkIn);
                i++; list[(int)PlaylistColumnId.Mark] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Mark], true, "Src. Mark", "Mark", 0, false, false, false, PlaylistColumnId.Mark);
                i++; list[(int)PlaylistColumnId.MarkOut] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MarkOut], true, "Src. Out", "Src. Out", 0, false, false, false, PlaylistColumnId.MarkOut);
                // Rate and Level are visible with width 0. Level is headed "Audio Volume" and
                // "Volume", so its heading matches neither its id nor its stored name.
                i++; list[(int)PlaylistColumnId.Rate] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Rate], true, "Rate", "Rate", 0, false, false, false, PlaylistColumnId.Rate);
                i++; list[(int)PlaylistColumnId.Level] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Level], true, "Audio Volume", "Volume", 0, false, false, false, PlaylistColumnId.Level);
                i++; list[(int)PlaylistColumnId.VolumeLabel_Unused] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VolumeLabel_Unused], false, "Vol Label", "Label", 0, true, false, false, PlaylistColumnId.VolumeLabel_Unused);
                // DeviceType_Unused and the three tape columns pass true for visibility with width
                // 0, while VolumeLabel_Unused, SeqNo_Unused and AlternateFileName_Unused pass
                // false. The _Unused suffix alone does not tell whether a column is hidden.
                i++; list[(int)PlaylistColumnId.DeviceType_Unused] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.DeviceType_Unused], true, "Device Type", "Device", 0, false, false, false, PlaylistColumnId.DeviceType_Unused);
                i++; list[(int)PlaylistColumnId.FileName] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.FileName], true, "Video Filename", "Filename", 100, true, true, true, PlaylistColumnId.FileName);
                i++; list[(int)PlaylistColumnId.TapeIn_Unused] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TapeIn_Unused], true, "Tape In", "In", 0, false, false, false, PlaylistColumnId.TapeIn_Unused);
                i++; list[(int)PlaylistColumnId.TapeMark_Unused] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TapeMark_Unused], true, "Tape Mark", "Mark", 0, false, false, false, PlaylistColumnId.TapeMark_Unused);
                i++; list[(int)PlaylistColumnId.TapeOut_Unused] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TapeOut_Unused], true, "Tape Out", "Out", 0, false, false, false, PlaylistColumnId.TapeOut_Unused);
                // These three formatted columns sit in their own slots but pass MarkIn, Mark and
                // MarkOut as the final id, tying each text column to its raw double column.
                // DisplayGameTime names GameTime and DisplayElapsedTime names ElapsedTime in the
                // same way. The three MediaDisplay columns name MediaMarkIn, MediaMark and
                // MediaMarkOut. A new formatted column should name its raw id here to keep this
                // pairing.
                i++; list[(int)PlaylistColumnId.DisplayMarkIn] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.DisplayMarkIn], true, "Mark In", "In", 55, false, displayTimes, true, PlaylistColumnId.MarkIn);
                i++; list[(int)PlaylistColumnId.DisplayMark] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.DisplayMark], true, "Mark", "Mark", 55, false, displayTimes, true, PlaylistColumnId.Mark);
                i++; list[(int)PlaylistColumnId.DisplayMarkOut] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.DisplayMarkOut], true, "Mark Out", "Out", 55, false, displayTimes, true, PlaylistColumnId.MarkOut);
                // Description passes true in all three flags, while Description2 to Description19
                // pass false as the second. All nineteen notes are visible for every product and
                // 267 wide.
                i++; list[(int)PlaylistColumnId.Description] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Description], true, "Notes", "Notes", 267, true, true, true, PlaylistColumnId.Description);
                // Period headings come from productParams, not literals, so the text depends on
                // the product. PeriodStringUL gives the long heading and PeriodStringShortUL the
                // short one. The column is hidden for cricket.
                i++; list[(int)PlaylistColumnId.Period] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Period], !cricket, productParams.PeriodStringUL, productParams.PeriodStringShortUL, 27, false, false, true, PlaylistColumnId.Period);
                // Headings are built from product literals. With OfficialLiteralUL equal to "X",
                // the long headings are "X ID" and "X Name" and both short headings are "X", so
                // only the long heading tells the two columns apart. Match, club, player and
                // position headings are built the same way.
                i++; list[(int)PlaylistColumnId.OfficialId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.OfficialId], true, productParams.OfficialLiteralUL + " ID", productParams.OfficialLiteralUL, 40, true, false, true, PlaylistColumnId.OfficialId);
                i++; list[(int)PlaylistColumnId.OfficialName] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.OfficialName], true, productParams.OfficialLiteralUL + " Name", productParams.OfficialLiteralUL, 131, true, false, true, PlaylistColumnId.OfficialName);
                // Match is 53 wide with flags false, false, true, and MatchDescription is 167 wide
                // with true in all three. Both are headed from MatchLiteralUL. Because C# treats a
                // null operand of string + as empty, a null literal gives the long headings " ID"
                // and " Description".
                i++; list[(int)PlaylistColumnId.Match] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Match], true, productParams.MatchLiteralUL + " ID", productParams.MatchLiteralUL, 53, false, false, true, PlaylistColumnId.Match);
                i++; list[(int)PlaylistColumnId.MatchDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchDescription], true, productParams.MatchLiteralUL + " Description", productParams.MatchLiteralUL, 167, true, true, true, PlaylistColumnId.MatchDescription);
                // Id, headed "ID", is visible for every product with width 40. Zone, on the next
                // line, is hidden for cricket and 33 wide.
                i++; list[(int)PlaylistColumnId.Id] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Id], true, "ID", "ID", 40, false, false, true, PlaylistColumnId.Id);
                i++; list[(int)PlaylistColumnId.Zone] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Zone], !cricket, "Zone", "Zone", 33, false, false, true, PlaylistColumnId.Zone);
                // The team columns use isPlayer, not !cricket, so they also hide for products that
                // use players as clubs.
                i++; list[(int)PlaylistColumnId.Team] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Team], isPlayer, productParams.ClubLiteralUL + " ID", productParams.ClubLiteralUL, 40, false, false, true, PlaylistColumnId.Team);
                i++; list[(int)PlaylistColumnId.TeamName] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TeamName], isPlayer, productParams.ClubLiteralUL + " Name", productParams.ClubLiteralUL, 100, true, false, true, PlaylistColumnId.TeamName);
                // The player pair uses !cricket rather than isPlayer, so a product that uses
                // players as clubs keeps these columns visible. The key is 40 wide and the name
                // 133.
                i++; list[(int)PlaylistColumnId.Player] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Player], !cricket, productParams.PlayerLiteralUL + " ID", productParams.PlayerLiteralUL, 40, false, false, true, PlaylistColumnId.Player);
                i++; list[(int)PlaylistColumnId.PlayerName] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.PlayerName], !cricket, productParams.PlayerLiteralUL + " Name", productParams.PlayerLiteralUL, 133, true, false, true, PlaylistColumnId.PlayerName);
                // GameTime and DisplayGameTime share both headings and the 40 width, and differ
                // only in the final flag: false on the raw column, true on the formatted one. The
                // short heading is "Time: " followed by MatchLiteralUL, for example "Time: X". The
                // elapsed time pair below follows the same rule.
                i++; list[(int)PlaylistColumnId.GameTime] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.GameTime], !cricket, @"Game Time", "Time: " + productParams.MatchLiteralUL, 40, false, false, false, PlaylistColumnId.GameTime);
                i++; list[(int)PlaylistColumnId.DisplayGameTime] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.DisplayGameTime], !cricket, @"Game Time", "Time: " + productParams.MatchLiteralUL, 40, false, false, true, PlaylistColumnId.GameTime);
                // The elapsed time headings are fixed text with no product literal, unlike the
                // game time headings, whose short form includes MatchLiteralUL.
                i++; list[(int)PlaylistColumnId.ElapsedTime] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.ElapsedTime], !cricket, "Elapsed Time", "Time: Elapsed", 40, false, false, false, PlaylistColumnId.ElapsedTime);
                i++; list[(int)PlaylistColumnId.DisplayElapsedTime] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.DisplayElapsedTime], !cricket, "Elapsed Time", "Time: Elapsed", 40, false, false, true, PlaylistColumnId.ElapsedTime);
                // TOD is visible for every product, 120 wide. Round, next, is hidden for cricket
                // and 33 wide.
                i++; list[(int)PlaylistColumnId.TOD] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TOD], true, "Time of Day", "TOD", 120, false, false, true, PlaylistColumnId.TOD);
                i++; list[(int)PlaylistColumnId.Round] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Round], !cricket, productParams.RoundLiteralUL, "Rnd", 33, false, false, true, PlaylistColumnId.Round);
                // The distance headings come from the caller, not from productParams. DistanceCms
                // reuses them and appends " (cms)" to the long heading only, so "Distance" becomes
                // "Distance (cms)" while the short heading stays distanceChar.
                i++; list[(int)PlaylistColumnId.DistanceMs] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.DistanceMs], hasDistanceM, distanceLiteralUL, distanceChar, 33, false, false, true, PlaylistColumnId.DistanceMs);
                // The opposition headings are fixed, "Opposition" and "Opposition Name", while the
                // team headings above use ClubLiteralUL. Both pairs depend on isPlayer.
                i++; list[(int)PlaylistColumnId.Opposition] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Opposition], isPlayer, "Opposition", "Opp.", 40, false, false, true, PlaylistColumnId.Opposition);
                i++; list[(int)PlaylistColumnId.OppositionName] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.OppositionName], isPlayer, "Opposition Name", "Opposition", 100, true, false, true, PlaylistColumnId.OppositionName);
                // FreeReason and FreeReasonDescription share the short heading "Reason". Only the
                // long headings, "Penalty Reason" and "Penalty Reason Description", tell them
                // apart.
                i++; list[(int)PlaylistColumnId.FreeReason] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.FreeReason], hasFreeReason, "Penalty Reason", "Reason", 33, false, false, true, PlaylistColumnId.FreeReason);
                i++; list[(int)PlaylistColumnId.FreeReasonDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.FreeReasonDescription], hasFreeReason, "Penalty Reason Description", "Reason", 100, true, false, true, PlaylistColumnId.FreeReasonDescription);
                // SeqNo_Unused, VolumeLabel_Unused, AlternateFileName_Unused, CMU, MediaId, the
                // six Media mark columns and CurrentScore are hidden for every product. Their
                // slots are still filled so that every index of the array holds a column.
                i++; list[(int)PlaylistColumnId.SeqNo_Unused] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.SeqNo_Unused], false, "Sequence No", "Seq", 33, false, false, true, PlaylistColumnId.SeqNo_Unused);
                // Tackle uses TackleLiteralUL for both headings and is hidden for cricket.
                i++; list[(int)PlaylistColumnId.Tackle] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Tackle], !cricket, productParams.TackleLiteralUL, productParams.TackleLiteralUL, 33, false, false, true, PlaylistColumnId.Tackle);
                // StatTypeDescription is 167 wide and headed "Code Description", and StatType is
                // 55 wide and headed "Code". Both are hidden for cricket.
                i++; list[(int)PlaylistColumnId.StatTypeDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.StatTypeDescription], !cricket, "Code Description", "Code Description", 167, true, false, true, PlaylistColumnId.StatTypeDescription);
                i++; list[(int)PlaylistColumnId.StatType] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.StatType], !cricket, "Code", "Code", 55, true, false, true, PlaylistColumnId.StatType);
                // PeriodOffset is headed "Offset", 40 wide, and hidden for cricket. It is separate
                // from the 36 per-period offset columns further down.
                i++; list[(int)PlaylistColumnId.PeriodOffset] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.PeriodOffset], !cricket, "Offset", "Offset", 40, false, false, true, PlaylistColumnId.PeriodOffset);
                i++; list[(int)PlaylistColumnId.JumperText] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.JumperText], hasJumperId, "Number", "No.", 40, false, false, true, PlaylistColumnId.JumperText);
                // The cricket block runs from TeamBattingName to Special, and each column in it
                // shows only for cricket.
                i++; list[(int)PlaylistColumnId.TeamBattingName] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TeamBattingName], cricket, "Team Batting", "Team Batting", 80, true, false, true, PlaylistColumnId.TeamBattingName);
                i++; list[(int)PlaylistColumnId.TeamBattingId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TeamBattingId], cricket, "Team Batting ID", "Team Batting ID", 53, false, false, true, PlaylistColumnId.TeamBattingId);
                i++; list[(int)PlaylistColumnId.TeamBowlingName] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TeamBowlingName], cricket, "Team Bowling", "Team Bowling", 80, true, false, true, PlaylistColumnId.TeamBowlingName);
                i++; list[(int)PlaylistColumnId.Innings] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Innings], cricket, "Innings", "Innings", 53, false, false, true, PlaylistColumnId.Innings);
                i++; list[(int)PlaylistColumnId.Over] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Over], cricket, "Over", "Over", 40, false, false, true, PlaylistColumnId.Over);
                i++; list[(int)PlaylistColumnId.Ball] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Ball], cricket, "Ball", "Ball", 27, false, false, true, PlaylistColumnId.Ball);
                i++; list[(int)PlaylistColumnId.Day] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Day], cricket, "Day", "Day", 27, false, false, true, PlaylistColumnId.Day);
                i++; list[(int)PlaylistColumnId.Session] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Session], cricket, "Session", "Session", 30, false, false, true, PlaylistColumnId.Session);
                // Umpire slots 1 and 2 are headed with the official literal and a number, slot 3
                // with "Video " and the literal, and slot 4 with the fixed text "Match Referee",
                // which ignores the literal.
                i++; list[(int)PlaylistColumnId.Official1Name] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Official1Name], cricket, productParams.OfficialLiteralUL + " 1", productParams.OfficialLiteralUL + " 1", 100, false, false, true, PlaylistColumnId.Official1Name);
                i++; list[(int)PlaylistColumnId.Official2Name] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Official2Name], cricket, productParams.OfficialLiteralUL + " 2", productParams.OfficialLiteralUL + " 2", 100, false, false, true, PlaylistColumnId.Official2Name);
                i++; list[(int)PlaylistColumnId.Official3Name] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Official3Name], cricket, "Video " + productParams.OfficialLiteralUL, "Video " + productParams.OfficialLiteralUL, 100, false, false, true, PlaylistColumnId.Official3Name);
                i++; list[(int)PlaylistColumnId.Official4Name] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Official4Name], cricket, "Match Referee", "Match Referee", 100, false, false, true, PlaylistColumnId.Official4Name);
                // Striker and non-striker names are 100 wide and their hand columns 53. All are
                // cricket only, with true as the first flag except SPos.
                i++; list[(int)PlaylistColumnId.StrikerName] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.StrikerName], cricket, "Striker", "Striker", 100, true, false, true, PlaylistColumnId.StrikerName);
                i++; list[(int)PlaylistColumnId.StrikerHand] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.StrikerHand], cricket, "Striker Hand", "S Hand", 53, true, false, true, PlaylistColumnId.StrikerHand);
                i++; list[(int)PlaylistColumnId.SPos] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.SPos], cricket, "Striker Pos", "S Pos", 53, false, false, true, PlaylistColumnId.SPos);
                i++; list[(int)PlaylistColumnId.NonStrikerName] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.NonStrikerName], cricket, "NonStriker", "NonStriker", 100, true, false, true, PlaylistColumnId.NonStrikerName);
                i++; list[(int)PlaylistColumnId.NonStrikerHand] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.NonStrikerHand], cricket, "NonStriker Hand", "N/S Hand", 53, true, false, true, PlaylistColumnId.NonStrikerHand);
                i++; list[(int)PlaylistColumnId.BowlerName] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.BowlerName], cricket, "Bowler", "Bowler", 100, true, false, true, PlaylistColumnId.BowlerName);
                i++; list[(int)PlaylistColumnId.BowlerType] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.BowlerType], cricket, "Bowler Type", "B Type", 53, true, false, true, PlaylistColumnId.BowlerType);
                // OverRound is 27 wide, headed "Over/Round" and "O/R". Spell, next, is 30 wide.
                i++; list[(int)PlaylistColumnId.OverRound] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.OverRound], cricket, "Over/Round", "O/R", 27, true, false, true, PlaylistColumnId.OverRound);
                i++; list[(int)PlaylistColumnId.Spell] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Spell], cricket, "Spell", "Spell", 30, false, false, true, PlaylistColumnId.Spell);
                i++; list[(int)PlaylistColumnId.BallLen] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.BallLen], cricket, "Length", "Length", 100, true, false, true, PlaylistColumnId.BallLen);
                i++; list[(int)PlaylistColumnId.BallDir] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.BallDir], cricket, "Direction", "Direction", 80, true, false, true, PlaylistColumnId.BallDir);
                i++; list[(int)PlaylistColumnId.Extras] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Extras], cricket, "Extras", "Extras", 53, false, false, true, PlaylistColumnId.Extras);
                i++; list[(int)PlaylistColumnId.HitToLen] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.HitToLen], cricket, "Hit To Len", "Hit To Len", 40, false, false, true, PlaylistColumnId.HitToLen);
                // HitToAngleOctant is headed "Octant" and is 133 wide, far wider than HitToLen's
                // 40.
                i++; list[(int)PlaylistColumnId.HitToAngleOctant] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.HitToAngleOctant], cricket, "Octant", "Octant", 133, true, false, true, PlaylistColumnId.HitToAngleOctant);
                i++; list[(int)PlaylistColumnId.Mins] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Mins], cricket, "Inning Mins", "Inning Mins", 53, false, false, true, PlaylistColumnId.Mins);
                i++; list[(int)PlaylistColumnId.SMins] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.SMins], cricket, "Striker Mins", "Striker Mins", 67, false, false, true, PlaylistColumnId.SMins);
                i++; list[(int)PlaylistColumnId.HowOut] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.HowOut], cricket, "How Out", "How Out", 67, true, false, true, PlaylistColumnId.HowOut);
                i++; list[(int)PlaylistColumnId.BatterOutName] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.BatterOutName], cricket, "Batter Out", "Batter Out", 100, true, false, true, PlaylistColumnId.BatterOutName);
                i++; list[(int)PlaylistColumnId.AlternateFileName_Unused] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.AlternateFileName_Unused], false, "Alternate FileName", "Alternate FileName", 100, true, false, true, PlaylistColumnId.AlternateFileName_Unused);
                i++; list[(int)PlaylistColumnId.RunsSaved] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.RunsSaved], cricket, "Runs Saved/Cost", "Runs Saved/Cost", 100, false, false, true, PlaylistColumnId.RunsSaved);
                i++; list[(int)PlaylistColumnId.FielderSaving] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.FielderSaving], cricket, "Fielder Saving/Costing", "Fielder Saving/Costing", 100, true, false, true, PlaylistColumnId.FielderSaving);
                // AddOn is cricket only, 43 wide, headed "Add On".
                i++; list[(int)PlaylistColumnId.AddOn] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.AddOn], cricket, "Add On", "Add On", 43, false, false, true, PlaylistColumnId.AddOn);
                i++; list[(int)PlaylistColumnId.Fielder] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Fielder], cricket, "Fielder", "Fielder", 100, true, false, true, PlaylistColumnId.Fielder);
                i++; list[(int)PlaylistColumnId.Fielder2] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Fielder2], cricket, "Fielder 2", "Fielder 2", 100, true, false, true, PlaylistColumnId.Fielder2);
                i++; list[(int)PlaylistColumnId.BatScore] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.BatScore], cricket, "Bat Score", "Bat Score", 57, false, false, true, PlaylistColumnId.BatScore);
                i++; list[(int)PlaylistColumnId.Special] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Special], cricket, "Special", "Special", 100, true, false, true, PlaylistColumnId.Special);
                i++; list[(int)PlaylistColumnId.CMU] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.CMU], false, "CMU", "CMU", 47, true, true, true, PlaylistColumnId.CMU);
                i++; list[(int)PlaylistColumnId.MediaId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MediaId], false, "Media ID", "Media ID", 133, true, false, true, PlaylistColumnId.MediaId);
                i++; list[(int)PlaylistColumnId.MediaMarkIn] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MediaMarkIn], false, "Media In", "In", 0, false, false, false, PlaylistColumnId.MediaMarkIn);
                i++; list[(int)PlaylistColumnId.MediaMark] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MediaMark], false, "Media Mark", "Mark", 0, false, false, false, PlaylistColumnId.MediaMark);
                i++; list[(int)PlaylistColumnId.MediaMarkOut] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MediaMarkOut], false, "Media Out", "Out", 0, false, false, false, PlaylistColumnId.MediaMarkOut);
                i++; list[(int)PlaylistColumnId.MediaDisplayMarkIn] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MediaDisplayMarkIn], false, "Media In", "In", 53, false, false, true, PlaylistColumnId.MediaMarkIn);
                i++; list[(int)PlaylistColumnId.MediaDisplayMark] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MediaDisplayMark], false, "Media Mark", "Mark", 53, false, false, true, PlaylistColumnId.MediaMark);
                i++; list[(int)PlaylistColumnId.MediaDisplayMarkOut] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MediaDisplayMarkOut], false, "Media Out", "Out", 53, false, false, true, PlaylistColumnId.MediaMarkOut);
                // VideoExists and VideoExistsMask follow the cricket flag and pass width 0.
                i++; list[(int)PlaylistColumnId.VideoExists] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoExists], cricket, "Video Exists", "Exists", 0, true, false, false, PlaylistColumnId.VideoExists);
                // MarkRaw, LeadIn, LeadOut and CallNumber are visible for every product, with
                // width 0 and false in all three flags.
                i++; list[(int)PlaylistColumnId.MarkRaw] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MarkRaw], true, "Mark Raw", "Mark", 0, false, false, false, PlaylistColumnId.MarkRaw);
                i++; list[(int)PlaylistColumnId.LeadIn] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.LeadIn], true, "Lead In", "Ld In", 0, false, false, false, PlaylistColumnId.LeadIn);
                i++; list[(int)PlaylistColumnId.LeadOut] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.LeadOut], true, "Lead Out", "Ld Out", 0, false, false, false, PlaylistColumnId.LeadOut);
                // Period 1 offsets show for any non-cricket product with hardMaxPeriodId of at
                // least 1. Each heading joins "Offset ", PeriodChar, the period number and the
                // letter. For example, with PeriodChar 'Q', period 1 letter A gives the long
                // heading "Offset Q1A" and the short heading "O Q1A". Within each period only the
                // unlettered and A columns pass true as the final flag; B to E pass false. In
                // periods 1 to 3 the unlettered, A and B columns are 60 wide and C to E are 0.
                bool VideoFileOffsetH1Visible = (!cricket) && (hardMaxPeriodId >= 1);
                i++; list[(int)PlaylistColumnId.VideoFileOffsetH1] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileOffsetH1], VideoFileOffsetH1Visible, "Offset " + productParams.PeriodChar.ToString() + "1", "O " + productParams.PeriodChar.ToString() + "1", 60, false, false, true, PlaylistColumnId.VideoFileOffsetH1);
                i++; list[(int)PlaylistColumnId.VideoFileAOffsetH1] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileAOffsetH1], VideoFileOffsetH1Visible, "Offset " + productParams.PeriodChar.ToString() + "1A", "O " + productParams.PeriodChar.ToString() + "1A", 60, false, false, true, PlaylistColumnId.VideoFileAOffsetH1);
                i++; list[(int)PlaylistColumnId.VideoFileBOffsetH1] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileBOffsetH1], VideoFileOffsetH1Visible, "Offset " + productParams.PeriodChar.ToString() + "1B", "O " + productParams.PeriodChar.ToString() + "1B", 60, false, false, false, PlaylistColumnId.VideoFileBOffsetH1);
                i++; list[(int)PlaylistColumnId.VideoFileCOffsetH1] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileCOffsetH1], VideoFileOffsetH1Visible, "Offset " + productParams.PeriodChar.ToString() + "1C", "O " + productParams.PeriodChar.ToString() + "1C", 0, false, false, false, PlaylistColumnId.VideoFileCOffsetH1);
                i++; list[(int)PlaylistColumnId.VideoFileDOffsetH1] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileDOffsetH1], VideoFileOffsetH1Visible, "Offset " + productParams.PeriodChar.ToString() + "1D", "O " + productParams.PeriodChar.ToString() + "1D", 0, false, false, false, PlaylistColumnId.VideoFileDOffsetH1);
                i++; list[(int)PlaylistColumnId.VideoFileEOffsetH1] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileEOffsetH1], VideoFileOffsetH1Visible, "Offset " + productParams.PeriodChar.ToString() + "1E", "O " + productParams.PeriodChar.ToString() + "E1", 0, false, false, false, PlaylistColumnId.VideoFileEOffsetH1);
                bool VideoFileOffsetH2Visible = (!cricket) && (hardMaxPeriodId >= 2);
                i++; list[(int)PlaylistColumnId.VideoFileOffsetH2] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileOffsetH2], VideoFileOffsetH2Visible, "Offset " + productParams.PeriodChar.ToString() + "2", "O " + productParams.PeriodChar.ToString() + "2", 60, false, false, true, PlaylistColumnId.VideoFileOffsetH2);
                i++; list[(int)PlaylistColumnId.VideoFileAOffsetH2] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileAOffsetH2], VideoFileOffsetH2Visible, "Offset " + productParams.PeriodChar.ToString() + "2A", "O " + productParams.PeriodChar.ToString() + "2A", 60, false, false, true, PlaylistColumnId.VideoFileAOffsetH2);
                i++; list[(int)PlaylistColumnId.VideoFileBOffsetH2] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileBOffsetH2], VideoFileOffsetH2Visible, "Offset " + productParams.PeriodChar.ToString() + "2B", "O " + productParams.PeriodChar.ToString() + "2B", 60, false, false, false, PlaylistColumnId.VideoFileBOffsetH2);
                i++; list[(int)PlaylistColumnId.VideoFileCOffsetH2] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileCOffsetH2], VideoFileOffsetH2Visible, "Offset " + productParams.PeriodChar.ToString() + "2C", "O " + productParams.PeriodChar.ToString() + "2C", 0, false, false, false, PlaylistColumnId.VideoFileCOffsetH2);
                i++; list[(int)PlaylistColumnId.VideoFileDOffsetH2] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileDOffsetH2], VideoFileOffsetH2Visible, "Offset " + productParams.PeriodChar.ToString() + "2D", "O " + productParams.PeriodChar.ToString() + "2D", 0, false, false, false, PlaylistColumnId.VideoFileDOffsetH2);
                i++; list[(int)PlaylistColumnId.VideoFileEOffsetH2] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileEOffsetH2], VideoFileOffsetH2Visible, "Offset " + productParams.PeriodChar.ToString() + "2E", "O " + productParams.PeriodChar.ToString() + "2E", 0, false, false, false, PlaylistColumnId.VideoFileEOffsetH2);
                bool VideoFileOffsetH3Visible = (!cricket) && (hardMaxPeriodId >= 3);
                i++; list[(int)PlaylistColumnId.VideoFileOffsetH3] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileOffsetH3], VideoFileOffsetH3Visible, "Offset " + productParams.PeriodChar.ToString() + "3", "O " + productParams.PeriodChar.ToString() + "3", 60, false, false, true, PlaylistColumnId.VideoFileOffsetH3);
                i++; list[(int)PlaylistColumnId.VideoFileAOffsetH3] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileAOffsetH3], VideoFileOffsetH3Visible, "Offset " + productParams.PeriodChar.ToString() + "3A", "O " + productParams.PeriodChar.ToString() + "3A", 60, false, false, true, PlaylistColumnId.VideoFileAOffsetH3);
                i++; list[(int)PlaylistColumnId.VideoFileBOffsetH3] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileBOffsetH3], VideoFileOffsetH3Visible, "Offset " + productParams.PeriodChar.ToString() + "3B", "O " + productParams.PeriodChar.ToString() + "3B", 60, false, false, false, PlaylistColumnId.VideoFileBOffsetH3);
                i++; list[(int)PlaylistColumnId.VideoFileCOffsetH3] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileCOffsetH3], VideoFileOffsetH3Visible, "Offset " + productParams.PeriodChar.ToString() + "3C", "O " + productParams.PeriodChar.ToString() + "3C", 0, false, false, false, PlaylistColumnId.VideoFileCOffsetH3);
                i++; list[(int)PlaylistColumnId.VideoFileDOffsetH3] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileDOffsetH3], VideoFileOffsetH3Visible, "Offset " + productParams.PeriodChar.ToString() + "3D", "O " + productParams.PeriodChar.ToString() + "3D", 0, false, false, false, PlaylistColumnId.VideoFileDOffsetH3);
                i++; list[(int)PlaylistColumnId.VideoFileEOffsetH3] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileEOffsetH3], VideoFileOffsetH3Visible, "Offset " + productParams.PeriodChar.ToString() + "3E", "O " + productParams.PeriodChar.ToString() + "3E", 0, false, false, false, PlaylistColumnId.VideoFileEOffsetH3);
                // Periods 4 to 6 use the precomputed flags. All six columns in each of these
                // periods pass width 0, while the unlettered and A columns still pass true as the
                // final flag.
                bool VideoFileOffsetH4Visible = hasExtraPeriods4;
                i++; list[(int)PlaylistColumnId.VideoFileOffsetH4] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileOffsetH4], VideoFileOffsetH4Visible, "Offset " + productParams.PeriodChar.ToString() + "4", "O " + productParams.PeriodChar.ToString() + "4", 0, false, false, true, PlaylistColumnId.VideoFileOffsetH4);
                i++; list[(int)PlaylistColumnId.VideoFileAOffsetH4] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileAOffsetH4], VideoFileOffsetH4Visible, "Offset " + productParams.PeriodChar.ToString() + "4A", "O " + productParams.PeriodChar.ToString() + "4A", 0, false, false, true, PlaylistColumnId.VideoFileAOffsetH4);
                i++; list[(int)PlaylistColumnId.VideoFileBOffsetH4] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileBOffsetH4], VideoFileOffsetH4Visible, "Offset " + productParams.PeriodChar.ToString() + "4B", "O " + productParams.PeriodChar.ToString() + "4B", 0, false, false, false, PlaylistColumnId.VideoFileBOffsetH4);
                i++; list[(int)PlaylistColumnId.VideoFileCOffsetH4] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileCOffsetH4], VideoFileOffsetH4Visible, "Offset " + productParams.PeriodChar.ToString() + "4C", "O " + productParams.PeriodChar.ToString() + "4C", 0, false, false, false, PlaylistColumnId.VideoFileCOffsetH4);
                i++; list[(int)PlaylistColumnId.VideoFileDOffsetH4] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileDOffsetH4], VideoFileOffsetH4Visible, "Offset " + productParams.PeriodChar.ToString() + "4D", "O " + productParams.PeriodChar.ToString() + "4D", 0, false, false, false, PlaylistColumnId.VideoFileDOffsetH4);
                i++; list[(int)PlaylistColumnId.VideoFileEOffsetH4] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileEOffsetH4], VideoFileOffsetH4Visible, "Offset " + productParams.PeriodChar.ToString() + "4E", "O " + productParams.PeriodChar.ToString() + "4E", 0, false, false, false, PlaylistColumnId.VideoFileEOffsetH4);
                // BallSpeed shows only for cricket. Its position among the offset statements does
                // not decide its slot.
                i++; list[(int)PlaylistColumnId.BallSpeed] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.BallSpeed], cricket, "Ball Speed", "Ball Speed", 80, false, false, true, PlaylistColumnId.BallSpeed);
                bool VideoFileOffsetH5Visible = hasExtraPeriods5;
                i++; list[(int)PlaylistColumnId.VideoFileOffsetH5] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileOffsetH5], VideoFileOffsetH5Visible, "Offset " + productParams.PeriodChar.ToString() + "5", "O " + productParams.PeriodChar.ToString() + "5", 0, false, false, true, PlaylistColumnId.VideoFileOffsetH5);
                i++; list[(int)PlaylistColumnId.VideoFileAOffsetH5] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileAOffsetH5], VideoFileOffsetH5Visible, "Offset " + productParams.PeriodChar.ToString() + "5A", "O " + productParams.PeriodChar.ToString() + "5A", 0, false, false, true, PlaylistColumnId.VideoFileAOffsetH5);
                i++; list[(int)PlaylistColumnId.VideoFileBOffsetH5] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileBOffsetH5], VideoFileOffsetH5Visible, "Offset " + productParams.PeriodChar.ToString() + "5B", "O " + productParams.PeriodChar.ToString() + "B5B", 0, false, false, false, PlaylistColumnId.VideoFileBOffsetH5);
                i++; list[(int)PlaylistColumnId.VideoFileCOffsetH5] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileCOffsetH5], VideoFileOffsetH5Visible, "Offset " + productParams.PeriodChar.ToString() + "5C", "O " + productParams.PeriodChar.ToString() + "5C", 0, false, false, false, PlaylistColumnId.VideoFileCOffsetH5);
                i++; list[(int)PlaylistColumnId.VideoFileDOffsetH5] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileDOffsetH5], VideoFileOffsetH5Visible, "Offset " + productParams.PeriodChar.ToString() + "5D", "O " + productParams.PeriodChar.ToString() + "5D", 0, false, false, false, PlaylistColumnId.VideoFileDOffsetH5);
                i++; list[(int)PlaylistColumnId.VideoFileEOffsetH5] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileEOffsetH5], VideoFileOffsetH5Visible, "Offset " + productParams.PeriodChar.ToString() + "5E", "O " + productParams.PeriodChar.ToString() + "5E", 0, false, false, false, PlaylistColumnId.VideoFileEOffsetH5);
                bool VideoFileOffsetH6Visible = hasExtraPeriods6;
                i++; list[(int)PlaylistColumnId.VideoFileOffsetH6] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileOffsetH6], VideoFileOffsetH6Visible, "Offset " + productParams.PeriodChar.ToString() + "6", "O " + productParams.PeriodChar.ToString() + "6", 0, false, false, true, PlaylistColumnId.VideoFileOffsetH6);
                i++; list[(int)PlaylistColumnId.VideoFileAOffsetH6] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileAOffsetH6], VideoFileOffsetH6Visible, "Offset " + productParams.PeriodChar.ToString() + "6A", "O " + productParams.PeriodChar.ToString() + "6A", 0, false, false, true, PlaylistColumnId.VideoFileAOffsetH6);
                i++; list[(int)PlaylistColumnId.VideoFileBOffsetH6] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileBOffsetH6], VideoFileOffsetH6Visible, "Offset " + productParams.PeriodChar.ToString() + "6B", "O " + productParams.PeriodChar.ToString() + "6B", 0, false, false, false, PlaylistColumnId.VideoFileBOffsetH6);
                i++; list[(int)PlaylistColumnId.VideoFileCOffsetH6] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileCOffsetH6], VideoFileOffsetH6Visible, "Offset " + productParams.PeriodChar.ToString() + "6C", "O " + productParams.PeriodChar.ToString() + "6C", 0, false, false, false, PlaylistColumnId.VideoFileCOffsetH6);
                i++; list[(int)PlaylistColumnId.VideoFileDOffsetH6] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileDOffsetH6], VideoFileOffsetH6Visible, "Offset " + productParams.PeriodChar.ToString() + "6D", "O " + productParams.PeriodChar.ToString() + "6D", 0, false, false, false, PlaylistColumnId.VideoFileDOffsetH6);
                i++; list[(int)PlaylistColumnId.VideoFileEOffsetH6] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoFileEOffsetH6], VideoFileOffsetH6Visible, "Offset " + productParams.PeriodChar.ToString() + "6E", "O " + productParams.PeriodChar.ToString() + "6E", 0, false, false, false, PlaylistColumnId.VideoFileEOffsetH6);
                i++; list[(int)PlaylistColumnId.CallNumber] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.CallNumber], true, "Call Number", "CallNo", 0, false, false, false, PlaylistColumnId.CallNumber);
                // The five GPS columns pass false, true, true as flags. HeartRate is 40 wide and
                // the other four 60.
                i++; list[(int)PlaylistColumnId.HeartRate] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.HeartRate], hasAxisXY, "Heart Rate", "HR", 40, false, true, true, PlaylistColumnId.HeartRate);
                i++; list[(int)PlaylistColumnId.Latitude] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Latitude], hasAxisXY, "Latitude", "Lat", 60, false, true, true, PlaylistColumnId.Latitude);
                i++; list[(int)PlaylistColumnId.Longitude] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Longitude], hasAxisXY, "Longitude", "Long", 60, false, true, true, PlaylistColumnId.Longitude);
                i++; list[(int)PlaylistColumnId.Speed] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Speed], hasAxisXY, "Speed", "Speed", 60, false, true, true, PlaylistColumnId.Speed);
                i++; list[(int)PlaylistColumnId.Acceleration] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Acceleration], hasAxisXY, "Acceleration", "Acc", 60, false, true, true, PlaylistColumnId.Acceleration);
                // PlayerScore follows supportsScoreOnTrx directly, with no cricket test. A cricket
                // product therefore shows this column whenever the caller passes true, unlike
                // almost every other feature flag here.
                i++; list[(int)PlaylistColumnId.PlayerScore] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.PlayerScore], supportsScoreOnTrx, "Points", "Pts", 60, false, false, true, PlaylistColumnId.PlayerScore);
                // Possession is hidden for cricket and 33 wide. ZoneDescription, next, is 60 wide
                // and headed "Zone Description" and "Zone Desc.".
                i++; list[(int)PlaylistColumnId.Possession] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Possession], !cricket, productParams.PossessionLiteralUL, productParams.PossessionLiteralUL, 33, false, false, true, PlaylistColumnId.Possession);
                i++; list[(int)PlaylistColumnId.ZoneDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.ZoneDescription], !cricket, "Zone Description", "Zone Desc.", 60, false, false, true, PlaylistColumnId.ZoneDescription);
                // CameraAngle, Recorder, DrawXml, the colour columns, all nineteen note columns,
                // venue, winning team, toss, MatchDate, TOD_HH and TOD_mm are visible for every
                // product.
                i++; list[(int)PlaylistColumnId.CameraAngle] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.CameraAngle], true, "Camera Angle", "Angle", 60, false, false, true, PlaylistColumnId.CameraAngle);
                i++; list[(int)PlaylistColumnId.CurrentScore] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.CurrentScore], false, "Current Score", "Current Score", 100, false, false, true, PlaylistColumnId.CurrentScore);
                // Caller is hidden for cricket, while Recorder on the next line is visible for
                // every product. Both are 100 wide with flags true, false, true.
                i++; list[(int)PlaylistColumnId.Caller] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Caller], !cricket, "Caller", "Caller", 100, true, false, true, PlaylistColumnId.Caller);
                i++; list[(int)PlaylistColumnId.Recorder] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Recorder], true, "Recorder", "Recorder", 100, true, false, true, PlaylistColumnId.Recorder);
                // Five match extra slots take their headings and visibility from
                // matchExtraLiterals. A null array hides all five and heads them "Extra 1" to
                // "Extra 5". An array of length 2 shows the first two with the given text and
                // hides the third to fifth, headed "Extra 3" to "Extra 5". Entries past the fifth
                // are ignored. An element that is itself null is passed on unchanged as both
                // headings and still counts as visible.
                bool[] extraDisplayVisible = new bool[5];
                string[] extraDisplay = new string[5];
                // The fixed count of 5 matches MatchExtras0 to MatchExtras4. Raising it needs new
                // ids, invariants and column statements as well.
                for (int j = 0; j < 5; ++j)
                    {
                        // An empty array behaves like null: with length 0, every slot is hidden
                        // and headed "Extra 1" to "Extra 5". With length 3, slots 0 to 2 show the
                        // given text, and slots 3 and 4 fall back to "Extra 4" and "Extra 5".
                        extraDisplayVisible[j] = (matchExtraLiterals != null) && (j < matchExtraLiterals.Length);
                        // Headings count from 1 while slots count from 0. Slot j falls back to
                        // "Extra " plus j+1, so MatchExtras0 becomes "Extra 1" and MatchExtras4
                        // "Extra 5".
                        if (extraDisplayVisible[j])
                            extraDisplay[j] = matchExtraLiterals[j];
                        else
                            extraDisplay[j] = @"Extra " + (j + 1);
                    }
                // Visibility also needs !cricket, so literals passed for a cricket product never
                // show.
                i++; list[(int)PlaylistColumnId.MatchExtras0] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchExtras0], !cricket && extraDisplayVisible[0], extraDisplay[0], extraDisplay[0], 100, true, false, true, PlaylistColumnId.MatchExtras0);
                i++; list[(int)PlaylistColumnId.MatchExtras1] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchExtras1], !cricket && extraDisplayVisible[1], extraDisplay[1], extraDisplay[1], 100, true, false, true, PlaylistColumnId.MatchExtras1);
                i++; list[(int)PlaylistColumnId.MatchExtras2] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchExtras2], !cricket && extraDisplayVisible[2], extraDisplay[2], extraDisplay[2], 100, true, false, true, PlaylistColumnId.MatchExtras2);
                i++; list[(int)PlaylistColumnId.MatchExtras3] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchExtras3], !cricket && extraDisplayVisible[3], extraDisplay[3], extraDisplay[3], 100, true, false, true, PlaylistColumnId.MatchExtras3);
                i++; list[(int)PlaylistColumnId.MatchExtras4] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchExtras4], !cricket && extraDisplayVisible[4], extraDisplay[4], extraDisplay[4], 100, true, false, true, PlaylistColumnId.MatchExtras4);
                // LocationX and LocationY are headed just "X" and "Y", both 33 wide.
                i++; list[(int)PlaylistColumnId.LocationX] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.LocationX], hasLocationXY, "X", "X", 33, false, false, true, PlaylistColumnId.LocationX);
                i++; list[(int)PlaylistColumnId.LocationY] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.LocationY], hasLocationXY, "Y", "Y", 33, false, false, true, PlaylistColumnId.LocationY);
                // DistanceOut is headed "Distance Out" in both forms and is 33 wide.
                i++; list[(int)PlaylistColumnId.DistanceOut] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.DistanceOut], hasDistanceOut, "Distance Out", "Distance Out", 33, false, false, true, PlaylistColumnId.DistanceOut);
                // DrawXml is visible for every product. At 300 it has the largest width in this
                // method, with true as the first flag.
                i++; list[(int)PlaylistColumnId.DrawXml] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.DrawXml], true, "Draw XML", "Draw XML", 300, true, false, true, PlaylistColumnId.DrawXml);
                // Qualifier headings follow the stored names: Long2 is "Q1" and Long9 is "Q8".
                // Each qualifier has four columns: ID and Value at width 50, and Description and
                // Text at width 100.
                i++; list[(int)PlaylistColumnId.Long2QualifierId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long2QualifierId], !cricket, "Q1 ID", "Q1 ID", 50, false, false, true, PlaylistColumnId.Long2QualifierId);
                // Each Description and Text column passes true as its first flag and is 100 wide.
                // The ID columns pass false there and are 50 wide.
                i++; list[(int)PlaylistColumnId.Long2QualifierDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long2QualifierDescription], !cricket, "Q1 Description", "Q1 Description", 100, true, false, true, PlaylistColumnId.Long2QualifierDescription);
                i++; list[(int)PlaylistColumnId.Long2QualifierValue] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long2QualifierValue], !cricket, "Q1 Value", "Q1 Value", 50, false, false, true, PlaylistColumnId.Long2QualifierValue);
                i++; list[(int)PlaylistColumnId.Long2QualifierValueDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long2QualifierValueDescription], !cricket, "Q1 Text", "Q1 Text", 100, true, false, true, PlaylistColumnId.Long2QualifierValueDescription);
                i++; list[(int)PlaylistColumnId.Long3QualifierId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long3QualifierId], !cricket, "Q2 ID", "Q2 ID", 50, false, false, true, PlaylistColumnId.Long3QualifierId);
                i++; list[(int)PlaylistColumnId.Long3QualifierDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long3QualifierDescription], !cricket, "Q2 Description", "Q2 Description", 100, true, false, true, PlaylistColumnId.Long3QualifierDescription);
                i++; list[(int)PlaylistColumnId.Long3QualifierValue] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long3QualifierValue], !cricket, "Q2 Value", "Q2 Value", 50, false, false, true, PlaylistColumnId.Long3QualifierValue);
                i++; list[(int)PlaylistColumnId.Long3QualifierValueDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long3QualifierValueDescription], !cricket, "Q2 Text", "Q2 Text", 100, true, false, true, PlaylistColumnId.Long3QualifierValueDescription);
                i++; list[(int)PlaylistColumnId.Long4QualifierId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long4QualifierId], !cricket, "Q3 ID", "Q3 ID", 50, false, false, true, PlaylistColumnId.Long4QualifierId);
                i++; list[(int)PlaylistColumnId.Long4QualifierDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long4QualifierDescription], !cricket, "Q3 Description", "Q3 Description", 100, true, false, true, PlaylistColumnId.Long4QualifierDescription);
                i++; list[(int)PlaylistColumnId.Long4QualifierValue] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long4QualifierValue], !cricket, "Q3 Value", "Q3 Value", 50, false, false, true, PlaylistColumnId.Long4QualifierValue);
                i++; list[(int)PlaylistColumnId.Long4QualifierValueDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long4QualifierValueDescription], !cricket, "Q3 Text", "Q3 Text", 100, true, false, true, PlaylistColumnId.Long4QualifierValueDescription);
                i++; list[(int)PlaylistColumnId.Long5QualifierId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long5QualifierId], !cricket, "Q4 ID", "Q4 ID", 50, false, false, true, PlaylistColumnId.Long5QualifierId);
                i++; list[(int)PlaylistColumnId.Long5QualifierDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long5QualifierDescription], !cricket, "Q4 Description", "Q4 Description", 100, true, false, true, PlaylistColumnId.Long5QualifierDescription);
                i++; list[(int)PlaylistColumnId.Long5QualifierValue] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long5QualifierValue], !cricket, "Q4 Value", "Q4 Value", 50, false, false, true, PlaylistColumnId.Long5QualifierValue);
                i++; list[(int)PlaylistColumnId.Long5QualifierValueDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long5QualifierValueDescription], !cricket, "Q4 Text", "Q4 Text", 100, true, false, true, PlaylistColumnId.Long5QualifierValueDescription);
                i++; list[(int)PlaylistColumnId.Long6QualifierId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long6QualifierId], !cricket, "Q5 ID", "Q5 ID", 50, false, false, true, PlaylistColumnId.Long6QualifierId);
                i++; list[(int)PlaylistColumnId.Long6QualifierDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long6QualifierDescription], !cricket, "Q5 Description", "Q5 Description", 100, true, false, true, PlaylistColumnId.Long6QualifierDescription);
                i++; list[(int)PlaylistColumnId.Long6QualifierValue] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long6QualifierValue], !cricket, "Q5 Value", "Q5 Value", 50, true, false, true, PlaylistColumnId.Long6QualifierValue);
                i++; list[(int)PlaylistColumnId.Long6QualifierValueDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long6QualifierValueDescription], !cricket, "Q5 Text", "Q5 Text", 100, true, false, true, PlaylistColumnId.Long6QualifierValueDescription);
                i++; list[(int)PlaylistColumnId.Long7QualifierId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long7QualifierId], !cricket, "Q6 ID", "Q6 ID", 50, false, false, true, PlaylistColumnId.Long7QualifierId);
                i++; list[(int)PlaylistColumnId.Long7QualifierDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long7QualifierDescription], !cricket, "Q6 Description", "Q6 Description", 100, true, false, true, PlaylistColumnId.Long7QualifierDescription);
                i++; list[(int)PlaylistColumnId.Long7QualifierValue] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long7QualifierValue], !cricket, "Q6 Value", "Q6 Value", 50, false, false, true, PlaylistColumnId.Long7QualifierValue);
                i++; list[(int)PlaylistColumnId.Long7QualifierValueDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long7QualifierValueDescription], !cricket, "Q6 Text", "Q6 Text", 100, true, false, true, PlaylistColumnId.Long7QualifierValueDescription);
                // Shares hasDistanceM and the caller's short heading with DistanceMs, and is
                // slightly wider at 55.
                i++; list[(int)PlaylistColumnId.DistanceCms] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.DistanceCms], hasDistanceM, distanceLiteralUL + " (cms)", distanceChar, 55, false, false, true, PlaylistColumnId.DistanceCms);
                // EventGrade and EventForced are cricket only and 50 wide, headed "Grade" and
                // "Forced" in short form.
                i++; list[(int)PlaylistColumnId.EventGrade] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.EventGrade], cricket, "Event Grade", "Grade", 50, false, false, true, PlaylistColumnId.EventGrade);
                i++; list[(int)PlaylistColumnId.EventForced] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.EventForced], cricket, "Event Forced", "Forced", 50, false, false, true, PlaylistColumnId.EventForced);
                // ZoneSection and ZoneChannel are hidden for cricket and 80 wide, headed "Section"
                // and "Channel".
                i++; list[(int)PlaylistColumnId.ZoneSection] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.ZoneSection], !cricket, "Section", "Section", 80, false, false, true, PlaylistColumnId.ZoneSection);
                i++; list[(int)PlaylistColumnId.ZoneChannel] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.ZoneChannel], !cricket, "Channel", "Channel", 80, false, false, true, PlaylistColumnId.ZoneChannel);
                // The four horizontal and vertical position columns are cricket only and 50 wide,
                // with short headings such as "HorizX" and "VertXAtBatter".
                i++; list[(int)PlaylistColumnId.HorizontalX] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.HorizontalX], cricket, "Horizontal X", "HorizX", 50, false, false, true, PlaylistColumnId.HorizontalX);
                i++; list[(int)PlaylistColumnId.HorizontalY] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.HorizontalY], cricket, "Horizontal Y", "HorizY", 50, false, false, true, PlaylistColumnId.HorizontalY);
                i++; list[(int)PlaylistColumnId.VerticalXAtBatter] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VerticalXAtBatter], cricket, "Vertical X at Batter", "VertXAtBatter", 50, false, false, true, PlaylistColumnId.VerticalXAtBatter);
                i++; list[(int)PlaylistColumnId.VerticalYAtBatter] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VerticalYAtBatter], cricket, "Vertical Y at Batter", "VertYAtBatter", 50, false, false, true, PlaylistColumnId.VerticalYAtBatter);
                // All four colour columns are visible for every product. The Argb columns are 50
                // wide and pass true as the final flag, while the name columns are 80 wide and
                // pass false there.
                i++; list[(int)PlaylistColumnId.ForeColorArgb] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.ForeColorArgb], true, "Forecolor Argb", "Forecolor Argb", 50, false, false, true, PlaylistColumnId.ForeColorArgb);
                i++; list[(int)PlaylistColumnId.BackColorArgb] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.BackColorArgb], true, "Backcolor Argb", "Backcolor Argb", 50, false, false, true, PlaylistColumnId.BackColorArgb);
                i++; list[(int)PlaylistColumnId.ForeColorName] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.ForeColorName], true, "Forecolor", "Forecolor", 80, false, false, false, PlaylistColumnId.ForeColorName);
                i++; list[(int)PlaylistColumnId.BackColorName] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.BackColorName], true, "Backcolor", "Backcolor", 80, false, false, false, PlaylistColumnId.BackColorName);
                // Description2 to Description6 are headed "Notes 2" to "Notes 6", so a note's
                // heading number is one more than its index in DescriptionColumnIds.
                i++; list[(int)PlaylistColumnId.Description2] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Description2], true, "Notes 2", "Notes 2", 267, true, false, true, PlaylistColumnId.Description2);
                i++; list[(int)PlaylistColumnId.Description3] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Description3], true, "Notes 3", "Notes 3", 267, true, false, true, PlaylistColumnId.Description3);
                i++; list[(int)PlaylistColumnId.Description4] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Description4], true, "Notes 4", "Notes 4", 267, true, false, true, PlaylistColumnId.Description4);
                i++; list[(int)PlaylistColumnId.Description5] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Description5], true, "Notes 5", "Notes 5", 267, true, false, true, PlaylistColumnId.Description5);
                i++; list[(int)PlaylistColumnId.Description6] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Description6], true, "Notes 6", "Notes 6", 267, true, false, true, PlaylistColumnId.Description6);
                // Venue ID and Venue Name share the short heading "Venue", with widths of 80 and
                // 160, and both are visible for every product.
                i++; list[(int)PlaylistColumnId.VenueId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VenueId], true, "Venue ID", "Venue", 80, false, false, true, PlaylistColumnId.VenueId);
                i++; list[(int)PlaylistColumnId.VenueName] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VenueName], true, "Venue Name", "Venue", 160, true, false, true, PlaylistColumnId.VenueName);
                // Winning team headings use ClubLiteralUL: "Winning X ID", "Winning X Name" and
                // the short "Winning X". The result description's short heading is the fixed
                // "Result".
                i++; list[(int)PlaylistColumnId.WinningTeamId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.WinningTeamId], true, "Winning " + productParams.ClubLiteralUL + " ID", "Winning " + productParams.ClubLiteralUL, 100, true, false, true, PlaylistColumnId.WinningTeamId);
                i++; list[(int)PlaylistColumnId.WinningTeamName] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.WinningTeamName], true, "Winning " + productParams.ClubLiteralUL + " Name", "Winning " + productParams.ClubLiteralUL, 140, true, false, true, PlaylistColumnId.WinningTeamName);
                i++; list[(int)PlaylistColumnId.WinningTeamResultDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.WinningTeamResultDescription], true, "Winning " + productParams.ClubLiteralUL + " Result Description", "Result", 160, true, false, true, PlaylistColumnId.WinningTeamResultDescription);
                // MatchIsDayNight is cricket only, 80 wide, headed "Day/Night" in both forms.
                i++; list[(int)PlaylistColumnId.MatchIsDayNight] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchIsDayNight], cricket, "Day/Night", "Day/Night", 80, true, false, true, PlaylistColumnId.MatchIsDayNight);
                // Batting order headings combine ClubLiteralUL with the innings number, for
                // example "X Batting 1 ID", with the short "Batting 1". Only cricket shows them.
                i++; list[(int)PlaylistColumnId.MatchTeamBatting1Id] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchTeamBatting1Id], cricket, productParams.ClubLiteralUL + " Batting 1 ID", "Batting 1", 80, false, false, true, PlaylistColumnId.MatchTeamBatting1Id);
                i++; list[(int)PlaylistColumnId.MatchTeamBatting1Name] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchTeamBatting1Name], cricket, productParams.ClubLiteralUL + " Batting 1 Name", "Batting 1", 160, true, false, true, PlaylistColumnId.MatchTeamBatting1Name);
                i++; list[(int)PlaylistColumnId.MatchTeamBatting2Id] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchTeamBatting2Id], cricket, productParams.ClubLiteralUL + " Batting 2 ID", "Batting 2", 80, false, false, true, PlaylistColumnId.MatchTeamBatting2Id);
                i++; list[(int)PlaylistColumnId.MatchTeamBatting2Name] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchTeamBatting2Name], cricket, productParams.ClubLiteralUL + " Batting 2 Name", "Batting 2", 160, true, false, true, PlaylistColumnId.MatchTeamBatting2Name);
                i++; list[(int)PlaylistColumnId.MatchTeamBatting3Id] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchTeamBatting3Id], cricket, productParams.ClubLiteralUL + " Batting 3 ID", "Batting 3", 80, false, false, true, PlaylistColumnId.MatchTeamBatting3Id);
                i++; list[(int)PlaylistColumnId.MatchTeamBatting3Name] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchTeamBatting3Name], cricket, productParams.ClubLiteralUL + " Batting 3 Name", "Batting 3", 160, true, false, true, PlaylistColumnId.MatchTeamBatting3Name);
                i++; list[(int)PlaylistColumnId.MatchTeamBatting4Id] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchTeamBatting4Id], cricket, productParams.ClubLiteralUL + " Batting 4 ID", "Batting 4", 80, false, false, true, PlaylistColumnId.MatchTeamBatting4Id);
                i++; list[(int)PlaylistColumnId.MatchTeamBatting4Name] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchTeamBatting4Name], cricket, productParams.ClubLiteralUL + " Batting 4 Name", "Batting 4", 160, true, false, true, PlaylistColumnId.MatchTeamBatting4Name);
                // StrikerEnd is cricket only, 50 wide, with the short heading "End".
                i++; list[(int)PlaylistColumnId.StrikerEnd] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.StrikerEnd], cricket, "Striker End", "End", 50, true, false, true, PlaylistColumnId.StrikerEnd);
                // The duration columns show only for non-cricket products.
                i++; list[(int)PlaylistColumnId.DurationMsecs] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.DurationMsecs], !cricket, "Duration msecs", "Duration", 50, true, false, true, PlaylistColumnId.DurationMsecs);
                i++; list[(int)PlaylistColumnId.Duration] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Duration], !cricket, "Duration", "Duration", 50, true, false, true, PlaylistColumnId.Duration);
                // The toss columns are visible for every product, including non-cricket ones, and
                // use ClubLiteralUL in the long heading.
                i++; list[(int)PlaylistColumnId.TossWonByTeamId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TossWonByTeamId], true, "Toss Won by " + productParams.ClubLiteralUL + " ID", "Toss Won By", 80, false, false, true, PlaylistColumnId.TossWonByTeamId);
                i++; list[(int)PlaylistColumnId.TossWonByTeamName] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TossWonByTeamName], true, "Toss Won by " + productParams.ClubLiteralUL + " Name", "Toss Won By", 160, true, false, true, PlaylistColumnId.TossWonByTeamName);
                // Fielder3 to Fielder5 follow Fielder and Fielder2: cricket only, 100 wide, with
                // true as the first flag.
                i++; list[(int)PlaylistColumnId.Fielder3] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Fielder3], cricket, "Fielder 3", "Fielder 3", 100, true, false, true, PlaylistColumnId.Fielder3);
                i++; list[(int)PlaylistColumnId.Fielder4] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Fielder4], cricket, "Fielder 4", "Fielder 4", 100, true, false, true, PlaylistColumnId.Fielder4);
                i++; list[(int)PlaylistColumnId.Fielder5] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Fielder5], cricket, "Fielder 5", "Fielder 5", 100, true, false, true, PlaylistColumnId.Fielder5);
                // FieldXm and FieldYm have string invariant defaults, while TeamXm and TeamYm
                // below have double defaults. Both pairs show only for non-cricket products.
                i++; list[(int)PlaylistColumnId.FieldXm] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.FieldXm], !cricket, "Field Xm", "Field Xm", 70, false, false, true, PlaylistColumnId.FieldXm);
                i++; list[(int)PlaylistColumnId.FieldYm] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.FieldYm], !cricket, "Field Ym", "Field Ym", 70, false, false, true, PlaylistColumnId.FieldYm);
                // BallRevolutions is cricket only, 70 wide, with the short heading "RPM".
                i++; list[(int)PlaylistColumnId.BallRevolutions] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.BallRevolutions], cricket, "Ball Revolutions", "RPM", 70, false, false, true, PlaylistColumnId.BallRevolutions);
                // Position headings come from PositionLiteralUL: the key column is "X", and the
                // others are "X Code" and "X Name".
                i++; list[(int)PlaylistColumnId.PositionKey] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.PositionKey], !cricket, productParams.PositionLiteralUL, productParams.PositionLiteralUL, 70, false, false, true, PlaylistColumnId.PositionKey);
                i++; list[(int)PlaylistColumnId.PositionCode] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.PositionCode], !cricket, productParams.PositionLiteralUL + " Code", productParams.PositionLiteralUL + " Code", 100, true, false, true, PlaylistColumnId.PositionCode);
                i++; list[(int)PlaylistColumnId.PositionDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.PositionDescription], !cricket, productParams.PositionLiteralUL + " Name", productParams.PositionLiteralUL + " Name", 100, true, false, true, PlaylistColumnId.PositionDescription);
                // MatchDate is visible for every product, 120 wide. Both headings are "MatchDate"
                // with no space.
                i++; list[(int)PlaylistColumnId.MatchDate] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchDate], true, "MatchDate", "MatchDate", 120, true, false, true, PlaylistColumnId.MatchDate);
                // TOD_HH and TOD_mm are visible for every product, while TOD_ss and TOD_Utc
                // further down show only for cricket.
                i++; list[(int)PlaylistColumnId.TOD_HH] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TOD_HH], true, "TOD Hour", "TOD Hour", 57, false, false, true, PlaylistColumnId.TOD_HH);
                // BallTypeId and BallTypeDescription share the short heading "Ball Type", with
                // widths of 80 and 160, and are cricket only.
                i++; list[(int)PlaylistColumnId.BallTypeId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.BallTypeId], cricket, "Ball Type ID", "Ball Type", 80, false, false, true, PlaylistColumnId.BallTypeId);
                i++; list[(int)PlaylistColumnId.BallTypeDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.BallTypeDescription], cricket, "Ball Type Description", "Ball Type", 160, true, false, true, PlaylistColumnId.BallTypeDescription);
                // Description7 to Description9 continue the notes at width 267 and are visible for
                // every product.
                i++; list[(int)PlaylistColumnId.Description7] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Description7], true, "Notes 7", "Notes 7", 267, true, false, true, PlaylistColumnId.Description7);
                i++; list[(int)PlaylistColumnId.Description8] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Description8], true, "Notes 8", "Notes 8", 267, true, false, true, PlaylistColumnId.Description8);
                i++; list[(int)PlaylistColumnId.Description9] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Description9], true, "Notes 9", "Notes 9", 267, true, false, true, PlaylistColumnId.Description9);
                // StrikerBalls and BowlerRuns are cricket only, 57 wide, headed "S Balls" and "B
                // Runs".
                i++; list[(int)PlaylistColumnId.StrikerBalls] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.StrikerBalls], cricket, "Striker Balls", "S Balls", 57, false, false, true, PlaylistColumnId.StrikerBalls);
                i++; list[(int)PlaylistColumnId.BowlerRuns] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.BowlerRuns], cricket, "Bowler Runs", "B Runs", 57, false, false, true, PlaylistColumnId.BowlerRuns);
                i++; list[(int)PlaylistColumnId.TOD_mm] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TOD_mm], true, "TOD Min", "TOD Min", 57, false, false, true, PlaylistColumnId.TOD_mm);
                // The stumps coordinates are cricket only and 50 wide, headed "VertXAtStumps" and
                // "VertYAtStumps" in short form.
                i++; list[(int)PlaylistColumnId.VerticalXAtStumps] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VerticalXAtStumps], cricket, "Vertical X at Stumps", "VertXAtStumps", 50, false, false, true, PlaylistColumnId.VerticalXAtStumps);
                i++; list[(int)PlaylistColumnId.VerticalYAtStumps] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VerticalYAtStumps], cricket, "Vertical Y at Stumps", "VertYAtStumps", 50, false, false, true, PlaylistColumnId.VerticalYAtStumps);
                // CoderId and CoderName are headed "Analyst ID" and "Analyst Name", not by their
                // id names.
                i++; list[(int)PlaylistColumnId.CoderId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.CoderId], cricket, "Analyst ID", "Analyst", 80, false, false, true, PlaylistColumnId.CoderId);
                i++; list[(int)PlaylistColumnId.CoderName] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.CoderName], cricket, "Analyst Name", "Analyst", 160, true, false, true, PlaylistColumnId.CoderName);
                // Overthrows is cricket only, 57 wide.
                i++; list[(int)PlaylistColumnId.Overthrows] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Overthrows], cricket, "Overthrows", "Overthrows", 57, false, false, true, PlaylistColumnId.Overthrows);
                // Score, OppScore and Margin show only for non-cricket products. The weather
                // columns that follow are cricket only.
                i++; list[(int)PlaylistColumnId.Score] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Score], !cricket, "Score", "Score", 57, false, false, true, PlaylistColumnId.Score);
                i++; list[(int)PlaylistColumnId.OppScore] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.OppScore], !cricket, "OppScore", "OppScore", 57, false, false, true, PlaylistColumnId.OppScore);
                i++; list[(int)PlaylistColumnId.Margin] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Margin], !cricket, "Margin", "Margin", 57, false, false, true, PlaylistColumnId.Margin);
                // Each weather pair shares a short heading, such as "Temperature". The id is 57
                // wide and the description 120, and all ten columns are cricket only.
                i++; list[(int)PlaylistColumnId.TemperatureId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TemperatureId], cricket, "Temperature ID", "Temperature", 57, false, false, true, PlaylistColumnId.TemperatureId);
                i++; list[(int)PlaylistColumnId.TemperatureDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TemperatureDescription], cricket, "Temperature Description", "Temperature", 120, true, false, true, PlaylistColumnId.TemperatureDescription);
                i++; list[(int)PlaylistColumnId.HumidityId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.HumidityId], cricket, "Humidity ID", "Humidity", 57, false, false, true, PlaylistColumnId.HumidityId);
                i++; list[(int)PlaylistColumnId.HumidityDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.HumidityDescription], cricket, "Humidity Description", "Humidity", 120, true, false, true, PlaylistColumnId.HumidityDescription);
                i++; list[(int)PlaylistColumnId.WindConditionId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.WindConditionId], cricket, "Wind ID", "Wind", 57, false, false, true, PlaylistColumnId.WindConditionId);
                i++; list[(int)PlaylistColumnId.WindConditionDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.WindConditionDescription], cricket, "Wind Description", "Wind", 120, true, false, true, PlaylistColumnId.WindConditionDescription);
                i++; list[(int)PlaylistColumnId.CloudCoverId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.CloudCoverId], cricket, "Cloud Cover ID", "CloudCover", 57, false, false, true, PlaylistColumnId.CloudCoverId);
                i++; list[(int)PlaylistColumnId.CloudCoverDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.CloudCoverDescription], cricket, "Cloud Cover Description", "CloudCover", 120, true, false, true, PlaylistColumnId.CloudCoverDescription);
                i++; list[(int)PlaylistColumnId.CloudColorId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.CloudColorId], cricket, "Cloud Colour ID", "CloudColour", 57, false, false, true, PlaylistColumnId.CloudColorId);
                i++; list[(int)PlaylistColumnId.CloudColorDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.CloudColorDescription], cricket, "Cloud Colour Description", "CloudColour", 120, true, false, true, PlaylistColumnId.CloudColorDescription);
                // The trigger area columns use useTriggerArea_Rugby alone, with no cricket test,
                // so the caller's flag fully decides them.
                i++; list[(int)PlaylistColumnId.TriggerAreaDescription_Rugby] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TriggerAreaDescription_Rugby], useTriggerArea_Rugby, "Trigger Description", "Trigger", 120, true, false, true, PlaylistColumnId.TriggerAreaDescription_Rugby);
                // PowerPlay is cricket only, 57 wide.
                i++; list[(int)PlaylistColumnId.PowerPlay] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.PowerPlay], cricket, "Power Play", "Power Play", 57, false, false, true, PlaylistColumnId.PowerPlay);
                // The coded coordinates are cricket only and 50 wide, with "as Coded" in each long
                // heading.
                i++; list[(int)PlaylistColumnId.HorizontalXCoded] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.HorizontalXCoded], cricket, "Horizontal X as Coded", "HorizXCoded", 50, false, false, true, PlaylistColumnId.HorizontalXCoded);
                i++; list[(int)PlaylistColumnId.HorizontalYCoded] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.HorizontalYCoded], cricket, "Horizontal Y as Coded", "HorizYCoded", 50, false, false, true, PlaylistColumnId.HorizontalYCoded);
                i++; list[(int)PlaylistColumnId.VerticalXAtBatterCoded] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VerticalXAtBatterCoded], cricket, "Vertical X at Batter as Coded", "VertXAtBatterCoded", 50, false, false, true, PlaylistColumnId.VerticalXAtBatterCoded);
                i++; list[(int)PlaylistColumnId.VerticalYAtBatterCoded] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VerticalYAtBatterCoded], cricket, "Vertical Y at Batter as Coded", "VertYAtBatterCoded", 50, false, false, true, PlaylistColumnId.VerticalYAtBatterCoded);
                // The Q7 and Q8 columns are hidden for cricket, with the same widths and flags as
                // Q1 to Q4.
                i++; list[(int)PlaylistColumnId.Long8QualifierId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long8QualifierId], !cricket, "Q7 ID", "Q7 ID", 50, false, false, true, PlaylistColumnId.Long8QualifierId);
                i++; list[(int)PlaylistColumnId.Long8QualifierDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long8QualifierDescription], !cricket, "Q7 Description", "Q7 Description", 100, true, false, true, PlaylistColumnId.Long8QualifierDescription);
                i++; list[(int)PlaylistColumnId.Long8QualifierValue] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long8QualifierValue], !cricket, "Q7 Value", "Q7 Value", 50, false, false, true, PlaylistColumnId.Long8QualifierValue);
                i++; list[(int)PlaylistColumnId.Long8QualifierValueDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long8QualifierValueDescription], !cricket, "Q7 Text", "Q7 Text", 100, true, false, true, PlaylistColumnId.Long8QualifierValueDescription);
                i++; list[(int)PlaylistColumnId.Long9QualifierId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long9QualifierId], !cricket, "Q8 ID", "Q8 ID", 50, false, false, true, PlaylistColumnId.Long9QualifierId);
                i++; list[(int)PlaylistColumnId.Long9QualifierDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long9QualifierDescription], !cricket, "Q8 Description", "Q8 Description", 100, true, false, true, PlaylistColumnId.Long9QualifierDescription);
                i++; list[(int)PlaylistColumnId.Long9QualifierValue] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long9QualifierValue], !cricket, "Q8 Value", "Q8 Value", 50, false, false, true, PlaylistColumnId.Long9QualifierValue);
                i++; list[(int)PlaylistColumnId.Long9QualifierValueDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Long9QualifierValueDescription], !cricket, "Q8 Text", "Q8 Text", 100, true, false, true, PlaylistColumnId.Long9QualifierValueDescription);
                // VideoAngleCount shows for cricket with width 0 and false in all three flags.
                i++; list[(int)PlaylistColumnId.VideoAngleCount] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoAngleCount], cricket, "Video Angles", "Angles", 0, false, false, false, PlaylistColumnId.VideoAngleCount);
                // HitToX and HitToY are cricket only and 50 wide, headed "Hit to X Physical" and
                // "Hit to Y Physical".
                i++; list[(int)PlaylistColumnId.HitToX] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.HitToX], cricket, "Hit to X Physical", "HitToX", 50, false, false, true, PlaylistColumnId.HitToX);
                i++; list[(int)PlaylistColumnId.HitToY] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.HitToY], cricket, "Hit to Y Physical", "HitToY", 50, false, false, true, PlaylistColumnId.HitToY);
                // Both trigger ids share the short heading "Trigger". The deprecated string column
                // passes false as the final flag, and the Int32 column passes true.
                i++; list[(int)PlaylistColumnId.TriggerAreaId_Rugby_Deprecated] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TriggerAreaId_Rugby_Deprecated], useTriggerArea_Rugby, "Trigger ID (deprecated)", "Trigger", 50, true, false, false, PlaylistColumnId.TriggerAreaId_Rugby_Deprecated);
                i++; list[(int)PlaylistColumnId.TriggerAreaId_Rugby] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TriggerAreaId_Rugby], useTriggerArea_Rugby, "Trigger ID", "Trigger", 50, true, false, true, PlaylistColumnId.TriggerAreaId_Rugby);
                // The five-minute interval columns show only for non-cricket products.
                i++; list[(int)PlaylistColumnId.FiveMinuteInterval] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.FiveMinuteInterval], !cricket, "5 Mins", "5Mins", 50, false, false, true, PlaylistColumnId.FiveMinuteInterval);
                i++; list[(int)PlaylistColumnId.GameFiveMinuteInterval] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.GameFiveMinuteInterval], !cricket, "Game 5 Mins", "Game5Mins", 50, false, false, true, PlaylistColumnId.GameFiveMinuteInterval);
                // The ball-tracking columns from FairBallInOver to StumpSpeedKmhX100 show only for
                // cricket, each 60 wide apart from FairBallInOver at 27.
                i++; list[(int)PlaylistColumnId.FairBallInOver] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.FairBallInOver], cricket, "Fair Ball in Over", "FairBall", 27, false, false, true, PlaylistColumnId.FairBallInOver);
                i++; list[(int)PlaylistColumnId.ReleaseX] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.ReleaseX], cricket, "Release X", "RelX", 60, false, false, true, PlaylistColumnId.ReleaseX);
                i++; list[(int)PlaylistColumnId.ReleaseY] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.ReleaseY], cricket, "Release Y", "RelY", 60, false, false, true, PlaylistColumnId.ReleaseY);
                i++; list[(int)PlaylistColumnId.ReleaseZ] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.ReleaseZ], cricket, "Release Z", "RelZ", 60, false, false, true, PlaylistColumnId.ReleaseZ);
                i++; list[(int)PlaylistColumnId.ReleaseSpeedKmhX100] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.ReleaseSpeedKmhX100], cricket, "Release Speed", "RelSpeed", 60, false, false, true, PlaylistColumnId.ReleaseSpeedKmhX100);
                i++; list[(int)PlaylistColumnId.ReleaseAngleDegreesX100] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.ReleaseAngleDegreesX100], cricket, "Release Angle", "RelAngle", 60, false, false, true, PlaylistColumnId.ReleaseAngleDegreesX100);
                i++; list[(int)PlaylistColumnId.MovementInAirAngleDegreesX100] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MovementInAirAngleDegreesX100], cricket, "Air MovementAngle", "AirMvtAngle", 60, false, false, true, PlaylistColumnId.MovementInAirAngleDegreesX100);
                i++; list[(int)PlaylistColumnId.MovementOffPitchAngleDegreesX100] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MovementOffPitchAngleDegreesX100], cricket, "Pitch Movement Angle", "PitchMvtAngle", 60, false, false, true, PlaylistColumnId.MovementOffPitchAngleDegreesX100);
                i++; list[(int)PlaylistColumnId.DropAngleDegreesX100] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.DropAngleDegreesX100], cricket, "Drop Angle", "DropAngle", 60, false, false, true, PlaylistColumnId.DropAngleDegreesX100);
                i++; list[(int)PlaylistColumnId.DropSpeedKmhX100] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.DropSpeedKmhX100], cricket, "Drop Speed", "DropSpeed", 60, false, false, true, PlaylistColumnId.DropSpeedKmhX100);
                i++; list[(int)PlaylistColumnId.BounceSpeedKmhX100] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.BounceSpeedKmhX100], cricket, "Bounce Speed", "BounceSpeed", 60, false, false, true, PlaylistColumnId.BounceSpeedKmhX100);
                i++; list[(int)PlaylistColumnId.BounceAngleDegreesX100] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.BounceAngleDegreesX100], cricket, "Bounce Angle", "BounceAngle", 60, false, false, true, PlaylistColumnId.BounceAngleDegreesX100);
                i++; list[(int)PlaylistColumnId.StumpSpeedKmhX100] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.StumpSpeedKmhX100], cricket, "Stump Speed", "StumpSpeed", 60, false, false, true, PlaylistColumnId.StumpSpeedKmhX100);
                // StrokeIntentId is 60 wide and its description 100, both cricket only.
                i++; list[(int)PlaylistColumnId.StrokeIntentId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.StrokeIntentId], cricket, "Stroke Intent Id", "StrokeIntentId", 60, false, false, true, PlaylistColumnId.StrokeIntentId);
                i++; list[(int)PlaylistColumnId.StrokeIntentDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.StrokeIntentDescription], cricket, "Stroke Intent Description", "StrokeIntentDescripttion", 100, true, false, true, PlaylistColumnId.StrokeIntentDescription);
                i++; list[(int)PlaylistColumnId.HitToAngle] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.HitToAngle], cricket, "Hit To Angle", "HitToAngle", 40, false, false, true, PlaylistColumnId.HitToAngle);
                i++; list[(int)PlaylistColumnId.TakenByWK] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TakenByWK], cricket, "Taken by WK", "ToWk", 20, false, false, true, PlaylistColumnId.TakenByWK);
                // StrokeId is 60 wide and StrokeDescription 150, headed "Stroke". The keeper id
                // and name that follow are 60 and 200 wide.
                i++; list[(int)PlaylistColumnId.StrokeId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.StrokeId], cricket, "Stroke Id", "StrokeId", 60, false, false, true, PlaylistColumnId.StrokeId);
                i++; list[(int)PlaylistColumnId.StrokeDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.StrokeDescription], cricket, "Stroke", "Stroke", 150, true, false, true, PlaylistColumnId.StrokeDescription);
                i++; list[(int)PlaylistColumnId.WicketKeeperId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.WicketKeeperId], cricket, "WK Id", "KeeperId", 60, false, false, true, PlaylistColumnId.WicketKeeperId);
                i++; list[(int)PlaylistColumnId.WicketKeeperName] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.WicketKeeperName], cricket, "Keeper", "Keeper", 200, true, false, true, PlaylistColumnId.WicketKeeperName);
                // Description10 to Description19 are headed "Notes 10" to "Notes 19" and are
                // visible for every product at width 267.
                i++; list[(int)PlaylistColumnId.Description10] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Description10], true, "Notes 10", "Notes 10", 267, true, false, true, PlaylistColumnId.Description10);
                i++; list[(int)PlaylistColumnId.Description11] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Description11], true, "Notes 11", "Notes 11", 267, true, false, true, PlaylistColumnId.Description11);
                i++; list[(int)PlaylistColumnId.Description12] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Description12], true, "Notes 12", "Notes 12", 267, true, false, true, PlaylistColumnId.Description12);
                i++; list[(int)PlaylistColumnId.Description13] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Description13], true, "Notes 13", "Notes 13", 267, true, false, true, PlaylistColumnId.Description13);
                i++; list[(int)PlaylistColumnId.Description14] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Description14], true, "Notes 14", "Notes 14", 267, true, false, true, PlaylistColumnId.Description14);
                i++; list[(int)PlaylistColumnId.Description15] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Description15], true, "Notes 15", "Notes 15", 267, true, false, true, PlaylistColumnId.Description15);
                i++; list[(int)PlaylistColumnId.Description16] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Description16], true, "Notes 16", "Notes 16", 267, true, false, true, PlaylistColumnId.Description16);
                i++; list[(int)PlaylistColumnId.Description17] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Description17], true, "Notes 17", "Notes 17", 267, true, false, true, PlaylistColumnId.Description17);
                i++; list[(int)PlaylistColumnId.Description18] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Description18], true, "Notes 18", "Notes 18", 267, true, false, true, PlaylistColumnId.Description18);
                i++; list[(int)PlaylistColumnId.Description19] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Description19], true, "Notes 19", "Notes 19", 267, true, false, true, PlaylistColumnId.Description19);
                i++; list[(int)PlaylistColumnId.VideoExistsMask] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoExistsMask], cricket, "Video Exists Mask", "Exists Mask", 0, false, false, false, PlaylistColumnId.VideoExistsMask);
                // StrikerMovementId is 60 wide and its description 200, both cricket only.
                i++; list[(int)PlaylistColumnId.StrikerMovementId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.StrikerMovementId], cricket, "Striker Movement Id", "StrikerMovementId", 60, false, false, true, PlaylistColumnId.StrikerMovementId);
                i++; list[(int)PlaylistColumnId.StrikerMovementDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.StrikerMovementDescription], cricket, "Striker Movement Description", "StrikerMovementDescripttion", 200, true, false, true, PlaylistColumnId.StrikerMovementDescription);
                i++; list[(int)PlaylistColumnId.HorizontalYAtBatter] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.HorizontalYAtBatter], cricket, "Horizontal Y at Batter", "HorizYAtBatter", 50, false, false, true, PlaylistColumnId.HorizontalYAtBatter);
                // ReviewerId is 80 wide and ReviewerName 160 with the short heading "Reviewer",
                // both cricket only.
                i++; list[(int)PlaylistColumnId.ReviewerId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.ReviewerId], cricket, "Reviewer Id", "ReviewerId", 80, false, false, true, PlaylistColumnId.ReviewerId);
                i++; list[(int)PlaylistColumnId.ReviewerName] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.ReviewerName], cricket, "Reviewer Name", "Reviewer", 160, true, false, true, PlaylistColumnId.ReviewerName);
                // TeamXm and TeamYm are the only non-cricket columns in this final block; every
                // other column after the notes is cricket only.
                i++; list[(int)PlaylistColumnId.TeamXm] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TeamXm], !cricket, "Team Xm", "Team Xm", 70, false, false, true, PlaylistColumnId.TeamXm);
                i++; list[(int)PlaylistColumnId.TeamYm] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TeamYm], !cricket, "Team Ym", "Team Ym", 70, false, false, true, PlaylistColumnId.TeamYm);
                // BounceDelta, the ball movement pair and MaxOutfielders are cricket only. All are
                // 60 wide except the movement description, which is 100.
                i++; list[(int)PlaylistColumnId.BounceDeltaDegreesX100] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.BounceDeltaDegreesX100], cricket, "Bounce Delta", "BounceDelta", 60, false, false, true, PlaylistColumnId.BounceDeltaDegreesX100);
                i++; list[(int)PlaylistColumnId.BallMovementId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.BallMovementId], cricket, "Ball Movement Id", "BallMovementId", 60, false, false, true, PlaylistColumnId.BallMovementId);
                i++; list[(int)PlaylistColumnId.BallMovementDescription] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.BallMovementDescription], cricket, "Ball Movement", "BallMovement", 100, true, false, true, PlaylistColumnId.BallMovementDescription);
                i++; list[(int)PlaylistColumnId.MaxOutfielders] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MaxOutfielders], cricket, "Max Outfielders", "MaxOutfielders", 60, false, false, true, PlaylistColumnId.MaxOutfielders);
                // The match date and UTC columns from here to ExternalDateTimeLocal0 show only for
                // cricket, and the date-time ones are 120 wide.
                i++; list[(int)PlaylistColumnId.MatchDateStart] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchDateStart], cricket, "Match Date Start", "MatchDateStart", 120, true, false, true, PlaylistColumnId.MatchDateStart);
                i++; list[(int)PlaylistColumnId.MatchDateStartUtc] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchDateStartUtc], cricket, "Match Date Start Utc", "MatchDateStartUtc", 120, true, false, true, PlaylistColumnId.MatchDateStartUtc);
                i++; list[(int)PlaylistColumnId.MatchDateEnd] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchDateEnd], cricket, "Match Date End", "MatchDateEnd", 120, true, false, true, PlaylistColumnId.MatchDateEnd);
                i++; list[(int)PlaylistColumnId.MatchDateEndUtc] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchDateEndUtc], cricket, "Match DateEnd Utc", "MatchDateEndUtc", 120, true, false, true, PlaylistColumnId.MatchDateEndUtc);
                i++; list[(int)PlaylistColumnId.VenueIanaTimeZoneName] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VenueIanaTimeZoneName], cricket, "Venue Time Zone Name", "VenueIanaTimeZoneName", 120, false, false, true, PlaylistColumnId.VenueIanaTimeZoneName);
                i++; list[(int)PlaylistColumnId.VenueUtcOffsetMinutes] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VenueUtcOffsetMinutes], cricket, "Venue UTC Offset Mins", "VenueUtcOffsetMinutes", 57, false, false, true, PlaylistColumnId.VenueUtcOffsetMinutes);
                i++; list[(int)PlaylistColumnId.TOD_ss] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TOD_ss], cricket, "TOD ss", "TOD_ss", 57, false, false, true, PlaylistColumnId.TOD_ss);
                i++; list[(int)PlaylistColumnId.TOD_Utc] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.TOD_Utc], cricket, "TOD Utc", "TOD_Utc", 120, true, false, true, PlaylistColumnId.TOD_Utc);
                i++; list[(int)PlaylistColumnId.VideoDateTimeStartUtc] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoDateTimeStartUtc], cricket, "Video Date Time Start Utc", "VideoDateTimeStartUtc", 120, true, false, true, PlaylistColumnId.VideoDateTimeStartUtc);
                i++; list[(int)PlaylistColumnId.VideoDateTimeOffsetMinutes] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoDateTimeOffsetMinutes], cricket, "Video UTC Offset Mins", "VideoDateTimeOffsetMinutes", 60, false, false, true, PlaylistColumnId.VideoDateTimeOffsetMinutes);
                i++; list[(int)PlaylistColumnId.VideoDurationMilliseconds] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.VideoDurationMilliseconds], cricket, "Video Duration Msecs", "VideoDurationMilliseconds", 60, false, false, true, PlaylistColumnId.VideoDurationMilliseconds);
                i++; list[(int)PlaylistColumnId.ExternalDateTimeLocal0] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.ExternalDateTimeLocal0], cricket, "External Date Time Local 0", "ExternalDateTimeLocal0", 120, true, false, true, PlaylistColumnId.ExternalDateTimeLocal0);
                // The ExtraRow columns and Button_Flags_I are cricket only. Their short headings
                // repeat the stored names with the suffixes intact.
                i++; list[(int)PlaylistColumnId.Button_Flags_I] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Button_Flags_I], cricket, "Button Flags", "Button_Flags_I", 40, false, false, true, PlaylistColumnId.Button_Flags_I);
                i++; list[(int)PlaylistColumnId.ExtraRow_BallsFaced_I] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.ExtraRow_BallsFaced_I], cricket, "Extra Row Balls Faced", "ExtraRow_BallsFaced_I", 40, false, false, true, PlaylistColumnId.ExtraRow_BallsFaced_I);
                i++; list[(int)PlaylistColumnId.ExtraRow_IsHBallContinuation_B] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.ExtraRow_IsHBallContinuation_B], cricket, "Extra Row Is H Ball Continuation", "ExtraRow_IsHBallContinuation_B", 27, false, false, true, PlaylistColumnId.ExtraRow_IsHBallContinuation_B);
                i++; list[(int)PlaylistColumnId.ExtraRow_LegBallsFaced_I] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.ExtraRow_LegBallsFaced_I], cricket, "Extra Row Leg Balls Faced", "ExtraRow_LegBallsFaced_I", 40, false, false, true, PlaylistColumnId.ExtraRow_LegBallsFaced_I);
                i++; list[(int)PlaylistColumnId.ExtraRow_NoBallRuns_I] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.ExtraRow_NoBallRuns_I], cricket, "Extra Row No Ball Runs", "ExtraRow_NoBallRuns_I", 40, false, false, true, PlaylistColumnId.ExtraRow_NoBallRuns_I);
                i++; list[(int)PlaylistColumnId.ExtraRow_Score_I] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.ExtraRow_Score_I], cricket, "Extra Row Score", "ExtraRow_Score_I", 40, false, false, true, PlaylistColumnId.ExtraRow_Score_I);
                i++; list[(int)PlaylistColumnId.ExtraText2] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.ExtraText2], cricket, "Extra Text2", "ExtraText2", 100, true, false, true, PlaylistColumnId.ExtraText2);
                // Match_DateTime_Local is cricket only, while MatchDateTime on the second line
                // below is visible for every product, as MatchDate is.
                i++; list[(int)PlaylistColumnId.Match_DateTime_Local] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Match_DateTime_Local], cricket, "Match Date Time Local", "Match_DateTime_Local", 120, false, false, true, PlaylistColumnId.Match_DateTime_Local);
                i++; list[(int)PlaylistColumnId.NoReverse] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.NoReverse], cricket, "No Reverse", "NoReverse", 27, false, false, true, PlaylistColumnId.NoReverse);
                // MatchDateTime passes true for visibility and is 120 wide. Together with
                // MatchDate, it is one of only two match date columns not limited to cricket.
                i++; list[(int)PlaylistColumnId.MatchDateTime] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchDateTime], true, "Match Date Time", "MatchDateTime", 120, false, false, true, PlaylistColumnId.MatchDateTime);
                // CallTimeText passes CallTime as its final id, and MatchTimeText passes
                // MatchTime, joining the raw and formatted pairing that the mark columns use. All
                // four are hidden for cricket and 55 wide.
                i++; list[(int)PlaylistColumnId.CallTime] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.CallTime], !cricket, "Call Time", "CallTime", 55, false, false, true, PlaylistColumnId.CallTime);
                i++; list[(int)PlaylistColumnId.CallTimeText] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.CallTimeText], !cricket, "Call Time Text", "CallTimeText", 55, false, false, true, PlaylistColumnId.CallTime);
                i++; list[(int)PlaylistColumnId.MatchTime] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchTime], !cricket, "Match Time", "MatchTime", 55, false, false, true, PlaylistColumnId.MatchTime);
                i++; list[(int)PlaylistColumnId.MatchTimeText] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MatchTimeText], !cricket, "Match Time Text", "MatchTimeText", 55, false, false, true, PlaylistColumnId.MatchTime);
                // The columns from Distance2Decimals to StreamSeqNo are hidden for cricket, at
                // widths of 100 for the string columns and 40 or 55 for the others.
                i++; list[(int)PlaylistColumnId.Distance2Decimals] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Distance2Decimals], !cricket, "Distance2 Decimals", "Distance2Decimals", 100, true, false, true, PlaylistColumnId.Distance2Decimals);
                i++; list[(int)PlaylistColumnId.MarginRunsMetresEtc] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MarginRunsMetresEtc], !cricket, "Margin Runs Metres Etc", "MarginRunsMetresEtc", 40, false, false, true, PlaylistColumnId.MarginRunsMetresEtc);
                i++; list[(int)PlaylistColumnId.MarginSecs] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.MarginSecs], !cricket, "Margin Secs", "MarginSecs", 100, true, false, true, PlaylistColumnId.MarginSecs);
                i++; list[(int)PlaylistColumnId.PreRoll] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.PreRoll], !cricket, "Pre Roll", "PreRoll", 55, false, false, true, PlaylistColumnId.PreRoll);
                i++; list[(int)PlaylistColumnId.PostRoll] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.PostRoll], !cricket, "Post Roll", "PostRoll", 55, false, false, true, PlaylistColumnId.PostRoll);
                i++; list[(int)PlaylistColumnId.ResultColourTriggerFontId] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.ResultColourTriggerFontId], !cricket, "Result Colour Trigger Font Id", "ResultColourTriggerFontId", 40, false, false, true, PlaylistColumnId.ResultColourTriggerFontId);
                i++; list[(int)PlaylistColumnId.SetCustomOrder] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.SetCustomOrder], !cricket, "Set Custom Order", "SetCustomOrder", 100, true, false, true, PlaylistColumnId.SetCustomOrder);
                i++; list[(int)PlaylistColumnId.StreamFilename] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.StreamFilename], !cricket, "Stream Filename", "StreamFilename", 100, true, false, true, PlaylistColumnId.StreamFilename);
                i++; list[(int)PlaylistColumnId.StreamSeqNo] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.StreamSeqNo], !cricket, "Stream Seq No", "StreamSeqNo", 40, false, false, true, PlaylistColumnId.StreamSeqNo);
                // Highlight is visible for every product, 27 wide, and is the last slot written
                // before the array is returned.
                i++; list[(int)PlaylistColumnId.Highlight] = new PlaylistColumn(Invariant[(int)PlaylistColumnId.Highlight], true, "Highlight", "Highlight", 27, false, false, true, PlaylistColumnId.Highlight);

                // The array is new on each call, but the invariants inside it are the shared
                // Invariant entries.
                return list;
            }

        /// <summary>
        /// All nineteen note columns in heading order. Index 0 is Description, headed "Notes", and
        /// index n is headed "Notes n+1" up to "Notes 19". Keep this in step with
        /// AdditionalDescriptionColumnIds.
        /// </summary>
        public static readonly PlaylistColumnId[] DescriptionColumnIds =
            new PlaylistColumnId[]
            {
                PlaylistColumnId.Description,
                PlaylistColumnId.Description2,
                PlaylistColumnId.Description3,
                PlaylistColumnId.Description4,
                PlaylistColumnId.Description5,
                PlaylistColumnId.Description6,
                PlaylistColumnId.Description7,
                PlaylistColumnId.Description8,
                PlaylistColumnId.Description9,
                PlaylistColumnId.Description10,
                PlaylistColumnId.Description11,
                PlaylistColumnId.Description12,
                PlaylistColumnId.Description13,
                PlaylistColumnId.Description14,
                PlaylistColumnId.Description15,
                PlaylistColumnId.Description16,
                PlaylistColumnId.Description17,
                PlaylistColumnId.Description18,
                PlaylistColumnId.Description19
            };

        /// <summary>
        /// The same list without Description: 18 entries, with index 0 holding Description2. A
        /// Description20 would need adding here and in DescriptionColumnIds, plus its own
        /// invariant, its own column and a larger Invariant size.
        /// </summary>
        public static readonly PlaylistColumnId[] AdditionalDescriptionColumnIds =
            new PlaylistColumnId[]
            {
                PlaylistColumnId.Description2,
                PlaylistColumnId.Description3,
                PlaylistColumnId.Description4,
                PlaylistColumnId.Description5,
                PlaylistColumnId.Description6,
                PlaylistColumnId.Description7,
                PlaylistColumnId.Description8,
                PlaylistColumnId.Description9,
                PlaylistColumnId.Description10,
                PlaylistColumnId.Description11,
                PlaylistColumnId.Description12,
                PlaylistColumnId.Description13,
                PlaylistColumnId.Description14,
                PlaylistColumnId.Description15,
                PlaylistColumnId.Description16,
                PlaylistColumnId.Description17,
                PlaylistColumnId.Description18,
                PlaylistColumnId.Description19
            };
    }
}

/*
 * Builds SQL SELECT statements over tblTrxCricket that pick delivery rows matching a set of
 * playlist filter parameters. GetCompleteSql joins four parts: a SELECT with an optional top
 * count, one or more match/team/inning WHERE fragments, one shared filter fragment, and an ORDER
 * BY with an optional limit clause. It returns one statement per match fragment. GetSqlTrxFragment
 * fills a single SqlBuilder by calling the AppendFragment_ helpers in a fixed order; each helper
 * after the first begins with " AND ", so the delivery-type condition has to come first. A filter
 * that is null, empty or starts with its "unspecified" sentinel (usually -1) adds nothing.
 */
namespace DalneTor.GameAnalysis.Cricket.Core.DB
{
	using DalneTor.Data;
	using DalneTor.GameAnalysis.Metadata;
	using DalneTor.Metadata;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public static class SelectEventsSqlHelper
	{
		/// <summary>
		/// When this is the first injury id, AppendFragment_InjuryEvents adds no injury condition
		/// at all.
		/// </summary>
		public const int IgnoreInjuriesFakeEventId = -2;
		/// <summary>
		/// In the keeper ids this value adds a condition that keeper event 50's bit is NOT set in
		/// the first fielder event mask field, instead of looking up an event by this id.
		/// </summary>
		public const int KEventOffsideFakeId = -3;

		/// <summary>
		/// Each tempFragment is appended verbatim at a fixed point inside the filter fragment with
		/// no separator, so a non-empty one needs its own leading " AND ". The array has one entry
		/// per fragment from GetSqlMatchFragments; if no matches are found it is empty.
		/// </summary>
		public static string[] GetCompleteSql( DBDatabase dbGa,
			CricketPlaylistSqlGenerationParams sqlParams,
			Events_Cricket cricketEvents,
			string tempFragment1,
			string tempFragment2,
			string tempFragment3,
			string tempFragment4 )
		{
			string sql;

			// A top count is added only when OverallBallCountLimit is positive and the database
			// formats a non-empty top clause.
			string sqlFragment1 = GetSqlSelectFragment( dbGa, sqlParams.OverallBallCountLimit );

			// There is one fragment per innings slot in which a team batted when
			// WithinInningBallCountLimit is positive, and otherwise a single fragment.
			string[] sqlFragments2 = GetSqlMatchFragments( dbGa, sqlParams.MatchIds, sqlParams.WithinInningBallCountLimit );

			// The filter fragment is built once and shared by every statement, so it does not
			// depend on which match fragment it is joined to.
			string sqlFragment3 = GetSqlTrxFragment( dbGa,
				sqlParams,
				cricketEvents,
				tempFragment1,
				tempFragment2,
				tempFragment3,
				tempFragment4 );

			// The result starts with a space and may end with a limit clause, so it can follow "
			// ORDER BY " directly.
			string sqlFragment4 = GetSqlOrderByLimitToFragment( dbGa,
				sqlParams.PreferredOrderByFields,
				sqlParams.LimitToLastNBallsRatherThanFirst,
				sqlParams.OverallBallCountLimit );

			string[] sqlResult = new string[sqlFragments2.Length];

			for( int index = 0; index < sqlFragments2.Length; index++ )
			{
				// The filter fragment opens with the delivery-type condition and has no leading
				// AND, so this " AND " is the only joiner between the match fragment and the
				// filters.
				sql = sqlFragment1 + " WHERE " + sqlFragments2[index] +
					" AND " + sqlFragment3 +
					" ORDER BY " + sqlFragment4;

				sqlResult[index] = sql;
			}

			return sqlResult;
		}

		/// <summary>
		/// The top count here and the limit clause in GetSqlOrderByLimitToFragment are both
		/// requested for the same positive limit. Each is written only if the database returns a
		/// non-empty string for it.
		/// </summary>
		public static string GetSqlSelectFragment( DBDatabase dbGa, int overallBallCountLimit )
		{
			SqlBuilder sql = dbGa.CreateSqlBuilder();

			sql.Append( "SELECT " );

			if( overallBallCountLimit > 0 )
			{
				string sqlTopN = dbGa.FormatSqlTopCount( overallBallCountLimit );

				if( !string.IsNullOrEmpty( sqlTopN ) )
					sql.Append( sqlTopN );
			}

			sql.Append( " * FROM " ).AppendName( "tblTrxCricket" );

			return sql.ToString();
		}

		/// <summary>
		/// Zone ids run from 1 to allHitLengthDirectionCount. The first half of the ids are long
		/// hits (length &gt; 50) and the second half are short hits (length &lt;= 50). The half
		/// that an id falls in picks the length test, and esIndex % halfCount picks an angle range.
		/// The value 2842 in a table marks an open bound. Each selected zone adds one OR
		/// alternative inside a group that opens with prefix. Example with 8 zones and id 6:
		/// esIndex 5, short, tuple index 1 gives (1, 89), so length &lt;= 50 AND angle &gt;= 1 AND
		/// angle &lt;= 89.
		/// </summary>
		public static void AppendFragment_HitToLengthAndDirections( SqlBuilder sqlWhere, string prefix, int[] ids, bool interpretAsRightHanded, int allHitLengthDirectionCount )
		{
			if( ids == null || ids.Length == 0 || ids[ 0 ] == -1 )
				return;

			// Only the number of ids is compared, not their values: a list as long as the zone
			// count is treated as "all zones" and adds nothing.
			if( ids.Length == allHitLengthDirectionCount )
				return;

			Tuple<int, int>[] hitLengthDirectionTuples;

			// Only a count of exactly 8 uses the four-range table. Any other count uses the
			// eight-range table, whose halfCount entries must cover (count / 2) indexes.
			if( allHitLengthDirectionCount == 8 )
				hitLengthDirectionTuples = new Tuple<int, int>[]
				{ // What I call "v-shaped" if we ignore the inner segment (that is why there are only 4 rather than 8 List items here)

					Tuple.Create( 2842, -90 ), // Unspecified, Offside
					Tuple.Create(    1,  89 ), // Leg, Leg
					Tuple.Create(  -89,   0 ), // Offside, Unspecified
					Tuple.Create(   90, 2842 ) // Leg, Unspecified
				};

			else
				hitLengthDirectionTuples = new Tuple<int, int>[]
				{
					Tuple.Create( 2842, -135 ), // Unspecified, Deep Offside
					Tuple.Create( -134,  -90 ), // Offside, Deep Offside
					Tuple.Create(  -89,  -45 ), // Offside, Cover
					Tuple.Create(  -44,    0 ), // Offside, Straight
					Tuple.Create(    1,   44 ), // Leg, Straight
					Tuple.Create(   45,   89 ), // Leg, Mid-Wicket
					Tuple.Create(   90,  134 ), // Leg, Deep Leg
					Tuple.Create(  135, 2842 ) // Deep Leg, Unspecified
				};

			int halfCount = allHitLengthDirectionCount / 2;
			// The first zone opens the group with prefix + "(" and later zones are joined with "
			// OR ". If sep is still the opener after the loop, nothing was written.
			string sep = prefix + '(';

			foreach( int es in ids )
			{
				// Ids outside 1..allHitLengthDirectionCount are skipped. If every id is skipped
				// nothing is appended.
				if( es < 1 || es > allHitLengthDirectionCount ) // Not handled
					continue;

				int esIndex = es - 1;

				sqlWhere.Append( sep ).Append( '(' ).AppendName( TrxCricketFieldIndex.fldHitToLength );

				// For example, with 8 zones, ids 1 to 4 are long and ids 5 to 8 are short.
				bool isShort = esIndex >= halfCount;
				if( isShort )
					sqlWhere.Append( "<=" );

				else // Long
					sqlWhere.Append( '>' );

				sqlWhere.AppendValue( 50 );

				Tuple<int, int> angles = hitLengthDirectionTuples[ esIndex % halfCount ];
				int minAngle;
				int maxAngle;

				// Tuples are stored as right-handed (min, max) angles. The left-handed branch
				// mirrors them by negating both bounds and swapping them, and keeps 2842 as an
				// open bound.
				if( interpretAsRightHanded )
				{
					minAngle = angles.Item1;
					maxAngle = angles.Item2;
				}
				else
				{
					// Example: (2842, -90) becomes min 90 and max 2842 (open), and (-89, 0)
					// becomes min 0 and max 89.
					if( angles.Item2 == 2842 )
						minAngle = 2842;

					else
						minAngle = 0 - angles.Item2;

					if( angles.Item1 == 2842 )
						maxAngle = 2842;
					else
						maxAngle = 0 - angles.Item1;
				}

				// A bound equal to 2842 adds no angle comparison, so an edge range is open on that
				// side.
				if( minAngle != 2842 )
				{
					sqlWhere.Append( " AND " )
					.AppendNameOpValue( TrxCricketFieldIndex.fldHitToAngle, ">=", minAngle );
				}

				if( maxAngle != 2842 )
				{
					sqlWhere.Append( " AND " ).AppendNameOpValue( TrxCricketFieldIndex.fldHitToAngle, "<=", maxAngle );
				}

				// For a short zone whose angle range includes 0, this extra test drops rows in
				// which neither length nor angle is positive.
				if( isShort && minAngle <= 0 && maxAngle >= 0 )
				{ // Angle = 0 and L = 0 is ambiguous. Interpret as a short ball
					sqlWhere.Append( " AND (" );
					sqlWhere.AppendNameOpValue( TrxCricketFieldIndex.fldHitToLength, '>', 0 );
					sqlWhere.Append( " OR " );
					sqlWhere.AppendNameOpValue( TrxCricketFieldIndex.fldHitToAngle, '>', 0 );
					sqlWhere.Append( ')' );
				}

				sqlWhere.Append( ')' );

				sep = " OR ";
			}

			// The group is closed only if at least one zone wrote its opener.
			if( sep == " OR " )
				sqlWhere.Append( ")" );
		}

		/// <summary>
		/// With a positive per-innings limit, the Match rows for matchIds are loaded, and each of
		/// batting slots 1 to 4 that has a team batting gives its own match + team + inning
		/// fragment, so each can be limited separately. Otherwise one fragment covers all the
		/// matches.
		/// </summary>
		public static string[] GetSqlMatchFragments( DBDatabase dbGa, int[] matchIds, int withinInningBallCountLimit )
		{
			if( withinInningBallCountLimit > 0 )
			{
				SqlBuilder sqlWhere = dbGa.CreateSqlBuilder();
				// The same builder is reused first for the Match query and then for each
				// per-innings fragment, so its length is reset before each use.
				sqlWhere.Length = 0;
				sqlWhere.AppendNameIn( MatchFieldIndex.fldMatch, matchIds );

				Match[] matches = MatchOrm.FindAll( dbGa.Orm, null, sqlWhere.ToString(), null, -1 );

				var defaultSqlFragment = new List<string>();

				foreach( Match m in matches )
				{
					for( int batTheBowl = 0;
						batTheBowl < 4;
						batTheBowl++ )
					{
						int teamId = m.GetTeamBattingByInning_Cricket( batTheBowl + 1 );

						// A slot with no team id (zero or negative) gives no fragment.
						if( teamId <= 0 )
							continue;

						// Slots 1-2 map to inning 1 and slots 3-4 to inning 2. For example,
						// batTheBowl 2 asks for slot 3 and gives inning 2.
						int inning = 1 + ( batTheBowl / 2 );

						sqlWhere.Length = 0;
						sqlWhere.AppendNameEqualsValue( TrxCricketFieldIndex.fldMatch, m.MatchId );
						sqlWhere.Append( " AND " );
						sqlWhere.AppendNameEqualsValue( TrxCricketFieldIndex.fldTeamBatting, teamId );
						sqlWhere.Append( " AND " );
						sqlWhere.AppendNameEqualsValue( TrxCricketFieldIndex.fldInning, inning );

						// ToString takes a snapshot before the builder is cleared for the next
						// slot.
						defaultSqlFragment.Add( sqlWhere.ToString() );
					}
				}

				return defaultSqlFragment.ToArray();
			}
			else
			{
				SqlBuilder sqlWhere = dbGa.CreateSqlBuilder();

				// matchIds must not be null here. An empty list gives "1=1" so that the following
				// " AND " filter still forms a valid WHERE.
				if( matchIds.Length == 0 )
					sqlWhere.Append( "1=1" );
				else
					sqlWhere.AppendNameIn( TrxCricketFieldIndex.fldMatch, matchIds );

				return new string[] { sqlWhere.ToString() };
			}
		}

		/// <summary>
		/// With no overall limit the caller's preferred fields are used as they are. With a limit
		/// the order is fixed to date/time, inning and id, and a limit clause is added. When the
		/// last N balls are wanted, every field's direction is flipped so the limit keeps the
		/// latest rows. Example: limit 10, last N: " fldDateTimeStart DESC, fldInning DESC, fldId
		/// DESC" followed by the limit clause.
		/// </summary>
		public static string GetSqlOrderByLimitToFragment( DBDatabase dbGa, IList<CricketPlaylistSqlOrderByField> preferredOrderByFields, bool limitToLastNBallsRatherThanFirst, int overallBallCountLimit )
		{
			var sql = dbGa.CreateSqlBuilder();

			IList<CricketPlaylistSqlOrderByField> clauseFields;

			var endSql = dbGa.CreateSqlBuilder();

			if( overallBallCountLimit == 0 )
			{
				clauseFields = preferredOrderByFields;
			}
			else
			{
				// These fixed fields leave Descending at its default of false, so they sort
				// ascending unless descendingAll flips them.
				clauseFields = new List<CricketPlaylistSqlOrderByField>
				{
					new CricketPlaylistSqlOrderByField{
						FieldName = "fldDateTimeStart"
					},
					new CricketPlaylistSqlOrderByField{
						FieldName = "fldInning"
					},
					new CricketPlaylistSqlOrderByField{
						FieldName = "fldId"
					}
				};

				string limitClause = dbGa.FormatSqlLimitCount( overallBallCountLimit );

				if( !string.IsNullOrEmpty( limitClause ) )
					endSql.Append( " " ).Append( limitClause );
			}

			// Flipping only happens when there is a limit, so limitToLastNBallsRatherThanFirst
			// alone never changes the caller's preferred order.
			bool descendingAll = limitToLastNBallsRatherThanFirst && overallBallCountLimit > 0;

			string sep = " ";

			foreach( var f in clauseFields )
			{
				// Field names are appended as raw text, not through AppendName, so they must
				// already be valid column names for the database.
				sql.Append( sep ).Append( f.FieldName );

				bool descending = f.Descending;

				if( descendingAll )
					descending = !descending;

				if( descending )
					sql.Append( " DESC" );

				sep = ", ";
			}

			// An empty endSql means either no limit was asked for or the database formats no limit
			// clause.
			if( endSql.Length > 0 )
				sql.Append( " " ).Append( endSql.ToString() );

			return sql.ToString();
		}

		/// <summary>
		/// The helpers write into one builder in a fixed order. Because each helper starts with "
		/// AND " or adds nothing, reordering them is harmless except for the first call. The four
		/// temp fragments are spliced in raw between the groups of helpers.
		/// </summary>
		public static string GetSqlTrxFragment( DBDatabase dbGa, CricketPlaylistSqlGenerationParams sqlParams, Events_Cricket cricketEvents,
			string tempFragmnent1, string tempFragmnent2, string tempFragmnent3, string tempFragmnent4 )
		{
			SqlBuilder sqlWhere = dbGa.CreateSqlBuilder();

			// This is the only helper that writes no leading " AND ", so anything placed before it
			// would produce a fragment that starts with a dangling AND.
			SelectEventsSqlHelper.AppendFragment_TrxType( sqlWhere ); // must be first

			SelectEventsSqlHelper.AppendFragment_TeamBatting( sqlWhere, sqlParams.TeamBattingIds );

			SelectEventsSqlHelper.AppendFragment_TeamBowling( sqlWhere, sqlParams.TeamBowlingIds );

			SelectEventsSqlHelper.AppendFragment_Inning( sqlWhere, sqlParams.InningIds );

			SelectEventsSqlHelper.AppendFragment_Day( sqlWhere, sqlParams.DayIds );

			SelectEventsSqlHelper.AppendFragment_Session( sqlWhere, sqlParams.SessionIds );

			SelectEventsSqlHelper.AppendFragment_End( sqlWhere, sqlParams.EndIds );

			SelectEventsSqlHelper.AppendFragment_StrikerNonStriker( sqlWhere, sqlParams.StrikerIds, sqlParams.NonStrikerIds );

			// The striker-hand filter is skipped whenever specific strikers are chosen, and the
			// same applies below to bowler hand and style when bowlers are chosen.
			SelectEventsSqlHelper.AppendFragment_StrikerHand( sqlWhere, sqlParams.StrikerHandIds, sqlParams.StrikerIds );

			SelectEventsSqlHelper.AppendFragment_Bowler( sqlWhere, sqlParams.BowlerIds );

			SelectEventsSqlHelper.AppendFragment_Fielder( sqlWhere, sqlParams.FielderIds );

			// Two separate calls are ANDed, so a row has to match a fielder from each list, and
			// each match may be in any fielder column.
			SelectEventsSqlHelper.AppendFragment_Fielder( sqlWhere, sqlParams.FielderOtherIds );

			SelectEventsSqlHelper.AppendFragment_Runs( sqlWhere, sqlParams.RunIds );

			SelectEventsSqlHelper.AppendFragment_BowlerHand( sqlWhere, sqlParams.BowlerHandIds, sqlParams.BowlerIds );

			SelectEventsSqlHelper.AppendFragment_BowlerStyle( sqlWhere, sqlParams.BowlerStyleIds, sqlParams.BowlerIds );

			SelectEventsSqlHelper.AppendFragment_Extras( sqlWhere, sqlParams.ExtraIds );

			SelectEventsSqlHelper.AppendFragment_StrikerEvents( dbGa, cricketEvents, sqlWhere, sqlParams.StrikerEventIds );

			SelectEventsSqlHelper.AppendFragment_StrokeIntent( sqlWhere, sqlParams.StrokeIntentIds );

			SelectEventsSqlHelper.AppendFragment_StrikerMovement( sqlWhere, sqlParams.StrikerMovementIds );

			SelectEventsSqlHelper.AppendFragment_HitToLengthAndDirections( sqlWhere, " AND ", sqlParams.HitToLengthAndDirectionIds, sqlParams.InterpretAsRightHanded, sqlParams.AllHitToLengthDirectionCount );

			sqlWhere.Append( tempFragmnent1 );

			SelectEventsSqlHelper.AppendFragment_PitchLengthAndDirections( sqlWhere, sqlParams.PitchLengthAndDirectionIds, sqlParams.AllPitchZoneXysByIndex );

			SelectEventsSqlHelper.AppendFragment_BeehiveLengthAndDirections( sqlWhere, sqlParams.BeehiveLengthAndDirectionIds, sqlParams.AllBeehiveZoneXysByIndex );

			sqlWhere.Append( tempFragmnent2 );

			SelectEventsSqlHelper.AppendFragment_BowlerEvents( dbGa, cricketEvents, sqlWhere, sqlParams.BowlerEventIds );

			SelectEventsSqlHelper.AppendFragment_FielderEvents( dbGa, cricketEvents, sqlWhere, sqlParams.FielderEventIds );

			SelectEventsSqlHelper.AppendFragment_KeeperEvents( dbGa, cricketEvents, sqlWhere, sqlParams.KeeperEventIds );

			SelectEventsSqlHelper.AppendFragment_ThrowEvents( dbGa, cricketEvents, sqlWhere, sqlParams.ThrowEventIds );

			SelectEventsSqlHelper.AppendFragment_InjuryEvents( dbGa, cricketEvents, sqlWhere, sqlParams.InjuryEventIds );

			SelectEventsSqlHelper.AppendFragment_Outs( sqlWhere, sqlParams.HowOutIds, sqlParams.BatterOutIds, sqlParams.StrikerIds );

			SelectEventsSqlHelper.AppendFragment_Spells( sqlWhere, sqlParams.Spells );

			sqlWhere.Append( tempFragmnent3 );

			SelectEventsSqlHelper.AppendFragment_OverLimits( sqlWhere, sqlParams.OverLo, sqlParams.OverHi );

			SelectEventsSqlHelper.AppendFragment_OverNumber( sqlWhere, sqlParams.OverNumbers );

			SelectEventsSqlHelper.AppendFragment_BallNumber( sqlWhere, sqlParams.BallNumbers );

			SelectEventsSqlHelper.AppendFragment_DeviationLimits( sqlWhere, sqlParams.DeviationLo, sqlParams.DeviationHi );

			SelectEventsSqlHelper.AppendFragment_SwingLimits( sqlWhere, sqlParams.SwingLo, sqlParams.SwingHi );

			SelectEventsSqlHelper.AppendFragment_SpeedLimits( sqlWhere, sqlParams.SpeedLo, sqlParams.SpeedHi );

			sqlWhere.Append( tempFragmnent4 );

			return sqlWhere.ToString();
		}

		/// <summary>
		/// When no batter-out ids are given but a dismissal kind is, the striker ids are used as
		/// the batter-out filter. If AllOuts is first, any dismissal (how-out id not 0) is accepted
		/// and the rest of the list is ignored. Otherwise each dismissal kind becomes one OR
		/// alternative. StumpedBowled needs a stumping where the bowler and wicket keeper columns
		/// hold the same id. Any other value is mapped through ConvertHowOutToId, which throws for
		/// a value with no case there, including AllOuts in a later position.
		/// </summary>
		private static void AppendFragment_Outs( SqlBuilder sqlWhere, CricketPlaylistSqlHowOutId[] howOutIds, int[] batterOutIds, int[] strikerIds )
		{
			if( batterOutIds == null || batterOutIds.Length == 0 || batterOutIds[ 0 ] <= 0 )
			{
				if( howOutIds != null && howOutIds.Length != 0 && howOutIds[ 0 ] > 0 )
				{
					// Assume that the batter out is the striker
					batterOutIds = strikerIds;
				}
			}

			if( batterOutIds != null && batterOutIds.Length != 0 && batterOutIds[ 0 ] > 0 )
			{
				sqlWhere.Append( " AND " ).AppendNameIn( TrxCricketFieldIndex.fldBatterOut, batterOutIds );
			}

			if( howOutIds != null && howOutIds.Length != 0 && howOutIds[ 0 ] > 0 )
			{
				if( howOutIds[ 0 ] == CricketPlaylistSqlHowOutId.AllOuts )
				{
					sqlWhere.Append( " AND " ).AppendNameNotEqualsValue( TrxCricketFieldIndex.fldHowOutId, 0 );

					return;
				}

				// sep opens the group on the first item and is then cleared; conj adds " OR " from
				// the second item on. An empty sep after the loop means the group was opened.
				string sep = " AND (";
				string conj = "";

				foreach( CricketPlaylistSqlHowOutId howOutId in howOutIds )
				{
					if( howOutId == CricketPlaylistSqlHowOutId.StumpedBowled )
					{
						sqlWhere.Append( sep ).Append( conj );
						{
							sqlWhere.Append( '(' );
							{
								sqlWhere.AppendNameEqualsValue( TrxCricketFieldIndex.fldHowOutId, (int)TrxCricketHowOutId.Stumped );

								sqlWhere.Append( " AND " );

								sqlWhere.AppendName( TrxCricketFieldIndex.fldBowler ).Append( '=' ).AppendName( TrxCricketFieldIndex.fldWicketKeeper ); // bowler = stumper
							}
							sqlWhere.Append( ')' );
						}
					}
					else
					{
						sqlWhere.Append( sep ).Append( conj )
							.AppendNameEqualsValue( TrxCricketFieldIndex.fldHowOutId, (int)ConvertHowOutToId( howOutId ) );
					}

					sep = "";
					conj = " OR ";
				}

				if( sep == "" )
					sqlWhere.Append( ')' );
			}
		}

		/// <summary>
		/// Several filter values share one stored how-out id: CaughtAndBowled and Caught both
		/// become Caught, and the three run-out values become RunOut. A query built through this
		/// mapping cannot tell those values apart.
		/// </summary>
		private static TrxCricketHowOutId ConvertHowOutToId( CricketPlaylistSqlHowOutId howOut )
		{
			switch( howOut )
			{
				case CricketPlaylistSqlHowOutId.NotOut: return TrxCricketHowOutId.NotOut;
				case CricketPlaylistSqlHowOutId.Bowled: return TrxCricketHowOutId.Bowled;
				case CricketPlaylistSqlHowOutId.RetiredHurt: return TrxCricketHowOutId.RetiredHurt;
				case CricketPlaylistSqlHowOutId.Absent: return TrxCricketHowOutId.Absent;
				case CricketPlaylistSqlHowOutId.AbsentInjured: return TrxCricketHowOutId.AbsentInjured;
				case CricketPlaylistSqlHowOutId.CaughtAndBowled: return TrxCricketHowOutId.Caught;
				case CricketPlaylistSqlHowOutId.Caught: return TrxCricketHowOutId.Caught;
				case CricketPlaylistSqlHowOutId.Stumped: return TrxCricketHowOutId.Stumped;
				case CricketPlaylistSqlHowOutId.RunOut: return TrxCricketHowOutId.RunOut;
				case CricketPlaylistSqlHowOutId.RunOutThrowDeflect: return TrxCricketHowOutId.RunOut;
				case CricketPlaylistSqlHowOutId.RunOutThrow: return TrxCricketHowOutId.RunOut;
				case CricketPlaylistSqlHowOutId.HitWicket: return TrxCricketHowOutId.HitWicket;
				case CricketPlaylistSqlHowOutId.TimedOut: return TrxCricketHowOutId.TimedOut;
				case CricketPlaylistSqlHowOutId.Lbw: return TrxCricketHowOutId.Lbw;
				case CricketPlaylistSqlHowOutId.HitBallTwice: return TrxCricketHowOutId.HitBallTwice;
				case CricketPlaylistSqlHowOutId.ObstructedField: return TrxCricketHowOutId.ObstructedField;
				case CricketPlaylistSqlHowOutId.HandledBall: return TrxCricketHowOutId.HandledBall;
				case CricketPlaylistSqlHowOutId.Retired: return TrxCricketHowOutId.Retired;
				default: throw new ArgumentOutOfRangeException( "howOut", "Unexpected how out = " + howOut );
			}
		}

		/// <summary>
		/// A lower limit of zero or less, or an upper limit of zero or less or int.MaxValue, means
		/// no bound on that side. Example: 0 and 20 give only fldOver &lt;= 20.
		/// </summary>
		private static void AppendFragment_OverLimits( SqlBuilder sqlWhere, int overLo, int overHi )
		{
			if( overLo > 0 )
				sqlWhere.Append( " AND " ).AppendNameOpValue( TrxCricketFieldIndex.fldOver, ">=", overLo );

			if( overHi > 0 && overHi < int.MaxValue )
				sqlWhere.Append( " AND " ).AppendNameOpValue( TrxCricketFieldIndex.fldOver, "<=", overHi );
		}

		/// <summary>
		/// Values are matched with IN against the over column, so they must be in the form stored
		/// there.
		/// </summary>
		private static void AppendFragment_OverNumber( SqlBuilder sqlWhere, int[] overNumbers )
		{
			if( overNumbers == null || overNumbers.Length == 0 || overNumbers[ 0 ] == -1 )
				return;

			sqlWhere.Append( " AND " ).AppendNameIn( TrxCricketFieldIndex.fldOver, overNumbers );
		}

		private static void AppendFragment_BallNumber( SqlBuilder sqlWhere, int[] ballNumbers )
		{
			if( ballNumbers == null || ballNumbers.Length == 0 || ballNumbers[ 0 ] == -1 )
				return;

			sqlWhere.Append( " AND " ).AppendNameIn( TrxCricketFieldIndex.fldBallInOver, ballNumbers );
		}

		/// <summary>
		/// The limits are swapped only when the low value is negative and larger than the high one;
		/// for example -0.5 and -1 become -1 to -0.5. double.MinValue and double.MaxValue mean no
		/// bound. Degrees are multiplied by 100 to match the stored hundredths, so 1.25 degrees
		/// becomes 125.
		/// </summary>
		private static void AppendFragment_DeviationLimits( SqlBuilder sqlWhere, double deviationLo, double deviationHi )
		{
			// Users may transpose deviation limits (e.g. -0.5 .. 1)

			if( deviationLo < 0 )
			{
				if( deviationLo > deviationHi )
				{
					double deviationTemp = deviationHi;

					deviationHi = deviationLo;
					deviationLo = deviationTemp;
				}
			}

			// In .NET, double.MinValue is the most negative double, not the smallest positive one,
			// so it works as a "no lower bound" marker.
			if( deviationLo != double.MinValue )
				sqlWhere.AppendAndNameOpValue( TrxCricketFieldIndex.fldMovementOffPitchAngleDegreesX100, ">=", 100.0 * deviationLo ); // stored as hundredths

			if( deviationHi != double.MaxValue && deviationHi < double.MaxValue )
				sqlWhere.AppendAndNameOpValue( TrxCricketFieldIndex.fldMovementOffPitchAngleDegreesX100, "<=", 100.0 * deviationHi ); // stored as hundredths
		}

		/// <summary>
		/// Same rules as AppendFragment_DeviationLimits, applied to movement in the air.
		/// </summary>
		private static void AppendFragment_SwingLimits( SqlBuilder sqlWhere, double swingLo, double swingHi )
		{
			// Users may transpose swing limits (e.g. -1 .. 2)

			if( swingLo < 0 )
			{
				if( swingLo > swingHi )
				{
					double swingTemp = swingHi;

					swingHi = swingLo;
					swingLo = swingTemp;
				}
			}

			if( swingLo != double.MinValue )
				sqlWhere.AppendAndNameOpValue( TrxCricketFieldIndex.fldMovementInAirAngleDegreesX100, ">=", 100.0 * swingLo ); // stored as hundredths

			if( swingHi != double.MaxValue && swingHi < double.MaxValue )
				sqlWhere.AppendAndNameOpValue( TrxCricketFieldIndex.fldMovementInAirAngleDegreesX100, "<=", 100.0 * swingHi ); // stored as hundredths
		}

		/// <summary>
		/// Same rule as the over limits: zero or less, or int.MaxValue for the top, leaves that
		/// side open.
		/// </summary>
		private static void AppendFragment_SpeedLimits( SqlBuilder sqlWhere, int speedLo, int speedHi )
		{
			if( speedLo > 0 )
				sqlWhere.AppendAndNameOpValue( TrxCricketFieldIndex.fldBallSpeed, ">=", speedLo );

			if( speedHi > 0 && speedHi < int.MaxValue )
				sqlWhere.AppendAndNameOpValue( TrxCricketFieldIndex.fldBallSpeed, "<=", speedHi );
		}

		/// <summary>
		/// Each id indexes the zone list directly, from 0, so an id outside the list throws. Each
		/// tuple is (x min, x max, y min, y max) of an inclusive box on the vertical X/Y columns,
		/// and the boxes are ORed inside one group.
		/// </summary>
		private static void AppendFragment_BeehiveLengthAndDirections( SqlBuilder sqlWhere, int[] ids,
			List<Tuple<int, int, int, int>> allBeehiveZoneXysByIndex )
		{
			if( ids == null || ids.Length == 0 || ids[ 0 ] == -1 )
				return;

			string sep = " AND (";
			string conj = "";

			foreach( int id in ids )
			{
				var xys = allBeehiveZoneXysByIndex[ id ];

				sqlWhere.Append( sep );
				sqlWhere.Append( conj );
				sqlWhere.Append( '(' );
				sqlWhere.AppendNameOpValue( TrxCricketFieldIndex.fldVerticalX, ">=", xys.Item1 );
				sqlWhere.Append( " AND " );
				sqlWhere.AppendNameOpValue( TrxCricketFieldIndex.fldVerticalX, "<=", xys.Item2 );
				sqlWhere.Append( " AND " );
				sqlWhere.AppendNameOpValue( TrxCricketFieldIndex.fldVerticalY, ">=", xys.Item3 );
				sqlWhere.Append( " AND " );
				sqlWhere.AppendNameOpValue( TrxCricketFieldIndex.fldVerticalY, "<=", xys.Item4 );
				sqlWhere.Append( ')' );

				conj = " OR ";
				sep = "";
			}

			if( sep == "" )
				sqlWhere.Append( ')' );
		}

		/// <summary>
		/// Same pattern as the beehive zones, but applied to the horizontal X/Y columns.
		/// </summary>
		private static void AppendFragment_PitchLengthAndDirections( SqlBuilder sqlWhere, int[] ids,
			List<Tuple<int, int, int, int>> allPitchZoneXysByIndex )
		{
			if( ids == null || ids.Length == 0 || ids[ 0 ] == -1 )
				return;

			string sep = " AND (";
			string conj = "";

			foreach( int id in ids )
			{
				var xys = allPitchZoneXysByIndex[ id ];

				sqlWhere.Append( sep );
				sqlWhere.Append( conj );
				sqlWhere.Append( '(' );
				sqlWhere.AppendNameOpValue( TrxCricketFieldIndex.fldHorizontalX, ">=", xys.Item1 );
				sqlWhere.Append( " AND " );
				sqlWhere.AppendNameOpValue( TrxCricketFieldIndex.fldHorizontalX, "<=", xys.Item2 );
				sqlWhere.Append( " AND " );
				sqlWhere.AppendNameOpValue( TrxCricketFieldIndex.fldHorizontalY, ">=", xys.Item3 );
				sqlWhere.Append( " AND " );
				sqlWhere.AppendNameOpValue( TrxCricketFieldIndex.fldHorizontalY, "<=", xys.Item4 );
				sqlWhere.Append( ')' );

				conj = " OR ";
				sep = "";
			}

			if( sep == "" )
				sqlWhere.Append( ')' );
		}

		/// <summary>
		/// Every statement keeps only delivery rows of this type.
		/// </summary>
		private static void AppendFragment_TrxType( SqlBuilder sqlWhere )
		{
			sqlWhere.AppendNameEqualsValue( TrxCricketFieldIndex.fldTrxTypeId,
				(int)TrxCricketTypeId.Delivery ); // Actually a delivery of a ball rather than a shot hit.
		}

		private static void AppendFragment_TeamBatting( SqlBuilder sqlWhere, int[] ids )
		{
			if( ids == null || ids.Length == 0 || ids[ 0 ] == -1 )
				return;

			sqlWhere.Append( " AND " ).AppendNameIn( TrxCricketFieldIndex.fldTeamBatting, ids );
		}

		private static void AppendFragment_TeamBowling( SqlBuilder sqlWhere, int[] ids )
		{
			if( ids == null || ids.Length == 0 || ids[ 0 ] == -1 )
				return;

			sqlWhere.Append( " AND " ).AppendNameIn( TrxCricketFieldIndex.fldTeamBowling, ids );
		}

		/// <summary>
		/// Any list of exactly two ids is treated as "both innings" and adds nothing, whatever the
		/// two values are.
		/// </summary>
		private static void AppendFragment_Inning( SqlBuilder sqlWhere, int[] ids )
		{
			if( ids == null || ids.Length == 0 || ids.Length == 2 || ids[ 0 ] == -1 )
				return;

			sqlWhere.Append( " AND " ).AppendNameIn( TrxCricketFieldIndex.fldInning, ids );
		}

		private static void AppendFragment_Day( SqlBuilder sqlWhere, int[] ids )
		{
			if( ids == null || ids.Length == 0 || ids[ 0 ] == -1 )
				return;

			sqlWhere.Append( " AND " ).AppendNameIn( TrxCricketFieldIndex.fldDayId, ids );
		}

		private static void AppendFragment_Spells( SqlBuilder sqlWhere, int[] ids )
		{
			if( ids == null || ids.Length == 0 || ids[ 0 ] == -1 )
				return;

			sqlWhere.Append( " AND " ).AppendNameIn( TrxCricketFieldIndex.fldSpellId, ids );
		}

		private static void AppendFragment_Session( SqlBuilder sqlWhere, int[] ids )
		{
			if( ids == null || ids.Length == 0 || ids[ 0 ] == -1 )
				return;

			sqlWhere.Append( " AND " ).AppendNameIn( TrxCricketFieldIndex.fldSessionNo, ids );
		}

		/// <summary>
		/// An id list counts as unspecified when it is null, empty or has -1 as its first entry;
		/// later entries are not checked.
		/// </summary>
		private static bool IsUnspecified( int[] ids )
		{
			return ids == null
				|| ids.Length == 0
				|| ids[ 0 ] == -1; // unspecified
		}

		/// <summary>
		/// When only one side is given, that column alone is filtered. When both are given, the
		/// pair may appear either way round. Example: strikers [5] and non-strikers [7] give
		/// (striker 5 and non-striker 7) OR (striker 7 and non-striker 5).
		/// </summary>
		private static void AppendFragment_StrikerNonStriker( SqlBuilder sqlWhere, int[] strikerIds, int[] nonStrikerIds )
		{
			if( IsUnspecified( strikerIds )
				&& IsUnspecified( nonStrikerIds ) )
			{
				return;
			}
			else if( IsUnspecified( nonStrikerIds ) )
			{
				sqlWhere.Append( " AND " ).AppendNameIn( TrxCricketFieldIndex.fldStriker, strikerIds );
				return;
			}
			else if( IsUnspecified( strikerIds ) )
			{
				sqlWhere.Append( " AND " ).AppendNameIn( TrxCricketFieldIndex.fldNonStriker, nonStrikerIds );
				return;
			}

			// (Striker in A and NonStriker in B) or (Striker in B and NonStriker in A)
			sqlWhere.Append( " AND " ).Append( '(' );

			sqlWhere.Append( '(' ).AppendNameIn( TrxCricketFieldIndex.fldStriker, strikerIds )
				.Append( " AND " ).AppendNameIn( TrxCricketFieldIndex.fldNonStriker, nonStrikerIds ).Append( ')' );

			sqlWhere.Append( " OR " );

			sqlWhere.Append( '(' ).AppendNameIn( TrxCricketFieldIndex.fldStriker, nonStrikerIds )
				.Append( " AND " ).AppendNameIn( TrxCricketFieldIndex.fldNonStriker, strikerIds ).Append( ')' );

			sqlWhere.Append( ')' );
		}

		private static void AppendFragment_Bowler( SqlBuilder sqlWhere, int[] ids )
		{
			if( IsUnspecified( ids ) )
				return;

			sqlWhere.Append( " AND " ).AppendNameIn( TrxCricketFieldIndex.fldBowler, ids );
		}

		/// <summary>
		/// A row matches when any of the fielder id columns listed in the metadata holds one of the
		/// ids.
		/// </summary>
		private static void AppendFragment_Fielder( SqlBuilder sqlWhere, int[] ids )
		{
			if( IsUnspecified( ids ) )
				return;

			sqlWhere.Append( " AND " ).Append( '(' );

			string conj = string.Empty;
			var trxFields = TrxCricketMetadata.Invariant.Fields;

			foreach( var index in TrxCricketMetadata.FielderIdFieldIndexes )
			{
				sqlWhere.Append( conj )
					.AppendNameIn( trxFields[ (int)index ].Name, ids );

				conj = " OR ";
			}

			sqlWhere.Append( ')' );
		}

		private static void AppendFragment_End( SqlBuilder sqlWhere, TrxCricketEndId[] endIds )
		{
			// An end id of 0 means unspecified. Only North and South add conditions; other
			// values still close the bracket.
			if( endIds == null || endIds.Length == 0 || (byte)endIds[ 0 ] <= 0 )
				return;

			string sep = " AND (";
			string conj = "";

			foreach( TrxCricketEndId endId in endIds )
			{
				switch( endId )
				{
					case TrxCricketEndId.North:
					case TrxCricketEndId.South:
						sqlWhere.Append( sep ).Append( conj )
							.AppendNameEqualsValue( TrxCricketFieldIndex.fldEndId, (int)endId );
						break;
				}

				sep = "";
				conj = " OR ";
			}

			if( sep == "" )
				sqlWhere.Append( ')' );
		}

		/// <summary>
		/// If Ignore is first, nothing is added. Otherwise each entry becomes one OR alternative.
		/// AllRuns and Ignore in later positions add nothing. Boundary tests the boundary field
		/// against true. Runs0 means zero bat runs that were not a boundary. Runs1 to Runs6 compare
		/// the exact bat run count. SixPlusWickets means a batter was out. Any other value means
		/// more than 6 bat runs. A list of only AllRuns leaves the group unopened and adds nothing.
		/// </summary>
		private static void AppendFragment_Runs( SqlBuilder sqlWhere, CricketRunId[] runIds )
		{
			if( runIds == null || runIds.Length == 0 || runIds[ 0 ] == CricketRunId.Ignore )
				return;

			string sep = " AND (";
			string conj = "";

			foreach( CricketRunId runId in runIds )
			{
				switch( runId )
				{
					case CricketRunId.Ignore: continue;
					case CricketRunId.AllRuns: continue;

					case CricketRunId.Boundary:
						sqlWhere.Append( sep ).Append( conj )
							.AppendNameEqualsValue( TrxCricketFieldIndex.fldBoundaryTypeId, true );
						sep = "";
						conj = " OR ";
						continue;

					case CricketRunId.Runs0:
						sqlWhere.Append( sep ).Append( conj ).Append( '(' );
						{
							sqlWhere.AppendNameEqualsValue( TrxCricketFieldIndex.fldBatRunCount, 0 );
							sqlWhere.Append( " AND " );
							sqlWhere.AppendNameNotEqualsValue( TrxCricketFieldIndex.fldBoundaryTypeId, true );
						}
						sqlWhere.Append( ')' );

						sep = "";
						conj = " OR ";
						continue;

					case CricketRunId.Runs1:
					case CricketRunId.Runs2:
					case CricketRunId.Runs3:
					case CricketRunId.Runs4:
					case CricketRunId.Runs5:
					case CricketRunId.Runs6:
						sqlWhere.Append( sep ).Append( conj )
							.AppendNameEqualsValue( TrxCricketFieldIndex.fldBatRunCount, CricketCore.ConvertRunValueToInt( runId ) );
						sep = "";
						conj = " OR ";
						continue;

					default:
						sqlWhere.Append( sep ).Append( conj )
							.AppendNameOpValue( TrxCricketFieldIndex.fldBatRunCount, '>', 6 );
						sep = "";
						conj = " OR ";
						continue;

					case CricketRunId.SixPlusWickets:
						sqlWhere.Append( sep ).Append( conj )
							.AppendNameOpValue( TrxCricketFieldIndex.fldBatterOut, '>', 0 );
						sep = "";
						conj = " OR ";
						continue;
				}
			}

			if( sep == "" )
				sqlWhere.Append( ')' );
		}

		/// <summary>
		/// A list whose first entry is AllCombined adds nothing. So does any case where specific
		/// strikers were chosen.
		/// </summary>
		private static void AppendFragment_StrikerHand( SqlBuilder sqlWhere, Laterality[] ids, int[] strikerIds )
		{
			if( ids == null || ids.Length == 0 || ids[ 0 ] == Laterality.AllCombined || ( strikerIds != null && strikerIds.Length != 0 && strikerIds[ 0 ] != -1 ) )
				return;

			sqlWhere.Append( " AND " ).AppendNameIn<Laterality>( TrxCricketFieldIndex.fldStrikerHandId, ids );
		}

		private static void AppendFragment_BowlerHand( SqlBuilder sqlWhere, Laterality[] ids, int[] bowlerIds )
		{
			if( ids == null || ids.Length == 0 || ids[ 0 ] == Laterality.AllCombined || ( bowlerIds != null && bowlerIds.Length != 0 && bowlerIds[ 0 ] != -1 ) )
				return;

			sqlWhere.Append( " AND " ).AppendNameIn<Laterality>( TrxCricketFieldIndex.fldBowlerHandId, ids );
		}

		private static void AppendFragment_BowlerStyle( SqlBuilder sqlWhere, int[] ids, int[] bowlerIds )
		{
			if( ids == null || ids.Length == 0 || ids[ 0 ] == -1 || ( bowlerIds != null && bowlerIds.Length != 0 && bowlerIds[ 0 ] != -1 ) )
				return;

			sqlWhere.Append( " AND " ).AppendNameIn( TrxCricketFieldIndex.fldBowlerStyleId, ids );
		}

		/// <summary>
		/// If Ignore appears anywhere in the list, no extras filter is added.
		/// </summary>
		private static void AppendFragment_Extras( SqlBuilder sqlWhere, CricketExtraId[] ids )
		{
			if( ids == null || ids.Length == 0 || ids.Contains( CricketExtraId.Ignore ) )
				return;

			string sep = " AND (";

			// NoExtras takes precedence over every other entry and requires all five extra counts
			// to be zero. AllExtras means any extra and likewise ignores the rest.
			if( ids.Contains( CricketExtraId.NotAnExtra ) ) // No extras at all
			{
				sqlWhere.Append( sep ).AppendNameEqualsValue( TrxCricketFieldIndex.fldByeRunCount, 0 );
				sqlWhere.Append( " AND " ).AppendNameEqualsValue( TrxCricketFieldIndex.fldWideRunCount, 0 );
				sqlWhere.Append( " AND " ).AppendNameEqualsValue( TrxCricketFieldIndex.fldNoBallRunCount, 0 );
				sqlWhere.Append( " AND " ).AppendNameEqualsValue( TrxCricketFieldIndex.fldLegByeRunCount, 0 );
				sqlWhere.Append( " AND " ).AppendNameEqualsValue( TrxCricketFieldIndex.fldPenaltyRunCount, 0 );
				sep = "";
			}
			else if( ids.Contains( CricketExtraId.AllExtras ) ) // Any extra
			{
				sqlWhere.Append( sep ).AppendNameOpValue( TrxCricketFieldIndex.fldByeRunCount, '>', 0 );
				sqlWhere.Append( " OR " ).AppendNameOpValue( TrxCricketFieldIndex.fldWideRunCount, '>', 0 );
				sqlWhere.Append( " OR " ).AppendNameOpValue( TrxCricketFieldIndex.fldNoBallRunCount, '>', 0 );
				sqlWhere.Append( " OR " ).AppendNameOpValue( TrxCricketFieldIndex.fldLegByeRunCount, '>', 0 );
				sqlWhere.Append( " OR " ).AppendNameOpValue( TrxCricketFieldIndex.fldPenaltyRunCount, '>', 0 );
				sep = "";
			}
			else
			{
				string conj = "";

				foreach( CricketExtraId id in ids )
				{
					switch( id )
					{
						case CricketExtraId.Byes:
							sqlWhere.Append( sep ).Append( conj )
								.AppendNameOpValue( TrxCricketFieldIndex.fldByeRunCount, '>', 0 );
							break;

						case CricketExtraId.Wides:
							sqlWhere.Append( sep ).Append( conj )
								.AppendNameOpValue( TrxCricketFieldIndex.fldWideRunCount, '>', 0 );
							break;

						case CricketExtraId.NoBalls:
							sqlWhere.Append( sep ).Append( conj )
								.AppendNameOpValue( TrxCricketFieldIndex.fldNoBallRunCount, '>', 0 );
							break;

						case CricketExtraId.LegByes:
							sqlWhere.Append( sep ).Append( conj )
								.AppendNameOpValue( TrxCricketFieldIndex.fldLegByeRunCount, '>', 0 );
							break;

						case CricketExtraId.PenaltyRuns:
							sqlWhere.Append( sep ).Append( conj )
								.AppendNameOpValue( TrxCricketFieldIndex.fldPenaltyRunCount, '>', 0 );
							break;
					}

					sep = "";
					conj = " OR ";
				}
			}

			if( sep == "" )
				sqlWhere.Append( ')' );
		}

		/// <summary>
		/// A single value is written as an equality test and several values as an IN list; both
		/// forms accept the same rows.
		/// </summary>
		private static void AppendFragment_StrikerMovement( SqlBuilder sqlWhere, TrxCricketStrikerMovementId[] ids )
		{
			if( ids == null || ids.Length == 0 )
				return;

			if( ids.Length == 1 )
				sqlWhere.AppendAndNameEqualsValue( TrxCricketFieldIndex.fldStrikerMovementId, ids[ 0 ] );
			else
				sqlWhere.AppendAndNameIn( TrxCricketFieldIndex.fldStrikerMovementId, ids );
		}

		private static void AppendFragment_StrokeIntent( SqlBuilder sqlWhere, TrxCricketStrokeIntentId[] ids )
		{
			if( ids == null || ids.Length == 0 )
				return;

			if( ids.Length == 1 )
				sqlWhere.AppendAndNameEqualsValue( TrxCricketFieldIndex.fldStrokeIntent, ids[ 0 ] );
			else
				sqlWhere.AppendAndNameIn( TrxCricketFieldIndex.fldStrokeIntent, ids );
		}

		/// <summary>
		/// Striker event id 30 is matched as "any dismissal" (how-out id not 0) instead of through
		/// the event table. Events whose field name is "-" are skipped. The two injury-related
		/// striker events also add the matching injury event as an extra OR alternative, so both
		/// ways of recording an injury are found.
		/// </summary>
		private static void AppendFragment_StrikerEvents( DBDatabase dbGa, Events_Cricket eventsCricket, SqlBuilder sqlWhere, int[] ids )
		{
			if( IsUnspecified( ids ) )
				return;

			string sep = " AND (";
			string conj = "";

			foreach( int esId in ids )
			{
				if( esId == 30 )
				{
					sqlWhere.Append( sep ).Append( conj )
						.AppendNameNotEqualsValue( TrxCricketFieldIndex.fldHowOutId, 0 );

					sep = "";
					conj = " OR ";
				}
				else
				{
					EventCricket esEvent = eventsCricket.EventById( EventCricketType.Striker, esId );

					if( esEvent.DBFieldName != "-" ) // Not placeholder
					{
						sqlWhere.Append( sep ).Append( conj );

						AppendEventCondition( dbGa, sqlWhere, esEvent );

						sep = "";
						conj = " OR ";
					}
				}

				// ... Additional Striker Events field could also contain Injury Events, I think

				InjuryEventId? equivInjuryId;

				if( esId == (int)StrikerEventId.InjuredByBowledBall ) // Bowler's Fault
					equivInjuryId = InjuryEventId.BowlerFaultInjuryByBowling;

				else if( esId == (int)StrikerEventId.InjuredNotByBowledBall ) // Other's Fault
					equivInjuryId = InjuryEventId.OtherFaultInjury;

				else
					equivInjuryId = null;

				// The injury alternative is added after the striker condition inside the same OR
				// group.
				if( equivInjuryId != null )
				{ // Hurts even when missed ball
					EventCricket injuryEvent = eventsCricket.EventById( EventCricketType.Injury, (int)equivInjuryId.Value );

					if( injuryEvent.DBFieldName != "-" )
					{
						sqlWhere.Append( sep ).Append( conj );
						AppendEventCondition( dbGa, sqlWhere, injuryEvent );

						sep = "";
						conj = " OR ";
					}
				}
			}

			// If every id was a placeholder, no group was opened and nothing is written.
			if( sep == "" )
				sqlWhere.Append( ')' );
		}

		/// <summary>
		/// Each bowler event id adds one OR alternative through AppendEventCondition; events whose
		/// field name is "-" add nothing.
		/// </summary>
		private static void AppendFragment_BowlerEvents( DBDatabase dbGa, Events_Cricket eventsCricket, SqlBuilder sqlWhere, int[] ids )
		{
			if( IsUnspecified( ids ) )
				return;

			string sep = " AND (";
			string conj = "";

			foreach( int espId in ids )
			{
				{
					EventCricket espEvent = eventsCricket.EventById( EventCricketType.Bowler, espId );

					if( espEvent.DBFieldName != "-" ) // not placeholder
					{
						sqlWhere.Append( sep ).Append( conj );

						AppendEventCondition( dbGa, sqlWhere, espEvent );

						sep = "";
						conj = " OR ";
					}
				}
			}

			if( sep == "" )
				sqlWhere.Append( ')' );
		}

		/// <summary>
		/// Fielder events are per-fielder, so AppendEventCondition ORs each of them across every
		/// fielder event mask column.
		/// </summary>
		private static void AppendFragment_FielderEvents( DBDatabase dbGa, Events_Cricket eventsCricket, SqlBuilder sqlWhere, int[] ids )
		{
			if( IsUnspecified( ids ) )
				return;

			string sep = " AND (";
			string conj = "";

			foreach( int effId in ids )
			{
				{
					EventCricket effEvent = eventsCricket.EventById( EventCricketType.Fielder, effId );

					if( effEvent.DBFieldName != "-" ) // not placeholder
					{
						sqlWhere.Append( sep ).Append( conj );

						AppendEventCondition( dbGa, sqlWhere, effEvent );

						sep = "";
						conj = " OR ";
					}
				}
			}

			if( sep == "" )
				sqlWhere.Append( ')' );
		}

		/// <summary>
		/// Same pattern as bowler events, using the throw event table.
		/// </summary>
		private static void AppendFragment_ThrowEvents( DBDatabase dbGa, Events_Cricket eventsCricket, SqlBuilder sqlWhere, int[] ids )
		{
			if( IsUnspecified( ids ) )
				return;

			string sep = " AND (";
			string conj = "";

			foreach( int esId in ids )
			{
				{
					EventCricket esEvent = eventsCricket.EventById( EventCricketType.Throw, esId );

					if( esEvent.DBFieldName != "-" ) // not placeholder
					{
						sqlWhere.Append( sep ).Append( conj );

						AppendEventCondition( dbGa, sqlWhere, esEvent );

						sep = "";
						conj = " OR ";
					}
				}
			}

			if( sep == "" )
				sqlWhere.Append( ')' );
		}

		/// <summary>
		/// If -1 appears anywhere in the list, the list is replaced with every injury event id in
		/// index order, and placeholders are then skipped one by one. As with striker events, the
		/// two injury ids that have a striker equivalent also add that striker event as an OR
		/// alternative.
		/// </summary>
		private static void AppendFragment_InjuryEvents( DBDatabase dbGa, Events_Cricket eventsCricket, SqlBuilder sqlWhere, int[] ids )
		{
			if( ids == null || ids.Length == 0 || ids[ 0 ] == IgnoreInjuriesFakeEventId )
				return;

			if( Array.IndexOf( ids, -1 ) >= 0 ) // Unknown selected
			{
				// The new list takes all ids from the event table, so the other selected ids are
				// covered as well.
				int count = eventsCricket.CountByType( EventCricketType.Injury );
				var idsNew = new int[ count ];
				for( int index = 0; index < count; index++ )
				{
					var eventCricket = eventsCricket.EventByIndex( EventCricketType.Injury, index );
					idsNew[ index ] = eventCricket.EventId;
				}

				ids = idsNew;
			}

			const string unspecifiedFieldName = "-";

			string sep = " AND (";
			string conj = "";

			foreach( int ieId in ids )
			{
				EventCricket ieEvent = eventsCricket.EventById( EventCricketType.Injury, ieId );

				if( ieEvent.DBFieldName != unspecifiedFieldName ) // not placeholder
				{
					sqlWhere.Append( sep ).Append( conj );

					AppendEventCondition( dbGa, sqlWhere, ieEvent );

					sep = "";
					conj = " OR ";
				}

				// ... Additional Injury Events field could also contain Striker Events, I think

				StrikerEventId? equivStrikerId;

				if( ieId == (int)InjuryEventId.BowlerFaultInjuryByBowling )
				{
					equivStrikerId = StrikerEventId.InjuredByBowledBall;
				}
				else if( ieId == (int)InjuryEventId.OtherFaultInjury )
				{ // hurts even when missed
					equivStrikerId = StrikerEventId.InjuredNotByBowledBall;
				}
				else
				{
					equivStrikerId = null;
				}

				if( equivStrikerId != null )
				{
					EventCricket equivStrikerEvent = eventsCricket.EventById(
						EventCricketType.Striker, (int)equivStrikerId.Value );

					if( equivStrikerEvent.DBFieldName != unspecifiedFieldName ) // not placeholder
					{
						sqlWhere.Append( sep ).Append( conj );

						AppendEventCondition( dbGa, sqlWhere, equivStrikerEvent );

						sep = "";
						conj = " OR ";
					}
				}
			}

			if( sep == "" )
				sqlWhere.Append( ')' );
		}

		/// <summary>
		/// Keeper ids use the event table, except for KEventOffsideFakeId, which adds a "bit not
		/// set" test on the first fielder event mask column.
		/// </summary>
		private static void AppendFragment_KeeperEvents( DBDatabase dbGa, Events_Cricket eventsCricket, SqlBuilder sqlWhere, int[] ids )
		{
			if( IsUnspecified( ids ) )
				return;

			string sep = " AND (";
			string conj = "";

			foreach( int esId in ids )
			{
				if( esId == KEventOffsideFakeId ) // Offside
				{
					EventCricket esEvent = eventsCricket.EventById( EventCricketType.Keeper, 50 ); // Offside bittage

					// The first entry of FielderEventMaskFieldIndexes is used as the keeper's
					// event column here.
					int keeperEventMaskFieldIndex = (int)TrxCricketMetadata.FielderEventMaskFieldIndexes[ 0 ];
					string keeperEventsFieldName = TrxCricketMetadata.Invariant.Fields[ keeperEventMaskFieldIndex ].Name; // bittage

					sqlWhere.Append( sep ).Append( conj );

					// The mask comes from keeper event 50, and eventIsSet false makes the test
					// compare against 0.
					AppendEventCondition( dbGa, sqlWhere, keeperEventsFieldName, esEvent.DBFieldInt32Mask, false ); // NOT OF BIT

					sep = "";
					conj = " OR ";
				}
				else
				{
					EventCricket esEvent = eventsCricket.EventById( EventCricketType.Keeper, esId );

					if( esEvent.DBFieldName != "-" ) // not placeholder
					{
						sqlWhere.Append( sep ).Append( conj );

						AppendEventCondition( dbGa, sqlWhere, esEvent );

						sep = "";
						conj = " OR ";
					}
				}
			}

			if( sep == "" )
				sqlWhere.Append( ')' );
		}

		/// <summary>
		/// For a per-fielder event type, the mask test is repeated for each fielder event mask
		/// column and joined with OR, so any fielder who has the bit matches. Other events test
		/// their own column. The OR chain has no brackets of its own and relies on the group opened
		/// by the caller.
		/// </summary>
		public static void AppendEventCondition( DBDatabase dbGa, SqlBuilder sql, EventCricket eventCricket )
		{
			if( Events_Cricket.EventTypeIsPerFielder( eventCricket.EventType ) )
			{
				var trxFields = TrxCricketMetadata.Invariant.Fields;
				string conj = string.Empty;

				foreach( var index in TrxCricketMetadata.FielderEventMaskFieldIndexes )
				{
					sql.Append( conj );
					AppendEventCondition( dbGa, sql, trxFields[ (int)index ].Name, eventCricket.DBFieldInt32Mask, true ); // has the bit?

					conj = " OR ";
				}
			}
			else
			{

				AppendEventCondition( dbGa, sql, eventCricket.DBFieldName, eventCricket.DBFieldInt32Mask, true ); // has the bit?
			}
		}

		/// <summary>
		/// A mask of 0 marks a plain column, which is compared with eventIsSet as a boolean value.
		/// Otherwise the column is ANDed bitwise with the mask and compared with the mask (set) or
		/// with 0 (not set). Example: mask 4 gives (field &amp; 4)=4. With a mask of several bits,
		/// "set" requires all of those bits.
		/// </summary>
		public static void AppendEventCondition( DBDatabase dbGa, SqlBuilder sql, string eventDBFieldName, int eventDBFieldMask, bool eventIsSet )
		{
			if( eventDBFieldMask == 0 ) // Not a Bit mask
			{
				sql.Append( eventDBFieldName ).Append( '=' ).AppendValue( eventIsSet );
				return;
			}

			// The mask goes through a separate builder so that it is formatted as a value by the
			// database before being passed to FormatSqlBitwiseAnd.
			SqlBuilder sqlBit = dbGa.CreateSqlBuilder();
			sqlBit.AppendValue( eventDBFieldMask );
			string sqlBitExprStr = sqlBit.ToString();

			sql
				.Append( '(' )
				.Append( dbGa.FormatSqlBitwiseAnd( eventDBFieldName, sqlBitExprStr ) )
				.Append( ")=" );

			if( eventIsSet )
				sql.AppendValue( eventDBFieldMask );
			else
				sql.AppendValue( 0 );
		}
	}
}

/*
 * Gives each known code type a fixed numeric id, each one the constant
 * GACodeKnownId_DBParams.UsePools multiplied by its own index. Every member is a constant
 * expression of that one field, so the ids stay distinct only while UsePools is nonzero, and
 * UsePools times 39 must fit in an int or the constant expression fails to compile.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	/// <summary>
	/// Ids are UsePools (1) times N, so each value equals N. The multipliers 27 and 28 are skipped.
	/// </summary>
	public enum GACodeTypeKnownId
	{
		/// <summary>
		/// Changing UsePools would change every code type id here.
		/// </summary>
		Cricket_BatterType_Deprecated						=	GACodeKnownId_DBParams.UsePools	,
		/// <summary>
		/// From here the indexes rise by one per member. Duplicate values would still compile, but
		/// converting such a value back to a name could then give either member.
		/// </summary>
		Cricket_BowlerType_Deprecated						=	GACodeKnownId_DBParams.UsePools	*2,
		Cricket_MatchLength									=	GACodeKnownId_DBParams.UsePools	*3,
		Cricket_OutfieldCondition							=	GACodeKnownId_DBParams.UsePools	*4,
		Cricket_PitchCondition								=	GACodeKnownId_DBParams.UsePools	*5,
		GroundCondition										=	GACodeKnownId_DBParams.UsePools	*6,
		WeatherCondition									=	GACodeKnownId_DBParams.UsePools	*7,
		DBParameters										=	GACodeKnownId_DBParams.UsePools	*8,
		FieldShapes											=	GACodeKnownId_DBParams.UsePools	*9,
		Cricket_Hand										=	GACodeKnownId_DBParams.UsePools	*10,
		Cricket_BowlingStyle								=	GACodeKnownId_DBParams.UsePools	*11,
		MatchRules											=	GACodeKnownId_DBParams.UsePools	*12,
		Gender												=	GACodeKnownId_DBParams.UsePools	*13,
		Cricket_StrikerMovement								=	GACodeKnownId_DBParams.UsePools	*14,
		WindCondition										=	GACodeKnownId_DBParams.UsePools	*15,
		BallType											=	GACodeKnownId_DBParams.UsePools	*16,
		/// <summary>
		/// The day and night defaults are separate code types, differing only in their indexes 17
		/// and 18.
		/// </summary>
		Cricket_DayMatchTimeStartEndDefaults				=	GACodeKnownId_DBParams.UsePools	*17,
		Cricket_NightMatchTimeStartEndDefaults				=	GACodeKnownId_DBParams.UsePools	*18,
		VideoFileNameNamingConvention						=	GACodeKnownId_DBParams.UsePools	*19,
		Cricket_Temperature									=	GACodeKnownId_DBParams.UsePools	*20,
		Cricket_Humidity									=	GACodeKnownId_DBParams.UsePools	*21,
		Cricket_CloudCover									=	GACodeKnownId_DBParams.UsePools	*22,
		Cricket_CloudColor									=	GACodeKnownId_DBParams.UsePools	*23,
		Cricket_Stroke										=	GACodeKnownId_DBParams.UsePools	*24,
		Hemisphere											=	GACodeKnownId_DBParams.UsePools	*25,
		Cricket_ShotQuality									=	GACodeKnownId_DBParams.UsePools	*26,
		/// <summary>
		/// The next id after Cricket_ShotQuality (26) is 29.
		/// </summary>
		Cricket_DeliveryLine								=	GACodeKnownId_DBParams.UsePools	*29,
		/// <summary>
		/// After the gap, the indexes are again consecutive, from 29 up to 39.
		/// </summary>
		Cricket_DeliveryLength								=	GACodeKnownId_DBParams.UsePools	*30,
		PlayerClassification								=	GACodeKnownId_DBParams.UsePools	*31,
		Broadcaster											=	GACodeKnownId_DBParams.UsePools	*32,
		Cricket_FielderLocation								=	GACodeKnownId_DBParams.UsePools	*33,
		MatchClassification									=	GACodeKnownId_DBParams.UsePools	*34,
		Cricket_StrokeIntent								=	GACodeKnownId_DBParams.UsePools	*35,
		Cricket_MatchTimeOfDay								=	GACodeKnownId_DBParams.UsePools	*36,
		Cricket_MatchCodingState							=	GACodeKnownId_DBParams.UsePools	*37,
		InjuryGrade											=	GACodeKnownId_DBParams.UsePools	*38,
		/// <summary>
		/// PlayerCondition has the highest index, 39, so 40 is the next unused index above it, and
		/// 27 and 28 are also unused.
		/// </summary>
		PlayerCondition										=	GACodeKnownId_DBParams.UsePools	*39
	}
}

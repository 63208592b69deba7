using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	/// <summary>
	/// The hundreds digit groups the ball maker, the tens digit the colour (1, 2, 3), and the units
	/// digit the 156g (0) or 142g (1) weight. Kookaburra 212 and 213 extend the red group.
	/// </summary>
	public enum GACodeKnownId_BallType_Cricket
	{
		/// <summary>
		/// The trailing comments list value, colour and maker.
		/// </summary>
		Unknown								=	GACodeKnownId_Gender.Unknown,								//	28	:	Unknown			:	Unknown
		
		DukesRed156g						=	110,						//	110	:	Red				:	Dukes
		DukesRed142g						=	111,						//	111	:	Red				:	Dukes

		DukesWhite156g						=	120,						//	120	:	White			:	Dukes
		DukesWhite142g						=	121,						//	121	:	White			:	Dukes

		DukesPink156g						=	130,						//	130	:	Pink			:	Dukes
		DukesPink142g						=	131,						//	131	:	Pink			:	Dukes

		KookaburraRed156g					=	210,						//	210	:	Red				:	Kookaburra
		KookaburraRed142g					=	211,						//	211	:	Red				:	Kookaburra
		KookaburraRed2019_156g				=	212,						//	212	:	Red 2019		:	Kookaburra
		KookaburraRed2019_142g				=	213,						//	213	:	Red 2019		:	Kookaburra

		KookaburraWhite156g					=	220,						//	220	:	White			:	Kookaburra
		KookaburraWhite142g					=	221,						//	221	:	White			:	Kookaburra

		KookaburraPink156g					=	230,						//	230	:	Pink			:	Kookaburra
		KookaburraPink142g					=	231,						//	231	:	Pink			:	Kookaburra

		SGRed156g							=	310,						//	310	:	Red				:	SG
		SGRed142g							=	311,						//	311	:	Red				:	SG

		SGWhite156g							=	320,						//	320	:	White			:	SG
		SGWhite142g							=	321,						//	321	:	White			:	SG

		SGPink156g							=	330,						//	330	:	Pink			:	SG
		SGPink142g							=	331,						//	331	:	Pink			:	SG

		OtherRed156g						=	410,						//	410	:	Red				:	Other
		OtherRed142g						=	411,						//	411	:	Red				:	Other
		
		OtherWhite156g						=	420,						//	420	:	White			:	Other
		OtherWhite142g						=	421,						//	421	:	White			:	Other
		
		OtherPink156g						=	430,						//	430	:	Pink			:	Other
		OtherPink142g						=	431,						//	431	:	Pink			:	Other
		
		/// <summary>
		/// Blind (500) lies outside all the maker groups.
		/// </summary>
		Blind								=	500						//	500
	}
}

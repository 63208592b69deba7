/*
 * Lays out a cricket pitch map as a grid of eight columns by 22 rows scaled into a pixel box,
 * draws its background markings, balls with shot lines and zone value maps onto an IDrawCanvas,
 * and converts between pitch millimetres, canvas positions and zone numbers. The constructor
 * computes everything once: a pixels-per-millimetre scale, two grids (the supplied or default
 * layout with columns reversed for left-handers, and the unreversed default layout) and the pitch
 * origin, and later calls read these results. Markings, stumps, balls and shot lines go through
 * four static helpers that rotate coordinates 180 degrees when the striker is not at the top. Grid
 * cells, borders and zone maps go straight to the canvas without that rotation. A zone number is
 * row index times column count plus column index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DalneTor.Drawing;

namespace DalneTor.Drawing.Cricket
{
	/// <summary>
	/// Apart from the stump colour, every field is a constant or is set in the constructor and only
	/// read afterwards, so one instance can draw many balls and zone maps for the same size and
	/// orientation.
	/// </summary>
	public sealed class PitchImpact
	{
		private const string _zoneTextFontName = "Arial";
		/// <summary>
		/// Besides setting the zone and distance text size, this value is the loop bound for the
		/// distance ticks in DrawMarkers, so changing it also changes which rows get labels.
		/// </summary>
		private const int _zoneTextFontSize = 14;
		private readonly float _sizeWidth;
		/// <summary>
		/// Canvas pixels per millimetre across the pitch, always _widthToLengthRatio (2) times
		/// _relativeMillimetreY.
		/// </summary>
		private readonly float _relativeMillimetreX;
		private readonly float _relativeMillimetreY;
		/// <summary>
		/// When set, the actual column widths are stored in reverse order and the zone lookups
		/// reverse the column index back, so a zone number refers to the same data column for
		/// either hand.
		/// </summary>
		private readonly bool _isLeftHand;
		/// <summary>
		/// When false, the drawing helpers rotate every shape 180 degrees about the grid's right
		/// and bottom edges, and GetPitchXAndYInternal inverts that rotation.
		/// </summary>
		private readonly bool _strikerAtTop;
		private const float _newOvalEccentricity = 1.3f;
		private const float _widthToLengthRatio = 2f;
		/// <summary>
		/// Serves as the thickness of the crease rectangles and leg stump marks, and as the width
		/// of the vertical crease strips.
		/// </summary>
		private const int _creaseWidthMillimetres = 50;
		private const int _battingCreaseDepthMillimetres = 1220;
		/// <summary>
		/// Canvas x of the pitch origin, from which ball positions are measured; it is the centre
		/// of the default columns.
		/// </summary>
		private readonly float _originLocationX;
		/// <summary>
		/// Canvas y of the pitch origin, which is the bottom of default row 0 and the top of
		/// default row 1.
		/// </summary>
		private readonly float _originLocationY;
		private readonly bool _show5Metreline;
		private int _stumpColorArgb;
		/// <summary>
		/// Because this is zero, MapRowTopsUIToData returns the input values unchanged.
		/// </summary>
		private const float TopToUITranslateMillimetres = 0f;

		// column lefts and widths extracted from FrmPitchMap::Form_Load
		private readonly float[] _colWidths = new float[8];
		/// <summary>
		/// Sized for eight columns here and not reallocated by the constructor, which fills it in
		/// place; the column lookups and zone numbers assume this length.
		/// </summary>
		private readonly float[] _colLefts = new float[8];
		// row heights and tops extracted from FrmPitchMap::Form_Load
		private readonly float[] _rowHeights = new float[22];
		/// <summary>
		/// Sized for 22 rows here and filled in place by the constructor, giving GetZoneCount 8 *
		/// 22 = 176 zones.
		/// </summary>
		private readonly float[] _rowTops = new float[22];

		/// <summary>
		/// These default arrays are always built from the default millimetre layout and never
		/// reversed, so markings, stumps and balls keep a fixed position even when custom widths or
		/// a left-hander reorder the actual grid.
		/// </summary>
		private readonly float[] _defaultColWidths = new float[8];
		private readonly float[] _defaultColLefts = new float[8];
		private readonly float[] _defaultRowHeights = new float[22];
		private readonly float[] _defaultRowTops = new float[22];

		/// <summary>
		/// Takes the canvas box (location and size in pixels) and optional column widths and row
		/// heights in millimetres. It derives the scale, both grids and the origin, and every
		/// method depends on the state it sets.
		/// </summary>
		public PitchImpact(
							float locationX,
							float locationY,
							float sizeWidth,
							float sizeHeight,
							bool isLeftHand,
							bool strikerAtTop,
							bool show5metreline,
							int stumpColorArgb,
							float[] colWidthsMms,
							float[] rowHeightsMms)
		{
			// l and t are the canvas left and top, and they become the first column left and first
			// row top of both grids.
			float l = locationX;
			float t = locationY;
			_sizeWidth = sizeWidth;

			//	NOTE:	it's terminology exercise really, a strikerAtEnd would mean it's mirrored while 
			//			a striker at top shows the usual default diagram, just we've got inversion to link to metadata facility.
			_isLeftHand = isLeftHand;
			_strikerAtTop = strikerAtTop;

			_show5Metreline = show5metreline;
			_stumpColorArgb = stumpColorArgb;

			// A null column or row array falls back to the default millimetre layout; a non-null
			// array is used as given.
			float[] defaultColWidths = PitchImpact.GetColDefaultWidthsMillimetres();
			float[] colWidths = colWidthsMms;
			if (colWidths is null)
			{
				colWidths = defaultColWidths;
			}

			float[] defaultRowHeights = PitchImpact.GetRowDefaultHeightsMillimetres();
			float[] rowHeights = rowHeightsMms;
			if (rowHeights is null)
			{
				rowHeights = defaultRowHeights;
			}

			// Fits the layout into 99% of the box using the smaller of the two ratios. For
			// example, a 600 x 1400 box gives a width term of 600*0.99/3030/2 ≈ 0.0980 and a
			// height term of 1400*0.99/14280 ≈ 0.0971, so r = 0.0971. The division by two in the
			// width term makes room for the doubled X scale, so the 3030 mm of default columns
			// span about 3030 * 0.1941 ≈ 588 px.
			float r = Math.Min(_sizeWidth * 0.99f / 3030.0f / 2.0f, sizeHeight * 0.99f / 14280.0f);
			// X is twice Y, so one millimetre across covers twice as many pixels as one millimetre
			// along the pitch.
			_relativeMillimetreX = _widthToLengthRatio * r;
			_relativeMillimetreY = r;

			_colWidths = new float[colWidths.Length];
			_defaultColWidths = new float[defaultColWidths.Length];
			for (int i = 0; i < _colWidths.Length; i++)
			{
				// For a left-hander, slot i takes the width from the opposite end (i = 0 reads
				// index 7), which mirrors the actual grid left to right while the default widths
				// below keep their order.
				if (_isLeftHand)
				{
					int j = _colWidths.Length - i - 1;
					_colWidths[i] = _relativeMillimetreX * colWidths[j];
				}
				else
				{
					_colWidths[i] = _relativeMillimetreX * colWidths[i];
				}
				_defaultColWidths[i] = _relativeMillimetreX * defaultColWidths[i];
			}

			_rowHeights = new float[rowHeights.Length];
			_defaultRowHeights = new float[defaultRowHeights.Length];
			for (int i = 0; i < _rowHeights.Length; i++)
			{
				_rowHeights[i] = _relativeMillimetreY * rowHeights[i];
				_defaultRowHeights[i] = _relativeMillimetreY * defaultRowHeights[i];
			}

			// Lefts and tops are running sums of the scaled widths and heights. For example, with
			// l = 10 and X = 0.1941, the default lefts start 10, 48.8 (after 200 mm) and 148.8
			// (after a further 515 mm).
			_colLefts[0] = l;
			_defaultColLefts[0] = l;
			for (int i = 1; i < _colWidths.Length; i++)
			{
				_colLefts[i] = _colLefts[i - 1] + _colWidths[i - 1];
				_defaultColLefts[i] = _defaultColLefts[i - 1] + _defaultColWidths[i - 1];
			}

			_rowTops[0] = t;
			_defaultRowTops[0] = t;
			for (int i = 1; i < _rowHeights.Length; i++)
			{
				_rowTops[i] = _rowTops[i - 1] + _rowHeights[i - 1];
				_defaultRowTops[i] = _defaultRowTops[i - 1] + _defaultRowHeights[i - 1];
			}

			// 1515 mm is half of the 3030 mm total of the default columns, and 1220 mm is the
			// default height of row 0, so the origin is the top centre of default row 1.
			_originLocationX = l + 1515f * _relativeMillimetreX;
			_originLocationY = t + 1220f * _relativeMillimetreY;
		}

		/// <summary>
		/// The eight widths sum to 3030 mm and are symmetric about the centre. A new array is
		/// returned on each call, so callers may change it without affecting other callers.
		/// </summary>
		public static float[] GetColDefaultWidthsMillimetres()
		{
			float[] defaultCols = new float[] { 200f, 515f, 400f, 400f, 400f, 400f, 515f, 200f };
			return defaultCols;
		}

		/// <summary>
		/// Entries 1 to 9 are the default column boundaries measured from the centre: their
		/// differences (200, 515, 400, 400, 400, 400, 515, 200) reproduce the default widths. The
		/// outer -3000 and 3000 extend past the drawn grid.
		/// </summary>
		public static float[] GetCellDefaultLeftsPlusOneMillimetres()
		{
			float[] lefts = new float[] { -3000f, -1515f, -1315f, -800f, -400f, 0f, 400f, 800f, 1315f, 1515f, 3000f };
			return lefts;
		}

		/// <summary>
		/// Negates every left to switch the sign convention between data and UI. It is identical to
		/// MapCellLeftsUIToData, so applying either twice returns the original values, and a new
		/// array is returned.
		/// </summary>
		public static float[] MapCellLeftsDataToUI(float[] lefts)
		{
			//	The UI coordinate system for the pitchmap mirrors the data coordinate system with
			//	the UI x = 0 origin AND the features it represents fixed with respect to each other 
			//	RELATIVE TO THE TOP of the screen. The features in the DATA coordinates have a fixed
			//	relationship to each other RELATIVE TO THE PITCH ORIGIN.
			float[] lefts1 = lefts.Select(l => -l).ToArray();
			return lefts1;
		}

		/// <summary>
		/// Same negation as MapCellLeftsDataToUI; the two directions are interchangeable.
		/// </summary>
		public static float[] MapCellLeftsUIToData(float[] lefts)
		{
			//	The UI coordinate system for the pitchmap mirrors the data coordinate system with
			//	the UI x = 0 origin AND the features it represents fixed with respect to each other 
			//	RELATIVE TO THE TOP of the screen. The features in the DATA coordinates have a fixed
			//	relationship to each other RELATIVE TO THE PITCH ORIGIN.
			float[] lefts1 = lefts.Select(l => -l).ToArray();
			return lefts1;
		}

		/// <summary>
		/// Returns 22 default row heights in millimetres: row 0 and row 21 are 1220, rows 10 and 11
		/// are 1060, and the rest are 1000, for a total of 22560 mm.
		/// </summary>
		public static float[] GetRowDefaultHeightsMillimetres()
		{
			float[] defaultRows = new float[]
			{
				1220f,	// +1 off top
				1000f,	// +1 back off length
				1000f,	// back off length
				1000f,	// back short
				1000f,	// back on length
				1000f,	// back full
				1000f,	// back half
				1000f,	// full toss
				1000f,	// full
				1000f,	// full
				1060f,	// pitch
				1060f,	// pitch
				1000f,	// short of length
				1000f,	// back half
				1000f,	// back full
				1000f,	// back on length
				1000f,	// back short
				1000f,	// short
				1000f,	// off length
				1000f,	// off back length
				1000f,	// on back length
				1220f	// +1 back on length
			};
			return defaultRows;
		}

		/// <summary>
		/// Builds 12 tops, rows 0 to 11, starting above zero at minus row 0's height. The result is
		/// -1220, 0, 1000, 2000 and so on up to 9000 for row 10, then 9000 + 1060 = 10060 for row
		/// 11.
		/// </summary>
		public static float[] GetCellDefaultHalfPitchTopsPlusOneMillimetres()
		{
			// the value returned reflects the old data storage, ie: top of r0 = -heightr0
			float[] rowHeights = GetRowDefaultHeightsMillimetres();
			List<float> rowTops = new List<float>();
			rowTops.Add(-rowHeights[0]);
			// Each top is the previous top plus the previous row's height, so index i needs
			// heights 0 to i-1.
			for (int i = 1; i <= 11; i++)
			{
				rowTops.Add(rowTops[i - 1] + rowHeights[i - 1]);
			}
			return rowTops.ToArray();
		}

		/// <summary>
		/// Copies the tops unchanged into a new array; data and UI row tops share the same values.
		/// </summary>
		public static float[] MapRowTopsDataToUI(float[] dataTops)
		{
			//	The UI coordinate system for the pitchmap mirrors the data coordinate system with
			//	the UI x = 0 origin AND the features it represents fixed with respect to each other 
			//	RELATIVE TO THE TOP of the screen. The features in the DATA coordinates have a fixed
			//	relationship to each other RELATIVE TO THE PITCH ORIGIN.
			float[] uiTops = dataTops.Select(t => t).ToArray();
			return uiTops;
		}

		/// <summary>
		/// Adds TopToUITranslateMillimetres to each top; with that constant at zero this is also a
		/// plain copy.
		/// </summary>
		public static float[] MapRowTopsUIToData(float[] uiTops)
		{
			//	The UI coordinate system for the pitchmap mirrors the data coordinate system with
			//	the UI x = 0 origin AND the features it represents fixed with respect to each other 
			//	RELATIVE TO THE TOP of the screen. The features in the DATA coordinates have a fixed
			//	relationship to each other RELATIVE TO THE PITCH ORIGIN.
			float[] dataTops = uiTops.Select(t => t + TopToUITranslateMillimetres).ToArray();
			return dataTops;
		}

		/// <summary>
		/// A fixed ratio that does not depend on the width and height given to the constructor.
		/// </summary>
		public float DrawnWidthToHeightRatio
		{
			get
			{
				//	widthToHeightRatio would be 1/2 for BOTH sides of the pitch originating at the PITCH ORIGIN BUT
				//	heading sweep lines are used to join the two response patterns at their outside seams to form a
				//	continuous response pattern. This requires the width to height ratio of each side to be increased,
				//	and we've done this using an experimental factor (1.1992), determined by trial and error
				//	assuming a maximum heading sweep length of 12800 mm, starting at the origin in 
				//	2D coordinate analysis. Therefore, the lower graphically available size of 235 x 555 being
				//	0.42407, this is simply what we've got and will have to stand as the official
				//	width to height ratio for the pitch impact responses drawn into a bitmap.
				float drawnWidthToHeightRatio = 0.42436975f;
				return drawnWidthToHeightRatio;
			}
		}

		/// <summary>
		/// Paints in layering order, so later calls cover earlier ones. The filled cells of the
		/// actual grid go first, then the near-end creases, the markers and the near-end stumps,
		/// then the mirrored far-end creases and stumps, and the border last so the outline sits on
		/// top. Apart from the cells, everything uses the default grid.
		/// </summary>
		public void DrawBackground(IDrawCanvas canvas, int callerContext, int[] highlightZones)
		{
			// This is the only step that uses the actual grid, so custom widths and left-hand
			// reversal affect the cell fills but not the markings.
			DrawTemplate(canvas, callerContext, _rowTops, _rowHeights, _colLefts, _colWidths, _isLeftHand, highlightZones);
			DrawCreaseLines(canvas, callerContext, 
				_defaultRowTops, _defaultRowHeights, _defaultColLefts, _defaultColWidths, 
				_relativeMillimetreX, _relativeMillimetreY, _originLocationX, _creaseWidthMillimetres, _strikerAtTop, false);
			DrawMarkers(canvas, callerContext, _originLocationX, _defaultRowTops, _defaultRowHeights, _defaultColLefts, _defaultColWidths, _relativeMillimetreX, _relativeMillimetreY, _strikerAtTop, _isLeftHand, _show5Metreline);
			DrawStumps(canvas, callerContext, 
				_defaultRowTops, _defaultRowHeights, _defaultColLefts, _defaultColWidths, 
				_originLocationX, _originLocationY, _relativeMillimetreX, _relativeMillimetreY, _stumpColorArgb, _strikerAtTop, false);
			// The final true selects the mirrored far-end position for the same crease set.
			DrawCreaseLines(canvas, callerContext, 
				_defaultRowTops, _defaultRowHeights, _defaultColLefts, _defaultColWidths, 
				_relativeMillimetreX, _relativeMillimetreY, _originLocationX, _creaseWidthMillimetres, _strikerAtTop, true);
			DrawStumps(canvas, callerContext, 
				_defaultRowTops, _defaultRowHeights, _defaultColLefts, _defaultColWidths, 
				_originLocationX, _originLocationY, _relativeMillimetreX, _relativeMillimetreY, _stumpColorArgb, _strikerAtTop, true);
			DrawBorders(canvas, callerContext, _defaultColLefts, _defaultColWidths, _defaultRowTops, _defaultRowHeights);
		}

		/// <summary>
		/// Draws three filled stump ellipses in a row centred on the origin x. Each stump is 36.66
		/// mm wide with 60 mm gaps, so the set spans 3 * 36.66 + 2 * 60 = 229.98 mm starting 115 mm
		/// left of the origin, which matches the dashed lines DrawMarkers puts at plus and minus
		/// 115 mm.
		/// </summary>
		private static void DrawStumps(IDrawCanvas canvas, int callerContext, 
			float[] defaultRowTops, float[] defaultRowHeights, float[] defaultColLefts, float[] defaultColWidths, 
			float originLocationX, float originLocationY, float relativeMillimetreX, float relativeMillimetreY, 
			int stumpColorArgb, bool strikerAtTop, bool mirror)
		{
			// The stump height uses the Y scale and the width uses the X scale, so in pixels each
			// ellipse is twice as wide as it is tall.
			double stumpYOffset = (36.66 * relativeMillimetreY) / 2.0;
			double stumpWidth = 36.66 * relativeMillimetreX;
			double stumpGap = 60.0f * relativeMillimetreX;
			double xLocation = originLocationX - ((115f) * relativeMillimetreX);
			double yLocation;
			// In mirror mode the stumps move toward the far end of the drawing, to the top of the
			// last default row plus the origin offset less row 0's height, and the passed colour
			// is replaced by red for this set only.
			if (mirror)
			{
				yLocation = originLocationY + (defaultRowTops[defaultRowTops.Length - 1] - defaultRowHeights[0]);
				stumpColorArgb = Color.Red.ToArgb();
			}
			else
			{
				yLocation = originLocationY;
			}

			// Each pass moves right by one stump width plus one gap, so i = 1, 2, 3 start at 0,
			// 96.66 and 193.32 mm past the first left edge.
			for (int i = 1; i <= 3; i++)
			{
				DrawEllipse(canvas, callerContext, defaultRowTops, defaultRowHeights, defaultColLefts, defaultColWidths, strikerAtTop,
					xLocation, yLocation - stumpYOffset, xLocation + stumpWidth, yLocation + stumpYOffset,
					Color.Black.ToArgb(), 1, 0, true, stumpColorArgb, null);
				xLocation += (stumpWidth + stumpGap);
			}
		}

		/// <summary>
		/// Fills every cell of the grid it is given directly on the canvas, without striker
		/// rotation. The zone number is computed from the data column, so highlighting follows the
		/// data and not the screen position.
		/// </summary>
		private static void DrawTemplate(IDrawCanvas canvas, int callerContext, 
			float[] rowTops, float[] rowHeights, float[] colLefts, float[] colWidths, 
			bool isLeftHand, int[] highlightZones)
		{
			// draw default lines and bounds for each of the prescribed areas
			for (int j = 0; j < colLefts.Length; j++)
			{
				for (int i = 0; i < rowTops.Length; i++)
				{
					int j1 = j;
					if (isLeftHand)
					{
						j1 = colLefts.Length - j - 1;
					}
					// Row-major zone number. For example, row 2 at screen column 3 is zone 8*2 + 3
					// = 19 for a right-hander, and for a left-hander that screen column holds data
					// column 4, giving zone 20.
					int zone = colLefts.Length * i + j1;
					int fillColorArgb;
					// A null highlight list highlights nothing. Array.IndexOf matches any entry,
					// so duplicate or out-of-range zone numbers are harmless.
					if (highlightZones != null && Array.IndexOf(highlightZones, zone) >= 0)
					{
						fillColorArgb = Color.FromArgb(255, 192, 192).ToArgb();
					}
					else
					{
						fillColorArgb = Color.FromArgb(240, 218, 184).ToArgb();
					}
					// No need to reverse column lefts, they are defined in a mirrored order above.
					canvas.DrawRectangle(callerContext, colLefts[j], rowTops[i],
						(double)(colLefts[j] + colWidths[j]), (double)(rowTops[i] + rowHeights[i]),
						fillColorArgb, 1, 0, true, fillColorArgb, null);
				}
			}
		}

		/// <summary>
		/// Draws the four edges of the default grid in black: left, right, top, then bottom. The
		/// far corner is the last left plus the last width and the last top plus the last height.
		/// </summary>
		private static void DrawBorders(IDrawCanvas canvas, int callerContext, float[] defaultColLefts, float[] defaultColWidths, float[] defaultRowTops, float[] defaultRowHeights)
		{
			canvas.DrawLine(callerContext, defaultColLefts[0], defaultRowTops[0],
				defaultColLefts[0],
				defaultRowTops[defaultRowTops.Length - 1] + defaultRowHeights[defaultRowHeights.Length - 1],
				Color.Black.ToArgb(), 1, 0);

			canvas.DrawLine(callerContext,
				defaultColLefts[defaultColLefts.Length - 1] + defaultColWidths[defaultColLefts.Length - 1], defaultRowTops[0],
				defaultColLefts[defaultColLefts.Length - 1] + defaultColWidths[defaultColLefts.Length - 1],
				defaultRowTops[defaultRowTops.Length - 1] + defaultRowHeights[defaultRowHeights.Length - 1],
				Color.Black.ToArgb(), 1, 0);

			canvas.DrawLine(callerContext,
				defaultColLefts[0], defaultRowTops[0],
				defaultColLefts[defaultColLefts.Length - 1] + defaultColWidths[defaultColLefts.Length - 1], defaultRowTops[0],
				Color.Black.ToArgb(), 1, 0);

			canvas.DrawLine(callerContext,
				defaultColLefts[0],
				defaultRowTops[defaultRowTops.Length - 1] + defaultRowHeights[defaultRowHeights.Length - 1],
				defaultColLefts[defaultColLefts.Length - 1] + defaultColWidths[defaultColLefts.Length - 1],
				defaultRowTops[defaultRowTops.Length - 1] + defaultRowHeights[defaultRowHeights.Length - 1],
				Color.Black.ToArgb(), 1, 0);
		}

		/// <summary>
		/// Draws the guide markings on the default grid through the rotating helpers. These are
		/// dashed lines at plus and minus 115 mm from the origin, short ticks at each inner column
		/// boundary along the bottom, offside and legside labels across row 0, distance ticks with
		/// metre labels down one edge, and optionally a red dashed line.
		/// </summary>
		private static void DrawMarkers(IDrawCanvas canvas, int callerContext, 
			float originLocationX, float[] defaultRowTops, float[] defaultRowHeights, float[] defaultColLefts, float[] defaultColWidths, 
			float relativeMillimetreX, float relativeMillimetreY, bool strikerAtTop, 
			bool isLeftHand, bool show5MetreLine)
		{
			// depthPlus1 is the bottom edge of the grid, and bottomCellTop is 150 mm above it,
			// which sets the height of the column ticks.
			float depthPlus1 = defaultRowTops[defaultRowTops.Length - 1] + defaultRowHeights[defaultRowHeights.Length - 1];
			float bottomCellTop = depthPlus1 - 150f * relativeMillimetreY;
			DrawLine(canvas, callerContext, defaultRowTops, defaultRowHeights, defaultColLefts, defaultColWidths, strikerAtTop,
				originLocationX - 115f * relativeMillimetreX, defaultRowTops[0],
				originLocationX - 115f * relativeMillimetreX, depthPlus1,
				Color.Gray.ToArgb(), 1, DrawCanvasDashStyle.Dash);
			DrawLine(canvas, callerContext, defaultRowTops, defaultRowHeights, defaultColLefts, defaultColWidths, strikerAtTop,
				originLocationX + 115f * relativeMillimetreX, defaultRowTops[0],
				originLocationX + 115f * relativeMillimetreX, depthPlus1,
				Color.Gray.ToArgb(), 1, DrawCanvasDashStyle.Dash);

			// normal x increments
			for (int i = 1; i < defaultColLefts.Length; i++)
			{
				// i starts at 1 so that only the seven inner column boundaries get a tick; the
				// outer edges are covered by DrawBorders.
				DrawLine(canvas, callerContext, defaultRowTops, defaultRowHeights, defaultColLefts, defaultColWidths, strikerAtTop,
					defaultColLefts[i], bottomCellTop,
					defaultColLefts[i], depthPlus1,
					Color.Black.ToArgb(), 1, DrawCanvasDashStyle.Solid);
			}

			// normal y increments
			float topDepthPlusYLeft = defaultRowTops[0] + 700 * relativeMillimetreY;
			// The left label box spans columns 1 to 2 and the right box columns 5 to 6, both 700
			// mm down from the top. GetOffsideLegsideText swaps the two words for a left-hander.
			DrawText(canvas, callerContext, defaultRowTops, defaultRowHeights, defaultColLefts, defaultColWidths, strikerAtTop,
				defaultColLefts[1], defaultRowTops[0], defaultColLefts[3], topDepthPlusYLeft,
				Color.Black.ToArgb(), GetOffsideLegsideText(isLeftHand, true), _zoneTextFontName, 12,
				false, false, false,
				DrawCanvasTextAlignment.MiddleCenter, "", DrawCanvasClipMode.NoClip);
			DrawText(canvas, callerContext, defaultRowTops, defaultRowHeights, defaultColLefts, defaultColWidths, strikerAtTop,
				defaultColLefts[5], defaultRowTops[0], defaultColLefts[7], topDepthPlusYLeft,
				Color.Black.ToArgb(), GetOffsideLegsideText(isLeftHand, false), _zoneTextFontName, 12,
				false, false, false,
				DrawCanvasTextAlignment.MiddleCenter, "", DrawCanvasClipMode.NoClip);

			// The four outputs are x positions: a 1000 mm text box and a 75 mm tick at the grid's
			// right edge for a right-hander, or at the left edge for a left-hander.
			GetHorizontalLineOrigins(defaultColLefts, defaultColWidths, relativeMillimetreX, isLeftHand, out double yTextPos, out double yEndTextPos, out double yPos, out double yEndPos);
			// Runs i = 1, 3, 5, 7, 9, 11, 13, ticking every other row top. Default rows 1 to 9 are
			// 1000 mm each below the origin, so the top of row 3 is 2000 mm past the origin and is
			// labelled 2m.
			for (int i = 1; i < _zoneTextFontSize; i += 2)
			{
				// Row 1 is the origin itself and gets an empty string, so only its tick is drawn
				// there; other rows get i - 1 metres, e.g. i = 5 gives "4m".
				string distanceText = GetDistanceText(i);
				if (!string.IsNullOrEmpty(distanceText))
				{
					// The text box sits in the 500 mm just above the row top, so the label reads
					// above its tick.
					DrawText(canvas, callerContext, defaultRowTops, defaultRowHeights, defaultColLefts, defaultColWidths, strikerAtTop,
						yTextPos, (defaultRowTops[i] - (500.0f * relativeMillimetreY)), yEndTextPos, defaultRowTops[i],
						Color.Black.ToArgb(), distanceText, _zoneTextFontName, _zoneTextFontSize,
						false, false, false,
						GetDistanceTextAlignment(strikerAtTop, isLeftHand), "", DrawCanvasClipMode.NoClip);
				}

				// and the vertical line tick markers
				DrawLine(canvas, callerContext, defaultRowTops, defaultRowHeights, defaultColLefts, defaultColWidths, strikerAtTop,
					yPos, defaultRowTops[i], yEndPos, defaultRowTops[i],
					Color.Black.ToArgb(), 1, DrawCanvasDashStyle.Solid);
			}

			if (show5MetreLine)
			{
				//	Line at 5m, only for WorldCup fielding position maps
				float fiveXPos = 6220f * relativeMillimetreY;
				// 6220 mm is row 0's 1220 mm plus 5000 mm. The value is scaled by Y but not offset
				// by the top location, and the line spans the full grid width.
				DrawLine(canvas, callerContext, defaultRowTops, defaultRowHeights, defaultColLefts, defaultColWidths, strikerAtTop,
					defaultColLefts[0], fiveXPos,
					defaultColLefts[defaultColLefts.Length - 1] + defaultColWidths[defaultColLefts.Length - 1], fiveXPos,
					Color.Red.ToArgb(), 1, DrawCanvasDashStyle.Dash);
			}
		}

		/// <summary>
		/// Returns the text box and tick x ranges on the edge away from the batter's side. The
		/// right-hander case is computed first and then fully replaced for a left-hander with
		/// ranges starting at the first column left.
		/// </summary>
		private static void GetHorizontalLineOrigins(float[] defaultColLefts, float[] defaultColWidths, float relativeMillimetreX, bool isLeftHand, out double startTextXPos, out double endTextXPos, out double startXPos, out double endXPos)
		{
			endTextXPos = defaultColLefts[defaultColLefts.Length - 1] + defaultColWidths[defaultColLefts.Length - 1];
			startTextXPos = endTextXPos - (1000.0f * relativeMillimetreX);
			endXPos = defaultColLefts[defaultColLefts.Length - 1] + defaultColWidths[defaultColLefts.Length - 1];
			startXPos = endXPos - (75.0f * relativeMillimetreX);
			if (isLeftHand)
			{
				endXPos = defaultColLefts[0] + (75 * relativeMillimetreX);
				startXPos = defaultColLefts[0];
				startTextXPos = defaultColLefts[0];
				endTextXPos = defaultColLefts[0] + (1000.0f * relativeMillimetreX);
			}
		}

		// If striker at end the distances need to be flipped
		private static DrawCanvasTextAlignment GetDistanceTextAlignment(bool strikerAtTop, bool isLeftHand)
		{
			// Alignment pushes the distance text toward the grid edge. The text box sits at the
			// right edge for a right-hander and the left edge for a left-hander, and DrawText
			// rotates the box but not its alignment, so when the striker is not at the top the
			// alignment is flipped here: top with right-hander gives MiddleRight, top with
			// left-hander MiddleLeft, and the reverse otherwise.
			if (strikerAtTop)
			{
				if (!isLeftHand)
				{
					// TRUE, FALSE => 5 flipped for right-hander Offside
					return DrawCanvasTextAlignment.MiddleRight;
				}
				else
				{
					// TRUE, TRUE => 3 Legside
					return DrawCanvasTextAlignment.MiddleLeft;
				}
			}

			if (!isLeftHand)
			{
				return DrawCanvasTextAlignment.MiddleLeft;
			}
			else
			{
				return DrawCanvasTextAlignment.MiddleRight;
			}
		}

		/// <summary>
		/// For example, rowIndex 7 gives "6m"; rowIndex 1 gives an empty string, which DrawMarkers
		/// skips.
		/// </summary>
		private static string GetDistanceText(int rowIndex) => rowIndex == 1 ? string.Empty : $"{rowIndex - 1}m";

		/// <summary>
		/// Draws one end's crease markings as white filled rectangles and two thick leg-stump
		/// lines. mirror selects the near end (from the grid top down) or the far end (from the
		/// grid bottom up), and bowlCreaseSign flips the direction of the 1220 mm offset and the
		/// 150 mm marks to match.
		/// </summary>
		private static void DrawCreaseLines(IDrawCanvas canvas, int callerContext, 
			float[] defaultRowTops, float[] defaultRowHeights, float[] defaultColLefts, float[] defaultColWidths, 
			float relativeMillimetreX, float relativeMillimetreY, float originLocationX, float creaseWidthMillimetres,
			bool strikerAtTop, bool mirror)
		{
			float batCreaseYTo;
			float bowlCreaseYTo;
			float bowlCreaseYFrom;
			int bowlCreaseSign;
			// At the far end the outer edge is the grid bottom, the inner crease is the top of the
			// last row, and the second crease is 1220 mm above it, mirroring the near end's row 0
			// top, row 1 top, and 1220 mm below.
			if (mirror)
			{
				batCreaseYTo = defaultRowTops[defaultRowTops.Length - 1] + defaultRowHeights[defaultRowHeights.Length - 1];
				bowlCreaseYFrom = defaultRowTops[defaultRowTops.Length - 1];
				bowlCreaseYTo = bowlCreaseYFrom - (1220f * relativeMillimetreY);
				bowlCreaseSign = -1;
			}
			else
			{
				// original mapCanvasXStart - mapCanvasXStart is the bat crease
				batCreaseYTo = defaultRowTops[0];
				// The first rectangle runs from column 1's left to column 7's left, which with
				// default widths is plus and minus 1315 mm about the centre; the second spans the
				// full grid width. Both are 50 mm deep.
				bowlCreaseYFrom = defaultRowTops[1];
				bowlCreaseYTo = bowlCreaseYFrom + (1220f * relativeMillimetreY);
				bowlCreaseSign = 1;
			}

			// bat creases
			DrawRectangle(canvas, callerContext, defaultRowTops, defaultRowHeights, defaultColLefts, defaultColWidths, strikerAtTop,
				defaultColLefts[1], bowlCreaseYFrom, defaultColLefts[defaultColLefts.Length - 1],
				bowlCreaseYFrom + (creaseWidthMillimetres * relativeMillimetreY),
				Color.White.ToArgb(), 1, 0, true, Color.White.ToArgb());

			// bowling creases
			DrawRectangle(canvas, callerContext, defaultRowTops, defaultRowHeights, defaultColLefts, defaultColWidths, strikerAtTop,
				defaultColLefts[0], bowlCreaseYTo,
				defaultColLefts[defaultColLefts.Length - 1] + defaultColWidths[defaultColLefts.Length - 1],
				bowlCreaseYTo + (creaseWidthMillimetres * relativeMillimetreY),
				Color.White.ToArgb(), 1, 0, true, Color.White.ToArgb());

			// end creases
			DrawRectangle(canvas, callerContext, defaultRowTops, defaultRowHeights, defaultColLefts, defaultColWidths, strikerAtTop,
				defaultColLefts[1], batCreaseYTo,
				defaultColLefts[1] + (_creaseWidthMillimetres * relativeMillimetreX), bowlCreaseYTo,
				Color.White.ToArgb(), 1, 0, true, Color.White.ToArgb());
			// The two vertical strips are 50 mm wide, one starting at column 1's left and one
			// ending at column 7's left, and they join the outer edge to the second crease.
			DrawRectangle(canvas, callerContext, defaultRowTops, defaultRowHeights, defaultColLefts, defaultColWidths, strikerAtTop,
				defaultColLefts[defaultColLefts.Length - 1] - (_creaseWidthMillimetres * relativeMillimetreX), batCreaseYTo,
				defaultColLefts[defaultColLefts.Length - 1], bowlCreaseYTo,
				Color.White.ToArgb(), 1, 0, true, Color.White.ToArgb());

			// section of leg stump markers
			DrawLine(canvas, callerContext, defaultRowTops, defaultRowHeights, defaultColLefts, defaultColWidths, strikerAtTop,
				originLocationX - (305f * relativeMillimetreX), bowlCreaseYFrom - (bowlCreaseSign * (150f * relativeMillimetreY)),
				originLocationX - (305f * relativeMillimetreX), bowlCreaseYFrom,
				Color.White.ToArgb(), Convert.ToInt32(creaseWidthMillimetres * relativeMillimetreY), 0);
			// The marks stand 305 mm either side of the origin and extend 150 mm outward from the
			// inner crease. Their pen width is 50 mm in Y pixels rounded by Convert.ToInt32, e.g.
			// 50 * 0.0971 = 4.85 gives 5.
			DrawLine(canvas, callerContext, defaultRowTops, defaultRowHeights, defaultColLefts, defaultColWidths, strikerAtTop,
				originLocationX + (305f * relativeMillimetreX), bowlCreaseYFrom - (bowlCreaseSign * (150f * relativeMillimetreY)),
				originLocationX + (305f * relativeMillimetreX), bowlCreaseYFrom,
				Color.White.ToArgb(), Convert.ToInt32(creaseWidthMillimetres * relativeMillimetreY), 0);
		}

		// If striker at end the text needs to be flipped
		private static string GetOffsideLegsideText(bool isLeftHand, bool isRhOffside)
		{
			// isRhOffside picks the box: true for the columns 1 to 2 label, false for columns 5 to
			// 6. A right-hander reads Offside then Legside, and a left-hander gets the two words
			// swapped.
			if (isRhOffside)
			{
				if (!isLeftHand)
				{
					// right-Hand bowler right-Hand batsman
					return "Offside";
				}
				else
				{
					// right-Hand bowler left-Hand batsman
					return "Legside";
				}
			}
			else
			{
				if (!isLeftHand)
				{
					// left-Hand bowler right-Hand batsman
					return "Legside";
				}
				else
				{
					return "Offside";
				}
			}
		}

		/// <summary>
		/// Passes the rectangle through unchanged when the striker is at the top. Otherwise it maps
		/// each point to (right edge minus x, bottom edge minus y) using the default grid, taking
		/// the new first corner from the old second corner so x1a stays at or below x2a.
		/// </summary>
		private static void DrawRectangle(IDrawCanvas canvas, int callerContext, 
			float[] defaultRowTops, float[] defaultRowHeights, float[] defaultColLefts, float[] defaultColWidths,
			bool strikerAtTop, double x1, double y1, double x2, double y2, int lineColorArgb, int lineThickness, DrawCanvasDashStyle dashStyle, bool filled, int fillColorArgb)
		{
			double x1a;
			double y1a;
			double x2a;
			double y2a;
			if (strikerAtTop)
			{
				x1a = x1;
				y1a = y1;
				x2a = x2;
				y2a = y2;
			}
			else
			{
				var rowTopLast = defaultRowTops[defaultRowTops.Length - 1] + defaultRowHeights[defaultRowHeights.Length - 1];
				var colLeftLast = defaultColLefts[defaultColLefts.Length - 1] + defaultColWidths[defaultColLefts.Length - 1];

				// 180 degrees rotated absolute XY coordinates
				x1a = colLeftLast - x2;
				// For example, with a grid whose right edge is 588 and bottom is 1400, a box from
				// x 100 to 150 becomes x 438 to 488.
				y1a = rowTopLast - y2;
				x2a = colLeftLast - x1;
				y2a = rowTopLast - y1;
			}
			canvas.DrawRectangle(callerContext, x1a, y1a, x2a, y2a, lineColorArgb, lineThickness, dashStyle, filled, fillColorArgb, null);
		}

		/// <summary>
		/// Line version of the same pass-through or 180 degree mapping; swapping the endpoints
		/// leaves the drawn segment unchanged.
		/// </summary>
		private static void DrawLine(IDrawCanvas canvas, int callerContext, 
			float[] defaultRowTops, float[] defaultRowHeights, float[] defaultColLefts, float[] defaultColWidths,
			bool strikerAtTop, double x1, double y1, double x2, double y2, int lineColorArgb, int lineThickness, DrawCanvasDashStyle dashStyle)
		{
			double x1a;
			double y1a;
			double x2a;
			double y2a;
			if (strikerAtTop)
			{
				// Absolute XY coordinates (in its own unrotated coordinate system)
				x1a = x1;
				y1a = y1;
				x2a = x2;
				y2a = y2;
			}
			else
			{
				var rowTopLast = defaultRowTops[defaultRowTops.Length - 1] + defaultRowHeights[defaultRowHeights.Length - 1];
				var colLeftLast = defaultColLefts[defaultColLefts.Length - 1] + defaultColWidths[defaultColLefts.Length - 1];

				// 180 degrees rotated absolute XY coordinates
				x1a = colLeftLast - x2;
				y1a = rowTopLast - y2;
				x2a = colLeftLast - x1;
				y2a = rowTopLast - y1;
			}
			canvas.DrawLine(callerContext, x1a, y1a, x2a, y2a, lineColorArgb, lineThickness, dashStyle);
		}

		/// <summary>
		/// Ellipse version of the same mapping; the bounding box corners are swapped so the result
		/// is still given as minimum to maximum.
		/// </summary>
		private static void DrawEllipse(IDrawCanvas canvas, int callerContext, 
			float[] defaultRowTops, float[] defaultRowHeights, float[] defaultColLefts, float[] defaultColWidths,
			bool strikerAtTop, double x1, double y1, double x2, double y2, int lineColorArgb, int lineThickness, DrawCanvasDashStyle dashStyle, bool filled, int fillColorArgb, string hyperlink)
		{
			double x1a;
			double y1a;
			double x2a;
			double y2a;
			if (strikerAtTop)
			{
				x1a = x1;
				y1a = y1;
				x2a = x2;
				y2a = y2;
			}
			else
			{
				var rowTopLast = defaultRowTops[defaultRowTops.Length - 1] + defaultRowHeights[defaultRowHeights.Length - 1];
				var colLeftLast = defaultColLefts[defaultColLefts.Length - 1] + defaultColWidths[defaultColLefts.Length - 1];

				// 180 degrees rotated absolute XY coordinates
				x1a = colLeftLast - x2;
				y1a = rowTopLast - y2;
				x2a = colLeftLast - x1;
				y2a = rowTopLast - y1;
			}
			canvas.DrawEllipse(callerContext, x1a, y1a, x2a, y2a, lineColorArgb, lineThickness, dashStyle, filled, fillColorArgb, hyperlink);
		}

		/// <summary>
		/// Text version of the same mapping. Only the box is rotated and the alignment is passed as
		/// given, which is why callers such as DrawMarkers choose a flipped alignment themselves.
		/// </summary>
		private static void DrawText(IDrawCanvas canvas, int callerContext, 
			float[] defaultRowTops, float[] defaultRowHeights, float[] defaultColLefts, float[] defaultColWidths,
			bool strikerAtTop, double x1, double y1, double x2, double y2, int textColorArgb, string text, string fontName, float fontSize, bool fontBold, bool fontItalic, bool fontUnderline, DrawCanvasTextAlignment alignment, string hyperlinkText, DrawCanvasClipMode clipMode)
		{
			double x1a;
			double y1a;
			double x2a;
			double y2a;
			if (strikerAtTop)
			{
				x1a = x1;
				y1a = y1;
				x2a = x2;
				y2a = y2;
			}
			else
			{
				var rowTopLast = defaultRowTops[defaultRowTops.Length - 1] + defaultRowHeights[defaultRowHeights.Length - 1];
				var colLeftLast = defaultColLefts[defaultColLefts.Length - 1] + defaultColWidths[defaultColLefts.Length - 1];

				// 180 degrees rotated absolute XY coordinates
				x1a = colLeftLast - x2;
				y1a = rowTopLast - y2;
				x2a = colLeftLast - x1;
				y2a = rowTopLast - y1;
			}
			canvas.DrawText(callerContext, x1a, y1a, x2a, y2a, textColorArgb, text, fontName, fontSize, fontBold, fontItalic, fontUnderline, alignment, hyperlinkText, clipMode, false);
		}

		/// <summary>
		/// Angle of the vector in radians from Math.Atan2, in the range minus pi to pi.
		/// </summary>
		private static double GetAngle(double x, double y)
		{
			double r = Math.Atan2(y, x);
			return r;
		}

		private static double GetLength(double x, double y)
		{
			double r = Math.Sqrt(x * x + y * y);
			return r;
		}

		/// <summary>
		/// Polar to Cartesian conversion, the inverse of GetAngle and GetLength.
		/// </summary>
		private static void GetCartesianXY(double length, double angle, out double x, out double y)
		{
			x = length * Math.Cos(angle);
			y = length * Math.Sin(angle);
		}

		/// <summary>
		/// Linear interpolation from start toward end. A factor of 0.05 gives a point 5% of the way
		/// from start to end.
		/// </summary>
		private static double DecreaseLength(double factor, double start, double end)
		{
			return (factor * end) + ((1.0 - factor) * start);
		}

		// Draws as a circle if text is empty.
		public void DrawBall(IDrawCanvas canvas, int callerContext, 
			short pitchX, short pitchY, string text, double ballScaleFactor,
			int lineColorArgb, bool fill, int fillColorArgb, 
			bool showShotDirection, byte hitToLen2, short hitToAngle2, int batRunCount, int extras, bool takenByKeeper,
			double canvasScale, string fontName, float fontSize, bool fontBold, bool fontItalic, bool fontUnderline, string hyperlink)
		{
			// Pitch coordinates are millimetres from the origin. A ball outside -2000..2000 across
			// or -1300..12000 along is skipped entirely, shot line included.
			if (pitchX < -2000 || (pitchX > 2000) || pitchY < -1300 || (pitchY > 12000))
			{
				// the ball is off the pitchmap area
				return;
			}

			// Left-handers flip the sign so that the same pitchX lands on the opposite side of the
			// origin.
			int isLeftHandSign = 1;
			if (this._isLeftHand)
			{
				isLeftHandSign = -1;
			}

			// A positive pitchX moves left for a right-hander. For example, pitchX 500 with X =
			// 0.1941 lands 97 px left of the origin, or 97 px right for a left-hander, and pitchY
			// 2000 with Y = 0.0971 lands 194 px below the origin, at the top of default row 3.
			float xLocation = _originLocationX - isLeftHandSign * pitchX * _relativeMillimetreX;
			float yLocation = (_originLocationY - (-1) * pitchY * _relativeMillimetreY); 

			// the actual radius, diameter is twice this value
			if (string.IsNullOrEmpty(text))
			{
				double radius = 35 * ballScaleFactor;
				double x = radius * _relativeMillimetreX;
				// Doubling the Y scale makes it equal to the X scale, so the half-width and
				// half-height are the same in pixels and the ball is drawn as a circle.
				double y = radius * (_relativeMillimetreY * 2);
				DrawEllipse(canvas, callerContext, _defaultRowTops, _defaultRowHeights, _defaultColLefts, _defaultColWidths, _strikerAtTop,
					xLocation - x, yLocation - y, xLocation + x, yLocation + y, lineColorArgb, 1/*thickness*/, 0/*dash*/, fill, fillColorArgb, hyperlink);
			}
			else
			{
				// The text box is 1000 mm per character wide and 1000 mm tall, centred on the
				// ball.
				double textWidth = 1000 * text.Length * _relativeMillimetreX;
				double textHeight = 1000 * _relativeMillimetreY;
				DrawText(canvas, callerContext, _defaultRowTops, _defaultRowHeights, _defaultColLefts, _defaultColWidths, _strikerAtTop,
					xLocation - 0.5 * textWidth, yLocation - 0.5 * textHeight, xLocation + 0.5 * textWidth, yLocation + 0.5 * textHeight, lineColorArgb, text, fontName, fontSize,
					fontBold, fontItalic, fontUnderline, DrawCanvasTextAlignment.MiddleCenter, hyperlink, DrawCanvasClipMode.NoClip);
			}

			if (showShotDirection)
			{
				double x2 = 0;
				double y2 = 0;
				if (!takenByKeeper)
				{
					//	draw shot path
					double angle;
					double length;

					// hitToAngle2 is in degrees. The shot length scales linearly with both the
					// canvas width and hitToLen2, so it keeps its proportion when the map is
					// resized.
					double angle2 = Math.PI * hitToAngle2 / 180.0;
					GetCartesianXY(_sizeWidth * hitToLen2 / 389.99998569488525, angle2, out double x, out double y);
					// Polar x runs down the pitch and y across: angle 0 points down from the ball,
					// and 90 degrees points left for a right-hander or right for a left-hander.
					x2 = xLocation - (isLeftHandSign * y);
					y2 = yLocation + x;

					DrawCanvasDashStyle dashStyle;
					// A shot that scored no runs is drawn dotted, and its arrowhead uses the same
					// style.
					if (batRunCount == 0)
					{
						//	draw as a dotted line if we did not score runs off the shot
						dashStyle = DrawCanvasDashStyle.Dot;
					}
					else
					{
						//	else draw normally
						dashStyle = DrawCanvasDashStyle.Solid;
					}

					DrawLine(canvas, callerContext, _defaultRowTops, _defaultRowHeights, _defaultColLefts, _defaultColWidths, _strikerAtTop,
						xLocation, yLocation, x2, y2, lineColorArgb, 1, dashStyle);


					//	draw arrowhead at end of shot line
					double dx = x2 - xLocation;
					double dy = y2 - yLocation;
					// The arrowhead uses the shot's own direction and length measured from the
					// ball.
					angle = GetAngle(dx, dy);
					length = GetLength(dx, dy);

					double arrowX1;
					double arrowY1;
					// Two points at the full shot length, rotated plus and minus 2 radians (about
					// 115 degrees) from the shot direction, give the barb directions pointing back
					// from the shot end.
					GetCartesianXY(length, angle + 2, out arrowX1, out arrowY1);

					double arrowX2;
					double arrowY2;
					GetCartesianXY(length, angle - 2, out arrowX2, out arrowY2);

					arrowX1 = arrowX1 + xLocation;
					arrowY1 = arrowY1 + yLocation;
					arrowX2 = arrowX2 + xLocation;
					arrowY2 = arrowY2 + yLocation;

					// Each barb goes 5% of the way from the shot end toward its rotated point.
					// That point is about 2 * sin(1) ≈ 1.68 shot lengths away, so each barb is
					// roughly 8% of the shot length.
					arrowX1 = DecreaseLength(0.05, x2, arrowX1);
					arrowY1 = DecreaseLength(0.05, y2, arrowY1);
					arrowX2 = DecreaseLength(0.05, x2, arrowX2);
					arrowY2 = DecreaseLength(0.05, y2, arrowY2);

					DrawLine(canvas, callerContext, _defaultRowTops, _defaultRowHeights, _defaultColLefts, _defaultColWidths, _strikerAtTop,
						x1: x2, y1: y2, x2: arrowX1, y2: arrowY1, lineColorArgb: lineColorArgb, lineThickness: 1, dashStyle: dashStyle);
					DrawLine(canvas, callerContext, _defaultRowTops, _defaultRowHeights, _defaultColLefts, _defaultColWidths, _strikerAtTop,
						x1: x2, y1: y2, x2: arrowX2, y2: arrowY2, lineColorArgb: lineColorArgb, lineThickness: 1, dashStyle: dashStyle);
				}

				// The run count is drawn at the shot end, or at x2, y2 as left when the keeper
				// took the ball. The 500 offset is added to canvas units directly and is not
				// scaled by millimetres.
				if (batRunCount > 0)
				{
					//	draw bat runs off shot, if any
					const int deltaTextXYPos = 500;
					// TopLeft alignment puts the number just beyond the end of the shot line.
					DrawText(canvas, callerContext, _defaultRowTops, _defaultRowHeights, _defaultColLefts, _defaultColWidths, _strikerAtTop,
						x2, y2, x2 + deltaTextXYPos, y2 + deltaTextXYPos, lineColorArgb, batRunCount.ToString(),
						fontName, fontSize, fontBold, fontItalic, fontUnderline, DrawCanvasTextAlignment.TopLeft, hyperlink, DrawCanvasClipMode.NoClip);
				}
			}
		}

		/// <summary>
		/// Converts pitch millimetres to canvas with the unrotated formula, then looks up the zone,
		/// exactly as GetZoneFromPitchXY does.
		/// </summary>
		[Obsolete("Please use GetZoneFromPitchXY instead")]
		public int GetZoneFromXY(float pitchX, float pitchY)
		{
			GetXYFromPitchXY(pitchX, pitchY, out float x, out float y);
			return GetZone(x, y);
		}
		
		/// <summary>
		/// The arguments are compared with the actual canvas lefts and tops, so they are canvas
		/// positions. Returns -1 when either index misses the grid.
		/// </summary>
		public int GetZone(float pitchX, float pitchY)
		{
			GetLineAndLengthIndices(pitchX, pitchY, out int line, out int length);
			if (line >= 0 && length >= 0)
			{
				return _colLefts.Length * length + line;
			}
			else
			{
				return -1;
			}
		}

		/// <summary>
		/// Turns a zone's canvas rectangle into pitch millimetre limits without the left-hand flip,
		/// sorting each pair because the conversion can reverse the order. On failure all four
		/// limits are -1 and false is returned.
		/// </summary>
		public bool GetPositionLimitsFromZone(int zone, out int pitchXLower, out int pitchXUpper, out int pitchYLower, out int pitchYUpper)
		{
			bool didGetRectangle = GetCanvasCoordinatesFromZone(zone, out float canvasXMin, out float canvasYMin, out float canvasXMax, out float canvasYMax);
			if (didGetRectangle)
			{
				GetPitchXAndYInternal(canvasXMin, canvasYMin, false, out short pitchX1, out short pitchY1);
				GetPitchXAndYInternal(canvasXMax, canvasYMax, false, out short pitchX2, out short pitchY2);
				pitchXLower = Math.Min(pitchX1, pitchX2);
				pitchXUpper = Math.Max(pitchX1, pitchX2);
				pitchYLower = Math.Min(pitchY1, pitchY2);
				pitchYUpper = Math.Max(pitchY1, pitchY2);
				return didGetRectangle;
			}
			else
			{
				pitchXLower = -1;
				pitchXUpper = -1;
				pitchYLower = -1;
				pitchYUpper = -1;
				return didGetRectangle;
			}
		}

		/// <summary>
		/// Looks up the zone's cell in the actual grid, indexing the columns with the line taken
		/// from the zone number. It returns false and -1 corners when either index is negative.
		/// </summary>
		public bool GetCanvasCoordinatesFromZone(int zone, out float x1, out float y1, out float x2, out float y2)
		{
			GetLineAndLengthIndicesFromZone(zone, out int line, out int length);
			bool didGetRectangle = line >= 0 && length >= 0;
			if (didGetRectangle)
			{
				x1 = _colLefts[line];
				y1 = _rowTops[length];
				x2 = _colLefts[line] + _colWidths[line];
				y2 = _rowTops[length] + _rowHeights[length];
				return didGetRectangle;
			}
			else
			{
				x1 = -1;
				x2 = -1;
				y1 = -1;
				y2 = -1;
				return didGetRectangle;
			}
		}

		private void GetLineAndLengthIndicesFromZone(int zone, out int line, out int length)
		{
			// C# division and remainder keep the sign of a negative zone, so zone -1 gives line -1
			// and is rejected by callers, and zone -8 gives length -1.
			line = zone % _colLefts.Length;
			length = zone / _colLefts.Length;
		}

		/// <summary>
		/// Scans the actual columns and rows in order. Bounds are inclusive at both ends, so a
		/// point on a shared edge belongs to the lower-indexed cell.
		/// </summary>
		private void GetLineAndLengthIndices(float pitchX, float pitchY, out int line, out int length)
		{
			line = -1;
			for (int i = 0; i < _colLefts.Length; i++)
			{
				if (pitchX >= _colLefts[i] && (pitchX <= _colWidths[i] + _colLefts[i]))
				{
					line = i;
					break;
				}
			}
			length = -1;
			for (int i = 0; i < _rowTops.Length; i++)
			{
				if (pitchY >= _rowTops[i] && (pitchY <= _rowHeights[i] + _rowTops[i]))
				{
					length = i;
					break;
				}
			}
			// For a left-hander, screen column i holds data column 7 - i, so the found index is
			// reversed to give the data column used in zone numbers.
			if (line >= 0 && _isLeftHand)
			{
				line = _colLefts.Length - 1 - line;
			}
		}

		/// <summary>
		/// True only when the canvas point falls inside both a column and a row of the actual grid.
		/// </summary>
		public bool IsPointOnImpactDiagram(float x, float y)
		{
			GetLineAndLengthIndices(x, y, out int line, out int length);
			return line != -1 && length != -1;
		}

		/// <summary>
		/// Public conversion from canvas position to pitch millimetres, including the left-hand
		/// sign flip.
		/// </summary>
		public void GetPitchXAndY(float x, float y, out short pitchX, out short pitchY)
		{
			GetPitchXAndYInternal(x, y, true, out pitchX, out pitchY);
		}
		/// <summary>
		/// Inverts GetXYFromPitchXY. Convert.ToInt32 rounds to the nearest integer, with ties going
		/// to the even value, and the result is cast to short.
		/// </summary>
		private void GetPitchXAndYInternal(float x, float y, bool allowFlipForLeftHander, out short pitchX, out short pitchY)
		{
			int sign;
			if (_strikerAtTop)
			{
				sign = 1;
				if (allowFlipForLeftHander && _isLeftHand)
				{
					sign = -1;
				}
				// For example, a canvas x 97.05 px left of the origin with X = 0.1941 gives pitchX
				// 500, or -500 when flipping for a left-hander.
				pitchX = (short)(sign * Convert.ToInt32((_originLocationX - x) / _relativeMillimetreX));
				pitchY = (short)((-1) * Convert.ToInt32((_originLocationY - y) / _relativeMillimetreY));
			}
			else
			{
				// When the striker is not at the top, the point is first un-rotated with the same
				// edge-minus-coordinate mapping the drawing helpers use, here taken from the
				// actual grid edges. The default signs are reversed to match the rotation.
				var rowTopLast = _rowTops[_rowTops.Length - 1] + _rowHeights[_rowHeights.Length - 1];
				var colLeftLast = _colLefts[_colLefts.Length - 1] + _colWidths[_colLefts.Length - 1];

				// 180 degrees rotated pitch origin
				sign = -1;
				if (allowFlipForLeftHander && _isLeftHand)
				{
					sign = 1;
				}
				pitchX = (short)(sign * Convert.ToInt32((colLeftLast - _originLocationX - x) / _relativeMillimetreX));
				pitchY = (short)(Convert.ToInt32((rowTopLast - _originLocationY - y) / _relativeMillimetreY));
			}
		}

		/// <summary>
		/// Draws an optional heat fill and a centred text value for every zone of the actual grid,
		/// straight to the canvas without striker rotation. zoneValues and hyperlinkValues need an
		/// entry for each of the GetZoneCount() zones, and hyperlinkValues is read for every drawn
		/// fill and text.
		/// </summary>
		public void DrawZoneMap(IDrawCanvas canvas, int callerContext, 
			ZoneMapValue[] zoneValues, string[] hyperlinkValues, ZoneMapValueType zoneMapValueType, ZoneMapDisplayOptionId zoneMapDisplayOptionId,
			bool showHeat, bool suppressZeroes)
		{

			// The aggregate maximum sets the heat scale, and the longest string length is passed
			// to every ToString call, which presumably lets values be formatted to a common width.
			ZoneMapDisplayValueAggregator.GetAggregateValues(zoneMapValueType, zoneValues,
				out int maximumValue, out int maximumLengthOfStringValue);

			Heat heat = null;
			if (showHeat)
			{
				// heat stays null when showHeat is false and is only used inside the showHeat
				// branch.
				heat = Heat.CreateQuartiles(maximumValue, 160 /*red*/, 255 /*green*/, 153 /*blue*/);
			}

			for (int j = 0; j < _colLefts.Length; j++)
			{
				int j1;
				// j is the data column and j1 is its screen column. Because the actual widths are
				// stored reversed for a left-hander, data column j is drawn at slot 7 - j.
				if (_isLeftHand)
				{
					j1 = _colLefts.Length - j - 1;
				}
				else
				{
					j1 = j;
				}

				for (int i = 0; i < _rowTops.Length; i++)
				{
					// draw fill for zone
					int zoneIndex = _colLefts.Length * i + j;
					int fillColorArgb;
					if (showHeat)
					{
						// With suppressZeroes set, zones with a value of zero or less get no fill,
						// leaving the background visible.
						if (zoneValues[zoneIndex].Value(zoneMapValueType) > 0 || !suppressZeroes)
						{
							fillColorArgb = heat.GetColorArgb(zoneValues[zoneIndex].Value(zoneMapValueType));
							// No need to reverse column lefts, they are defined in a mirrored order above.
							canvas.DrawRectangle(callerContext, _colLefts[j1], _rowTops[i], (double)(_colLefts[j1] + _colWidths[j1]), (double)(_rowTops[i] + _rowHeights[i]),
								fillColorArgb, 0, 0, true, fillColorArgb, hyperlinkValues[zoneIndex]);
						}
					}

					// draw value for zone, centered
					string drawableValueText = zoneValues[zoneIndex].ToString(zoneMapValueType, zoneMapDisplayOptionId, maximumLengthOfStringValue, suppressZeroes);
					// An empty string from ToString, for example a suppressed zero, draws no text
					// for that zone.
					if (!string.IsNullOrEmpty(drawableValueText))
					{
						// No need to reverse column lefts, they are defined in a mirrored order above.
						canvas.DrawText(callerContext, _colLefts[j1], _rowTops[i], (double)(_colLefts[j1] + _colWidths[j1]), (double)(_rowTops[i] + _rowHeights[i]),
							Color.Black.ToArgb(), drawableValueText, _zoneTextFontName, _zoneTextFontSize, false, false, false, DrawCanvasTextAlignment.MiddleCenter, hyperlinkValues[zoneIndex], DrawCanvasClipMode.NoClip, false);
					}
				}
			}
		}

		/// <summary>
		/// Maps pitch millimetres to the unrotated canvas using the same formula as DrawBall,
		/// without any strikerAtTop rotation.
		/// </summary>
		private void GetXYFromPitchXY(float pitchX, float pitchY, out float x, out float y)
		{
			int sign = 1;
			if (_isLeftHand)
			{
				sign = -1;
			}
			x = _originLocationX - sign * pitchX * _relativeMillimetreX;
			y = (_originLocationY - (-1) * pitchY * _relativeMillimetreY);
		}

		/// <summary>
		/// Columns times rows of the actual grid, 8 * 22 = 176 with the field sizes set above.
		/// </summary>
		public int GetZoneCount() => _colLefts.Length * _rowTops.Length;

		/// <summary>
		/// Converts pitch millimetres to a canvas point with the unrotated placement and returns
		/// the zone under it, or -1 when the point is outside the actual grid.
		/// </summary>
		public int GetZoneFromPitchXY(int pitchX, int pitchY)
		{
			GetXYFromPitchXY(pitchX, pitchY, out float x, out float y);
			return GetZone(x, y);
		}
	}
}

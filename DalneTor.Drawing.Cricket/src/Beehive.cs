/*
 * Lays out a grid of 10 columns by 7 rows, measured in millimetres, and scales it to fit a canvas
 * rectangle. It draws a cricket pitch, stumps, a striker image, tick marks, highlights and
 * per-zone values on an IDrawCanvas. The constructor computes each scaled column left, width, row
 * top and height once, in two sets: background arrays that start at the given location, and
 * beehive arrays that are centred on the origin point and shrunk by 0.65 when the location is
 * AtStumps. Zone mapping, ball placement and the coordinate converters pick the beehive set for
 * AtStumps and the background set otherwise, while DrawBackground passes its sets explicitly.
 * Zones are numbered row * 10 + column, and pitch millimetres map to canvas points through the
 * origin and scale, with the x direction flipped by striker end and handedness.
 */
using System;
using System.Drawing;
using System.Linq;

namespace DalneTor.Drawing.Cricket
{
/// <summary>
/// An instance is fixed once built: only the constructor fills the layout arrays and no method
/// writes them afterwards, so another size, handedness or location needs a new instance.
/// </summary>
public sealed class Beehive
{
	/// <summary>
	/// Grid shape used by GetZoneCount (70 zones); the field array sizes and the constructor loops
	/// use the same 10 and 7 as literals.
	/// </summary>
	private const int _colCount = 10;
	private const int _rowCount = 7;
	private const string _zoneTextFontName = "Arial";
	private const int _zoneTextFontSize = 14;
	/// <summary>
	/// Striker heights outside 1500 to 2300 inclusive are replaced by 1800 in
	/// InitStrikerHeightMillimetres; the kept height sizes the striker image in DrawStumps.
	/// </summary>
	private const int _strikerHeightMillimetresMinimum = 1500;
	private const int _strikerHeightMillimetresMaximum = 2300;
	private const int _strikerHeightMillimetresDefault = 1800;
	private const float _widthToLengthRatio = 1f;
	private const int _creaseWidthMillimetres = 50;
	private const float TopToUITranslateMillimetres = 50f;

	/// <summary>
	/// Canvas units per millimetre on each axis; the constructor sets both to the same fit scale,
	/// so x and y are scaled alike.
	/// </summary>
	private readonly float _relativeMillimetreX;
	private readonly float _relativeMillimetreY;
	/// <summary>
	/// Together with _strikerAtTop this decides mirroring: DrawLine, DrawText and
	/// GetDrawXYFromXYMillimetres keep x as given only for striker at top and not left-handed, or
	/// striker at bottom and left-handed.
	/// </summary>
	private readonly bool _isLeftHand;
	private readonly bool _strikerAtTop;
	private readonly BeehiveLocationId _beehiveLocationId;
	private readonly int _stumpColorArgb;
	private readonly string _strikerImageLocation;
	private readonly int _strikerHeightMillimetres;
	/// <summary>
	/// Outer border in canvas units; _backgroundOuterBorderBottom holds the grid's top y and
	/// DrawBorders adds the height downward from it, while width and height are sums of the scaled
	/// supplied cell sizes.
	/// </summary>
	private readonly float _backgroundOuterBorderWidth;
	private readonly float _backgroundOuterBorderHeight;
	private readonly float _backgroundOuterBorderLeft;
	private readonly float _backgroundOuterBorderBottom;
	/// <summary>
	/// Column widths and row heights in millimetres, taken from the supplied or default edges
	/// before scaling.
	/// </summary>
	private readonly float[] _colWidthsMilliMetres;
	private readonly float[] _rowHeightsMilliMetres;
	/// <summary>
	/// Canvas point of pitch millimetre (0, 0); ball impacts, stumps and the striker image are
	/// placed relative to it.
	/// </summary>
	private readonly float _originX;
	private readonly float _originY;
	/// <summary>
	/// Canvas y of the pitch's far edge in the striker-at-top drawing, 195 mm above the grid's
	/// bottom.
	/// </summary>
	private readonly float _depthOfPitch;
	/// <summary>
	/// 0.65 when the location is AtStumps and 1 otherwise; it shrinks the beehive arrays, the ball
	/// radius and the impact mapping, but never the background arrays.
	/// </summary>
	private readonly float _atStumpsReductionRatio;

	/// <summary>
	/// Background arrays: scaled cells laid edge to edge from the constructor's location; the
	/// Default variants use the built-in widths and heights, the others the supplied ones.
	/// </summary>
	private readonly float[] _backgroundColDefaultWidths = new float[10];
	private readonly float[] _backgroundRowDefaultHeights = new float[7];
	private readonly float[] _backgroundColDefaultLefts = new float[10];
	private readonly float[] _backgroundRowDefaultTops = new float[7];
	private readonly float[] _backgroundColWidths = new float[10];
	private readonly float[] _backgroundRowHeights = new float[7];
	private readonly float[] _backgroundColLefts = new float[10];
	private readonly float[] _backgroundRowTops = new float[7];
	/// <summary>
	/// Beehive arrays: the same cells multiplied by the location ratio, with tops starting 820 mm
	/// lower when AtStumps; the Default lefts start at the first supplied edge and add default
	/// widths.
	/// </summary>
	private readonly float[] _beehiveColDefaultWidths = new float[10];
	private readonly float[] _beehiveRowDefaultHeights = new float[7];
	private readonly float[] _beehiveColDefaultLefts = new float[10];
	private readonly float[] _beehiveRowDefaultTops = new float[7];
	private readonly float[] _beehiveColWidths = new float[10];
	private readonly float[] _beehiveRowHeights = new float[7];
	private readonly float[] _beehiveColLefts = new float[10];
	private readonly float[] _beehiveRowTops = new float[7];
	/// <summary>
	/// Rounded millimetre totals of all widths and heights, overwritten in the constructor; they
	/// set the fit scale and DrawnWidthToHeightRatio.
	/// </summary>
	private readonly int _totalWidthMillimetres = -1;
	private readonly int _totalHeightMillimetres = -1;

/// <summary>
/// The x of 1765 is the negation of the first default edge, so the origin falls on the default edge
/// valued 0, the sixth of eleven; y 2480 lies 120 mm above the bottom default edge of 2600.
/// </summary>
public static PointF GetCellDefaultOriginMillimetres()
	{
		return new PointF(1765f, 2480f);
	}

	/// <summary>
	/// Eleven edges give ten columns of 250, 200, 515, 400, 400, 400, 400, 515, 200, 250, totalling
	/// 3530; the values are symmetric around 0, so mirroring them for a left-hander leaves them
	/// unchanged.
	/// </summary>
	public static float[] GetCellDefaultLeftsMillimetres()
	{
		return new float[11] { -1765f, -1515f, -1315f, -800f, -400f, 0f, 400f, 800f, 1315f, 1515f, 1765f };
	}

	/// <summary>
	/// Negates each value without reordering, so applying it twice returns the input; -1515 becomes
	/// 1515.
	/// </summary>
	public static float[] MapCellLeftsDataToUI(float[] lefts)
	{
		return lefts.Select((float l) => -1 * l).ToArray();
	}

	/// <summary>
	/// Same negation as MapCellLeftsDataToUI.
	/// </summary>
	public static float[] MapCellLeftsUIToData(float[] lefts)
	{
		return lefts.Select((float l) => -1 * l).ToArray();
	}

	/// <summary>
	/// Measures each top back from the array's last value and moves it up 50: with the defaults the
	/// last is 2600, so 0 becomes 2550 and 2600 becomes -50. An empty array gives an empty result,
	/// since the last element is only read per element.
	/// </summary>
	public static float[] MapRowTopsDataToUI(float[] dataTops)
	{
		return (from t in dataTops
			select dataTops[checked(dataTops.Length - 1)] - t - 50f).ToArray();
	}

	/// <summary>
	/// Takes each top from the array's own last value and adds 50: for input 2550, 2500 the last is
	/// 2500, giving 0 and 50.
	/// </summary>
	public static float[] MapRowTopsUIToData(float[] uiTops)
	{
		return (from t in uiTops
			select uiTops[checked(uiTops.Length - 1)] - t + 50f).ToArray();
	}

	/// <summary>
	/// Eight edges give seven rows: a 50 mm strip, five 500 mm rows and a 50 mm strip, totalling
	/// 2600.
	/// </summary>
	public static float[] GetCellDefaultTopsMillimetres()
	{
		return new float[8] { 0f, 50f, 550f, 1050f, 1550f, 2050f, 2550f, 2600f };
	}

	/// <summary>
	/// Turns N+1 edges into N widths by subtracting neighbours, e.g. 0, 50, 550 give 50, 500.
	/// Descending edges give negative widths, and an empty array asks for a negative length, which
	/// throws.
	/// </summary>
	public static float[] InitCellWidthsMillimetres(float[] leftsPlusOne)
	{
		float[] widths = new float[checked(leftsPlusOne.Length - 1)];
		int lastIndex = widths.Length - 1;
		for (int i = 0; i <= lastIndex; i = checked(i + 1))
		{
			widths[i] = leftsPlusOne[checked(i + 1)] - leftsPlusOne[i];
		}
		return widths;
	}

	/// <summary>
	/// Same difference loop applied to the built-in edges, giving the ten default widths.
	/// </summary>
	public static float[] GetColDefaultWidthsMillimetres()
	{
		float[] cellDefaultLeftsMillimetres = GetCellDefaultLeftsMillimetres();
		float[] widths = new float[checked(cellDefaultLeftsMillimetres.Length - 1)];
		int lastIndex = widths.Length - 1;
		for (int i = 0; i <= lastIndex; i = checked(i + 1))
		{
			widths[i] = cellDefaultLeftsMillimetres[checked(i + 1)] - cellDefaultLeftsMillimetres[i];
		}
		return widths;
	}

	/// <summary>
	/// Same difference loop as InitCellWidthsMillimetres, applied to row edges.
	/// </summary>
	public static float[] InitCellHeightsMillimetres(float[] tops)
	{
		float[] heights = new float[checked(tops.Length - 1)];
		int lastIndex = heights.Length - 1;
		for (int i = 0; i <= lastIndex; i = checked(i + 1))
		{
			heights[i] = tops[checked(i + 1)] - tops[i];
		}
		return heights;
	}

	/// <summary>
	/// Default row heights 50, 500, 500, 500, 500, 500, 50 from the default tops.
	/// </summary>
	public static float[] GetCellDefaultHeightsMillimetres()
	{
		float[] cellDefaultTopsMillimetres = GetCellDefaultTopsMillimetres();
		float[] heights = new float[checked(cellDefaultTopsMillimetres.Length - 1)];
		int lastIndex = heights.Length - 1;
		for (int i = 0; i <= lastIndex; i = checked(i + 1))
		{
			heights[i] = cellDefaultTopsMillimetres[checked(i + 1)] - cellDefaultTopsMillimetres[i];
		}
		return heights;
	}

	/// <summary>
	/// For a left-hander the edges are reversed and negated so they stay ascending: -100, 0, 300
	/// become -300, 0, 100. Otherwise the same array is returned, not a copy.
	/// </summary>
	private static float[] NormalizeColLefts(bool isLeftHand, float[] beehiveColLeftsPlusOne)
	{
		if (isLeftHand)
		{
			float[] mirrored = new float[beehiveColLeftsPlusOne.Length];
			int lastIndex = mirrored.Length - 1;
			for (int i = 0; i <= lastIndex; i = checked(i + 1))
			{
				mirrored[i] = -1f * beehiveColLeftsPlusOne[checked(checked(beehiveColLeftsPlusOne.Length - 1) - i)];
			}
			return mirrored;
		}
		return beehiveColLeftsPlusOne;
	}

	/// <summary>
	/// Inclusive at both ends: 1500 and 2300 are kept, 1499 becomes 1800.
	/// </summary>
	private int InitStrikerHeightMillimetres(int strikerHeightMillimetres)
	{
		if (strikerHeightMillimetres >= _strikerHeightMillimetresMinimum && strikerHeightMillimetres <= _strikerHeightMillimetresMaximum)
		{
			return strikerHeightMillimetres;
		}
		return _strikerHeightMillimetresDefault;
	}

	/// <summary>
	/// Null edge arrays fall back to the defaults. The loops index exactly 10 columns and 7 rows,
	/// so edge arrays need at least 11 and 8 entries; shorter ones throw, and extra ones still
	/// count in the millimetre totals but not in the drawn cells.
	/// </summary>
	public Beehive(float locationX, float locationY, float sizeWidth, float sizeHeight, bool isLeftHand, bool strikerAtTop, BeehiveLocationId beehiveLocationId, int stumpColorArgb, string strikerImageLocation, int strikerHeightMillimetres, float[] colLeftsMillimetres, float[] rowTopsMillimetres)
	{
		checked
		{
			if (colLeftsMillimetres == null)
			{
				colLeftsMillimetres = GetCellDefaultLeftsMillimetres();
			}
			if (rowTopsMillimetres == null)
			{
				rowTopsMillimetres = GetCellDefaultTopsMillimetres();
			}
			float left = locationX;
			float top = locationY;
			_isLeftHand = isLeftHand;
			_strikerAtTop = strikerAtTop;
			_beehiveLocationId = beehiveLocationId;
			_stumpColorArgb = stumpColorArgb;
			_strikerImageLocation = strikerImageLocation;
			// Mirroring happens before widths are taken, so the widths and the beehive lefts below
			// are both in mirrored order.
			colLeftsMillimetres = NormalizeColLefts(_isLeftHand, colLeftsMillimetres);
			_colWidthsMilliMetres = InitCellWidthsMillimetres(colLeftsMillimetres);
			_rowHeightsMilliMetres = InitCellHeightsMillimetres(rowTopsMillimetres);
			// Rounded to whole millimetres; the default layout gives 3530 by 2600.
			_totalWidthMillimetres = (int)Math.Round(_colWidthsMilliMetres.Sum((float w) => w));
			_totalHeightMillimetres = (int)Math.Round(_rowHeightsMilliMetres.Sum((float h) => h));
			_strikerHeightMillimetres = InitStrikerHeightMillimetres(strikerHeightMillimetres);
			// Uses 99% of the target size and the smaller axis scale so the whole grid fits. With
			// 700 by 520 and the defaults: 693/3530 ≈ 0.1963 and 514.8/2600 = 0.198, so 0.1963 is
			// used and width limits the grid.
			float scale = Math.Min(sizeWidth * 0.99f / _totalWidthMillimetres / 1f, sizeHeight * 0.99f / _totalHeightMillimetres);
			_relativeMillimetreX = 1f * scale;
			_relativeMillimetreY = scale;
			PointF cellDefaultOriginMillimetres = GetCellDefaultOriginMillimetres();
			// With a total height of 2600 this lies 2405 mm below the top, scaled.
			_depthOfPitch = Convert.ToSingle((double)top + _relativeMillimetreY * (double)(_totalHeightMillimetres - 195));
			_originX = left + _relativeMillimetreX * cellDefaultOriginMillimetres.X;
			// Outside AtStumps the origin sits 70 mm lower, at 2550 with the default y.
			_originY = top + _relativeMillimetreY * (cellDefaultOriginMillimetres.Y + ((beehiveLocationId == BeehiveLocationId.AtStumps) ? 0 : 70));
			_atStumpsReductionRatio = ((beehiveLocationId == BeehiveLocationId.AtStumps) ? 0.65f : 1f);
			// Taken from the built-in edges, not the supplied ones, so the Default arrays keep the
			// standard layout even when custom edges are given.
			float[] colDefaultWidthsMillimetres = GetColDefaultWidthsMillimetres();
			for (int col = 0; col < 10; col = checked(col + 1))
			{
				_backgroundColDefaultWidths[col] = _relativeMillimetreX * colDefaultWidthsMillimetres[col];
				_backgroundColWidths[col] = _relativeMillimetreX * _colWidthsMilliMetres[col];
				_beehiveColDefaultWidths[col] = _atStumpsReductionRatio * _relativeMillimetreX * colDefaultWidthsMillimetres[col];
			}
			// Starts with column 0 and the loop adds columns 1 to 9, so it ends as the sum of the
			// ten scaled supplied widths.
			_backgroundOuterBorderWidth = _relativeMillimetreX * _colWidthsMilliMetres[0];
			// Column 0 of the beehive sets starts at the origin plus the scaled first edge; with
			// default edges and a ratio of 1 this is exactly the background left, since the origin
			// is 1765 mm right of it.
			_beehiveColDefaultLefts[0] = _originX + _atStumpsReductionRatio * _relativeMillimetreX * colLeftsMillimetres[0];
			_beehiveColLefts[0] = _originX + _atStumpsReductionRatio * _relativeMillimetreX * colLeftsMillimetres[0];
			_beehiveColWidths[0] = _atStumpsReductionRatio * _relativeMillimetreX * _colWidthsMilliMetres[0];
			_backgroundOuterBorderLeft = left;
			_backgroundColDefaultLefts[0] = left;
			_backgroundColLefts[0] = left;
			// Background lefts chain from the location by adding widths, while non-default beehive
			// lefts are placed straight from each edge relative to the origin; both give the same
			// spacing because the widths are edge differences.
			for (int col = 1; col < 10; col = checked(col + 1))
			{
				_beehiveColDefaultLefts[col] = _beehiveColDefaultLefts[checked(col - 1)] + _beehiveColDefaultWidths[checked(col - 1)];
				_beehiveColWidths[col] = _atStumpsReductionRatio * _relativeMillimetreX * _colWidthsMilliMetres[col];
				_beehiveColLefts[col] = _originX + _atStumpsReductionRatio * _relativeMillimetreX * colLeftsMillimetres[col];
				_backgroundColDefaultLefts[col] = _backgroundColDefaultLefts[checked(col - 1)] + _backgroundColDefaultWidths[checked(col - 1)];
				_backgroundColLefts[col] = _backgroundColLefts[checked(col - 1)] + _backgroundColWidths[checked(col - 1)];
				_backgroundOuterBorderWidth += _relativeMillimetreX * _colWidthsMilliMetres[col];
			}
			// Sums the seven scaled supplied row heights; the row tops below chain downward from
			// the location like the columns.
			_backgroundOuterBorderHeight = 0f;
			float[] cellDefaultHeightsMillimetres = GetCellDefaultHeightsMillimetres();
			for (int row = 0; row < 7; row = checked(row + 1))
			{
				_backgroundRowDefaultHeights[row] = _relativeMillimetreY * cellDefaultHeightsMillimetres[row];
				_backgroundRowHeights[row] = _relativeMillimetreY * _rowHeightsMilliMetres[row];
				_beehiveRowDefaultHeights[row] = _atStumpsReductionRatio * _relativeMillimetreY * cellDefaultHeightsMillimetres[row];
				_beehiveRowHeights[row] = _atStumpsReductionRatio * _relativeMillimetreY * _rowHeightsMilliMetres[row];
				_backgroundOuterBorderHeight += _relativeMillimetreY * _rowHeightsMilliMetres[row];
			}
			_backgroundOuterBorderBottom = top;
			_backgroundRowTops[0] = top;
			_backgroundRowDefaultTops[0] = top;
			// The 820 mm drop is scaled but not reduced, while the heights are reduced by 0.65, so
			// the smaller grid sits further down.
			_beehiveRowTops[0] = top + _relativeMillimetreY * ((beehiveLocationId == BeehiveLocationId.AtStumps) ? 820 : 0);
			_beehiveRowDefaultTops[0] = top + _relativeMillimetreY * ((beehiveLocationId == BeehiveLocationId.AtStumps) ? 820 : 0);
			for (int row = 1; row < 7; row = checked(row + 1))
			{
				_backgroundRowDefaultTops[row] = _backgroundRowDefaultTops[checked(row - 1)] + _backgroundRowDefaultHeights[checked(row - 1)];
				_backgroundRowTops[row] = _backgroundRowTops[checked(row - 1)] + _backgroundRowHeights[checked(row - 1)];
				_beehiveRowDefaultTops[row] = _beehiveRowDefaultTops[checked(row - 1)] + _beehiveRowDefaultHeights[checked(row - 1)];
				_beehiveRowTops[row] = _beehiveRowTops[checked(row - 1)] + _beehiveRowHeights[checked(row - 1)];
			}
		}
	}

	/// <summary>
	/// Aspect of the grid in millimetres, 3530/2600 ≈ 1.358 for the defaults; the canvas size
	/// passed in does not affect it.
	/// </summary>
	public float DrawnWidthToHeightRatio => 1f * _totalWidthMillimetres / _totalHeightMillimetres;

	/// <summary>
	/// Order matters: DrawStumps first fills the whole grid area and paints the pitch, so
	/// highlights, markers and borders drawn after it stay on top. Apart from DrawBorders' outer
	/// rectangle, which uses the supplied widths, all steps use the Default arrays.
	/// </summary>
	public void DrawBackground(IDrawCanvas canvas, int callerContext, int[] highlightZones)
	{
		DrawStumps(canvas, callerContext, _backgroundColDefaultLefts, _backgroundRowDefaultTops, _backgroundColDefaultWidths, _backgroundRowDefaultHeights);
		DrawTemplate(canvas, callerContext, highlightZones, _backgroundColDefaultLefts, _backgroundRowDefaultTops, _backgroundColDefaultWidths, _backgroundRowDefaultHeights, _isLeftHand);
		DrawMarkers(canvas, callerContext, _beehiveColDefaultLefts, _beehiveRowDefaultTops, _beehiveColDefaultWidths, _beehiveRowDefaultHeights);
		DrawBorders(canvas, callerContext, _beehiveColDefaultLefts, _beehiveRowDefaultTops, _beehiveColDefaultWidths, _beehiveRowDefaultHeights);
	}

	public void DrawOrigin(IDrawCanvas canvas, int callerContext)
	{
	}

	/// <summary>
	/// Does nothing for a null or empty list. Each cell costs a linear IndexOf scan, and a zone
	/// number listed twice has no extra effect.
	/// </summary>
	private static void DrawTemplate(IDrawCanvas canvas, int callerContext, int[] highlightZones, float[] backgroundColLefts, float[] backgroundRowTops, float[] backgroundColWidths, float[] backgroundRowHeights, bool isLeftHand)
	{
		if (highlightZones != null && highlightZones.Length != 0)
		{
			checked
			{
				int lastColIndex = backgroundColLefts.Length - 1;
				for (int i = 0; i <= lastColIndex; i++)
				{
					int zoneCol = i;
					if (isLeftHand)
					{
						zoneCol = backgroundColLefts.Length - i - 1;
					}
					int lastRowIndex = backgroundRowTops.Length - 1;
					for (int j = 0; j <= lastRowIndex; j++)
					{
						// For a left-hander the zone comes from the mirrored column while the
						// rectangle stays at i: with i = 0 and row 2 the zone checked is 2 * 10 +
						// 9 = 29.
						int zone = backgroundColLefts.Length * j + zoneCol;
						if (Array.IndexOf(highlightZones, zone) >= 0)
						{
							canvas.DrawRectangle(callerContext, backgroundColLefts[i], backgroundRowTops[j], backgroundColLefts[i] + backgroundColWidths[i], backgroundRowTops[j] + backgroundRowHeights[j], -16192, 1, DrawCanvasDashStyle.Solid, isFilled: true, -16192, null);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Only inner cells are visited, columns 1 to 8 and rows 1 to 5, so zones in the outer ring are
	/// never drawn; zoneValues and hyperlinkValues need at least 59 entries because the highest
	/// zone read is 5 * 10 + 8 = 58.
	/// </summary>
	public void DrawZoneMap(IDrawCanvas canvas, int callerContext, ZoneMapValue[] zoneValues, string[] hyperlinkValues, ZoneMapValueType zoneMapValueType, ZoneMapDisplayOptionId zoneMapDisplayOptionId, bool showHeat, bool suppressZeroes)
	{
		checked
		{
			// The maximum and count over all values set the heat scale and are passed to every
			// cell's text formatting.
			ZoneMapDisplayValueAggregator.GetAggregateValues(zoneMapValueType, zoneValues, out var dataValueMaximum, out var dataValueCount);
			Heat heat = null;
			if (showHeat)
			{
				// heat stays null when showHeat is false; each later use of it is inside a
				// showHeat check.
				heat = Heat.CreateQuartiles(dataValueMaximum, 160, 255, 153);
			}
			float[] colLefts = ((_beehiveLocationId == BeehiveLocationId.AtStumps) ? _beehiveColLefts : _backgroundColLefts);
			float[] colWidths = ((_beehiveLocationId == BeehiveLocationId.AtStumps) ? _beehiveColWidths : _backgroundColWidths);
			float[] rowTops = ((_beehiveLocationId == BeehiveLocationId.AtStumps) ? _beehiveRowTops : _backgroundRowTops);
			float[] rowHeights = ((_beehiveLocationId == BeehiveLocationId.AtStumps) ? _beehiveRowHeights : _backgroundRowHeights);
			// Two below the array length, which skips columns 0 and 9.
			int lastCol = colLefts.Length - 1 - 1;
			for (int i = 1; i <= lastCol; i = checked(i + 1))
			{
				int drawCol;
				// The zone number keeps the unmirrored i; a left-hander only changes where the
				// cell is drawn, e.g. i = 4 draws at column 10 - 4 - 1 = 5.
				if (_isLeftHand)
				{
					drawCol = colLefts.Length - i - 1;
				}
				else
				{
					drawCol = i;
				}
				int lastRow = rowTops.Length - 1 - 1;
				for (int j = 1; j <= lastRow; j = checked(j + 1))
				{
					// Row-major numbering: row 3, column 4 gives zone 34.
					int zone = colLefts.Length * j + i;
					ZoneMapValue zoneMapValue = zoneValues[zone];
					if (showHeat)
					{
						int dataValue = zoneMapValue.Value(zoneMapValueType);
						// With suppressZeroes, values of zero or below get no heat rectangle;
						// without it every visited cell is coloured.
						if (dataValue > 0 || !suppressZeroes)
						{
							int colorArgb = heat.GetColorArgb(dataValue);
							canvas.DrawRectangle(callerContext, colLefts[drawCol], rowTops[j], colLefts[drawCol] + colWidths[drawCol], rowTops[j] + rowHeights[j], colorArgb, 0, DrawCanvasDashStyle.Solid, isFilled: true, colorArgb, hyperlinkValues[zone]);
						}
					}
					// Drawn whether or not heat is shown, after the rectangle so it sits above it;
					// a null or empty string is skipped.
					string text = zoneMapValue.ToString(zoneMapValueType, zoneMapDisplayOptionId, dataValueCount, suppressZeroes);
					if (!string.IsNullOrEmpty(text))
					{
						canvas.DrawText(callerContext, colLefts[drawCol], rowTops[j], colLefts[drawCol] + colWidths[drawCol], rowTops[j] + rowHeights[j], -16777216, text, "Arial", 14f, fontBold: false, fontItalic: false, fontUnderline: false, DrawCanvasTextAlignment.MiddleCenter, hyperlinkValues[zone], DrawCanvasClipMode.NoClip, false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Draws the pitch scene in one of two layouts chosen by _strikerAtTop. Both fill the whole
	/// grid rectangle, then draw a pitch trapezoid, crease lines and three stumps with two bails.
	/// The top layout shrinks them by 0.65 and stands the stumps on a crease at mid-depth; the
	/// other enlarges them by 1.125 and stands them on the grid's bottom edge.
	/// </summary>
	private void DrawStumps(IDrawCanvas canvas, int callerContext, float[] backgroundColLefts, float[] backgroundRowTops, float[] backgroundColWidths, float[] backgroundRowHeights)
	{
		checked
		{
			// Height follows the kept striker height and width is a fixed millimetre value; both
			// are scaled at the DrawImage calls.
			double strikerImageHeight = _strikerHeightMillimetres * 0.9444444444444444;
			double strikerImageWidth = 794.3925233644859;
			canvas.DrawRectangle(callerContext, backgroundColLefts[0], backgroundRowTops[0], backgroundColLefts[backgroundColLefts.Length - 1] + backgroundColWidths[backgroundColLefts.Length - 1], backgroundRowTops[backgroundRowTops.Length - 1] + backgroundRowHeights[backgroundRowTops.Length - 1], -1, 1, DrawCanvasDashStyle.Solid, isFilled: true, -1, null);
			// This branch returns early, so the code after it only runs for the striker-at-bottom
			// layout.
			if (_strikerAtTop)
			{
				// Fractions of spans between column edges: lefts 2 to 8 for the creases and lefts
				// 1 to 9 for the pitch end.
				float creaseLength = Convert.ToSingle((double)(backgroundColLefts[backgroundColLefts.Length - 2] - backgroundColLefts[2]) * 0.65);
				float pitchEndWidth = Convert.ToSingle((double)(backgroundColLefts[backgroundColLefts.Length - 1] - backgroundColLefts[1]) * 0.55);
				float creaseLineWidth = Convert.ToSingle((double)(backgroundColLefts[backgroundColLefts.Length - 2] - backgroundColLefts[2]) * 0.55);
				// Trapezoid with a narrow edge centred on column 5's left at _depthOfPitch,
				// widening to the full grid width at the bottom; with default widths column 5's
				// left is 1765 mm in, the centre of 3530.
				double[] xs = new double[4]
				{
					backgroundColLefts[5] - (double)pitchEndWidth / 2.0,
					backgroundColLefts[0],
					backgroundColLefts[backgroundColLefts.Length - 1] + backgroundColWidths[backgroundColLefts.Length - 1],
					backgroundColLefts[5] + (double)pitchEndWidth / 2.0
				};
				double[] ys = new double[4]
				{
					_depthOfPitch,
					backgroundRowTops[backgroundRowTops.Length - 1] + backgroundRowHeights[backgroundRowTops.Length - 1],
					backgroundRowTops[backgroundRowTops.Length - 1] + backgroundRowHeights[backgroundRowTops.Length - 1],
					_depthOfPitch
				};
				canvas.DrawPolygon(callerContext, xs, ys, -992584, 1, DrawCanvasDashStyle.Solid, isFilled: true, -992584);
				// Halfway between _depthOfPitch and the top of the last row.
				float creaseY = _depthOfPitch + (backgroundRowTops[backgroundRowTops.Length - 1] - _depthOfPitch) / 2f;
				// The band is a quarter of 50 mm thick after the 0.65 shrink; the slant moves the
				// top corners in and the bottom corners out by 90 mm scaled, giving a trapezoid.
				float creaseThickness = 50f * _relativeMillimetreY * 0.65f / 4f;
				float creaseSlant = 90f * _relativeMillimetreX * 0.65f;
				xs = new double[4]
				{
					backgroundColLefts[5] - (double)creaseLength / 2.0 + (double)creaseSlant,
					backgroundColLefts[5] + (double)creaseLength / 2.0 - (double)creaseSlant,
					backgroundColLefts[5] + (double)creaseLength / 2.0 + (double)creaseSlant,
					backgroundColLefts[5] - (double)creaseLength / 2.0 - (double)creaseSlant
				};
				ys = new double[4]
				{
					(double)creaseY - (double)creaseThickness / 2.0,
					(double)creaseY - (double)creaseThickness / 2.0,
					(double)creaseY + (double)creaseThickness / 2.0,
					(double)creaseY + (double)creaseThickness / 2.0
				};
				canvas.DrawPolygon(callerContext, xs, ys, -992584, 0, DrawCanvasDashStyle.Solid, isFilled: true, -1);
				// Side lines from the pitch's far edge down to the bottom of row 5 at the lefts of
				// columns 2 and 8.
				canvas.DrawLine(callerContext, backgroundColLefts[5] - creaseLineWidth / 2f, _depthOfPitch, backgroundColLefts[2], backgroundRowTops[backgroundRowTops.Length - 2] + backgroundRowHeights[backgroundRowTops.Length - 2], -1, 4, DrawCanvasDashStyle.Solid);
				canvas.DrawLine(callerContext, backgroundColLefts[5] + creaseLineWidth / 2f, _depthOfPitch, backgroundColLefts[backgroundColLefts.Length - 2], backgroundRowTops[backgroundRowTops.Length - 2] + backgroundRowHeights[backgroundRowTops.Length - 2], -1, 4, DrawCanvasDashStyle.Solid);
				double returnCreaseHeight = 30f * _relativeMillimetreY;
				double returnCreaseTopX = _originX - 0.7 * ((double)(305f * _relativeMillimetreX) - (double)(50f * _relativeMillimetreX / 2f));
				double returnCreaseBottomX = _originX - 0.65 * ((double)(305f * _relativeMillimetreX) - (double)(50f * _relativeMillimetreX / 2f));
				canvas.DrawLine(callerContext, returnCreaseTopX, (double)creaseY - returnCreaseHeight, returnCreaseBottomX, creaseY, -1, 4, DrawCanvasDashStyle.Solid);
				returnCreaseTopX = _originX + 0.7 * ((double)(305f * _relativeMillimetreX) + (double)(50f * _relativeMillimetreX / 2f));
				returnCreaseBottomX = _originX + 0.65 * ((double)(305f * _relativeMillimetreX) + (double)(50f * _relativeMillimetreX / 2f));
				canvas.DrawLine(callerContext, returnCreaseTopX, (double)creaseY - returnCreaseHeight, returnCreaseBottomX, creaseY, -1, 4, DrawCanvasDashStyle.Solid);
				// Full-scale band at the bottom of row 5 from column 1 to the end of column 8,
				// with the same slant as the far crease.
				float nearCreaseThickness = 50f * _relativeMillimetreY / 4f;
				xs = new double[4]
				{
					(double)backgroundColLefts[1] + creaseSlant,
					(double)(backgroundColLefts[backgroundColLefts.Length - 2] + backgroundColWidths[backgroundColLefts.Length - 2]) - creaseSlant,
					(double)(backgroundColLefts[backgroundColLefts.Length - 2] + backgroundColWidths[backgroundColLefts.Length - 2]) + creaseSlant,
					(double)backgroundColLefts[1] - creaseSlant
				};
				ys = new double[4]
				{
					(double)(backgroundRowTops[backgroundRowTops.Length - 2] + backgroundRowHeights[backgroundRowTops.Length - 2]) - (double)nearCreaseThickness / 2.0,
					(double)(backgroundRowTops[backgroundRowTops.Length - 2] + backgroundRowHeights[backgroundRowTops.Length - 2]) - (double)nearCreaseThickness / 2.0,
					(double)(backgroundRowTops[backgroundRowTops.Length - 2] + backgroundRowHeights[backgroundRowTops.Length - 2]) + (double)nearCreaseThickness / 2.0,
					(double)(backgroundRowTops[backgroundRowTops.Length - 2] + backgroundRowHeights[backgroundRowTops.Length - 2]) + (double)nearCreaseThickness / 2.0
				};
				canvas.DrawPolygon(callerContext, xs, ys, -1, 0, DrawCanvasDashStyle.Solid, isFilled: true, -1);
				// Outline of the pitch trapezoid over its fill: the far edge and both sides.
				canvas.DrawLine(callerContext, backgroundColLefts[5] - (double)pitchEndWidth / 2.0, _depthOfPitch, backgroundColLefts[5] + (double)pitchEndWidth / 2.0, _depthOfPitch, -16777216, 1, DrawCanvasDashStyle.Solid);
				canvas.DrawLine(callerContext, backgroundColLefts[5] - (double)pitchEndWidth / 2.0, _depthOfPitch, backgroundColLefts[0], backgroundRowTops[backgroundRowTops.Length - 1] + backgroundRowHeights[backgroundRowTops.Length - 1], -16777216, 1, DrawCanvasDashStyle.Solid);
				canvas.DrawLine(callerContext, backgroundColLefts[5] + (double)pitchEndWidth / 2.0, _depthOfPitch, backgroundColLefts[backgroundColLefts.Length - 1] + backgroundColWidths[backgroundColLefts.Length - 1], backgroundRowTops[backgroundRowTops.Length - 1] + backgroundRowHeights[backgroundRowTops.Length - 1], -16777216, 1, DrawCanvasDashStyle.Solid);
				// Stumps start 1.5 widths plus one gap left of the origin, so three stumps and two
				// gaps (3w + 2g) are centred on it; each bail fills a gap at the stump tops.
				double stumpWidth = 36.66 * _relativeMillimetreX * 0.64999997615814209;
				double stumpGap = 60f * _relativeMillimetreX * 0.65f;
				double bailHeight = 20f * _relativeMillimetreY * 0.65f;
				double stumpX = Convert.ToSingle(_originX - 1.5 * stumpWidth - (double)stumpGap);
				float stumpHeight = Convert.ToSingle(710.0 * _relativeMillimetreY * 0.64999997615814209);
				float stumpTop = creaseY - stumpHeight;
				for (int i = 1; i <= 3; i++)
				{
					canvas.DrawRectangle(callerContext, stumpX, stumpTop, stumpX + stumpWidth, stumpTop + stumpHeight, -16777216, 1, DrawCanvasDashStyle.Solid, isFilled: true, _stumpColorArgb, null);
					// Dotted lines from the outer stumps' feet to 115 mm either side of the origin
					// on the grid's bottom edge.
					if (i == 1)
					{
						canvas.DrawLine(callerContext, stumpX, stumpTop + stumpHeight, _originX - 115.0 * _relativeMillimetreX, backgroundRowTops[backgroundRowTops.Length - 1] + backgroundRowHeights[backgroundRowTops.Length - 1], -8355712, 1, DrawCanvasDashStyle.Dot);
					}
					if (i == 3)
					{
						canvas.DrawLine(callerContext, stumpX + stumpWidth, stumpTop + stumpHeight, _originX + 115.0 * _relativeMillimetreX, backgroundRowTops[backgroundRowTops.Length - 1] + backgroundRowHeights[backgroundRowTops.Length - 1], -8355712, 1, DrawCanvasDashStyle.Dot);
					}
					stumpX += stumpWidth;
					if (i < 3)
					{
						canvas.DrawRectangle(callerContext, stumpX, stumpTop - bailHeight / 2.0, stumpX + stumpGap, stumpTop + bailHeight / 2.0, -16777216, 1, DrawCanvasDashStyle.Solid, isFilled: true, _stumpColorArgb, null);
					}
					stumpX += stumpGap;
				}
				// No striker image in this layout at the stumps location; for a left-hander the x
				// bounds are passed right to left, with the 220 mm on the other side of the
				// origin.
				if (_beehiveLocationId != BeehiveLocationId.AtStumps)
				{
					if (_isLeftHand)
					{
						canvas.DrawImage(callerContext, (float)(_originX + 220f * (double)_relativeMillimetreX), _originY - strikerImageHeight * _relativeMillimetreY, _originX - (strikerImageWidth - 220.0) * _relativeMillimetreX, (float)(_originY + 70f * (double)_relativeMillimetreY), _strikerImageLocation);
						return;
					}
					canvas.DrawImage(callerContext, (float)(_originX - 220f * (double)_relativeMillimetreX), _originY - strikerImageHeight * _relativeMillimetreY, _originX + (strikerImageWidth - 220.0) * _relativeMillimetreX, (float)(_originY + 70f * (double)_relativeMillimetreY), _strikerImageLocation);
				}
				return;
			}
			// The far edge is 145 mm above the origin using the x scale, which equals the y scale.
			float pitchTopY = Convert.ToSingle((double)_originY - 145f * _relativeMillimetreX);
			float wideCreaseLength = Convert.ToSingle((double)(backgroundColLefts[backgroundColLefts.Length - 2] - backgroundColLefts[2]) * 1.125);
			float pitchTopWidth = Convert.ToSingle((double)(backgroundColLefts[backgroundColLefts.Length - 1] - backgroundColLefts[1]) * 0.55);
			double[] pitchXs = new double[4]
			{
				backgroundColLefts[5] - (double)pitchTopWidth / 2.0,
				backgroundColLefts[0],
				backgroundColLefts[backgroundColLefts.Length - 1] + backgroundColWidths[backgroundColLefts.Length - 1],
				backgroundColLefts[5] + (double)pitchTopWidth / 2.0
			};
			double[] pitchYs = new double[4]
			{
				pitchTopY,
				backgroundRowTops[backgroundRowTops.Length - 1] + backgroundRowHeights[backgroundRowTops.Length - 1],
				backgroundRowTops[backgroundRowTops.Length - 1] + backgroundRowHeights[backgroundRowTops.Length - 1],
				pitchTopY
			};
			canvas.DrawPolygon(callerContext, pitchXs, pitchYs, -992584, 1, DrawCanvasDashStyle.Solid, isFilled: true, -992584);
			// Creases: one along the grid's bottom, two joining it to row 5's bottom at columns 2
			// and 8, and one across row 5's bottom from column 1 to the end of column 8.
			canvas.DrawLine(callerContext, backgroundColLefts[5] - (double)wideCreaseLength / 2.0, backgroundRowTops[backgroundRowTops.Length - 1] + backgroundRowHeights[backgroundRowTops.Length - 1], backgroundColLefts[5] + (double)wideCreaseLength / 2.0, backgroundRowTops[backgroundRowTops.Length - 1] + backgroundRowHeights[backgroundRowTops.Length - 1], -1, 4, DrawCanvasDashStyle.Solid);
			canvas.DrawLine(callerContext, backgroundColLefts[2], backgroundRowTops[backgroundRowTops.Length - 2] + backgroundRowHeights[backgroundRowTops.Length - 2], backgroundColLefts[5] - (double)wideCreaseLength / 2.0, backgroundRowTops[backgroundRowTops.Length - 1] + backgroundRowHeights[backgroundRowTops.Length - 1], -1, 4, DrawCanvasDashStyle.Solid);
			canvas.DrawLine(callerContext, backgroundColLefts[backgroundColLefts.Length - 2], backgroundRowTops[backgroundRowTops.Length - 2] + backgroundRowHeights[backgroundRowTops.Length - 2], backgroundColLefts[5] + (double)wideCreaseLength / 2.0, backgroundRowTops[backgroundRowTops.Length - 1] + backgroundRowHeights[backgroundRowTops.Length - 1], -1, 4, DrawCanvasDashStyle.Solid);
			canvas.DrawLine(callerContext, backgroundColLefts[1], backgroundRowTops[backgroundRowTops.Length - 2] + backgroundRowHeights[backgroundRowTops.Length - 2], backgroundColLefts[backgroundColLefts.Length - 2] + backgroundColWidths[backgroundColLefts.Length - 2], backgroundRowTops[backgroundRowTops.Length - 2] + backgroundRowHeights[backgroundRowTops.Length - 2], -1, 4, DrawCanvasDashStyle.Solid);
			canvas.DrawLine(callerContext, backgroundColLefts[5] - (double)pitchTopWidth / 2.0, pitchTopY, backgroundColLefts[5] + (double)pitchTopWidth / 2.0, pitchTopY, -16777216, 1, DrawCanvasDashStyle.Solid);
			canvas.DrawLine(callerContext, backgroundColLefts[5] - (double)pitchTopWidth / 2.0, pitchTopY, backgroundColLefts[0], backgroundRowTops[backgroundRowTops.Length - 1] + backgroundRowHeights[backgroundRowTops.Length - 1], -16777216, 1, DrawCanvasDashStyle.Solid);
			canvas.DrawLine(callerContext, backgroundColLefts[5] + (double)pitchTopWidth / 2.0, pitchTopY, backgroundColLefts[backgroundColLefts.Length - 1] + backgroundColWidths[backgroundColLefts.Length - 1], backgroundRowTops[backgroundRowTops.Length - 1] + backgroundRowHeights[backgroundRowTops.Length - 1], -16777216, 1, DrawCanvasDashStyle.Solid);
			// Drawn before the stumps so they appear over it; unlike the top layout it is drawn
			// for every location, with its bottom 30 mm below the origin.
			if (_isLeftHand)
			{
				canvas.DrawImage(callerContext, (float)(_originX + (strikerImageWidth - 220.0) * _relativeMillimetreX), _originY - strikerImageHeight * _relativeMillimetreY, _originX - 220.0 * _relativeMillimetreX, (float)(_originY + 30f * (double)_relativeMillimetreY), _strikerImageLocation);
			}
			else
			{
				canvas.DrawImage(callerContext, (float)(_originX - (strikerImageWidth - 220.0) * _relativeMillimetreX), _originY - strikerImageHeight * _relativeMillimetreY, _originX + 220.0 * _relativeMillimetreX, (float)(_originY + 30f * (double)_relativeMillimetreY), _strikerImageLocation);
			}
			// Same three-stump arrangement enlarged by 1.125 and standing on the grid's bottom
			// edge; the dotted lines go to the lefts of columns 4 and 6.
			double largeStumpWidth = 36.66 * _relativeMillimetreX * 1.125;
			double largeStumpGap = 60f * _relativeMillimetreX * 1.125f;
			double largeBailHeight = 20f * _relativeMillimetreY * 1.125f;
			double largeStumpX = Convert.ToSingle(_originX - 1.5 * largeStumpWidth - (double)largeStumpGap);
			float largeStumpHeight = Convert.ToSingle(710.0 * _relativeMillimetreY * 1.125);
			float largeStumpTop = backgroundRowTops[backgroundRowTops.Length - 1] + backgroundRowHeights[backgroundRowTops.Length - 1] - largeStumpHeight;
			for (int j = 1; j <= 3; j++)
			{
				canvas.DrawRectangle(callerContext, largeStumpX, largeStumpTop, largeStumpX + largeStumpWidth, largeStumpTop + largeStumpHeight, -16777216, 1, DrawCanvasDashStyle.Solid, isFilled: true, _stumpColorArgb, null);
				if (j == 1)
				{
					canvas.DrawLine(callerContext, largeStumpX, largeStumpTop + largeStumpHeight, backgroundColLefts[4], backgroundRowTops[backgroundRowTops.Length - 1] + backgroundRowHeights[backgroundRowTops.Length - 1], -8355712, 1, DrawCanvasDashStyle.Dot);
				}
				if (j == 3)
				{
					canvas.DrawLine(callerContext, largeStumpX + largeStumpWidth, largeStumpTop + largeStumpHeight, backgroundColLefts[6], backgroundRowTops[backgroundRowTops.Length - 1] + backgroundRowHeights[backgroundRowTops.Length - 1], -8355712, 1, DrawCanvasDashStyle.Dot);
				}
				largeStumpX += largeStumpWidth;
				if (j < 3)
				{
					canvas.DrawRectangle(callerContext, largeStumpX, largeStumpTop - largeBailHeight / 2.0, largeStumpX + largeStumpGap, largeStumpTop + largeBailHeight / 2.0, -16777216, 1, DrawCanvasDashStyle.Solid, isFilled: true, _stumpColorArgb, null);
				}
				largeStumpX += largeStumpGap;
			}
		}
	}

	/// <summary>
	/// The outer rectangle spans the supplied cell sizes from the constructor's location; the inner
	/// impact border uses the arrays passed in.
	/// </summary>
	private void DrawBorders(IDrawCanvas canvas, int callerContext, float[] beehiveColLefts, float[] beehiveRowTops, float[] beehiveColWidths, float[] beehiveRowHeights)
	{
		canvas.DrawLine(callerContext, _backgroundOuterBorderLeft, _backgroundOuterBorderBottom, _backgroundOuterBorderLeft, _backgroundOuterBorderBottom + _backgroundOuterBorderHeight, -16777216, 1, DrawCanvasDashStyle.Solid);
		canvas.DrawLine(callerContext, _backgroundOuterBorderLeft + _backgroundOuterBorderWidth, _backgroundOuterBorderBottom, _backgroundOuterBorderLeft + _backgroundOuterBorderWidth, _backgroundOuterBorderBottom + _backgroundOuterBorderHeight, -16777216, 1, DrawCanvasDashStyle.Solid);
		canvas.DrawLine(callerContext, _backgroundOuterBorderLeft, _backgroundOuterBorderBottom + _backgroundOuterBorderHeight, _backgroundOuterBorderLeft + _backgroundOuterBorderWidth, _backgroundOuterBorderBottom + _backgroundOuterBorderHeight, -16777216, 1, DrawCanvasDashStyle.Solid);
		canvas.DrawLine(callerContext, _backgroundOuterBorderLeft, _backgroundOuterBorderBottom, _backgroundOuterBorderLeft + _backgroundOuterBorderWidth, _backgroundOuterBorderBottom, -16777216, 1, DrawCanvasDashStyle.Solid);
		DrawImpactBorders(canvas, callerContext, beehiveColLefts, beehiveRowTops, beehiveColWidths, beehiveRowHeights);
	}

	/// <summary>
	/// One rectangle around columns 1 to 8 and rows 1 to 5, the same inner area DrawZoneMap fills
	/// and IsPointOnImpactDiagram accepts.
	/// </summary>
	private static void DrawImpactBorders(IDrawCanvas canvas, int callerContext, float[] beehiveColLefts, float[] beehiveRowTops, float[] beehiveColWidths, float[] beehiveRowHeights)
	{
		checked
		{
			int colorArgb = -16744448;
			int firstCol = 1;
			int lastCol = beehiveColLefts.Length - 2;
			int firstRow = 1;
			int lastRow = beehiveRowTops.Length - 2;
			canvas.DrawLine(callerContext, beehiveColLefts[firstCol], beehiveRowTops[firstRow], beehiveColLefts[firstCol], beehiveRowTops[lastRow] + beehiveRowHeights[lastRow], colorArgb, 1, DrawCanvasDashStyle.Solid);
			canvas.DrawLine(callerContext, beehiveColLefts[lastCol] + beehiveColWidths[lastCol], beehiveRowTops[firstRow], beehiveColLefts[lastCol] + beehiveColWidths[lastCol], beehiveRowTops[lastRow] + beehiveRowHeights[lastRow], colorArgb, 1, DrawCanvasDashStyle.Solid);
			canvas.DrawLine(callerContext, beehiveColLefts[firstCol], beehiveRowTops[firstRow], beehiveColLefts[lastCol] + beehiveColWidths[lastCol], beehiveRowTops[firstRow], colorArgb, 1, DrawCanvasDashStyle.Solid);
			canvas.DrawLine(callerContext, beehiveColLefts[firstCol], beehiveRowTops[lastRow] + beehiveRowHeights[lastRow], beehiveColLefts[lastCol] + beehiveColWidths[lastCol], beehiveRowTops[lastRow] + beehiveRowHeights[lastRow], colorArgb, 1, DrawCanvasDashStyle.Solid);
		}
	}

	/// <summary>
	/// Lines and labels go through the private DrawLine and DrawText, so they mirror with the
	/// layout in two of the four striker-end and handedness cases.
	/// </summary>
	private void DrawMarkers(IDrawCanvas canvas, int callerContext, float[] beehiveColLefts, float[] beehiveRowTops, float[] beehiveColWidths, float[] beehiveRowHeights)
	{
		checked
		{
			// Ticks rise 35 mm from the bottom of row 5 at lefts 2 to 8; each pass draws at i and
			// at 10 - i, so every position gets one line in each colour, the later one over the
			// earlier.
			float markerBottom = beehiveRowTops[beehiveRowTops.Length - 2] + beehiveRowHeights[beehiveRowTops.Length - 2];
			float markerTop = markerBottom - 35f * _relativeMillimetreY;
			for (int i = 2; i <= beehiveColLefts.Length - 2; i++)
			{
				DrawLine(canvas, callerContext, beehiveColLefts[i], markerTop, beehiveColLefts[i], markerBottom, -16777216);
				DrawLine(canvas, callerContext, beehiveColLefts[beehiveColLefts.Length - i], markerTop, beehiveColLefts[beehiveColLefts.Length - i], markerBottom, -16744448);
			}
			// Labels sit in 600 mm boxes centred on the lefts of columns 2 and 8, bottom edge on
			// the tops of the ticks.
			markerBottom = markerTop;
			markerTop = markerBottom - 120f * _relativeMillimetreY;
			DrawText(canvas, callerContext, beehiveColLefts[2] - 300f * _relativeMillimetreX, markerTop, beehiveColLefts[2] + 300f * _relativeMillimetreX, markerBottom, -16777216, "Offside", "Arial", 14f, fontBold: false, fontItalic: false, fontUnderline: false, DrawCanvasTextAlignment.BottomCenter);
			DrawText(canvas, callerContext, beehiveColLefts[8] - 300f * _relativeMillimetreX, markerTop, beehiveColLefts[8] + 300f * _relativeMillimetreX, markerBottom, -16777216, "Legside", "Arial", 14f, fontBold: false, fontItalic: false, fontUnderline: false, DrawCanvasTextAlignment.BottomCenter);
			// A second row of ticks hangs 35 mm down from the top of row 1.
			markerTop = beehiveRowTops[1];
			markerBottom = beehiveRowTops[1] + 35f * _relativeMillimetreY;
			for (int j = 2; j <= beehiveColLefts.Length - 2; j++)
			{
				DrawLine(canvas, callerContext, beehiveColLefts[j], markerTop, beehiveColLefts[j], markerBottom, -16744448);
			}
			// Distance labels fill a 1000 mm box ending at column 8's right edge, with its bottom
			// on each row top from 2 to 6; ticks go on that right edge and on column 1's left.
			float labelRight = beehiveColLefts[beehiveColLefts.Length - 2] + beehiveColWidths[beehiveColLefts.Length - 2];
			float labelLeft = labelRight - 1000f * _relativeMillimetreX;
			float tickRight = beehiveColLefts[beehiveColLefts.Length - 2] + beehiveColWidths[beehiveColLefts.Length - 2];
			float tickLeft = tickRight - 35f * _relativeMillimetreX;
			for (int k = 2; k <= beehiveRowTops.Length - 2; k++)
			{
				DrawText(canvas, callerContext, labelLeft, beehiveRowTops[k] - 120f * _relativeMillimetreY, labelRight, beehiveRowTops[k], -16777216, GetDistanceText(k), "Arial", 14f, fontBold: false, fontItalic: false, fontUnderline: false, GetDistanceTextAlignment());
				DrawLine(canvas, callerContext, tickLeft, beehiveRowTops[k], tickRight, beehiveRowTops[k], -16744448);
			}
			tickLeft = beehiveColLefts[1];
			tickRight = beehiveColLefts[1] + 35f * _relativeMillimetreX;
			for (int l = 2; l <= beehiveRowTops.Length - 2; l++)
			{
				DrawLine(canvas, callerContext, tickLeft, beehiveRowTops[l], tickRight, beehiveRowTops[l], -16744448);
			}
		}
	}

	/// <summary>
	/// BottomRight exactly when DrawText leaves x unmirrored (top and not left-handed, or bottom
	/// and left-handed) and BottomLeft when it mirrors, so the distance text keeps to the grid's
	/// outer edge.
	/// </summary>
	private DrawCanvasTextAlignment GetDistanceTextAlignment()
	{
		if (_strikerAtTop)
		{
			if (!_isLeftHand)
			{
				return DrawCanvasTextAlignment.BottomRight;
			}
			return DrawCanvasTextAlignment.BottomLeft;
		}
		if (!_isLeftHand)
		{
			return DrawCanvasTextAlignment.BottomLeft;
		}
		return DrawCanvasTextAlignment.BottomRight;
	}

	/// <summary>
	/// Labels for row tops 2 to 6; any other index gives an empty string.
	/// </summary>
	private static string GetDistanceText(int rowIndex)
	{
		switch (rowIndex)
		{
		case 2:
			return "2.0m";
		case 3:
			return "1.5m";
		case 4:
			return "1.0m";
		case 5:
			return "0.5m";
		case 6:
			return "Ground";
		default:
			return "";
		}
	}

	/// <summary>
	/// When mirroring, x becomes left + right - x using the background edges, and x1 and x2 swap so
	/// the first stays the smaller: with left 10 and right 710, x 100 becomes 620.
	/// </summary>
	private void DrawLine(IDrawCanvas canvas, int callerContext, double x1, double y1, double x2, double y2, int lineColorArgb, int lineThickness = 1, DrawCanvasDashStyle dashStyle = DrawCanvasDashStyle.Solid)
	{
		double drawX1;
		double drawX2;
		if ((_strikerAtTop && !_isLeftHand) || (!_strikerAtTop && _isLeftHand))
		{
			drawX1 = x1;
			drawX2 = x2;
		}
		else
		{
			checked
			{
				float right = _backgroundColLefts[_backgroundColLefts.Length - 1] + _backgroundColWidths[_backgroundColLefts.Length - 1];
				drawX1 = _backgroundColLefts[0] + right - x2;
				drawX2 = _backgroundColLefts[0] + right - x1;
			}
		}
		canvas.DrawLine(callerContext, drawX1, y1, drawX2, y2, lineColorArgb, lineThickness, dashStyle);
	}

	/// <summary>
	/// Mirrors the box as DrawLine does; alignment passes through unchanged.
	/// </summary>
	private void DrawText(IDrawCanvas canvas, int callerContext, double x1, double y1, double x2, double y2, int textColorArgb, string text, string fontName, float fontSize, bool fontBold, bool fontItalic, bool fontUnderline, DrawCanvasTextAlignment alignment, string hyperlinkText = "", DrawCanvasClipMode clipMode = DrawCanvasClipMode.NoClip)
	{
		double drawX1;
		double drawX2;
		if ((_strikerAtTop && !_isLeftHand) || (!_strikerAtTop && _isLeftHand))
		{
			drawX1 = x1;
			drawX2 = x2;
		}
		else
		{
			checked
			{
				float right = _backgroundColLefts[_backgroundColLefts.Length - 1] + _backgroundColWidths[_backgroundColLefts.Length - 1];
				drawX1 = _backgroundColLefts[0] + right - x2;
				drawX2 = _backgroundColLefts[0] + right - x1;
			}
		}
		canvas.DrawText(callerContext, drawX1, y1, drawX2, y2, textColorArgb, text, fontName, fontSize, fontBold, fontItalic, fontUnderline, alignment, hyperlinkText, clipMode, false);
	}

	/// <summary>
	/// Impacts outside -2000 to 2000 across or 0 to 2600 up are skipped without drawing. The radius
	/// is 35 mm times ballScaleFactor, reduced by the location ratio: factor 1, scale 0.2 at
	/// AtStumps gives 0.65 * 35 * 0.2 = 4.55.
	/// </summary>
	public void DrawBall(IDrawCanvas canvas, int callerContext, short impactX, short impactY, double ballScaleFactor, int borderColorArgb, int fillColorArgb, string hyperlink)
	{
		if (impactX >= -2000 && impactX <= 2000 && impactY >= 0 && impactY <= 2600)
		{
			GetDrawXYFromXYMillimetres(impactX, impactY, out var drawX, out var drawY);
			double radiusMillimetres = 35.0 * ballScaleFactor;
			double radius = _atStumpsReductionRatio * radiusMillimetres * _relativeMillimetreX;
			canvas.DrawEllipse(callerContext, (double)drawX - radius, (double)drawY - radius, (double)drawX + radius, (double)drawY + radius, borderColorArgb, 1, DrawCanvasDashStyle.Solid, isFilled: true, fillColorArgb, hyperlink);
		}
	}

	/// <summary>
	/// Positive y moves up from the origin. Positive x moves left for top and not left-handed or
	/// bottom and left-handed, right otherwise: origin 400, scale 0.2, ratio 1, x 500 gives 300 in
	/// the first case and 500 in the second.
	/// </summary>
	public void GetDrawXYFromXYMillimetres(short xMillimetres, short yMillimetres, out float drawX, out float drawY)
	{
		int direction = -1;
		if ((_strikerAtTop && !_isLeftHand) || (!_strikerAtTop && _isLeftHand))
		{
			direction = 1;
		}
		drawX = _originX - direction * _atStumpsReductionRatio * _relativeMillimetreX * xMillimetres;
		drawY = _originY - _atStumpsReductionRatio * _relativeMillimetreY * yMillimetres;
	}

	/// <summary>
	/// 10 * 7 = 70 zones.
	/// </summary>
	public int GetZoneCount()
	{
		return _colCount * _rowCount;
	}

	/// <summary>
	/// Returns -1 when the mapped point falls outside every column or row.
	/// </summary>
	public int GetZoneFromXYMillimetres(short xMillimetres, short yMillimetres)
	{
		GetDrawXYFromXYMillimetres(xMillimetres, yMillimetres, out var drawX, out var drawY);
		return GetZoneFromDrawXY(drawX, drawY);
	}

	/// <summary>
	/// Ten times the row found plus the column found, with the helper's out names used as they
	/// stand (rowIndex holds the column); column 3, row 2 gives 23.
	/// </summary>
	public int GetZoneFromDrawXY(float drawX, float drawY)
	{
		GetRowAndColumnIndicesFromDrawXY(drawX, drawY, out var rowIndex, out var colIndex);
		float[] colLefts = ((_beehiveLocationId == BeehiveLocationId.AtStumps) ? _beehiveColLefts : _backgroundColLefts);
		checked
		{
			if (rowIndex >= 0 && colIndex >= 0)
			{
				return colLefts.Length * colIndex + rowIndex;
			}
			return -1;
		}
	}

	/// <summary>
	/// Scans columns then rows and keeps the first match; edges are inclusive, so a point on a
	/// shared edge goes to the lower index. rowIndex receives the column and colIndex the row. For
	/// a left-hander column i becomes 9 - i, undoing the mirrored drawing in DrawZoneMap.
	/// </summary>
	private void GetRowAndColumnIndicesFromDrawXY(float drawX, float drawY, out int rowIndex, out int colIndex)
	{
		checked
		{
			float[] colLefts = ((_beehiveLocationId == BeehiveLocationId.AtStumps) ? _beehiveColLefts : _backgroundColLefts);
			float[] colWidths = ((_beehiveLocationId == BeehiveLocationId.AtStumps) ? _beehiveColWidths : _backgroundColWidths);
			float[] rowTops = ((_beehiveLocationId == BeehiveLocationId.AtStumps) ? _beehiveRowTops : _backgroundRowTops);
			float[] rowHeights = ((_beehiveLocationId == BeehiveLocationId.AtStumps) ? _beehiveRowHeights : _backgroundRowHeights);
			rowIndex = -1;
			int lastColIndex = colLefts.Length - 1;
			for (int i = 0; i <= lastColIndex; i++)
			{
				if (drawX >= colLefts[i] && drawX <= colWidths[i] + colLefts[i])
				{
					rowIndex = i;
					break;
				}
			}
			colIndex = -1;
			int lastRowIndex = rowTops.Length - 1;
			for (int j = 0; j <= lastRowIndex; j++)
			{
				if (drawY >= rowTops[j] && drawY <= rowHeights[j] + rowTops[j])
				{
					colIndex = j;
					break;
				}
			}
			if (rowIndex >= 0 && _isLeftHand)
			{
				rowIndex = colLefts.Length - 1 - rowIndex;
			}
		}
	}

	/// <summary>
	/// True only for columns 1 to 8 and rows 1 to 5; points in the outer ring of cells or off the
	/// grid give false.
	/// </summary>
	public bool IsPointOnImpactDiagram(float x, float y)
	{
		float[] colLefts = ((_beehiveLocationId == BeehiveLocationId.AtStumps) ? _beehiveColLefts : _backgroundColLefts);
		float[] rowHeights = ((_beehiveLocationId == BeehiveLocationId.AtStumps) ? _beehiveRowHeights : _backgroundRowHeights);
		GetRowAndColumnIndicesFromDrawXY(x, y, out var rowIndex, out var colIndex);
		checked
		{
			if (rowIndex == -1 || colIndex == -1)
			{
				return false;
			}
			if (rowIndex == 0 || colIndex == 0)
			{
				return false;
			}
			if (rowIndex == colLefts.Length - 1 || colIndex == rowHeights.Length - 1)
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// With the left-hand flip enabled this undoes GetDrawXYFromXYMillimetres in all four
	/// striker-end and handedness cases, apart from rounding.
	/// </summary>
	public void GetPitchXAndY(float x, float y, out short impactX, out short impactY)
	{
		GetPitchXAndYInternal(x, y, allowFlipForLeftHander: true, out impactX, out impactY);
	}

	/// <summary>
	/// This converts a screen point back to pitch millimetres. The 65% stumps ratio is undone
	/// here, and values are rounded to whole millimetres and then cast to short under checked,
	/// which throws if they go beyond the short range.
	/// </summary>
	private void GetPitchXAndYInternal(float x, float y, bool allowFlipForLeftHander, out short pitchX, out short pitchY)
	{
		checked
		{
			// 1 for striker at top and -1 otherwise; with the flip allowed, left-handers take the
			// opposite sign, and without it, as in GetPositionLimitsFromZone, only the striker end
			// decides.
			int direction;
			if (_strikerAtTop)
			{
				direction = 1;
				if (allowFlipForLeftHander && _isLeftHand)
				{
					direction = -1;
				}
			}
			else
			{
				direction = -1;
				if (allowFlipForLeftHander && _isLeftHand)
				{
					direction = 1;
				}
			}
			pitchX = (short)(direction * Convert.ToInt32((_originX - x) / (_atStumpsReductionRatio * _relativeMillimetreX)));
			pitchY = (short)Convert.ToInt32((_originY - y) / (_atStumpsReductionRatio * _relativeMillimetreY));
		}
	}

	/// <summary>
	/// Converts the zone's corners without the left-hand flip and orders each axis with Min and
	/// Max, because larger canvas y gives smaller pitch y and x may also reverse. An unfound zone
	/// returns false with all limits -1.
	/// </summary>
	public bool GetPositionLimitsFromZone(int zone, out int pitchXLower, out int pitchXUpper, out int pitchYLower, out int pitchYUpper)
	{
		bool canvasCoordinatesFromZone = GetCanvasCoordinatesFromZone(zone, out var x, out var y, out var x2, out var y2);
		if (canvasCoordinatesFromZone)
		{
			GetPitchXAndYInternal(x, y, allowFlipForLeftHander: false, out var pitchX, out var pitchY);
			GetPitchXAndYInternal(x2, y2, allowFlipForLeftHander: false, out var pitchX2, out var pitchY2);
			pitchXLower = Math.Min(pitchX, pitchX2);
			pitchXUpper = Math.Max(pitchX, pitchX2);
			pitchYLower = Math.Min(pitchY, pitchY2);
			pitchYUpper = Math.Max(pitchY, pitchY2);
			return canvasCoordinatesFromZone;
		}
		pitchXLower = -1;
		pitchXUpper = -1;
		pitchYLower = -1;
		pitchYUpper = -1;
		return canvasCoordinatesFromZone;
	}

	/// <summary>
	/// Only a negative line or length counts as not found; the C# remainder keeps the sign, so zone
	/// -5 gives line -5 and returns false, while zones of 70 or more pass the check and then index
	/// past the seven rows, which throws.
	/// </summary>
	public bool GetCanvasCoordinatesFromZone(int zone, out float x1, out float y1, out float x2, out float y2)
	{
		GetLineAndLengthIndicesFromZone(zone, out var line, out var length);
		bool found = line >= 0 && length >= 0;
		if (found)
		{
			float[] colLefts = ((_beehiveLocationId == BeehiveLocationId.AtStumps) ? _beehiveColLefts : _backgroundColLefts);
			float[] colWidths = ((_beehiveLocationId == BeehiveLocationId.AtStumps) ? _beehiveColWidths : _backgroundColWidths);
			float[] rowTops = ((_beehiveLocationId == BeehiveLocationId.AtStumps) ? _beehiveRowTops : _backgroundRowTops);
			float[] rowHeights = ((_beehiveLocationId == BeehiveLocationId.AtStumps) ? _beehiveRowHeights : _backgroundRowHeights);
			x1 = colLefts[line];
			y1 = rowTops[length];
			x2 = colLefts[line] + colWidths[line];
			y2 = rowTops[length] + rowHeights[length];
			return found;
		}
		x1 = -1f;
		x2 = -1f;
		y1 = -1f;
		y2 = -1f;
		return found;
	}

	private void GetLineAndLengthIndicesFromZone(int zone, out int line, out int length)
	{
		float[] colLefts = ((_beehiveLocationId == BeehiveLocationId.AtStumps) ? _beehiveColLefts : _backgroundColLefts);
		line = zone % colLefts.Length;
		checked
		{
			length = zone / colLefts.Length;
		}
	}
}
}

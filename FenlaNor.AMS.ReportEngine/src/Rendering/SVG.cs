using System.Collections.Generic;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.ReportEngine.Rendering
{
	public class SVG : Control
	{
		public SVG()
		{
			Type = FPControlType.SVG;
		}

		public SvgSettingsExternal Definition { get; set; }

		//
		// ElementLinkParams - link parameters keyed by the linked control name of an element.
		//
		public Dictionary<string, ReportLinkParamsExternal> ElementLinkParams { get; set; } = new Dictionary<string, ReportLinkParamsExternal>();
	}
}

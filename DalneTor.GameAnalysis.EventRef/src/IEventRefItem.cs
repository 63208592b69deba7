/*
 * Exposes a selectable item: its key, display text, colors as ARGB integers and bold flag, a
 * requirements check, its stat type codes and its node.
 */
using System.Collections.Generic;

namespace DalneTor.GameAnalysis.EventRef
{
    public interface IEventRefItem
    {
	    string Key
	    {
		    get;
	    }

	    string Text
	    {
		    get;
	    }

	    int ForeColorArgb
	    {
		    get;
	    }

	    int BackColorArgb
	    {
		    get;
	    }

	    bool FontBold
	    {
		    get;
	    }

	    bool CheckRequirements(EventRefRequirements requirements, EventRefFilters supportedFilters);

	    ICollection<string> GetStatTypeCodes();

	    EventRefNode GetNode();
    }
}

/*
 * Settable holder for list items, a default index and a colors flag.
 */
using System.Collections.Generic;

namespace FenlaNor.AMS.App
{
	public class ListControlValues
	{
		public IList<IListItem> Values { get; set; }
		public int DefaultIndex { get; set; }
		public bool UseCustomColors { get; set; }
	}
}

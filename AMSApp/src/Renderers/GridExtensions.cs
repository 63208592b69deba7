using Xamarin.Forms;

namespace AMSApp.Renderers
{
	public static class GridExtensions
	{
		/// <summary>
		/// Extended version: Can be called from an interface 
		/// where you don't know if it's Grid or RelativeLayout
		/// </summary>
		public static void AddView(this Grid grid, View view, int left, int top)
		{
			grid.Children.Add(view, left, top);
		}
	}
}

/*
 * Ways a color value can be saved: OLE, ARGB, string, instance, or automatic.
 */
namespace DevExpress.XamarinForms.Scheduler {
	public enum ColorSavingType {
		Auto,
		OleColor,
		ArgbColor,
		ColorString,
        ColorInstance
	}
}

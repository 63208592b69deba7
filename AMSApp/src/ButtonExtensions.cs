/*
 * Lets callers set a Xamarin.Forms Font on a button through an extension method.
 */
using Xamarin.Forms;

public static class ButtonExtensions
{
	public static void SetFont(this Button button, Xamarin.Forms.Font font)
	{
		button.Font = font;
	}
}

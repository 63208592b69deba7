namespace FenlaNor.AMS.Layouts
{	
    /// <summary>
	/// Aspect of the icon
    /// </summary>
	public enum SvgAspect
	{
        /// <summary>
        /// Ignore aspect, fill the space.
        /// </summary>
		Fill = 0,

		/// <summary>
		/// Retain the aspect of the icon.  Do not exceed area of render space
        /// when drawing the icon.
		/// </summary>
		AspectFit = 1,
	}
}

namespace FenlaNor.AMS.ReportEngine.Rendering
{
	/// <summary>Specifies how a file explorer control shall operate.</summary>
	public enum FileExplorerMode
	{
		/// <summary>Saves the path of a specified file and/or folder.</summary>
		Save = 1,

		/// <summary>Loads the contents of a specified folder into the destination folder, and displays the contained files' content to the user when the file is selected.</summary>
		Load,

		/// <summary>Moves the specified stored file to a new combined folder path.</summary>
		Move,

		/// <summary>Loads the contents of a specified folder into the destination folder only.</summary>
		LoadFolder,

		/// <summary>Makes a copy of the specified stored file at a new combined folder path.</summary>
		Copy,
	}
}

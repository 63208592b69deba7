namespace DalneTor.Playlist
{
   public static class PlaylistConstants
   {
      /// <summary>
      /// A camera angle is one character: '-' for no match, '=' for the main angle, and letters
      /// from 'A' for others.
      /// </summary>
      public const char CameraAngleCharUnspecified = '-'; // Event was not matched with any camera angles.
      public const char CameraAngleCharMain = '='; // Main angle is always a fixed value.
      public const char CameraAngleCharAdditionalBase = 'A'; // Additional camera angles start from this character, but will increment for more.
   }
}

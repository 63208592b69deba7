/*
 * Three delegate signatures each map a collection of match ids to a collection of related results.
 */
using System.Collections.Generic;

namespace DalneTor.Playlist
{
   public delegate ICollection<PlaylistMatchVideo> PlaylistFindMatchVideos(ICollection<int> matchIds);

   public delegate ICollection<PlaylistTrxCricket> PlaylistFindTrxCrickets(ICollection<int> matchIds);

   public delegate ICollection<int> PlaylistFindMatchIds(ICollection<int> matchIds);
}

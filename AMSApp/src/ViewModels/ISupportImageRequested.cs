/*
 * Exposes an ImageRequested event whose arguments carry an int.
 */
using System;
using FenlaNor.AMS.App;

namespace AMSApp.ViewModels
{
    public interface ISupportImageRequested
    {
        event EventHandler<TypedEventArgs<int>> ImageRequested;
    }
}

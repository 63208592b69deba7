namespace FenlaNor.AMS.Xamarin.Core
{
    /// <summary>
    /// The device's storage, as the host describes it. Sign-in resolves it and hands it to the
    /// service link (DbServiceIO); no file calls a member of it yet, so it declares none.
    /// </summary>
    public interface IStorageInfo
    {
    }
}

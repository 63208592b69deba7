namespace FenlaNor.AMS.Xamarin.Core
{
    /// <summary>
    /// The device's dialler. Check CanCall before DialNumber.
    /// </summary>
    public interface IPhoneService
    {
        bool CanCall { get; }

        void DialNumber(string number);
    }
}

/*
 * A non-generic marker interface, plus a generic form that holds an app context and initialises
 * it.
 */
namespace AMSApp.Helpers
{
    public interface IXFormsApp
    {
    }

    public interface IXFormsApp<TApp> : IXFormsApp
    {
        TApp AppContext { get; set; }

        void Init(TApp context);
    }
}

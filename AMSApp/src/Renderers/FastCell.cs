/*
 * A view cell that builds its view once in InitializeCell and fills it in SetupCell. PrepareCell
 * has to run first; after that, each binding context change calls SetupCell with isRecycled true.
 */
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public abstract class FastCell : ViewCell
    {
        /// <summary>
        /// Returns whether or not the FastCell has been initialized.
        /// </summary>
        public bool IsInitialized { get; private set; }

        protected FastCell()
        {

        }

        /// <summary>
        /// Setup runs here only if a binding context already exists. IsInitialized is set last, so
        /// OnBindingContextChanged cannot call SetupCell before InitializeCell has run.
        /// </summary>
        public void PrepareCell()
        {
            InitializeCell();
            if (BindingContext != null)
            {
                SetupCell(false);
            }

            IsInitialized = true;
        }

        protected abstract void InitializeCell();

        protected abstract void SetupCell(bool isRecycled);

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (IsInitialized)
            {
                SetupCell(true);
            }
        }

    }
}

using System;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Renderers
{
    /// <summary>
    /// Carries what the controls of a rendered layout report (a value changed, a file to open, a
    /// save or save-and-continue button) to whoever renders the layout. LayoutState wires the
    /// controls to the Raise methods; the renderer subscribes to the events.
    /// </summary>
    public class LayoutEventHandler
    {
        public event EventHandler<EvaluateFormulaEventArgs> ValueChangedEvent;
        public event EventHandler<TypedEventArgs<int>> OpenFileEvent;
        public event EventHandler<EventArgs> SaveEvent;
        public event EventHandler<TypedEventArgs<LayoutField>> SaveAndContinueEvent;

        public void RaiseValueChanged(EvaluateFormulaEventArgs e)
        {
            ValueChangedEvent?.Invoke(this, e);
        }

        public void RaiseOpenFile(TypedEventArgs<int> e)
        {
            OpenFileEvent?.Invoke(this, e);
        }

        public void RaiseSave()
        {
            SaveEvent?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseSaveAndContinue(TypedEventArgs<LayoutField> e)
        {
            SaveAndContinueEvent?.Invoke(this, e);
        }
    }
}

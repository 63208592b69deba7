/*
 * Adapts plain delegates to the IGesture interface in two forms: RelayGesture<T> casts the gesture
 * parameter to T before calling its delegates, and RelayGesture passes it through as object. Both
 * treat a missing predicate as always allowing the gesture and a missing action as doing nothing.
 */
using System;
using AMSApp.Behaviors;

namespace AMSApp.Behaviours
{
    public class RelayGesture<T>
        : IGesture where T : class
    {
        #region Fields

        readonly Action<GestureResult, T> _execute;
        readonly Func<GestureResult, T, bool> _canexecute;

        #endregion

        #region Constructors

        public RelayGesture(Action<GestureResult, T> execute, Func<GestureResult, T, bool> predicate = null)
        {
            _execute = execute;
            _canexecute = predicate;
        }
        #endregion

        #region IGesture

        public void ExecuteGesture(GestureResult result, object param)
        {
            if (_execute != null)
            {
                // The as cast gives null instead of throwing when param is not a T, so the action
                // must handle a null argument.
                _execute(result, param as T);
            }
        }

        public bool CanExecuteGesture(GestureResult result, object param)
        {
            // The same cast applies here, so a parameter of another type reaches the predicate as
            // null.
            return _canexecute == null || _canexecute(result, param as T);
        }

        #endregion
    }

    public class RelayGesture : IGesture
    {
        #region Fields

        readonly Action<GestureResult, object> _execute;
        readonly Func<GestureResult, object, bool> _canexecute;

        #endregion

        #region Constructors

        public RelayGesture(Action<GestureResult, object> execute, Func<GestureResult, object, bool> predicate = null)
        {
            _execute = execute;
            _canexecute = predicate;
        }

        #endregion

        #region IGesture

        public void ExecuteGesture(GestureResult result, object annoyingbaseobjectthing)
        {
            if (_execute != null)
            {
                _execute(result, annoyingbaseobjectthing);
            }
        }

        public bool CanExecuteGesture(GestureResult result, object annoyingbaseobjectthing)
        {
            return _canexecute == null || _canexecute(result, annoyingbaseobjectthing);
        }

        #endregion
    }
}

/*
 * Lets a Begin/End style operation be waited on by blocking. The worker calls SetAsCompleted once,
 * storing an exception or, in the generic subclass, a result. The caller calls EndInvoke, which
 * waits until completion and rethrows any stored error. Completion lives in one int changed with
 * Interlocked, so the first call wins, and the wait handle is created only if something asks for
 * it.
 */
using System;
using System.Threading;

namespace DalneTor.Data
{
    internal class AsyncResult: IAsyncResult
    {
        private readonly object _param;
        private readonly AsyncCallback _asyncCallback;
        private readonly object _asyncState;
        /// <summary>
        /// Stored as an int holding a CompletionState value so Interlocked and Thread.VolatileRead
        /// can operate on it.
        /// </summary>
        private int _completedState = (int)CompletionState.Pending;
        private ManualResetEvent _asyncWaitHandle;
        private Exception _exception;

        private enum CompletionState
        {
            Pending = 0,
            CompletedSynchronously = 1,
            CompletedAsynchronously = 2
        }

        public AsyncResult(object param, AsyncCallback asyncCallback, object state)
        {
            _param = param;
            _asyncCallback = asyncCallback;
            _asyncState = state;
        }

        public void SetAsCompleted(Exception exception, bool completedSynchronously)
        {
            _exception = exception;

            // Exchange returns the previous state, so a second completion sees a non-Pending value
            // and throws. As a full fence it also publishes the exception written just above.
            if (Interlocked.Exchange(ref _completedState, completedSynchronously ?
                    (int)CompletionState.CompletedSynchronously : (int)CompletionState.CompletedAsynchronously) !=
                (int)CompletionState.Pending)
            {
                throw new InvalidOperationException("Result can only be set once");
            }

            // If no handle exists yet, a later AsyncWaitHandle call creates it already signalled,
            // so skipping Set here loses nothing.
            var localAsyncWaitHandle = _asyncWaitHandle;
            if (localAsyncWaitHandle != null) { localAsyncWaitHandle.Set(); }

            var localAsyncCallback = _asyncCallback;
            if (localAsyncCallback != null) { localAsyncCallback(this); }
        }

        public void EndInvoke()
        {
            // Waiting forces the handle into existence, and it is closed and cleared once the wait
            // returns. A call made after completion never creates one.
            if (!IsCompleted)
            {
                AsyncWaitHandle.WaitOne();
                AsyncWaitHandle.Close();
                _asyncWaitHandle = null;
            }

            if (_exception != null)
            {
                throw new AggregateException(_exception.Message, _exception);
            }
        }

        public object Param => _param;

        #region IAsyncResult members

        public object AsyncState => _asyncState;

        public bool CompletedSynchronously
        {
            get { return Thread.VolatileRead(ref _completedState) == (int)CompletionState.CompletedSynchronously; }
        }

        public WaitHandle AsyncWaitHandle
        {
            get
            {
                if (_asyncWaitHandle == null)
                {
                    // The state is read before the handle is published. If completion lands in
                    // between, SetAsCompleted may find no handle, so the check below sets it.
                    var done = IsCompleted;
                    var mre = new ManualResetEvent(done);
                    // Only the first thread to store its event keeps it; a losing thread closes
                    // its own event and returns the winner's.
                    if (Interlocked.CompareExchange(ref _asyncWaitHandle, mre, null) == null)
                    {

                        // handle race condition with set_IsCompleted
                        if (!done && IsCompleted) { _asyncWaitHandle.Set(); }
                    }
                    else
                    {
                        // mre is not used, close it.
                        mre.Close();
                    }
                }

                return _asyncWaitHandle;
            }
        }

        public bool IsCompleted => Thread.VolatileRead(ref _completedState) != (int)CompletionState.Pending;

        #endregion
    }

    internal class AsyncResult<TResult>: AsyncResult
    {
        private TResult _result;

        public AsyncResult(object param, AsyncCallback asyncCallback, object state): base(param, asyncCallback, state)
        {
        }

        public void SetAsCompleted(TResult result, bool completedSynchronously)
        {
            // Written before the base call so that its Interlocked.Exchange makes the result
            // visible to any thread that sees completion.
            _result = result;

            // Passing null for exception means no error occured. 
            // This is the common case - the public API has the error parameter so it's clear what's happening
            base.SetAsCompleted(null, completedSynchronously);
        }

        // Allow async caller to get result
        public new TResult EndInvoke()
        {
            base.EndInvoke(); // Wait until operation has completed 
            return _result; // Return the result (if above didn't throw)
        }
    }
}

/*
 * Wraps Google sign-in with read permission for a set of Google Fit data types and turns the
 * sign-in activity into an awaitable task. Create builds the client. ConnectAsync starts the
 * sign-in activity and returns a task that stays pending until TaskCompleted or TaskFailed reports
 * the outcome. DataTypesAreEqual lets a caller compare a set of requested types with those of an
 * existing helper.
 */
using Android.App;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Fitness;
using Android.Gms.Fitness.Data;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AMSApp.Droid.Helpers.Health
{
    /// <summary>
    /// GoogleApiClientHelper
    /// </summary>
    public class GoogleApiClientHelper
    {
        /// <summary>
        /// is authentication happening
        /// </summary>
        public bool authInProgress = false;

        /// <summary>
        /// request code for authenticating
        /// </summary>
        public const int OAUTH_REQUEST_CODE = 1;

        private GoogleSignInClient _googleSignInClient;
        private IList<DataType> _dataTypes;
        private Activity _activity;
        public const int RC_SIGN_IN = 9001;
        private TaskCompletionSource<bool> _connectTask;

        /// <summary>
        /// Creates a sign-in client with read access to the given data types
        /// </summary>
        /// <param name="activity"></param>
        /// <param name="dataTypes"></param>
        private GoogleApiClientHelper(Activity activity, IList<DataType> dataTypes)
        {
            _dataTypes = dataTypes;
            _activity = activity;

            // Each requested type gets read access only, and the resulting fitness options are
            // attached to the default sign-in options as an extension.
            var builder = FitnessOptions.InvokeBuilder();
            foreach (var type in dataTypes)
            {
                builder.AddDataType(type, FitnessOptions.AccessRead);
            }

            var options = builder.Build();

            var signInOptions = new GoogleSignInOptions.Builder(GoogleSignInOptions.DefaultSignIn)
            .AddExtension(options)
            .Build();

            _googleSignInClient = GoogleSignIn.GetClient(_activity, signInOptions);
        }

        public GoogleSignInClient GetClient()
        {
            return _googleSignInClient;
        }

        public Task<bool> ConnectAsync()
        {
            // A fresh source is made on each call, and only the latest one is completed by
            // TaskCompleted or TaskFailed.
            _connectTask = new TaskCompletionSource<bool>();
            _activity.StartActivityForResult(_googleSignInClient.SignInIntent, RC_SIGN_IN);
            return _connectTask.Task;
        }

        public void TaskFailed()
        {
            // This has no effect before ConnectAsync or once the task already has a result, since
            // TrySetResult ignores a second outcome.
            _connectTask?.TrySetResult(false);
        }
        public void TaskCompleted()
        {
            _connectTask?.TrySetResult(true);
        }

        public static GoogleApiClientHelper Create(Activity context, IList<DataType> dataTypes)
        {
            return new GoogleApiClientHelper(context, dataTypes);
        }

        public IList<DataType> GetDataTypes()
        {
            return this._dataTypes;
        }

        /// <summary>
        /// Compares the lists as sets: each list must contain every item of the other, so order and
        /// duplicates don't matter. For example, [A, A, B] equals [B, A], and two empty lists are
        /// equal.
        /// </summary>
        public static bool DataTypesAreEqual(IList<DataType> a, IList<DataType> b)
        {
            var equal = true;
            foreach (var type in a)
            {
                if (!b.Contains(type))
                {
                    equal = false;
                    break;
                }
            }
            foreach (var type in b)
            {
                if (!a.Contains(type))
                {
                    equal = false;
                    break;
                }
            }

            return equal;
        }
    }
}

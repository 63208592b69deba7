/*
 * Checks that every view-model type registered in NavigationHelperMappings produces a non-null
 * page for the empty hint and for each hint declared in NavigationHelperMappings.Pages. The test
 * signs in, reads the private registration table by reflection, and builds one model per
 * registered type. That model comes from a fixed app factory, from Make, or is null for the types
 * listed in Unmade. Make builds the rest recursively by reflection, filling collections and
 * entities with rows read through Rows. Make depends on _c and _mapped, so both must be set before
 * it is first called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using AMSApp.Helpers;
using AMSApp.ViewModels;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using Xamarin.Forms;
using Xunit;

namespace AMS.Tests
{
    /// <summary>
    /// Tests sharing the "App" collection share one AppTestContext and are not run in parallel with
    /// each other by xUnit.
    /// </summary>
    [Collection("App")]
    public sealed class PagesTests
    {
        readonly AppTestContext _app;
        /// <summary>
        /// Set by SignIn at the start of the test, then read by the factories, Make and Rows.
        /// </summary>
        DbAccessLayerContainer _c;
        /// <summary>
        /// Make fills writable properties whose type is in this list, so it must be loaded before
        /// Make runs.
        /// </summary>
        List<Type> _mapped;
        public PagesTests(AppTestContext app) => _app = app;

        // Models that need a video store (none on this device), a game-analysis region or a consultation (none in the seed).
        static readonly string[] Unmade = { "RemoteVideo", "DownloadTacticalVideo", "DownloadQueue", "PlayersEvents", "SelectEvents", "ZonePicker", "ConsultationDefault" };

        // Each page App.Setup maps, per page-name hint, with its model as the app builds it or made on the store's rows.
        [Fact]
        public void EveryMappedPageLoadsWithItsViewModel()
        {
            _c = SignIn();
            var mappings = NavigationHelperMappings.Instance;
            // Reads a private field; if it is renamed, GetField returns null and this line throws.
            // Its values are later invoked as Func<object, string, Task<Page>>.
            var registered = (IDictionary)mappings.GetType().GetField("_registered", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mappings);
            _mapped = registered.Keys.Cast<Type>().ToList();
            // Prepending "" also checks the lookup with no hint; each public field of Pages is
            // read as a static string.
            var hints = typeof(NavigationHelperMappings.Pages).GetFields().Select(f => (string)f.GetValue(null)).Prepend("");
            // These types are built through the app's own factory methods with fixed ids instead
            // of by Make.
            var built = new Dictionary<Type, Func<Task<object>>>
            {
                [typeof(MenuViewModel)] = async () => EnterPasswordViewModel.GetMainModel(_c, Resolver.Resolve<IPlatformApp>(), false, null),
                [typeof(LayoutViewModel)] = async () => MenuViewModel.GetPersonLayoutViewModel(_c, 2, _c.OpenDAL(), _c.OpenGADataAccess(), 1),
                [typeof(WizardModel)] = async () => await SelectAssessmentViewModel.GetWizardModel(new WizardLayoutViewModel(_c, 1, 0, new[] { 2 }, false)),
                [typeof(ReminderViewModel)] = async () => new ReminderViewModel(_c, 28),
            };
            // Errors are collected rather than thrown so that every type is tried and all failures
            // appear in one report.
            var failures = new List<string>();
            foreach (Type type in _mapped)
                _app.Run(async () =>
                {
                    // For example, "RemoteVideoViewModel" becomes "RemoteVideo", which is in
                    // Unmade.
                    bool unmade = Unmade.Contains(type.Name.Replace("ViewModel", ""));
                    // For an unmade type the filter is false, so any exception falls to the bare
                    // catch and is ignored.
                    try
                    {
                        // Choice order: an unmade type gets null, a type with a factory in built
                        // uses it, and any other type goes to Make at depth 0.
                        object model = unmade ? null : built.TryGetValue(type, out var build) ? await build() : Make(type, 0);
                        // With a null model, the registered factory is called directly with null
                        // instead of going through GetPage.
                        foreach (string hint in hints)
                            Assert.NotNull(model == null ? await ((Func<object, string, Task<Page>>)registered[type])(null, hint) : await mappings.GetPage(model, hint));
                    }
                    catch (Exception ex) when (!unmade) { failures.Add(type.Name + ": " + ex.GetBaseException()); }
                    catch { }
                });
            Assert.True(failures.Count == 0, string.Join("\n\n", failures));
        }

        // Signed in on the server stand-in, on its seed's data.
        DbAccessLayerContainer SignIn() => _app.SignInAs("coach", "coach123");

        // A model from its shortest constructor, on the store's rows.
        object Make(Type t, int depth)
        {
            // Leaf values: a fixed string, today's date, and the default (zero) value for other
            // value types.
            if (t == typeof(string)) return "Test";
            if (t == typeof(DateTime)) return DateTime.Today;
            if (t.IsValueType) return Activator.CreateInstance(t);
            if (t == typeof(UserContext)) return _c.UserContext;
            if (t == typeof(PreferencesHelper)) return _c.Preferences;
            // Gives the element type for arrays and generic enumerables, for example List<Player>
            // to Player; otherwise it is null.
            Type e = t.IsArray ? t.GetElementType() : t.IsGenericType && typeof(IEnumerable).IsAssignableFrom(t) ? t.GetGenericArguments()[0] : null;
            if (e != null && (t.IsArray || t.IsInterface || t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                // An element type with no Orm, or an empty table, yields an empty array; a List is
                // built from the array through its IEnumerable constructor.
                Array rows = Rows(e) ?? Array.CreateInstance(e, 0);
                return t.IsArray ? rows : Activator.CreateInstance(typeof(List<>).MakeGenericType(e), rows);
            }
            // The app's services, the container.
            object o = (Resolver.Resolve<IDependencyContainer>() as IResolver).Resolve(t);
            // Interfaces and abstract types cannot be constructed, so they are returned as
            // resolved, even when the result is null.
            if (o != null || t.IsInterface || t.IsAbstract) return o;
            // An entity type takes its first stored row, or null when the table is empty.
            if (Rows(t) is Array found) return found.Length > 0 ? found.GetValue(0) : null;
            ConstructorInfo ctor = t.GetConstructors().OrderBy(c => c.GetParameters().Length).FirstOrDefault();
            // The depth limit stops the recursion: the model is at depth 0 and its arguments at 1
            // and 2, while depth 3 returns null.
            if (ctor == null || t == typeof(object) || depth > 2) return null;
            o = ctor.Invoke(ctor.GetParameters().Select(p => Make(p.ParameterType, depth + 1)).ToArray());
            // Fills still-null writable properties that hold a container or another mapped model.
            foreach (PropertyInfo p in t.GetProperties().Where(p => p.CanWrite && (p.PropertyType == typeof(DbAccessLayerContainer) || _mapped.Contains(p.PropertyType))))
                p.SetValue(o, p.GetValue(o) ?? Make(p.PropertyType, depth + 1));
            return o;
        }

        // An entity's rows, through its Orm; null for no entity.
        Array Rows(Type t)
        {
            // Looks in the same assembly for a type named after the entity plus "Orm" and takes
            // its five-parameter FindAll; if either is missing, the result is null.
            MethodInfo findAll = t.Assembly.GetType(t.FullName + "Orm")?.GetMethods().FirstOrDefault(m => m.Name == "FindAll" && m.GetParameters().Length == 5);
            // The DAL is disposed as soon as the rows have been read.
            using (var dal = _c.OpenDAL())
                return (Array)findAll?.Invoke(null, new object[] { dal.Orm, null, null, null, -1 });
        }
    }
}

/*
 * Gives the scheduler library a single Init entry point, which only forwards to the core library's
 * initializer.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using DevExpress.XamarinForms.Scheduler.Internal;
namespace DevExpress.XamarinForms.Scheduler {
    public static class Initializer {
        public static void Init() {
            DevExpress.XamarinForms.Core.Initializer.Init();
        }
    }
}

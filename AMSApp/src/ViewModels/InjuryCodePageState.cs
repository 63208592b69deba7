/*
 * Page states starting with Loading at 1, with the rest numbered implicitly up to
 * CompletedSelection at 6.
 */
namespace AMSApp.ViewModels
{
    public enum InjuryCodePageState
    {
        Loading = 1,
        Initial,

        SelectMedicalArea,
        SelectCategory,
        SelectInjuryCode,
        CompletedSelection
    }
}

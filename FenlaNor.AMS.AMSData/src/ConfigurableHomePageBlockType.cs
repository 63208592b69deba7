/*
 * Kinds of configurable home page block, with explicit numbers 0 to 6, mostly report kinds plus a
 * custom block.
 */
namespace FenlaNor.AMS.AMSData
{
    public enum ConfigurableHomePageBlockType
    {
        AssessmentReport = 0,
        AdministrationReport = 1,
        Custom = 2,
        MedicalReport = 3,
        SCReport = 4,
        MobileAppReport = 5,
        PublishedReport = 6
    }
}

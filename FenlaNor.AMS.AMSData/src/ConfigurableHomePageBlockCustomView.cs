/*
 * Custom views for a configurable home page block; its only member is numbered 1.
 */
namespace FenlaNor.AMS.AMSData
{
    public enum ConfigurableHomePageBlockCustomView
    {
        MedicalAthletes = 1,
    }
}

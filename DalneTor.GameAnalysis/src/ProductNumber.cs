/*
 * Assigns each product a fixed integer. The values are not in declaration order and leave gaps,
 * and AllCombined at -1 lies outside the product range.
 */
namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// A value identifying a product.
    /// </summary>
    public enum ProductNumber
    {                  
        /// <summary>
        /// Values start at 4; no entry uses 1 to 3.
        /// </summary>
        CricketGeneric      = 4,
        Cricket             = 5,
        RLeague             = 6,
        Hockey              = 7,
        SportsAnalyst       = 8,
        SPP                 = 9,       
        Rules               = 10,
        Swimming            = 11,
        Netball             = 14,
        Football            = 15,
        Generator           = 16,
        Rugby               = 18, 
        Tennis              = 20,
        WheelchairRugby     = 24,
        CricketTraining     = 29,
        RDE_Cricket         = 30,
        /// <summary>
        /// DalneTor is 42, above Unknown at 28, so the values follow no order.
        /// </summary>
        DalneTor            = 42,
        Unknown             = 28,
        AllCombined         = -1,     
        /// <summary>
        /// PB through FootballBmxController take 43 to 48, continuing upward from the DalneTor
        /// value of 42.
        /// </summary>
        PB                  = 43,
        Productivity        = 44,
        FPAHightlight       = 45,
        FPAHighlightTactical = 46,
        FPAHighlightController = 47,
        FootballBmxController = 48
   }
}

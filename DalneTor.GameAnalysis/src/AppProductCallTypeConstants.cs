/*
 * Lookup tables that turn a ProductNumber, AppNumber or call-type string into a filled params
 * object, and convert between numbers and names. Each Init method picks a subclass in a switch,
 * creates a fresh params object carrying the key, and lets that subclass's override fill it in;
 * nothing is cached, so every call allocates anew. The name conversions walk the private number
 * lists and build params for each candidate, so each list and its switch must name the same
 * values. On a miss, mustBeFound decides between throwing and returning a sentinel (AllCombined or
 * null). Product failures throw InvalidOperationException, while app and call-type failures throw
 * ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalneTor.GameAnalysis
{
	public static class AppProductCallTypeConstants
	{

        #region Product info

        /// <summary>
        /// Fixed order of the 13 products, built as a new array on each call. Every entry has a
        /// case in InitProductParams, and that must stay true, because GetAllProductParams and
        /// ProductShortName2ProductNumber call it for each entry and would otherwise hit its
        /// throwing default.
        /// </summary>
        private static IList<ProductNumber> GetAllProductNumbers()
        {
            return new [] {ProductNumber.Cricket, ProductNumber.CricketGeneric, ProductNumber.DalneTor, ProductNumber.Football, ProductNumber.Generator, ProductNumber.Hockey, ProductNumber.Netball, ProductNumber.RLeague, ProductNumber.Rugby, ProductNumber.Rules, ProductNumber.SportsAnalyst, ProductNumber.SPP, ProductNumber.WheelchairRugby};
        }

        /// <summary>
        /// Returns one freshly initialised ProductParams per listed product, in list order, as a
        /// new List.
        /// </summary>
        public static IList<ProductParams> GetAllProductParams()
        {
            return GetAllProductNumbers().Select(productNumber => InitProductParams(productNumber)).ToList();
        }

        /// <summary>
        /// Maps a product to its ProductParamsBase subclass, then runs that subclass's override on
        /// a new ProductParams built with the number. The override runs after the constructor, so
        /// subclass values replace the constructor defaults. Example: ProductNumber.Football gives
        /// ShortName "Football" and JumperLiteralUL "Shirt".
        /// </summary>
        public static ProductParams InitProductParams(ProductNumber productNumber)
        {
            ProductParamsBase productParamsBase;
		    switch (productNumber) {
		        case ProductNumber.Cricket:
		            productParamsBase = new ProductParams_Cricket();
		            break;
		        case ProductNumber.CricketGeneric:
		            productParamsBase = new ProductParams_CricketGeneric();
		            break;
		        case ProductNumber.DalneTor:
		            productParamsBase = new ProductParams_DalneTor();
		            break;
		        case ProductNumber.Football:
		            productParamsBase = new ProductParams_Football();
		            break;
		        case ProductNumber.Generator:
		            productParamsBase = new ProductParams_Generator();
		            break;
		        case ProductNumber.Hockey:
		            productParamsBase = new ProductParams_Hockey();
		            break;
		        case ProductNumber.Netball:
		            productParamsBase = new ProductParams_Netball();
		            break;
		        case ProductNumber.RLeague:
		            productParamsBase = new ProductParams_RLeague();
		            break;
		        case ProductNumber.Rugby:
		            productParamsBase = new ProductParams_Rugby();
		            break;
		        case ProductNumber.Rules:
		            productParamsBase = new ProductParams_Rules();
		            break;
		        case ProductNumber.SportsAnalyst:
		            productParamsBase = new ProductParams_SportsAnalyst();
		            break;
		        case ProductNumber.WheelchairRugby:
		            productParamsBase = new ProductParams_WheelchairRugby();
		            break;
		        case ProductNumber.SPP:
		            productParamsBase = new ProductParams_Spp();
		            break;
		        // Reached for any number without a case, such as AllCombined passed directly. The
		        // name lookups below check the list first so they never get here.
		        default:
		            throw new InvalidOperationException($"Unexpected productNumber = {productNumber} (1030)");
		    }
		    var @params = new ProductParams(productNumber);
		    productParamsBase.InitProductParams(@params);
		    return @params;
		}

		/// <summary>
		/// Linear search: builds params for each listed product and compares short names with an
		/// ordinal, case-insensitive match, returning the first hit. Example: "football" matches
		/// "Football" and returns ProductNumber.Football. The match is on the whole string, so
		/// "Cricket" never matches "CricketGeneric".
		/// </summary>
		public static ProductNumber ProductShortName2ProductNumber(string productShortName, bool mustBeFound)
		{
            foreach (ProductNumber productNumber in GetAllProductNumbers())
			{
				var productParams= InitProductParams(productNumber);
                if (string.Equals(productShortName, productParams.ShortName, StringComparison.OrdinalIgnoreCase))
				{
				    return productParams.ProductNumber;
				}
			}

		    // With no match, mustBeFound chooses between throwing and returning AllCombined as a
		    // not-found marker; callers that pass false must test for AllCombined.
		    if (mustBeFound)
		    {
		        throw new InvalidOperationException("Unexpected productShortName = " + productShortName + " (1031)");
		    }
		    return ProductNumber.AllCombined;
		}

		/// <summary>
		/// Checks list membership before building params. An unlisted number such as AllCombined
		/// therefore returns null, or throws when mustBeFound is set, instead of reaching
		/// InitProductParams's default.
		/// </summary>
		public static string ProductNumber2ProductShortName(ProductNumber productNumber, bool mustBeFound)
		{
            var allNumbers = GetAllProductNumbers();
		    if (allNumbers.Contains(productNumber))
		    {
				var productParams = InitProductParams(productNumber);
				return productParams.ShortName;
		    }
			if (mustBeFound)
			{
				throw new InvalidOperationException($"Unexpected productNumber = {productNumber} (1032)");
			}
			return null;
		}

		/// <summary>
		/// Same membership check as ProductNumber2ProductShortName, but returns DisplayName.
		/// DisplayName is not unique: Cricket and CricketGeneric both give "The Cricket Analyst".
		/// </summary>
		public static string ProductNumber2ProductDisplayName(ProductNumber productNumber, bool mustBeFound)
		{
            var allNumbers = GetAllProductNumbers();
            if (allNumbers.Contains(productNumber))
		    {
				var productParams = InitProductParams(productNumber);
				return productParams.DisplayName;
		    }
			if (mustBeFound)
			{
				throw new InvalidOperationException($"Unexpected productNumber = {productNumber} (1033)");
			}
			return null;
		}

		/// <summary>
		/// Same pattern, returning DisplayShortName. For the products shown it equals ShortName,
		/// but each subclass sets the two separately.
		/// </summary>
		public static string ProductNumber2ProductDisplayShortName(ProductNumber productNumber, bool mustBeFound)
		{
            var allNumbers = GetAllProductNumbers();
		    if (allNumbers.Contains(productNumber))
		    {
				var productParams = InitProductParams(productNumber);
				return productParams.DisplayShortName;
		    }
			if (mustBeFound)
			{
				throw new InvalidOperationException($"Unexpected productNumber = {productNumber} (1034)");
			}
			return null;
		}


        #endregion

        #region App Info

        /// <summary>
        /// Fixed order of the 11 apps, rebuilt on each call. Each entry has a matching case in
        /// InitAppParams, so the list and the switch must change together.
        /// </summary>
        private static IList<AppNumber> GetAllAppNumbers()
        {
            return new [] {AppNumber.AMS, AppNumber.Analyzer, AppNumber.AnalyzerMobile, AppNumber.AtGame, AppNumber.Capture, AppNumber.DBMan, AppNumber.Digitizer, AppNumber.Receiver, AppNumber.Generator, AppNumber.OzyMan, AppNumber.VidMan};
        }

        public static IList<AppParams> GetAllAppParams()
        {
            return GetAllAppNumbers().Select(appNumber => InitAppParams(appNumber)).ToList();
        }

        /// <summary>
        /// Built the same way as InitProductParams: the chosen AppParamsBase override replaces the
        /// ShortName and Name defaults on a new AppParams that already holds the number. Example:
        /// AppNumber.AtGame yields ShortName "AtGame" and Name "At Game".
        /// </summary>
        public static AppParams InitAppParams(AppNumber appNumber)
        {
            AppParamsBase appParamsBase;
		    switch (appNumber) {
		        case AppNumber.AMS:
		            appParamsBase = new AppParams_Ams();
		            break;
		        case AppNumber.Analyzer:
		            appParamsBase = new AppParams_Analyzer();
		            break;
		        case AppNumber.AnalyzerMobile:
		            appParamsBase = new AppParams_AnalyzerMobile();
		            break;
		        case AppNumber.AtGame:
		            appParamsBase = new AppParams_AtGame();
		            break;
		        case AppNumber.Capture:
		            appParamsBase = new AppParams_Capture();
		            break;
		        case AppNumber.DBMan:
		            appParamsBase = new AppParams_DBMan();
		            break;
		        case AppNumber.Digitizer:
		            appParamsBase = new AppParams_Digitizer();
		            break;
		        case AppNumber.Receiver:
		            appParamsBase = new AppParams_Receiver();
		            break;
		        case AppNumber.Generator:
		            appParamsBase = new AppParams_Generator();
		            break;
		        case AppNumber.OzyMan:
		            appParamsBase = new AppParams_OzyMan();
		            break;
		        case AppNumber.VidMan:
		            appParamsBase = new AppParams_VidMan();
		            break;
		        // Numbers without a case throw ArgumentOutOfRangeException naming the parameter,
		        // unlike the product path's InvalidOperationException.
		        default:
		            string message = $"Unexpected app number = {appNumber}";
					throw new ArgumentOutOfRangeException(nameof(appNumber), message);
		    }
            var @params= new AppParams(appNumber);
		    appParamsBase.InitAppParams(@params);
		    return @params;
		}

		/// <summary>
		/// Ordinal, case-insensitive search over short names: "dbman" returns AppNumber.DBMan. With
		/// no hit it throws or returns AllCombined, depending on mustBeFound.
		/// </summary>
		public static AppNumber AppShortName2AppNumber(string appShortName, bool mustBeFound)
		{
            foreach (AppNumber appNumber in GetAllAppNumbers())
			{
				var appParams = InitAppParams(appNumber);
                if (string.Equals(appShortName, appParams.ShortName, StringComparison.OrdinalIgnoreCase))
				{
				    return appParams.AppNumber;
				}
			}

		    if (mustBeFound)
		    {
		        string message = "Unexpected app short name = " + appShortName;
				throw new ArgumentOutOfRangeException(nameof(appShortName), message);
		    }
		    return AppNumber.AllCombined;
		}

		/// <summary>
		/// Checks list membership first, so unlisted values such as AllCombined give null, or a
		/// throw, rather than reaching InitAppParams's default.
		/// </summary>
		public static string AppNumber2ShortName(AppNumber appNumber, bool mustBeFound)
		{
            var allNumbers = GetAllAppNumbers();
            if (allNumbers.Contains(appNumber))
		    {
				var appParams = InitAppParams(appNumber);
				return appParams.ShortName;
		    }
			if (mustBeFound)
			{
				string message = $"Unexpected app number = {appNumber}";
				throw new ArgumentOutOfRangeException(nameof(appNumber), message);
			}
			return null;
		}

		/// <summary>
		/// Returns Name, which can differ from ShortName: AtGame's Name is "At Game".
		/// </summary>
		public static string AppNumber2Name(AppNumber appNumber, bool mustBeFound)
		{
            var allNumbers = GetAllAppNumbers();
            if (allNumbers.Contains(appNumber))
		    {
				var appParams = InitAppParams(appNumber);
				return appParams.Name;
		    }
			if (mustBeFound)
			{
				string message = $"Unexpected app number = {appNumber}";
				throw new ArgumentOutOfRangeException(nameof(appNumber), message);
			}
			return null;
		}


        #endregion

        #region Call Type Info

        /// <summary>
        /// Maps an exact, case-sensitive call-type string to its CallTypeParamsBase subclass, which
        /// fills a new CallTypeParams built with that string. There is no list or membership check,
        /// so a null or unmatched string reaches the default and throws.
        /// </summary>
        public static CallTypeParams InitCallType(string callType)
        {
            CallTypeParamsBase callTypeParamsBase;
		    switch (callType) {
		        case CallTypeConstants.CRICKETGENERIC_CTRN:
		            callTypeParamsBase = new CallTypeParams_CTRN();
		            break;
		        case CallTypeConstants.FOOTBALL_SDSF:
		            callTypeParamsBase = new CallTypeParams_SDSF();
		            break;
		        case CallTypeConstants.HOCKEY_HFP:
		            callTypeParamsBase = new CallTypeParams_HFP();
		            break;
		        case CallTypeConstants.NETBALL_NET:
		            callTypeParamsBase = new CallTypeParams_NET();
		            break;
		        case CallTypeConstants.RLEAGUE_FPRL:
		            callTypeParamsBase = new CallTypeParams_FPRL();
		            break;
		        case CallTypeConstants.RLEAGUE_OPRL:
		            callTypeParamsBase = new CallTypeParams_OPRL();
		            break;
		        case CallTypeConstants.RUGBY_INTP:
		            callTypeParamsBase = new CallTypeParams_INTP();
		            break;
		        case CallTypeConstants.RUGBY_IPA:
		            callTypeParamsBase = new CallTypeParams_IPA();
		            break;
		        case CallTypeConstants.RUGBY_SELVATEC7:
		            callTypeParamsBase = new CallTypeParams_SELVATEC7();
		            break;
		        case CallTypeConstants.RUGBY_OPRU:
		            callTypeParamsBase = new CallTypeParams_OPRU();
		            break;
		        case CallTypeConstants.RUGBY_IREF:
		            callTypeParamsBase = new CallTypeParams_IREF();
		            break;
		        case CallTypeConstants.RULES_FPR:
		            callTypeParamsBase = new CallTypeParams_FPR();
		            break;
		        case CallTypeConstants.RULES_FPRC:
		            callTypeParamsBase = new CallTypeParams_FPRC();
		            break;
		        case CallTypeConstants.SPORTSANALYST_SHRD:
		            callTypeParamsBase = new CallTypeParams_SHRD();
		            break;
		        // "FPTN" is accepted here as another spelling that selects the FPTS settings; the
		        // CallTypeParams is built with "FPTN", and CallType2CallTypeNumber does not
		        // recognise it.
		        case "FPTN":
		        case CallTypeConstants.TENNIS_FPTS:
		            callTypeParamsBase = new CallTypeParams_FPTS();
		            break;
		        case CallTypeConstants.TENNIS_FPTD:
		            callTypeParamsBase = new CallTypeParams_FPTD();
		            break;
		        case CallTypeConstants.TENNIS_FPTM:
		            callTypeParamsBase = new CallTypeParams_FPTM();
		            break;
		        case CallTypeConstants.WHEELCHAIRRUGBY_WCHR:
		            callTypeParamsBase = new CallTypeParams_WCHR();
		            break;
		        default:
		            string message = "Unexpected call type = " + callType;
					throw new ArgumentOutOfRangeException(nameof(callType), message);
		    }
            var @params = new CallTypeParams(callType);
		    callTypeParamsBase.InitCallTypeParams(@params);
		    return @params;
		}

		#endregion

	}
}

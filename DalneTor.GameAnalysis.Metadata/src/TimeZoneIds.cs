/*
 * Numbers time zones purely by their position in the list, so each value depends on every member
 * above it. None is 0 and the zones count up from 1, mostly from the most negative offset written
 * in the name to the most positive. The last two zones are appended after that run, which breaks
 * the offset order. CountPlusOne_ closes the list, and inserting any member before it renumbers
 * everything that follows.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public enum TimeZoneIds // Implementation of http://en.wikipedia.org/wiki/Universal_Time_Code - Standard Time Zones
    {
        /// <summary>
        /// Explicit 0 gives a default value that names no zone.
        /// </summary>
        None = 0,

        /// <summary>
        /// Implicit numbering starts here at 1, so GMT_Minus10_00_Hawaii is 3 and
        /// GMT_CasablancaMorovia, the last in this run, is 26.
        /// </summary>
        GMT_Minus12_00_InternationalDateLineWest,
        GMT_Minus11_00_MidwayIslandSamoa,
        GMT_Minus10_00_Hawaii,
        GMT_Minus09_00_Alaska,
        GMT_Minus08_00_PacificTimeUSCanadaTijuana,
        GMT_Minus07_00_Arizona,
        GMT_Minus07_00_ChihuahuaLaPazMazatlan,
        GMT_Minus07_00_MountainTimeUSCanada,
        GMT_Minus06_00_CentralAmerica,
        GMT_Minus06_00_CentralTimeUSCanada,
        GMT_Minus06_00_GuadalajaraMexicoCityMonterrey,
        GMT_Minus06_00_Saskatchewan,
        GMT_Minus05_00_BogotaLimaQuito,
        GMT_Minus05_00_EasternTimeUSCanada,
        GMT_Minus05_00_IndianaEast,
        GMT_Minus04_00_AtlanticTimeCanada,
        GMT_Minus04_00_CaracasLaPaz,
        GMT_Minus04_00_Santiago,
        GMT_Minus03_30_Newfoundland,
        GMT_Minus03_00_Brasilia,
        GMT_Minus03_00_BuenosAiresGeorgetown,
        GMT_Minus03_00_Greenland,
        GMT_Minus02_00_Mid_MinusAtlantic,
        GMT_Minus01_00_Azores,
        GMT_Minus01_00_CapeVerdeIs,
        GMT_CasablancaMorovia,

        /// <summary>
        /// Continues at 27; the +01:00 zones begin at 28.
        /// </summary>
        GMT_DublinEdinburghLisbonLondon,
        GMT_Plus01_00_AmsterdamBerlinBernRomeStockholmVienna,
        GMT_Plus01_00_BelgradeBratislavaBudapestLjubjanaPrague,
        GMT_Plus01_00_BrusselsCopenhagenMadridParis,
        GMT_Plus01_00_SarajevoSkopjeWarsawZagreb,
        GMT_Plus01_00_WestCentralAfrica,
        GMT_Plus02_00_AthensBeirutIstanbulMinsk,
        GMT_Plus02_00_Bucharest,
        GMT_Plus02_00_Cairo,
        GMT_Plus02_00_HararePretoria,
        GMT_Plus02_00_HelsinkiKyivRigaSofiaTallinnVilnius,
        GMT_Plus02_00_Jerusalem,
        GMT_Plus03_00_Baghdad,
        GMT_Plus03_00_KuwaitRiyadh,
        GMT_Plus03_00_MoscowStPetersburgVolgograd,
        GMT_Plus03_00_Nairobi,
        GMT_Plus03_30_Tehran,
        GMT_Plus04_00_AbuDhabiMuscat,
        GMT_Plus04_00_BakuTbilisiYerevan,
        GMT_Plus04_30_Kabul,
        GMT_Plus05_00_Ekaterinburg,
        GMT_Plus05_00_IslamabadKarachiTashkent,
        GMT_Plus05_30_ChenniaKolkataMumbaiNewDelhi,
        GMT_Plus05_45_Kathmandu,
        GMT_Plus06_00_AlmatyNovosbirsk,
        GMT_Plus06_00_AskanaDhaka,
        GMT_Plus06_00_SriJayawardenepura,
        GMT_Plus06_30_Rangoon,
        GMT_Plus07_00_BangkokHanoiJakarta,
        GMT_Plus07_00_Krasnoyarsk,
        GMT_Plus08_00_BeijingChongqingHongKongUrumgi,
        GMT_Plus08_00_IrkutskUlaanBataar,
        GMT_Plus08_00_KualaLumpurSingapore,
        GMT_Plus08_00_Perth,
        GMT_Plus08_00_Taipei,
        GMT_Plus09_00_OsakaSapporoTokyo,
        GMT_Plus09_00_Seoul,
        GMT_Plus09_00_Yakutsk,
        GMT_Plus09_30_Adelaide,
        GMT_Plus09_30_Darwin,
        GMT_Plus10_00_Brisbane,
        GMT_Plus10_00_CanberraMelbourneSydney,
        GMT_Plus10_00_GuamPortMoresby,
        GMT_Plus10_00_Hobart,
        GMT_Plus10_00_Vladivostok,
        GMT_Plus11_00_MelbourneSydneyHobart_DST,
        GMT_Plus12_00_AucklandWellington,
        GMT_Plus12_00_FijiKamchatkaMarshallIs,
        GMT_Plus13_00_Nukualofa,
        /// <summary>
        /// Gets 76 although its offset lies between the +10:00 and +11:00 entries, so sorting by
        /// value does not sort by offset.
        /// </summary>
        GMT_Plus10_30_Adelaide_DST,

        /// <summary>
        /// Takes 77 only because it follows the entry above it.
        /// </summary>
        GMT_Minus03_00_Argentina,

        /// <summary>
        /// Resolves to 78, one more than the highest zone (77), which is also the member count
        /// including None.
        /// </summary>
        CountPlusOne_
    }
}

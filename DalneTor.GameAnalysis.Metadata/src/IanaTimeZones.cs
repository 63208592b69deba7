/*
 * Maps between IANA time zone names, the IanaTimeZoneId enum and Windows time zone names, and
 * turns an IANA name into a system TimeZoneInfo. All lookups read one static array of (Windows
 * name, IANA name, id) entries. Each lookup is a linear scan that takes the first match in array
 * order, with no index or cache. The two Try methods convert between name and id, and
 * GetAllTimeZoneIds lists ids sorted by name. FindSystemTimeZoneByName goes through the private
 * Windows-name lookup first and then asks the system for the zone, so its result depends on both
 * the array and the host's zone database.
 */
namespace DalneTor.GameAnalysis.Metadata
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Provides utility methods for IANA (<a href="https://www.iana.org/time-zones">https://www.iana.org/time-zones</a>)
	/// time zone names.
	/// </summary>
	public static class IanaTimeZones
	{
		#region Properties

		/// <summary>
		/// Each entry holds a Windows zone name, an IANA zone name and the matching IanaTimeZoneId,
		/// in that order. Several IANA names can share one id (for example Australia/Sydney,
		/// Australia/NSW and Australia/Canberra all map to Australia_Sydney), and many IANA names
		/// share one Windows name. Every lookup below takes the first match in array order, so
		/// moving entries changes which alias a lookup returns.
		/// </summary>
		private static Tuple<string, string, IanaTimeZoneId>[] _timeZoneDefs = new Tuple<string, string, IanaTimeZoneId>[]
		{
			Tuple.Create<string, string, IanaTimeZoneId>("Greenwich Standard Time", "Africa/Accra", IanaTimeZoneId.Africa_Accra), Tuple.Create<string, string, IanaTimeZoneId>("E. Africa Standard Time", "Africa/Addis_Ababa", IanaTimeZoneId.Africa_Addis_Ababa), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Central Africa Standard Time", "Africa/Algiers", IanaTimeZoneId.Africa_Algiers), Tuple.Create<string, string, IanaTimeZoneId>("E. Africa Standard Time", "Africa/Asmera", IanaTimeZoneId.Africa_Asmera), 
            Tuple.Create<string, string, IanaTimeZoneId>("Greenwich Standard Time", "Africa/Bamako", IanaTimeZoneId.Africa_Bamako), Tuple.Create<string, string, IanaTimeZoneId>("W. Central Africa Standard Time", "Africa/Bangui", IanaTimeZoneId.Africa_Bangui), 
            Tuple.Create<string, string, IanaTimeZoneId>("Greenwich Standard Time", "Africa/Banjul", IanaTimeZoneId.Africa_Banjul), Tuple.Create<string, string, IanaTimeZoneId>("Greenwich Standard Time", "Africa/Bissau", IanaTimeZoneId.Africa_Bissau), 
            Tuple.Create<string, string, IanaTimeZoneId>("South Africa Standard Time", "Africa/Blantyre", IanaTimeZoneId.Africa_Blantyre), Tuple.Create<string, string, IanaTimeZoneId>("W. Central Africa Standard Time", "Africa/Brazzaville", IanaTimeZoneId.Africa_Brazzaville), 
            Tuple.Create<string, string, IanaTimeZoneId>("South Africa Standard Time", "Africa/Bujumbura", IanaTimeZoneId.Africa_Bujumbura), Tuple.Create<string, string, IanaTimeZoneId>("Egypt Standard Time", "Africa/Cairo", IanaTimeZoneId.Africa_Cairo), 
            Tuple.Create<string, string, IanaTimeZoneId>("Morocco Standard Time", "Africa/Casablanca", IanaTimeZoneId.Africa_Casablanca), Tuple.Create<string, string, IanaTimeZoneId>("Greenwich Standard Time", "Africa/Conakry", IanaTimeZoneId.Africa_Conakry), 
            Tuple.Create<string, string, IanaTimeZoneId>("Greenwich Standard Time", "Africa/Dakar", IanaTimeZoneId.Africa_Dakar), Tuple.Create<string, string, IanaTimeZoneId>("E. Africa Standard Time", "Africa/Dar_es_Salaam", IanaTimeZoneId.Africa_Dar_es_Salaam), 
            Tuple.Create<string, string, IanaTimeZoneId>("E. Africa Standard Time", "Africa/Djibouti", IanaTimeZoneId.Africa_Djibouti), Tuple.Create<string, string, IanaTimeZoneId>("W. Central Africa Standard Time", "Africa/Douala", IanaTimeZoneId.Africa_Douala), 
            Tuple.Create<string, string, IanaTimeZoneId>("Morocco Standard Time", "Africa/El_Aaiun", IanaTimeZoneId.Africa_El_Aaiun), Tuple.Create<string, string, IanaTimeZoneId>("Greenwich Standard Time", "Africa/Freetown", IanaTimeZoneId.Africa_Freetown), 
            Tuple.Create<string, string, IanaTimeZoneId>("South Africa Standard Time", "Africa/Gaborone", IanaTimeZoneId.Africa_Gaborone), Tuple.Create<string, string, IanaTimeZoneId>("South Africa Standard Time", "Africa/Harare", IanaTimeZoneId.Africa_Harare), 
            Tuple.Create<string, string, IanaTimeZoneId>("South Africa Standard Time", "Africa/Johannesburg", IanaTimeZoneId.Africa_Johannesburg), Tuple.Create<string, string, IanaTimeZoneId>("South Sudan Standard Time", "Africa/Juba", IanaTimeZoneId.Africa_Juba), 
            Tuple.Create<string, string, IanaTimeZoneId>("E. Africa Standard Time", "Africa/Kampala", IanaTimeZoneId.Africa_Kampala), Tuple.Create<string, string, IanaTimeZoneId>("Sudan Standard Time", "Africa/Khartoum", IanaTimeZoneId.Africa_Khartoum), 
            Tuple.Create<string, string, IanaTimeZoneId>("South Africa Standard Time", "Africa/Kigali", IanaTimeZoneId.Africa_Kigali), Tuple.Create<string, string, IanaTimeZoneId>("W. Central Africa Standard Time", "Africa/Kinshasa", IanaTimeZoneId.Africa_Kinshasa), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Central Africa Standard Time", "Africa/Lagos", IanaTimeZoneId.Africa_Lagos), Tuple.Create<string, string, IanaTimeZoneId>("W. Central Africa Standard Time", "Africa/Libreville", IanaTimeZoneId.Africa_Libreville), 
            Tuple.Create<string, string, IanaTimeZoneId>("Greenwich Standard Time", "Africa/Lome", IanaTimeZoneId.Africa_Lome), Tuple.Create<string, string, IanaTimeZoneId>("W. Central Africa Standard Time", "Africa/Luanda", IanaTimeZoneId.Africa_Luanda), 
            Tuple.Create<string, string, IanaTimeZoneId>("South Africa Standard Time", "Africa/Lubumbashi", IanaTimeZoneId.Africa_Lubumbashi), Tuple.Create<string, string, IanaTimeZoneId>("South Africa Standard Time", "Africa/Lusaka", IanaTimeZoneId.Africa_Lusaka), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Central Africa Standard Time", "Africa/Malabo", IanaTimeZoneId.Africa_Malabo), Tuple.Create<string, string, IanaTimeZoneId>("South Africa Standard Time", "Africa/Maputo", IanaTimeZoneId.Africa_Maputo), 
            Tuple.Create<string, string, IanaTimeZoneId>("South Africa Standard Time", "Africa/Maseru", IanaTimeZoneId.Africa_Maseru), Tuple.Create<string, string, IanaTimeZoneId>("South Africa Standard Time", "Africa/Mbabane", IanaTimeZoneId.Africa_Mbabane), 
            Tuple.Create<string, string, IanaTimeZoneId>("E. Africa Standard Time", "Africa/Mogadishu", IanaTimeZoneId.Africa_Mogadishu), Tuple.Create<string, string, IanaTimeZoneId>("Greenwich Standard Time", "Africa/Monrovia", IanaTimeZoneId.Africa_Monrovia), 
            Tuple.Create<string, string, IanaTimeZoneId>("E. Africa Standard Time", "Africa/Nairobi", IanaTimeZoneId.Africa_Nairobi), Tuple.Create<string, string, IanaTimeZoneId>("W. Central Africa Standard Time", "Africa/Ndjamena", IanaTimeZoneId.Africa_Ndjamena), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Central Africa Standard Time", "Africa/Niamey", IanaTimeZoneId.Africa_Niamey), Tuple.Create<string, string, IanaTimeZoneId>("Greenwich Standard Time", "Africa/Nouakchott", IanaTimeZoneId.Africa_Nouakchott), 
            Tuple.Create<string, string, IanaTimeZoneId>("Greenwich Standard Time", "Africa/Ouagadougou", IanaTimeZoneId.Africa_Ouagadougou), Tuple.Create<string, string, IanaTimeZoneId>("W. Central Africa Standard Time", "Africa/Porto-Novo", IanaTimeZoneId.Africa_PortoNovo), 
            Tuple.Create<string, string, IanaTimeZoneId>("Sao Tome Standard Time", "Africa/Sao_Tome", IanaTimeZoneId.Africa_Sao_Tome), Tuple.Create<string, string, IanaTimeZoneId>("Libya Standard Time", "Africa/Tripoli", IanaTimeZoneId.Africa_Tripoli), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Central Africa Standard Time", "Africa/Tunis", IanaTimeZoneId.Africa_Tunis), Tuple.Create<string, string, IanaTimeZoneId>("Namibia Standard Time", "Africa/Windhoek", IanaTimeZoneId.Africa_Windhoek), 
            Tuple.Create<string, string, IanaTimeZoneId>("Aleutian Standard Time", "America/Adak", IanaTimeZoneId.America_Adak), Tuple.Create<string, string, IanaTimeZoneId>("Alaskan Standard Time", "America/Anchorage", IanaTimeZoneId.America_Anchorage), 
            Tuple.Create<string, string, IanaTimeZoneId>("Alaskan Standard Time", "America/Juneau", IanaTimeZoneId.America_Juneau), Tuple.Create<string, string, IanaTimeZoneId>("Alaskan Standard Time", "America/Metlakatla", IanaTimeZoneId.America_Metlakatla), 
            Tuple.Create<string, string, IanaTimeZoneId>("Alaskan Standard Time", "America/Nome", IanaTimeZoneId.America_Nome), Tuple.Create<string, string, IanaTimeZoneId>("Alaskan Standard Time", "America/Sitka", IanaTimeZoneId.America_Sitka), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Anguilla", IanaTimeZoneId.America_Anguilla), Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Antigua", IanaTimeZoneId.America_Antigua), 
            Tuple.Create<string, string, IanaTimeZoneId>("Tocantins Standard Time", "America/Araguaina", IanaTimeZoneId.America_Araguaina), Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Aruba", IanaTimeZoneId.America_Aruba), 
            Tuple.Create<string, string, IanaTimeZoneId>("Paraguay Standard Time", "America/Asuncion", IanaTimeZoneId.America_Asuncion), Tuple.Create<string, string, IanaTimeZoneId>("Bahia Standard Time", "America/Bahia", IanaTimeZoneId.America_Bahia), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Barbados", IanaTimeZoneId.America_Barbados), Tuple.Create<string, string, IanaTimeZoneId>("Central America Standard Time", "America/Belize", IanaTimeZoneId.America_Belize), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Blanc-Sablon", IanaTimeZoneId.America_BlancSablon), Tuple.Create<string, string, IanaTimeZoneId>("SA Pacific Standard Time", "America/Bogota", IanaTimeZoneId.America_Bogota), 
            Tuple.Create<string, string, IanaTimeZoneId>("Argentina Standard Time", "America/Buenos_Aires", IanaTimeZoneId.America_Buenos_Aires), 
            Tuple.Create<string, string, IanaTimeZoneId>("Argentina Standard Time", "America/Argentina/La_Rioja", IanaTimeZoneId.America_Argentina_La_Rioja), 
            Tuple.Create<string, string, IanaTimeZoneId>("Argentina Standard Time", "America/Argentina/Rio_Gallegos", IanaTimeZoneId.America_Argentina_Rio_Gallegos), 
            Tuple.Create<string, string, IanaTimeZoneId>("Argentina Standard Time", "America/Argentina/Salta", IanaTimeZoneId.America_Argentina_Salta), Tuple.Create<string, string, IanaTimeZoneId>("Argentina Standard Time", "America/Argentina/San_Juan", IanaTimeZoneId.America_Argentina_San_Juan), 
            Tuple.Create<string, string, IanaTimeZoneId>("Argentina Standard Time", "America/Argentina/San_Luis", IanaTimeZoneId.America_Argentina_San_Luis), 
            Tuple.Create<string, string, IanaTimeZoneId>("Argentina Standard Time", "America/Argentina/Tucuman", IanaTimeZoneId.America_Argentina_Tucuman), 
            Tuple.Create<string, string, IanaTimeZoneId>("Argentina Standard Time", "America/Argentina/Ushuaia", IanaTimeZoneId.America_Argentina_Ushuaia), Tuple.Create<string, string, IanaTimeZoneId>("Argentina Standard Time", "America/Catamarca", IanaTimeZoneId.America_Catamarca), 
            Tuple.Create<string, string, IanaTimeZoneId>("Argentina Standard Time", "America/Cordoba", IanaTimeZoneId.America_Cordoba), Tuple.Create<string, string, IanaTimeZoneId>("Argentina Standard Time", "America/Jujuy", IanaTimeZoneId.America_Jujuy), 
            Tuple.Create<string, string, IanaTimeZoneId>("Argentina Standard Time", "America/Mendoza", IanaTimeZoneId.America_Mendoza), Tuple.Create<string, string, IanaTimeZoneId>("Eastern Standard Time (Mexico)", "America/Cancun", IanaTimeZoneId.America_Cancun), 
            Tuple.Create<string, string, IanaTimeZoneId>("Venezuela Standard Time", "America/Caracas", IanaTimeZoneId.America_Caracas), Tuple.Create<string, string, IanaTimeZoneId>("SA Eastern Standard Time", "America/Cayenne", IanaTimeZoneId.America_Cayenne), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Pacific Standard Time", "America/Cayman", IanaTimeZoneId.America_Cayman), Tuple.Create<string, string, IanaTimeZoneId>("Central Standard Time", "America/Chicago", IanaTimeZoneId.America_Chicago), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Standard Time", "America/Indiana/Knox", IanaTimeZoneId.America_Indiana_Knox), Tuple.Create<string, string, IanaTimeZoneId>("Central Standard Time", "America/Indiana/Tell_City", IanaTimeZoneId.America_Indiana_Tell_City), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Standard Time", "America/Menominee", IanaTimeZoneId.America_Menominee), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Standard Time", "America/North_Dakota/Beulah", IanaTimeZoneId.America_North_Dakota_Beulah), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Standard Time", "America/North_Dakota/Center", IanaTimeZoneId.America_North_Dakota_Center), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Standard Time", "America/North_Dakota/New_Salem", IanaTimeZoneId.America_North_Dakota_New_Salem), 
            Tuple.Create<string, string, IanaTimeZoneId>("Mountain Standard Time (Mexico)", "America/Chihuahua", IanaTimeZoneId.America_Chihuahua), 
            Tuple.Create<string, string, IanaTimeZoneId>("Mountain Standard Time (Mexico)", "America/Mazatlan", IanaTimeZoneId.America_Mazatlan), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Pacific Standard Time", "America/Coral_Harbour", IanaTimeZoneId.America_Coral_Harbour), Tuple.Create<string, string, IanaTimeZoneId>("Central America Standard Time", "America/Costa_Rica", IanaTimeZoneId.America_Costa_Rica), 
            Tuple.Create<string, string, IanaTimeZoneId>("US Mountain Standard Time", "America/Creston", IanaTimeZoneId.America_Creston), Tuple.Create<string, string, IanaTimeZoneId>("US Mountain Standard Time", "America/Dawson_Creek", IanaTimeZoneId.America_Dawson_Creek), 
            Tuple.Create<string, string, IanaTimeZoneId>("US Mountain Standard Time", "America/Fort_Nelson", IanaTimeZoneId.America_Fort_Nelson), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Brazilian Standard Time", "America/Campo_Grande", IanaTimeZoneId.America_Campo_Grande), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Brazilian Standard Time", "America/Campo_Grande", IanaTimeZoneId.America_Campo_Grande), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Curacao", IanaTimeZoneId.America_Curacao), Tuple.Create<string, string, IanaTimeZoneId>("Greenwich Standard Time", "America/Danmarkshavn", IanaTimeZoneId.America_Danmarkshavn), 
            Tuple.Create<string, string, IanaTimeZoneId>("Mountain Standard Time", "America/Denver", IanaTimeZoneId.America_Denver), Tuple.Create<string, string, IanaTimeZoneId>("Mountain Standard Time", "America/Boise", IanaTimeZoneId.America_Boise), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Dominica", IanaTimeZoneId.America_Dominica), Tuple.Create<string, string, IanaTimeZoneId>("Mountain Standard Time", "America/Edmonton", IanaTimeZoneId.America_Edmonton), 
            Tuple.Create<string, string, IanaTimeZoneId>("Mountain Standard Time", "America/Cambridge_Bay", IanaTimeZoneId.America_Cambridge_Bay), Tuple.Create<string, string, IanaTimeZoneId>("Mountain Standard Time", "America/Inuvik", IanaTimeZoneId.America_Inuvik), 
            Tuple.Create<string, string, IanaTimeZoneId>("Mountain Standard Time", "America/Yellowknife", IanaTimeZoneId.America_Yellowknife), Tuple.Create<string, string, IanaTimeZoneId>("Central America Standard Time", "America/El_Salvador", IanaTimeZoneId.America_El_Salvador), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Eastern Standard Time", "America/Fortaleza", IanaTimeZoneId.America_Fortaleza), Tuple.Create<string, string, IanaTimeZoneId>("SA Eastern Standard Time", "America/Belem", IanaTimeZoneId.America_Belem), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Eastern Standard Time", "America/Recife", IanaTimeZoneId.America_Recife), Tuple.Create<string, string, IanaTimeZoneId>("SA Eastern Standard Time", "America/Santarem", IanaTimeZoneId.America_Santarem), 
            Tuple.Create<string, string, IanaTimeZoneId>("Greenland Standard Time", "America/Godthab", IanaTimeZoneId.America_Godthab), Tuple.Create<string, string, IanaTimeZoneId>("Turks And Caicos Standard Time", "America/Grand_Turk", IanaTimeZoneId.America_Grand_Turk), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Grenada", IanaTimeZoneId.America_Grenada), Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Guadeloupe", IanaTimeZoneId.America_Guadeloupe), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central America Standard Time", "America/Guatemala", IanaTimeZoneId.America_Guatemala), Tuple.Create<string, string, IanaTimeZoneId>("SA Pacific Standard Time", "America/Guayaquil", IanaTimeZoneId.America_Guayaquil), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Guyana", IanaTimeZoneId.America_Guyana), Tuple.Create<string, string, IanaTimeZoneId>("Atlantic Standard Time", "America/Halifax", IanaTimeZoneId.America_Halifax), 
            Tuple.Create<string, string, IanaTimeZoneId>("Atlantic Standard Time", "America/Glace_Bay", IanaTimeZoneId.America_Glace_Bay), Tuple.Create<string, string, IanaTimeZoneId>("Atlantic Standard Time", "America/Goose_Bay", IanaTimeZoneId.America_Goose_Bay), 
            Tuple.Create<string, string, IanaTimeZoneId>("Atlantic Standard Time", "America/Moncton", IanaTimeZoneId.America_Moncton), Tuple.Create<string, string, IanaTimeZoneId>("Cuba Standard Time", "America/Havana", IanaTimeZoneId.America_Havana), 
            Tuple.Create<string, string, IanaTimeZoneId>("US Mountain Standard Time", "America/Hermosillo", IanaTimeZoneId.America_Hermosillo), Tuple.Create<string, string, IanaTimeZoneId>("US Eastern Standard Time", "America/Indianapolis", IanaTimeZoneId.America_Indianapolis), 
            Tuple.Create<string, string, IanaTimeZoneId>("US Eastern Standard Time", "America/Indiana/Marengo", IanaTimeZoneId.America_Indiana_Marengo), 
            Tuple.Create<string, string, IanaTimeZoneId>("US Eastern Standard Time", "America/Indiana/Vevay", IanaTimeZoneId.America_Indiana_Vevay), Tuple.Create<string, string, IanaTimeZoneId>("SA Pacific Standard Time", "America/Jamaica", IanaTimeZoneId.America_Jamaica), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Kralendijk", IanaTimeZoneId.America_Kralendijk), Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/La_Paz", IanaTimeZoneId.America_La_Paz), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Pacific Standard Time", "America/Lima", IanaTimeZoneId.America_Lima), Tuple.Create<string, string, IanaTimeZoneId>("Pacific Standard Time", "America/Los_Angeles", IanaTimeZoneId.America_Los_Angeles), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Lower_Princes", IanaTimeZoneId.America_Lower_Princes), Tuple.Create<string, string, IanaTimeZoneId>("Central America Standard Time", "America/Managua", IanaTimeZoneId.America_Managua), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Manaus", IanaTimeZoneId.America_Manaus), Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Boa_Vista", IanaTimeZoneId.America_Boa_Vista), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Porto_Velho", IanaTimeZoneId.America_Porto_Velho), Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Marigot", IanaTimeZoneId.America_Marigot), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Martinique", IanaTimeZoneId.America_Martinique), Tuple.Create<string, string, IanaTimeZoneId>("Central Standard Time", "America/Matamoros", IanaTimeZoneId.America_Matamoros), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Standard Time (Mexico)", "America/Mexico_City", IanaTimeZoneId.America_Mexico_City), Tuple.Create<string, string, IanaTimeZoneId>("Central Standard Time (Mexico)", "America/Bahia_Banderas", IanaTimeZoneId.America_Bahia_Banderas), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Standard Time (Mexico)", "America/Merida", IanaTimeZoneId.America_Merida), Tuple.Create<string, string, IanaTimeZoneId>("Central Standard Time (Mexico)", "America/Monterrey", IanaTimeZoneId.America_Monterrey), 
            Tuple.Create<string, string, IanaTimeZoneId>("Saint Pierre Standard Time", "America/Miquelon", IanaTimeZoneId.America_Miquelon), Tuple.Create<string, string, IanaTimeZoneId>("Montevideo Standard Time", "America/Montevideo", IanaTimeZoneId.America_Montevideo), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Montserrat", IanaTimeZoneId.America_Montserrat), Tuple.Create<string, string, IanaTimeZoneId>("Eastern Standard Time", "America/Nassau", IanaTimeZoneId.America_Nassau), 
            Tuple.Create<string, string, IanaTimeZoneId>("Eastern Standard Time", "America/New_York", IanaTimeZoneId.America_New_York), Tuple.Create<string, string, IanaTimeZoneId>("Eastern Standard Time", "America/Detroit", IanaTimeZoneId.America_Detroit), 
            Tuple.Create<string, string, IanaTimeZoneId>("Eastern Standard Time", "America/Indiana/Petersburg", IanaTimeZoneId.America_Indiana_Petersburg), 
            Tuple.Create<string, string, IanaTimeZoneId>("Eastern Standard Time", "America/Indiana/Vincennes", IanaTimeZoneId.America_Indiana_Vincennes), 
            Tuple.Create<string, string, IanaTimeZoneId>("Eastern Standard Time", "America/Indiana/Winamac", IanaTimeZoneId.America_Indiana_Winamac), 
            Tuple.Create<string, string, IanaTimeZoneId>("Eastern Standard Time", "America/Kentucky/Monticello", IanaTimeZoneId.America_Kentucky_Monticello), 
            Tuple.Create<string, string, IanaTimeZoneId>("Eastern Standard Time", "America/Louisville", IanaTimeZoneId.America_Louisville), Tuple.Create<string, string, IanaTimeZoneId>("UTC-02", "America/Noronha", IanaTimeZoneId.America_Noronha), 
            Tuple.Create<string, string, IanaTimeZoneId>("Mountain Standard Time", "America/Ojinaga", IanaTimeZoneId.America_Ojinaga), Tuple.Create<string, string, IanaTimeZoneId>("SA Pacific Standard Time", "America/Panama", IanaTimeZoneId.America_Panama), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Eastern Standard Time", "America/Paramaribo", IanaTimeZoneId.America_Paramaribo), Tuple.Create<string, string, IanaTimeZoneId>("US Mountain Standard Time", "America/Phoenix", IanaTimeZoneId.America_Phoenix), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Port_of_Spain", IanaTimeZoneId.America_Port_of_Spain), Tuple.Create<string, string, IanaTimeZoneId>("Haiti Standard Time", "America/Port-au-Prince", IanaTimeZoneId.America_PortauPrince), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Puerto_Rico", IanaTimeZoneId.America_Puerto_Rico), Tuple.Create<string, string, IanaTimeZoneId>("Magallanes Standard Time", "America/Punta_Arenas", IanaTimeZoneId.America_Punta_Arenas), 
            Tuple.Create<string, string, IanaTimeZoneId>("Canada Central Standard Time", "America/Regina", IanaTimeZoneId.America_Regina), Tuple.Create<string, string, IanaTimeZoneId>("Canada Central Standard Time", "America/Swift_Current", IanaTimeZoneId.America_Swift_Current), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Pacific Standard Time", "America/Rio_Branco", IanaTimeZoneId.America_Rio_Branco), Tuple.Create<string, string, IanaTimeZoneId>("SA Pacific Standard Time", "America/Eirunepe", IanaTimeZoneId.America_Eirunepe), 
            Tuple.Create<string, string, IanaTimeZoneId>("Pacific SA Standard Time", "America/Santiago", IanaTimeZoneId.America_Santiago), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Santo_Domingo", IanaTimeZoneId.America_Santo_Domingo), Tuple.Create<string, string, IanaTimeZoneId>("E. South America Standard Time", "America/Sao_Paulo", IanaTimeZoneId.America_Sao_Paulo), 
            Tuple.Create<string, string, IanaTimeZoneId>("Azores Standard Time", "America/Scoresbysund", IanaTimeZoneId.America_Scoresbysund), Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/St_Barthelemy", IanaTimeZoneId.America_St_Barthelemy), 
            Tuple.Create<string, string, IanaTimeZoneId>("Newfoundland Standard Time", "America/St_Johns", IanaTimeZoneId.America_St_Johns), Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/St_Kitts", IanaTimeZoneId.America_St_Kitts), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/St_Lucia", IanaTimeZoneId.America_St_Lucia), Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/St_Thomas", IanaTimeZoneId.America_St_Thomas), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/St_Vincent", IanaTimeZoneId.America_St_Vincent), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central America Standard Time", "America/Tegucigalpa", IanaTimeZoneId.America_Tegucigalpa), Tuple.Create<string, string, IanaTimeZoneId>("Atlantic Standard Time", "America/Thule", IanaTimeZoneId.America_Thule), 
            Tuple.Create<string, string, IanaTimeZoneId>("Pacific Standard Time (Mexico)", "America/Tijuana", IanaTimeZoneId.America_Tijuana), 
            Tuple.Create<string, string, IanaTimeZoneId>("Pacific Standard Time (Mexico)", "America/Santa_Isabel", IanaTimeZoneId.America_Santa_Isabel), 
            Tuple.Create<string, string, IanaTimeZoneId>("Eastern Standard Time", "America/Toronto", IanaTimeZoneId.America_Toronto), Tuple.Create<string, string, IanaTimeZoneId>("Eastern Standard Time", "America/Iqaluit", IanaTimeZoneId.America_Iqaluit), 
            Tuple.Create<string, string, IanaTimeZoneId>("Eastern Standard Time", "America/Montreal", IanaTimeZoneId.America_Montreal), Tuple.Create<string, string, IanaTimeZoneId>("Eastern Standard Time", "America/Nipigon", IanaTimeZoneId.America_Nipigon), 
            Tuple.Create<string, string, IanaTimeZoneId>("Eastern Standard Time", "America/Pangnirtung", IanaTimeZoneId.America_Pangnirtung), 
            Tuple.Create<string, string, IanaTimeZoneId>("Eastern Standard Time", "America/Thunder_Bay", IanaTimeZoneId.America_Thunder_Bay), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "America/Tortola", IanaTimeZoneId.America_Tortola), Tuple.Create<string, string, IanaTimeZoneId>("Pacific Standard Time", "America/Vancouver", IanaTimeZoneId.America_Vancouver), 
            Tuple.Create<string, string, IanaTimeZoneId>("Yukon Standard Time", "America/Whitehorse", IanaTimeZoneId.America_Whitehorse), Tuple.Create<string, string, IanaTimeZoneId>("Yukon Standard Time", "America/Dawson", IanaTimeZoneId.America_Dawson), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Standard Time", "America/Winnipeg", IanaTimeZoneId.America_Winnipeg), Tuple.Create<string, string, IanaTimeZoneId>("Central Standard Time", "America/Rainy_River", IanaTimeZoneId.America_Rainy_River), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Standard Time", "America/Rankin_Inlet", IanaTimeZoneId.America_Rankin_Inlet), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Standard Time", "America/Resolute", IanaTimeZoneId.America_Resolute), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Pacific Standard Time", "Antarctica/Casey", IanaTimeZoneId.Antarctica_Casey), 
            Tuple.Create<string, string, IanaTimeZoneId>("SE Asia Standard Time", "Antarctica/Davis", IanaTimeZoneId.Antarctica_Davis), 
            Tuple.Create<string, string, IanaTimeZoneId>("West Pacific Standard Time", "Antarctica/DumontDUrville", IanaTimeZoneId.Antarctica_DumontDUrville), 
            Tuple.Create<string, string, IanaTimeZoneId>("West Asia Standard Time", "Antarctica/Mawson", IanaTimeZoneId.Antarctica_Mawson), 
            Tuple.Create<string, string, IanaTimeZoneId>("New Zealand Standard Time", "Antarctica/McMurdo", IanaTimeZoneId.Antarctica_McMurdo), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Eastern Standard Time", "Antarctica/Rothera", IanaTimeZoneId.Antarctica_Rothera), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Eastern Standard Time", "Antarctica/Palmer", IanaTimeZoneId.Antarctica_Palmer), 
            Tuple.Create<string, string, IanaTimeZoneId>("E. Africa Standard Time", "Antarctica/Syowa", IanaTimeZoneId.Antarctica_Syowa), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Asia Standard Time", "Antarctica/Vostok", IanaTimeZoneId.Antarctica_Vostok), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Europe Standard Time", "Arctic/Longyearbyen", IanaTimeZoneId.Arctic_Longyearbyen), 
            Tuple.Create<string, string, IanaTimeZoneId>("Arab Standard Time", "Asia/Aden", IanaTimeZoneId.Asia_Aden), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Asia Standard Time", "Asia/Almaty", IanaTimeZoneId.Asia_Almaty), Tuple.Create<string, string, IanaTimeZoneId>("Central Asia Standard Time", "Asia/Qostanay", IanaTimeZoneId.Asia_Qostanay), 
            Tuple.Create<string, string, IanaTimeZoneId>("Jordan Standard Time", "Asia/Amman", IanaTimeZoneId.Asia_Amman), 
            Tuple.Create<string, string, IanaTimeZoneId>("West Asia Standard Time", "Asia/Ashgabat", IanaTimeZoneId.Asia_Ashgabat), Tuple.Create<string, string, IanaTimeZoneId>("Arabic Standard Time", "Asia/Baghdad", IanaTimeZoneId.Asia_Baghdad), 
            Tuple.Create<string, string, IanaTimeZoneId>("Arab Standard Time", "Asia/Bahrain", IanaTimeZoneId.Asia_Bahrain), Tuple.Create<string, string, IanaTimeZoneId>("Azerbaijan Standard Time", "Asia/Baku", IanaTimeZoneId.Asia_Baku), 
            Tuple.Create<string, string, IanaTimeZoneId>("SE Asia Standard Time", "Asia/Bangkok", IanaTimeZoneId.Asia_Bangkok), Tuple.Create<string, string, IanaTimeZoneId>("Altai Standard Time", "Asia/Barnaul", IanaTimeZoneId.Asia_Barnaul), 
            Tuple.Create<string, string, IanaTimeZoneId>("Middle East Standard Time", "Asia/Beirut", IanaTimeZoneId.Asia_Beirut), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Asia Standard Time", "Asia/Bishkek", IanaTimeZoneId.Asia_Bishkek), 
            Tuple.Create<string, string, IanaTimeZoneId>("Singapore Standard Time", "Asia/Brunei", IanaTimeZoneId.Asia_Brunei), Tuple.Create<string, string, IanaTimeZoneId>("India Standard Time", "Asia/Calcutta", IanaTimeZoneId.Asia_Calcutta), 
            Tuple.Create<string, string, IanaTimeZoneId>("India Standard Time", "Asia/Kolkata", IanaTimeZoneId.Asia_Kolkata), 
            Tuple.Create<string, string, IanaTimeZoneId>("Transbaikal Standard Time", "Asia/Chita", IanaTimeZoneId.Asia_Chita), 
            Tuple.Create<string, string, IanaTimeZoneId>("Sri Lanka Standard Time", "Asia/Colombo", IanaTimeZoneId.Asia_Colombo), 
            Tuple.Create<string, string, IanaTimeZoneId>("Syria Standard Time", "Asia/Damascus", IanaTimeZoneId.Asia_Damascus), 
            Tuple.Create<string, string, IanaTimeZoneId>("Bangladesh Standard Time", "Asia/Dhaka", IanaTimeZoneId.Asia_Dhaka), Tuple.Create<string, string, IanaTimeZoneId>("Tokyo Standard Time", "Asia/Dili", IanaTimeZoneId.Asia_Dili), 
            Tuple.Create<string, string, IanaTimeZoneId>("Arabian Standard Time", "Asia/Dubai", IanaTimeZoneId.Asia_Dubai), 
            Tuple.Create<string, string, IanaTimeZoneId>("West Asia Standard Time", "Asia/Dushanbe", IanaTimeZoneId.Asia_Dushanbe), 
            Tuple.Create<string, string, IanaTimeZoneId>("West Bank Standard Time", "Asia/Hebron", IanaTimeZoneId.Asia_Hebron), 
            Tuple.Create<string, string, IanaTimeZoneId>("West Bank Standard Time", "Asia/Gaza", IanaTimeZoneId.Asia_Gaza), 
            Tuple.Create<string, string, IanaTimeZoneId>("China Standard Time", "Asia/Hong_Kong", IanaTimeZoneId.Asia_Hong_Kong), Tuple.Create<string, string, IanaTimeZoneId>("W. Mongolia Standard Time", "Asia/Hovd", IanaTimeZoneId.Asia_Hovd), 
            Tuple.Create<string, string, IanaTimeZoneId>("North Asia East Standard Time", "Asia/Irkutsk", IanaTimeZoneId.Asia_Irkutsk), Tuple.Create<string, string, IanaTimeZoneId>("SE Asia Standard Time", "Asia/Jakarta", IanaTimeZoneId.Asia_Jakarta), 
            Tuple.Create<string, string, IanaTimeZoneId>("SE Asia Standard Time", "Asia/Pontianak", IanaTimeZoneId.Asia_Pontianak), 
            Tuple.Create<string, string, IanaTimeZoneId>("Tokyo Standard Time", "Asia/Jayapura", IanaTimeZoneId.Asia_Jayapura), 
            Tuple.Create<string, string, IanaTimeZoneId>("Israel Standard Time", "Asia/Jerusalem", IanaTimeZoneId.Asia_Jerusalem), 
            Tuple.Create<string, string, IanaTimeZoneId>("Afghanistan Standard Time", "Asia/Kabul", IanaTimeZoneId.Asia_Kabul), 
            Tuple.Create<string, string, IanaTimeZoneId>("Russia Time Zone 11", "Asia/Kamchatka", IanaTimeZoneId.Asia_Kamchatka), 
            Tuple.Create<string, string, IanaTimeZoneId>("Russia Time Zone 11", "Asia/Anadyr", IanaTimeZoneId.Asia_Anadyr), 
            Tuple.Create<string, string, IanaTimeZoneId>("Pakistan Standard Time", "Asia/Karachi", IanaTimeZoneId.Asia_Karachi), 
            Tuple.Create<string, string, IanaTimeZoneId>("Nepal Standard Time", "Asia/Kathmandu", IanaTimeZoneId.Asia_Kathmandu), 
            Tuple.Create<string, string, IanaTimeZoneId>("North Asia Standard Time", "Asia/Krasnoyarsk", IanaTimeZoneId.Asia_Krasnoyarsk), 
            Tuple.Create<string, string, IanaTimeZoneId>("North Asia Standard Time", "Asia/Novokuznetsk", IanaTimeZoneId.Asia_Novokuznetsk), 
            Tuple.Create<string, string, IanaTimeZoneId>("Singapore Standard Time", "Asia/Kuala_Lumpur", IanaTimeZoneId.Asia_Kuala_Lumpur), 
            Tuple.Create<string, string, IanaTimeZoneId>("Singapore Standard Time", "Asia/Kuching", IanaTimeZoneId.Asia_Kuching), Tuple.Create<string, string, IanaTimeZoneId>("Arab Standard Time", "Asia/Kuwait", IanaTimeZoneId.Asia_Kuwait), 
            Tuple.Create<string, string, IanaTimeZoneId>("China Standard Time", "Asia/Macau", IanaTimeZoneId.Asia_Macau), 
            Tuple.Create<string, string, IanaTimeZoneId>("Magadan Standard Time", "Asia/Magadan", IanaTimeZoneId.Asia_Magadan), 
            Tuple.Create<string, string, IanaTimeZoneId>("Singapore Standard Time", "Asia/Makassar", IanaTimeZoneId.Asia_Makassar), 
            Tuple.Create<string, string, IanaTimeZoneId>("Singapore Standard Time", "Asia/Manila", IanaTimeZoneId.Asia_Manila), 
            Tuple.Create<string, string, IanaTimeZoneId>("Arabian Standard Time", "Asia/Muscat", IanaTimeZoneId.Asia_Muscat), Tuple.Create<string, string, IanaTimeZoneId>("GTB Standard Time", "Asia/Nicosia", IanaTimeZoneId.Asia_Nicosia), 
            Tuple.Create<string, string, IanaTimeZoneId>("GTB Standard Time", "Asia/Famagusta", IanaTimeZoneId.Asia_Famagusta), 
            Tuple.Create<string, string, IanaTimeZoneId>("N. Central Asia Standard Time", "Asia/Novosibirsk", IanaTimeZoneId.Asia_Novosibirsk), 
            Tuple.Create<string, string, IanaTimeZoneId>("Omsk Standard Time", "Asia/Omsk", IanaTimeZoneId.Asia_Omsk), Tuple.Create<string, string, IanaTimeZoneId>("West Asia Standard Time", "Asia/Oral", IanaTimeZoneId.Asia_Oral), 
            Tuple.Create<string, string, IanaTimeZoneId>("West Asia Standard Time", "Asia/Aqtau", IanaTimeZoneId.Asia_Aqtau), Tuple.Create<string, string, IanaTimeZoneId>("West Asia Standard Time", "Asia/Aqtobe", IanaTimeZoneId.Asia_Aqtobe), 
            Tuple.Create<string, string, IanaTimeZoneId>("West Asia Standard Time", "Asia/Atyrau", IanaTimeZoneId.Asia_Atyrau), 
            Tuple.Create<string, string, IanaTimeZoneId>("SE Asia Standard Time", "Asia/Phnom_Penh", IanaTimeZoneId.Asia_Phnom_Penh), 
            Tuple.Create<string, string, IanaTimeZoneId>("North Korea Standard Time", "Asia/Pyongyang", IanaTimeZoneId.Asia_Pyongyang), 
            Tuple.Create<string, string, IanaTimeZoneId>("Arab Standard Time", "Asia/Qatar", IanaTimeZoneId.Asia_Qatar), 
            Tuple.Create<string, string, IanaTimeZoneId>("Qyzylorda Standard Time", "Asia/Qyzylorda", IanaTimeZoneId.Asia_Qyzylorda), 
            Tuple.Create<string, string, IanaTimeZoneId>("Myanmar Standard Time", "Asia/Rangoon", IanaTimeZoneId.Asia_Rangoon), Tuple.Create<string, string, IanaTimeZoneId>("Arab Standard Time", "Asia/Riyadh", IanaTimeZoneId.Asia_Riyadh), 
            Tuple.Create<string, string, IanaTimeZoneId>("SE Asia Standard Time", "Asia/Saigon", IanaTimeZoneId.Asia_Saigon), 
            Tuple.Create<string, string, IanaTimeZoneId>("Sakhalin Standard Time", "Asia/Sakhalin", IanaTimeZoneId.Asia_Sakhalin), Tuple.Create<string, string, IanaTimeZoneId>("Korea Standard Time", "Asia/Seoul", IanaTimeZoneId.Asia_Seoul), 
            Tuple.Create<string, string, IanaTimeZoneId>("China Standard Time", "Asia/Shanghai", IanaTimeZoneId.Asia_Shanghai), Tuple.Create<string, string, IanaTimeZoneId>("Singapore Standard Time", "Asia/Singapore", IanaTimeZoneId.Asia_Singapore), 
            Tuple.Create<string, string, IanaTimeZoneId>("Russia Time Zone 10", "Asia/Srednekolymsk", IanaTimeZoneId.Asia_Srednekolymsk), Tuple.Create<string, string, IanaTimeZoneId>("Taipei Standard Time", "Asia/Taipei", IanaTimeZoneId.Asia_Taipei), 
            Tuple.Create<string, string, IanaTimeZoneId>("West Asia Standard Time", "Asia/Tashkent", IanaTimeZoneId.Asia_Tashkent), 
            Tuple.Create<string, string, IanaTimeZoneId>("West Asia Standard Time", "Asia/Samarkand", IanaTimeZoneId.Asia_Samarkand), 
            Tuple.Create<string, string, IanaTimeZoneId>("Georgian Standard Time", "Asia/Tbilisi", IanaTimeZoneId.Asia_Tbilisi), 
            Tuple.Create<string, string, IanaTimeZoneId>("Iran Standard Time", "Asia/Tehran", IanaTimeZoneId.Asia_Tehran), Tuple.Create<string, string, IanaTimeZoneId>("Bangladesh Standard Time", "Asia/Thimphu", IanaTimeZoneId.Asia_Thimphu), 
            Tuple.Create<string, string, IanaTimeZoneId>("Tokyo Standard Time", "Asia/Tokyo", IanaTimeZoneId.Asia_Tokyo), Tuple.Create<string, string, IanaTimeZoneId>("Tomsk Standard Time", "Asia/Tomsk", IanaTimeZoneId.Asia_Tomsk), 
            Tuple.Create<string, string, IanaTimeZoneId>("Ulaanbaatar Standard Time", "Asia/Ulaanbaatar", IanaTimeZoneId.Asia_Ulaanbaatar), 
            Tuple.Create<string, string, IanaTimeZoneId>("Ulaanbaatar Standard Time", "Asia/Choibalsan", IanaTimeZoneId.Asia_Choibalsan), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Asia Standard Time", "Asia/Urumqi", IanaTimeZoneId.Asia_Urumqi), 
            Tuple.Create<string, string, IanaTimeZoneId>("SE Asia Standard Time", "Asia/Vientiane", IanaTimeZoneId.Asia_Vientiane), 
            Tuple.Create<string, string, IanaTimeZoneId>("Vladivostok Standard Time", "Asia/Vladivostok", IanaTimeZoneId.Asia_Vladivostok), 
            Tuple.Create<string, string, IanaTimeZoneId>("Vladivostok Standard Time", "Asia/Ust-Nera", IanaTimeZoneId.Asia_UstNera), 
            Tuple.Create<string, string, IanaTimeZoneId>("Yakutsk Standard Time", "Asia/Yakutsk", IanaTimeZoneId.Asia_Yakutsk), Tuple.Create<string, string, IanaTimeZoneId>("Yakutsk Standard Time", "Asia/Khandyga", IanaTimeZoneId.Asia_Khandyga), 
            Tuple.Create<string, string, IanaTimeZoneId>("Ekaterinburg Standard Time", "Asia/Yekaterinburg", IanaTimeZoneId.Asia_Yekaterinburg), 
            Tuple.Create<string, string, IanaTimeZoneId>("Caucasus Standard Time", "Asia/Yerevan", IanaTimeZoneId.Asia_Yerevan), 
            Tuple.Create<string, string, IanaTimeZoneId>("Azores Standard Time", "Atlantic/Azores", IanaTimeZoneId.Atlantic_Azores), 
            Tuple.Create<string, string, IanaTimeZoneId>("Atlantic Standard Time", "Atlantic/Bermuda", IanaTimeZoneId.Atlantic_Bermuda), 
            Tuple.Create<string, string, IanaTimeZoneId>("GMT Standard Time", "Atlantic/Canary", IanaTimeZoneId.Atlantic_Canary), 
            Tuple.Create<string, string, IanaTimeZoneId>("Cape Verde Standard Time", "Atlantic/Cape_Verde", IanaTimeZoneId.Atlantic_Cape_Verde), 
            Tuple.Create<string, string, IanaTimeZoneId>("GMT Standard Time", "Atlantic/Faeroe", IanaTimeZoneId.Atlantic_Faeroe), 
            Tuple.Create<string, string, IanaTimeZoneId>("Greenwich Standard Time", "Atlantic/Reykjavik", IanaTimeZoneId.Atlantic_Reykjavik), 
            Tuple.Create<string, string, IanaTimeZoneId>("UTC-02", "Atlantic/South_Georgia", IanaTimeZoneId.Atlantic_South_Georgia), 
            Tuple.Create<string, string, IanaTimeZoneId>("Greenwich Standard Time", "Atlantic/St_Helena", IanaTimeZoneId.Atlantic_St_Helena), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Eastern Standard Time", "Atlantic/Stanley", IanaTimeZoneId.Atlantic_Stanley), 
            Tuple.Create<string, string, IanaTimeZoneId>("Cen. Australia Standard Time", "Australia/Adelaide", IanaTimeZoneId.Australia_Adelaide), 
            Tuple.Create<string, string, IanaTimeZoneId>("Cen. Australia Standard Time", "Australia/Broken_Hill", IanaTimeZoneId.Australia_Broken_Hill), 
            Tuple.Create<string, string, IanaTimeZoneId>("E. Australia Standard Time", "Australia/Brisbane", IanaTimeZoneId.Australia_Brisbane), 
            Tuple.Create<string, string, IanaTimeZoneId>("E. Australia Standard Time", "Australia/Queensland", IanaTimeZoneId.Australia_Brisbane), 
            Tuple.Create<string, string, IanaTimeZoneId>("E. Australia Standard Time", "Australia/Lindeman", IanaTimeZoneId.Australia_Lindeman), 
            Tuple.Create<string, string, IanaTimeZoneId>("AUS Central Standard Time", "Australia/Darwin", IanaTimeZoneId.Australia_Darwin), 
            Tuple.Create<string, string, IanaTimeZoneId>("Aus Central W. Standard Time", "Australia/Eucla", IanaTimeZoneId.Australia_Eucla), 
            Tuple.Create<string, string, IanaTimeZoneId>("Tasmania Standard Time", "Australia/Hobart", IanaTimeZoneId.Australia_Hobart), 
            Tuple.Create<string, string, IanaTimeZoneId>("Tasmania Standard Time", "Australia/Currie", IanaTimeZoneId.Australia_Currie), 
            Tuple.Create<string, string, IanaTimeZoneId>("Tasmania Standard Time", "Antarctica/Macquarie", IanaTimeZoneId.Antarctica_Macquarie), 
            Tuple.Create<string, string, IanaTimeZoneId>("Lord Howe Standard Time", "Australia/Lord_Howe", IanaTimeZoneId.Australia_Lord_Howe), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Australia Standard Time", "Australia/Perth", IanaTimeZoneId.Australia_Perth), 
            Tuple.Create<string, string, IanaTimeZoneId>("AUS Eastern Standard Time", "Australia/Sydney", IanaTimeZoneId.Australia_Sydney), 
            Tuple.Create<string, string, IanaTimeZoneId>("AUS Eastern Standard Time", "Australia/NSW", IanaTimeZoneId.Australia_Sydney), 
            Tuple.Create<string, string, IanaTimeZoneId>("AUS Eastern Standard Time", "Australia/Canberra", IanaTimeZoneId.Australia_Sydney), 
            Tuple.Create<string, string, IanaTimeZoneId>("AUS Eastern Standard Time", "Australia/Melbourne", IanaTimeZoneId.Australia_Melbourne), 
            Tuple.Create<string, string, IanaTimeZoneId>("AUS Eastern Standard Time", "Australia/Victoria", IanaTimeZoneId.Australia_Melbourne), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Standard Time", "CST6CDT", IanaTimeZoneId.CST6CDT), 
            Tuple.Create<string, string, IanaTimeZoneId>("Eastern Standard Time", "EST5EDT", IanaTimeZoneId.EST5EDT), Tuple.Create<string, string, IanaTimeZoneId>("Cape Verde Standard Time", "Etc/GMT+1", IanaTimeZoneId.Etc_GMTPlus1), 
            Tuple.Create<string, string, IanaTimeZoneId>("Hawaiian Standard Time", "Etc/GMT+10", IanaTimeZoneId.Etc_GMTPlus10), Tuple.Create<string, string, IanaTimeZoneId>("UTC-11", "Etc/GMT+11", IanaTimeZoneId.Etc_GMTPlus11), 
            Tuple.Create<string, string, IanaTimeZoneId>("Dateline Standard Time", "Etc/GMT+12", IanaTimeZoneId.Etc_GMTPlus12), Tuple.Create<string, string, IanaTimeZoneId>("UTC-02", "Etc/GMT+2", IanaTimeZoneId.Etc_GMTPlus2), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Eastern Standard Time", "Etc/GMT+3", IanaTimeZoneId.Etc_GMTPlus3), Tuple.Create<string, string, IanaTimeZoneId>("SA Western Standard Time", "Etc/GMT+4", IanaTimeZoneId.Etc_GMTPlus4), 
            Tuple.Create<string, string, IanaTimeZoneId>("SA Pacific Standard Time", "Etc/GMT+5", IanaTimeZoneId.Etc_GMTPlus5), Tuple.Create<string, string, IanaTimeZoneId>("Central America Standard Time", "Etc/GMT+6", IanaTimeZoneId.Etc_GMTPlus6), 
            Tuple.Create<string, string, IanaTimeZoneId>("US Mountain Standard Time", "Etc/GMT+7", IanaTimeZoneId.Etc_GMTPlus7), Tuple.Create<string, string, IanaTimeZoneId>("UTC-08", "Etc/GMT+8", IanaTimeZoneId.Etc_GMTPlus8), 
            Tuple.Create<string, string, IanaTimeZoneId>("UTC-09", "Etc/GMT+9", IanaTimeZoneId.Etc_GMTPlus9), Tuple.Create<string, string, IanaTimeZoneId>("W. Central Africa Standard Time", "Etc/GMT-1", IanaTimeZoneId.Etc_GMT1), 
            Tuple.Create<string, string, IanaTimeZoneId>("West Pacific Standard Time", "Etc/GMT-10", IanaTimeZoneId.Etc_GMT10), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Pacific Standard Time", "Etc/GMT-11", IanaTimeZoneId.Etc_GMT11), 
            Tuple.Create<string, string, IanaTimeZoneId>("UTC+12", "Etc/GMT-12", IanaTimeZoneId.Etc_GMT12), Tuple.Create<string, string, IanaTimeZoneId>("UTC+13", "Etc/GMT-13", IanaTimeZoneId.Etc_GMT13), 
            Tuple.Create<string, string, IanaTimeZoneId>("Line Islands Standard Time", "Etc/GMT-14", IanaTimeZoneId.Etc_GMT14), Tuple.Create<string, string, IanaTimeZoneId>("South Africa Standard Time", "Etc/GMT-2", IanaTimeZoneId.Etc_GMT2), 
            Tuple.Create<string, string, IanaTimeZoneId>("E. Africa Standard Time", "Etc/GMT-3", IanaTimeZoneId.Etc_GMT3), Tuple.Create<string, string, IanaTimeZoneId>("Arabian Standard Time", "Etc/GMT-4", IanaTimeZoneId.Etc_GMT4), 
            Tuple.Create<string, string, IanaTimeZoneId>("West Asia Standard Time", "Etc/GMT-5", IanaTimeZoneId.Etc_GMT5), Tuple.Create<string, string, IanaTimeZoneId>("Central Asia Standard Time", "Etc/GMT-6", IanaTimeZoneId.Etc_GMT6), 
            Tuple.Create<string, string, IanaTimeZoneId>("SE Asia Standard Time", "Etc/GMT-7", IanaTimeZoneId.Etc_GMT7), Tuple.Create<string, string, IanaTimeZoneId>("Singapore Standard Time", "Etc/GMT-8", IanaTimeZoneId.Etc_GMT8), 
            Tuple.Create<string, string, IanaTimeZoneId>("Tokyo Standard Time", "Etc/GMT-9", IanaTimeZoneId.Etc_GMT9), Tuple.Create<string, string, IanaTimeZoneId>("UTC", "Etc/UTC", IanaTimeZoneId.Etc_UTC), 
            Tuple.Create<string, string, IanaTimeZoneId>("UTC", "Etc/GMT", IanaTimeZoneId.Etc_GMT), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Europe Standard Time", "Europe/Amsterdam", IanaTimeZoneId.Europe_Amsterdam), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Europe Standard Time", "Europe/Andorra", IanaTimeZoneId.Europe_Andorra), 
            Tuple.Create<string, string, IanaTimeZoneId>("Astrakhan Standard Time", "Europe/Astrakhan", IanaTimeZoneId.Europe_Astrakhan), 
            Tuple.Create<string, string, IanaTimeZoneId>("Astrakhan Standard Time", "Europe/Ulyanovsk", IanaTimeZoneId.Europe_Ulyanovsk), 
            Tuple.Create<string, string, IanaTimeZoneId>("GTB Standard Time", "Europe/Athens", IanaTimeZoneId.Europe_Athens), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Europe Standard Time", "Europe/Belgrade", IanaTimeZoneId.Europe_Belgrade), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Europe Standard Time", "Europe/Berlin", IanaTimeZoneId.Europe_Berlin), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Europe Standard Time", "Europe/Busingen", IanaTimeZoneId.Europe_Busingen), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Europe Standard Time", "Europe/Bratislava", IanaTimeZoneId.Europe_Bratislava), 
            Tuple.Create<string, string, IanaTimeZoneId>("Romance Standard Time", "Europe/Brussels", IanaTimeZoneId.Europe_Brussels), 
            Tuple.Create<string, string, IanaTimeZoneId>("GTB Standard Time", "Europe/Bucharest", IanaTimeZoneId.Europe_Bucharest), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Europe Standard Time", "Europe/Budapest", IanaTimeZoneId.Europe_Budapest), 
            Tuple.Create<string, string, IanaTimeZoneId>("E. Europe Standard Time", "Europe/Chisinau", IanaTimeZoneId.Europe_Chisinau), 
            Tuple.Create<string, string, IanaTimeZoneId>("Romance Standard Time", "Europe/Copenhagen", IanaTimeZoneId.Europe_Copenhagen), 
            Tuple.Create<string, string, IanaTimeZoneId>("GMT Standard Time", "Europe/Dublin", IanaTimeZoneId.Europe_Dublin), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Europe Standard Time", "Europe/Gibraltar", IanaTimeZoneId.Europe_Gibraltar), 
            Tuple.Create<string, string, IanaTimeZoneId>("GMT Standard Time", "Europe/Guernsey", IanaTimeZoneId.Europe_Guernsey), 
            Tuple.Create<string, string, IanaTimeZoneId>("FLE Standard Time", "Europe/Helsinki", IanaTimeZoneId.Europe_Helsinki), 
            Tuple.Create<string, string, IanaTimeZoneId>("GMT Standard Time", "Europe/Isle_of_Man", IanaTimeZoneId.Europe_Isle_of_Man), 
            Tuple.Create<string, string, IanaTimeZoneId>("Turkey Standard Time", "Europe/Istanbul", IanaTimeZoneId.Europe_Istanbul), 
            Tuple.Create<string, string, IanaTimeZoneId>("GMT Standard Time", "Europe/Jersey", IanaTimeZoneId.Europe_Jersey), 
            Tuple.Create<string, string, IanaTimeZoneId>("Kaliningrad Standard Time", "Europe/Kaliningrad", IanaTimeZoneId.Europe_Kaliningrad), 
            Tuple.Create<string, string, IanaTimeZoneId>("FLE Standard Time", "Europe/Kiev", IanaTimeZoneId.Europe_Kiev), 
            Tuple.Create<string, string, IanaTimeZoneId>("FLE Standard Time", "Europe/Uzhgorod", IanaTimeZoneId.Europe_Uzhgorod), 
            Tuple.Create<string, string, IanaTimeZoneId>("FLE Standard Time", "Europe/Zaporozhye", IanaTimeZoneId.Europe_Zaporozhye), 
            Tuple.Create<string, string, IanaTimeZoneId>("GMT Standard Time", "Europe/Lisbon", IanaTimeZoneId.Europe_Lisbon), 
            Tuple.Create<string, string, IanaTimeZoneId>("GMT Standard Time", "Atlantic/Madeira", IanaTimeZoneId.Atlantic_Madeira), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Europe Standard Time", "Europe/Ljubljana", IanaTimeZoneId.Europe_Ljubljana), 
            Tuple.Create<string, string, IanaTimeZoneId>("GMT Standard Time", "Europe/London", IanaTimeZoneId.Europe_London), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Europe Standard Time", "Europe/Luxembourg", IanaTimeZoneId.Europe_Luxembourg), 
            Tuple.Create<string, string, IanaTimeZoneId>("Romance Standard Time", "Europe/Madrid", IanaTimeZoneId.Europe_Madrid), Tuple.Create<string, string, IanaTimeZoneId>("Romance Standard Time", "Africa/Ceuta", IanaTimeZoneId.Africa_Ceuta), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Europe Standard Time", "Europe/Malta", IanaTimeZoneId.Europe_Malta), 
            Tuple.Create<string, string, IanaTimeZoneId>("FLE Standard Time", "Europe/Mariehamn", IanaTimeZoneId.Europe_Mariehamn), 
            Tuple.Create<string, string, IanaTimeZoneId>("Belarus Standard Time", "Europe/Minsk", IanaTimeZoneId.Europe_Minsk), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Europe Standard Time", "Europe/Monaco", IanaTimeZoneId.Europe_Monaco), 
            Tuple.Create<string, string, IanaTimeZoneId>("Russian Standard Time", "Europe/Moscow", IanaTimeZoneId.Europe_Moscow), 
            Tuple.Create<string, string, IanaTimeZoneId>("Russian Standard Time", "Europe/Kirov", IanaTimeZoneId.Europe_Kirov), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Europe Standard Time", "Europe/Oslo", IanaTimeZoneId.Europe_Oslo), 
            Tuple.Create<string, string, IanaTimeZoneId>("Romance Standard Time", "Europe/Paris", IanaTimeZoneId.Europe_Paris), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Europe Standard Time", "Europe/Podgorica", IanaTimeZoneId.Europe_Podgorica), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Europe Standard Time", "Europe/Prague", IanaTimeZoneId.Europe_Prague), 
            Tuple.Create<string, string, IanaTimeZoneId>("FLE Standard Time", "Europe/Riga", IanaTimeZoneId.Europe_Riga), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Europe Standard Time", "Europe/Rome", IanaTimeZoneId.Europe_Rome), 
            Tuple.Create<string, string, IanaTimeZoneId>("Russia Time Zone 3", "Europe/Samara", IanaTimeZoneId.Europe_Samara), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Europe Standard Time", "Europe/San_Marino", IanaTimeZoneId.Europe_San_Marino), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central European Standard Time", "Europe/Sarajevo", IanaTimeZoneId.Europe_Sarajevo), 
            Tuple.Create<string, string, IanaTimeZoneId>("Saratov Standard Time", "Europe/Saratov", IanaTimeZoneId.Europe_Saratov), 
            Tuple.Create<string, string, IanaTimeZoneId>("Russian Standard Time", "Europe/Simferopol", IanaTimeZoneId.Europe_Simferopol), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central European Standard Time", "Europe/Skopje", IanaTimeZoneId.Europe_Skopje), 
            Tuple.Create<string, string, IanaTimeZoneId>("FLE Standard Time", "Europe/Sofia", IanaTimeZoneId.Europe_Sofia), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Europe Standard Time", "Europe/Stockholm", IanaTimeZoneId.Europe_Stockholm), 
            Tuple.Create<string, string, IanaTimeZoneId>("FLE Standard Time", "Europe/Tallinn", IanaTimeZoneId.Europe_Tallinn), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Europe Standard Time", "Europe/Tirane", IanaTimeZoneId.Europe_Tirane), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Europe Standard Time", "Europe/Vaduz", IanaTimeZoneId.Europe_Vaduz), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Europe Standard Time", "Europe/Vatican", IanaTimeZoneId.Europe_Vatican), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Europe Standard Time", "Europe/Vienna", IanaTimeZoneId.Europe_Vienna), 
            Tuple.Create<string, string, IanaTimeZoneId>("FLE Standard Time", "Europe/Vilnius", IanaTimeZoneId.Europe_Vilnius), 
            Tuple.Create<string, string, IanaTimeZoneId>("Volgograd Standard Time", "Europe/Volgograd", IanaTimeZoneId.Europe_Volgograd), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central European Standard Time", "Europe/Warsaw", IanaTimeZoneId.Europe_Warsaw), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central European Standard Time", "Europe/Zagreb", IanaTimeZoneId.Europe_Zagreb), 
            Tuple.Create<string, string, IanaTimeZoneId>("W. Europe Standard Time", "Europe/Zurich", IanaTimeZoneId.Europe_Zurich), 
            Tuple.Create<string, string, IanaTimeZoneId>("E. Africa Standard Time", "Indian/Antananarivo", IanaTimeZoneId.Indian_Antananarivo), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Asia Standard Time", "Indian/Chagos", IanaTimeZoneId.Indian_Chagos), 
            Tuple.Create<string, string, IanaTimeZoneId>("SE Asia Standard Time", "Indian/Christmas", IanaTimeZoneId.Indian_Christmas), 
            Tuple.Create<string, string, IanaTimeZoneId>("Myanmar Standard Time", "Indian/Cocos", IanaTimeZoneId.Indian_Cocos), 
            Tuple.Create<string, string, IanaTimeZoneId>("E. Africa Standard Time", "Indian/Comoro", IanaTimeZoneId.Indian_Comoro), 
            Tuple.Create<string, string, IanaTimeZoneId>("West Asia Standard Time", "Indian/Kerguelen", IanaTimeZoneId.Indian_Kerguelen), 
            Tuple.Create<string, string, IanaTimeZoneId>("Mauritius Standard Time", "Indian/Mahe", IanaTimeZoneId.Indian_Mahe), 
            Tuple.Create<string, string, IanaTimeZoneId>("West Asia Standard Time", "Indian/Maldives", IanaTimeZoneId.Indian_Maldives), 
            Tuple.Create<string, string, IanaTimeZoneId>("Mauritius Standard Time", "Indian/Mauritius", IanaTimeZoneId.Indian_Mauritius), 
            Tuple.Create<string, string, IanaTimeZoneId>("E. Africa Standard Time", "Indian/Mayotte", IanaTimeZoneId.Indian_Mayotte), 
            Tuple.Create<string, string, IanaTimeZoneId>("Mauritius Standard Time", "Indian/Reunion", IanaTimeZoneId.Indian_Reunion), 
            Tuple.Create<string, string, IanaTimeZoneId>("Mountain Standard Time", "MST7MDT", IanaTimeZoneId.MST7MDT), 
            Tuple.Create<string, string, IanaTimeZoneId>("Samoa Standard Time", "Pacific/Apia", IanaTimeZoneId.Pacific_Apia), 
            Tuple.Create<string, string, IanaTimeZoneId>("New Zealand Standard Time", "Pacific/Auckland", IanaTimeZoneId.Pacific_Auckland), 
            Tuple.Create<string, string, IanaTimeZoneId>("Bougainville Standard Time", "Pacific/Bougainville", IanaTimeZoneId.Pacific_Bougainville), 
            Tuple.Create<string, string, IanaTimeZoneId>("Chatham Islands Standard Time", "Pacific/Chatham", IanaTimeZoneId.Pacific_Chatham), 
            Tuple.Create<string, string, IanaTimeZoneId>("Easter Island Standard Time", "Pacific/Easter", IanaTimeZoneId.Pacific_Easter), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Pacific Standard Time", "Pacific/Efate", IanaTimeZoneId.Pacific_Efate), 
            Tuple.Create<string, string, IanaTimeZoneId>("UTC+13", "Pacific/Enderbury", IanaTimeZoneId.Pacific_Enderbury), 
            Tuple.Create<string, string, IanaTimeZoneId>("UTC+13", "Pacific/Fakaofo", IanaTimeZoneId.Pacific_Fakaofo), 
            Tuple.Create<string, string, IanaTimeZoneId>("Fiji Standard Time", "Pacific/Fiji", IanaTimeZoneId.Pacific_Fiji), 
            Tuple.Create<string, string, IanaTimeZoneId>("UTC+12", "Pacific/Funafuti", IanaTimeZoneId.Pacific_Funafuti), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central America Standard Time", "Pacific/Galapagos", IanaTimeZoneId.Pacific_Galapagos), 
            Tuple.Create<string, string, IanaTimeZoneId>("UTC-09", "Pacific/Gambier", IanaTimeZoneId.Pacific_Gambier), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Pacific Standard Time", "Pacific/Guadalcanal", IanaTimeZoneId.Pacific_Guadalcanal), 
            Tuple.Create<string, string, IanaTimeZoneId>("West Pacific Standard Time", "Pacific/Guam", IanaTimeZoneId.Pacific_Guam), 
            Tuple.Create<string, string, IanaTimeZoneId>("Hawaiian Standard Time", "Pacific/Honolulu", IanaTimeZoneId.Pacific_Honolulu), 
            Tuple.Create<string, string, IanaTimeZoneId>("Hawaiian Standard Time", "Pacific/Johnston", IanaTimeZoneId.Pacific_Johnston), 
            Tuple.Create<string, string, IanaTimeZoneId>("Line Islands Standard Time", "Pacific/Kiritimati", IanaTimeZoneId.Pacific_Kiritimati), 
            Tuple.Create<string, string, IanaTimeZoneId>("UTC+12", "Pacific/Majuro", IanaTimeZoneId.Pacific_Majuro), 
            Tuple.Create<string, string, IanaTimeZoneId>("UTC+12", "Pacific/Kwajalein", IanaTimeZoneId.Pacific_Kwajalein), 
            Tuple.Create<string, string, IanaTimeZoneId>("Marquesas Standard Time", "Pacific/Marquesas", IanaTimeZoneId.Pacific_Marquesas), 
            Tuple.Create<string, string, IanaTimeZoneId>("UTC-11", "Pacific/Midway", IanaTimeZoneId.Pacific_Midway), 
            Tuple.Create<string, string, IanaTimeZoneId>("UTC+12", "Pacific/Nauru", IanaTimeZoneId.Pacific_Nauru), 
            Tuple.Create<string, string, IanaTimeZoneId>("UTC-11", "Pacific/Niue", IanaTimeZoneId.Pacific_Niue), 
            Tuple.Create<string, string, IanaTimeZoneId>("Norfolk Standard Time", "Pacific/Norfolk", IanaTimeZoneId.Pacific_Norfolk), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Pacific Standard Time", "Pacific/Noumea", IanaTimeZoneId.Pacific_Noumea), 
            Tuple.Create<string, string, IanaTimeZoneId>("UTC-11", "Pacific/Pago_Pago", IanaTimeZoneId.Pacific_Pago_Pago), 
            Tuple.Create<string, string, IanaTimeZoneId>("Tokyo Standard Time", "Pacific/Palau", IanaTimeZoneId.Pacific_Palau), 
            Tuple.Create<string, string, IanaTimeZoneId>("UTC-08", "Pacific/Pitcairn", IanaTimeZoneId.Pacific_Pitcairn), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Pacific Standard Time", "Pacific/Kosrae", IanaTimeZoneId.Pacific_Kosrae), 
            Tuple.Create<string, string, IanaTimeZoneId>("Central Pacific Standard Time", "Pacific/Kosrae", IanaTimeZoneId.Pacific_Kosrae), 
            Tuple.Create<string, string, IanaTimeZoneId>("West Pacific Standard Time", "Pacific/Port_Moresby", IanaTimeZoneId.Pacific_Port_Moresby), 
            Tuple.Create<string, string, IanaTimeZoneId>("Hawaiian Standard Time", "Pacific/Rarotonga", IanaTimeZoneId.Pacific_Rarotonga), 
            Tuple.Create<string, string, IanaTimeZoneId>("West Pacific Standard Time", "Pacific/Saipan", IanaTimeZoneId.Pacific_Saipan), 
            Tuple.Create<string, string, IanaTimeZoneId>("Hawaiian Standard Time", "Pacific/Tahiti", IanaTimeZoneId.Pacific_Tahiti), 
            Tuple.Create<string, string, IanaTimeZoneId>("UTC+12", "Pacific/Tarawa", IanaTimeZoneId.Pacific_Tarawa), 
            Tuple.Create<string, string, IanaTimeZoneId>("Tonga Standard Time", "Pacific/Tongatapu", IanaTimeZoneId.Pacific_Tongatapu), 
            Tuple.Create<string, string, IanaTimeZoneId>("West Pacific Standard Time", "Pacific/Truk", IanaTimeZoneId.Pacific_Truk), 
            Tuple.Create<string, string, IanaTimeZoneId>("UTC+12", "Pacific/Wake", IanaTimeZoneId.Pacific_Wake), 
            Tuple.Create<string, string, IanaTimeZoneId>("UTC+12", "Pacific/Wallis", IanaTimeZoneId.Pacific_Wallis), 
            Tuple.Create<string, string, IanaTimeZoneId>("Pacific Standard Time", "PST8PDT", IanaTimeZoneId.PST8PDT), 
            Tuple.Create<string, string, IanaTimeZoneId>("Greenwich Standard Time", "Africa/Abidjan", IanaTimeZoneId.Africa_Abidjan)
		};
		#endregion



		/// <summary>
		/// Returns one id per table entry, sorted by IANA name, so an id with several alias names
		/// appears once for each alias. With the three Sydney aliases, Australia_Sydney appears
		/// three times.
		/// </summary>
		public static IanaTimeZoneId[] GetAllTimeZoneIds()
		{
			// A new list is built on every call, so the returned array is the caller's own.
			// Writing into it leaves the lookup array unchanged. Its length always equals the
			// number of entries in the lookup array, because nothing is filtered or merged on the
			// way.
			List<IanaTimeZoneId> result = new List<IanaTimeZoneId>();

			// OrderBy on strings uses the default culture-sensitive comparer, not ordinal order,
			// so the result can vary with the current culture. OrderBy is stable, so entries with
			// equal names keep their table order.
			foreach (Tuple<string, string, IanaTimeZoneId> def in _timeZoneDefs.OrderBy(t => t.Item2))
			{
				// Only the id is kept and the IANA name used for sorting is dropped, so the caller
				// cannot tell which alias produced each element. For example, the Sydney aliases
				// sort by letter as Australia/Canberra, Australia/NSW, Australia/Sydney, giving
				// Australia_Sydney three times in a row. Passing that id to TryGetNameById still
				// gives Australia/Sydney, because that method follows array order, not this sorted
				// order.
				result.Add(def.Item3);
			}

			// The array holds enum values in the name-sorted order built above. Repeated ids are
			// kept. A caller that needs each id once has to drop the repeats itself, for example
			// before filling a selection list.
			return result.ToArray();
		}


		/// <summary>
		/// Maps an id back to one IANA name by scanning the entire array on each call. Together
		/// with TryGetIdByName it does not always round-trip. Australia/NSW gives Australia_Sydney,
		/// and that id gives back Australia/Sydney, the first entry carrying that id. Code that
		/// stores ids and shows names later will therefore show the earliest alias, not the name
		/// the user typed.
		/// </summary>
		public static bool TryGetNameById(IanaTimeZoneId id, out string ianaTimeZoneName)
		{
			// The out value is "Unknown" whenever the method returns false, and callers see that
			// text rather than null.
			ianaTimeZoneName = "Unknown";

			// Matching is by id alone, so for an id with aliases the name comes from whichever
			// entry is earliest in the table. For example, Australia_Brisbane yields
			// Australia/Brisbane, not Australia/Queensland.
			IEnumerable<Tuple<string, string, IanaTimeZoneId>> namesById = _timeZoneDefs.Where(tz => tz.Item3 == id);

			// The Where query runs lazily. Count() walks the whole array to count matches, and
			// First() below walks it again from the start until the first match. A count above
			// zero means at least one entry carries the requested id.
			if (namesById.Count() > 0)
			{
				// Item2 is the IANA name. The Windows name in Item1 is not used here. Because
				// First() follows array order, the result for an id with aliases is decided by
				// which alias entry sits earliest in the array.
				ianaTimeZoneName = namesById.First().Item2;

				// On success the out value is always a name taken from the array, never the
				// "Unknown" placeholder set at the top.
				return true;
			}

			// This is reached for any id that no entry carries. That includes
			// IanaTimeZoneId.Unknown, which no entry uses, and any integer cast to the enum that
			// is not one of its named values. The out value then stays "Unknown".
			return false;
		}


		/// <summary>
		/// Resolves an IANA name to its enum id with a full linear scan. Several names can resolve
		/// to the same id. For example, Australia/Queensland gives Australia_Brisbane, and
		/// Australia/Victoria gives Australia_Melbourne. This lookup ignores case, but the
		/// Windows-name lookup used by FindSystemTimeZoneByName does not. So a name accepted here
		/// can still give null there when its case differs from the array.
		/// </summary>
		public static bool TryGetIdByName(string ianaTimeZoneName, out IanaTimeZoneId ianaTimeZoneId)
		{
			// On failure the out value is IanaTimeZoneId.Unknown rather than the enum's default.
			ianaTimeZoneId = IanaTimeZoneId.Unknown;

			// The name comparison is ordinal and ignores case, so "europe/london" matches
			// Europe/London. A null name matches no entry and the method returns false.
			IEnumerable<Tuple<string, string, IanaTimeZoneId>> idsByName = _timeZoneDefs.Where(tz => string.Equals(tz.Item2, ianaTimeZoneName, StringComparison.OrdinalIgnoreCase));

			// As in TryGetNameById, Count() scans every entry and First() then scans again up to
			// the first match. The input is compared as given with no trimming, so "
			// Europe/London" with a leading space matches nothing.
			if (idsByName.Count() > 0)
			{
				// When several entries share a name, the id of the earliest entry wins.
				ianaTimeZoneId = idsByName.First().Item3;

				// The returned id may be shared with other names. Australia/Queensland returns
				// Australia_Brisbane, and passing that id to TryGetNameById yields
				// Australia/Brisbane rather than the name given here.
				return true;
			}

			// This is reached for a null name, an unlisted name, or one with extra characters such
			// as surrounding spaces. The out value then stays IanaTimeZoneId.Unknown.
			return false;
		}


		/// <summary>
		/// Looks up Item1, the Windows zone name, for an IANA name. Within the shown code its only
		/// caller is FindSystemTimeZoneByName. A null input compares unequal to every listed name,
		/// so it falls through to false, and FindSystemTimeZoneByName then returns null without
		/// calling the system.
		/// </summary>
		private static bool TryGetWindowsTimeZoneNameByName(string ianaTimeZoneName, out string windowsTimeZoneName)
		{
			// The out value is "Unknown" whenever the method returns false.
			windowsTimeZoneName = "Unknown";

			// This uses == on strings, which is ordinal and case-sensitive, unlike TryGetIdByName.
			// "europe/london" therefore finds no Windows name here, even though it resolves to an
			// id there.
			IEnumerable<Tuple<string, string, IanaTimeZoneId>> windowsNumesByName = _timeZoneDefs.Where(tz => tz.Item2 == ianaTimeZoneName);

			// Count() scans the whole array and First() scans again to the first match. Several
			// IANA names can share the same Windows name. For example, Africa/Lagos and
			// Africa/Tunis both give W. Central Africa Standard Time.
			if (windowsNumesByName.Count() > 0)
			{
				// Many IANA names share one Windows name, so the mapping only works from IANA name
				// to Windows name. The first matching entry supplies the value.
				windowsTimeZoneName = windowsNumesByName.First().Item1;

				// On success the out value is a Windows name copied from the array, never the
				// "Unknown" placeholder.
				return true;
			}

			// False covers null, unlisted names, and names whose case differs from the array. The
			// "Unknown" placeholder must not be handed to the system lookup, which is why the
			// caller checks the return value first.
			return false;
		}


		/// <summary>
		/// Returns null when the IANA name is not in the table, matched with exact case. When the
		/// name is found, the Windows name is passed to the system lookup.
		/// </summary>
		public static TimeZoneInfo FindSystemTimeZoneByName(string ianaTimeZoneName)
		{
			// The order matters: the array lookup runs before any system call. Names missing from
			// the array therefore return null quickly and never reach TimeZoneInfo. For example,
			// "America/Chicago" resolves to Central Standard Time and only then is looked up on
			// the host.
			if (TryGetWindowsTimeZoneNameByName(ianaTimeZoneName, out string windowsTimeZoneName))
			{
				// TimeZoneInfo.FindSystemTimeZoneById throws TimeZoneNotFoundException when the
				// system has no zone with that id. So a name that is in the table can still fail
				// here, for example on systems whose zone database does not use Windows ids.
				return TimeZoneInfo.FindSystemTimeZoneById(windowsTimeZoneName);
			}

			// Null means only that the name is not in the table; system lookup failures surface as
			// exceptions from the call above.
			return null;
		}
	}
}

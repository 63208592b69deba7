using FenlaNor.AMS.Metadata;
using DalneTor.Metadata;
using System.Threading.Tasks;

namespace FenlaNor.AMS.DBStructures {
    /// <summary>
    /// Lookups of the source assessment layouts linked to a report layout, each offered in a
    /// blocking and an asynchronous form that share one SQL condition.
    /// </summary>
    public static class ReportLayoutAssessmentLayoutDB {
        /// <summary>
        /// Devuelve los identificadores de los diseños de origen que se utiliza en un
        /// diseño de informe.
        /// </summary>
        /// <param name="reportLayoutId">Identificador del diseño de informe</param>
        /// <returns>Colección de identificadores de diseños de origen</returns>
        public static int[] FindSourceLayoutIdsByReportLayout(IOrm orm, int reportLayoutId) {
            // Only AssessmentLayoutId is loaded, because it is the single value read back from
            // each row. The ids keep the order and count of the rows FindAll returns.
            return System.Array.ConvertAll(FindByReportLayout(orm,
                    new ReportLayoutAssessmentLayoutFieldIndex[] { ReportLayoutAssessmentLayoutFieldIndex.fldAssessmentLayout },
                    reportLayoutId),
                item => item.AssessmentLayoutId);
        }

        /// <summary>
        /// Consultar los diseños de origen relacionados con un diseño de informe en concreto
        /// </summary>
        /// <param name="orm">IMS económico</param>
        /// <param name="fieldIndexes">Campos a cargar de cada diseño</param>
        /// <param name="reportLayoutId">Identificador del diseño de informe a consultar</param>
        /// <returns>Colección de diseños consultados</returns>
        public static ReportLayoutAssessmentLayout[] FindByReportLayout(IOrm orm, ReportLayoutAssessmentLayoutFieldIndex[] fieldIndexes, int reportLayoutId) {
            string sqlCondition = FindByReportLayoutSqlCondition(orm, reportLayoutId);
            // No ordering (null) is requested, and -1 is passed unchanged. The asynchronous form
            // passes the same arguments, so both return the same rows.
            return ReportLayoutAssessmentLayoutOrm.FindAll(orm, fieldIndexes, sqlCondition, null, -1);
        }

        /// <summary>
        /// Recupera de forma asíncrona los identificadores de los distintos diseños de tipo source 
        /// que están asociados con el diseño de informe introducido como parámetro
        /// </summary>
        /// <param name="orm">IMS</param>
        /// <param name="reportLayoutId">Id del diseño de informe</param>
        /// <returns>Array de ids de diseños de origen</returns>
        public static async Task<int[]> FindSourceLayoutIdsByReportLayoutAsync(IOrm orm, int reportLayoutId) {
            // The load is awaited before ConvertAll runs, so the conversion works on the loaded
            // array, just as in the blocking form.
            return System.Array.ConvertAll(await FindByReportLayoutAsync(orm,
                    new ReportLayoutAssessmentLayoutFieldIndex[] { ReportLayoutAssessmentLayoutFieldIndex.fldAssessmentLayout },
                    reportLayoutId),
                item => item.AssessmentLayoutId);
        }

        /// <summary>
        /// Recupera de forma asíncrona los campos indicados de los diseños de asesor que están relacionados
        /// con el diseño de informe cuyo id también se introduce como parámetro.
        /// </summary>
        /// <param name="orm">referencia al IMS para utilizar los métodos de carga de datos</param>
        /// <param name="fieldIndexes">arrray de campos que se desean consultar</param>
        /// <param name="reportLayoutId">id del diseño de informe</param>
        /// <returns>Array de diseños de asesor</returns>
        public static async Task<ReportLayoutAssessmentLayout[]> FindByReportLayoutAsync(IOrm orm, ReportLayoutAssessmentLayoutFieldIndex[] fieldIndexes, int reportLayoutId) {
            string sqlCondition = FindByReportLayoutSqlCondition(orm, reportLayoutId);
            return await ReportLayoutAssessmentLayoutOrm.FindAllAsync(orm, fieldIndexes, sqlCondition, null, -1);
        }

        /// <summary>
        /// Shared by the blocking and asynchronous lookups, so both filter on exactly the same
        /// rule: ReportLayoutId equals the given id, with no further filter.
        /// </summary>
        static string FindByReportLayoutSqlCondition(IOrm orm, int reportLayoutId) {
            SqlBuilder sb = orm.CreateSqlBuilder();
            sb.AppendNameEqualsValue(ReportLayoutAssessmentLayoutFieldIndex.fldReportLayout, reportLayoutId);

            return sb.ToString();
        }
    }
}

using FenlaNor.AMS.Metadata;
using DalneTor.Metadata;
using System.Threading.Tasks;

namespace FenlaNor.AMS.DBStructures {    
    /// <summary>
    /// Lookups of the fields of a report layout, optionally narrowed to one source type. The
    /// blocking and asynchronous forms share one SQL condition.
    /// </summary>
    public static class ReportLayoutFieldDB {
        /// <summary>
        /// Consultar los campos de un diseño de informe en concreto.
        /// </summary>
        /// <param name="orm">IMS económico</param>
        /// <param name="fieldIndexes">Campos a cargar de cada diseño de informe</param>
        /// <param name="reportLayoutId">Diseño de informe</param>
        /// <param name="sourceType">Origen del campo (por defecto ReportLayoutFieldSourceType.Unknown)</param>
        /// <returns>Colección de diseños de informe consultados</returns>
        public static ReportLayoutField[] FindAllByReportLayout(IOrm orm, ReportLayoutFieldFieldIndex[] fieldIndexes, int reportLayoutId, ReportLayoutFieldSourceType sourceType) {
            string sqlCondition = FindAllByReportLayoutSqlCondition(orm, reportLayoutId, sourceType);
            return ReportLayoutFieldOrm.FindAll(orm, fieldIndexes, sqlCondition, null, -1);
        }
        
        /// <summary>
        /// Recupera de forma asincrona los campos indicados de los diseños de informe que están relacionados
        /// con el diseño de informe cuyo id también se introduce como parámetro.
        /// </summary>
        /// <param name="orm">referencia al IMS para utilizar los métodos de carga de datos</param>
        /// <param name="fieldIndexes">arrray de campos que se desean consultar</param>
        /// <param name="reportLayoutId">id del diseño de informe</param>
        /// <returns>Array de diseños de asesor</returns>
        public static async Task<ReportLayoutField[]> FindAllByReportLayoutAsync(IOrm orm, ReportLayoutFieldFieldIndex[] fieldIndexes, int reportLayoutId, ReportLayoutFieldSourceType sourceType) {
            string sqlCondition = FindAllByReportLayoutSqlCondition(orm, reportLayoutId, sourceType);
            return await ReportLayoutFieldOrm.FindAllAsync(orm, fieldIndexes, sqlCondition, null, -1);
        }

        /// <summary>
        /// Both forms build their filter here, so they always select the same fields for the same
        /// arguments.
        /// </summary>
        static string FindAllByReportLayoutSqlCondition(IOrm orm, int reportLayoutId, ReportLayoutFieldSourceType sourceType) {
            SqlBuilder sb = orm.CreateSqlBuilder();
            sb.AppendNameEqualsValue(ReportLayoutFieldFieldIndex.fldReportLayout, reportLayoutId);

            // Unknown means any source. No SourceType filter is added, so every field of the
            // layout matches. Any other value adds a second equality on its integer enum value,
            // e.g. ReportLayoutId = 7 AND SourceType = (int)sourceType.
            if ((sourceType != ReportLayoutFieldSourceType.Unknown)) {
                sb.Append(" AND ").AppendNameEqualsValue(ReportLayoutFieldFieldIndex.fldSourceType, (int)sourceType);
            }

            return sb.ToString();
        }
    }
}

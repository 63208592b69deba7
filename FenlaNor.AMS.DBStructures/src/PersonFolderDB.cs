using System.Collections.Generic;
using System.Linq;

using DalneTor.Core;
using DalneTor.Metadata;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using System.Threading.Tasks;

namespace FenlaNor.AMS.DBStructures {
    /// <summary>
    /// Folder lookups by parent, by type, by owner, or as roots of a type. Each public method has a
    /// blocking and an asynchronous form built on the same private condition builder.
    /// </summary>
    public static class PersonFolderDB {
        /// <summary>
        /// Devuelve de forma asíncrona las carpetas cuyo identificador de carpeta padre se introduce como parámetro
        /// </summary>
        /// <param name="orm">IMS</param>
        /// <param name="fieldIndexes">Colección de campos de la carpeta quese desea recuperar</param>
        /// <param name="parentFolderId">Id de la carpeta padre</param>
        /// <param name="orderByFieldIndexes">Campo por el que ordenar los resultados</param>
        /// <returns>Colección de carpetas</returns>
        public static async Task<PersonFolder[]> GetChildrenAsync(IOrm orm,
            PersonFolderFieldIndex[] fieldIndexes,
            int parentFolderId,
            IEnumerable<PersonFolderFieldIndex> orderByFieldIndexes) {
            string sqlCondition = GetChildrenSqlCondition(orm, parentFolderId);

            // orderByFieldIndexes is handed straight to the ORM as the ordering of the result. The
            // blocking form does the same.
            return await PersonFolderOrm.FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, -1);
        }

        /// <summary>
        ///  Devuelve las carpetas cuyo identificador de carpeta padre se introduce como parámetro
        /// </summary>
        /// <param name="orm">IMS</param>
        /// <param name="fieldIndexes">Colección de campos de la carpeta quese desea recuperar</param>
        /// <param name="parentFolderId">Id de la carpeta padre</param> 
        /// <param name="orderByFieldIndexes">Campo por el que ordenar los resultados</param>
        /// <returns>Colección de carpetas</returns>
        public static PersonFolder[] GetChildren(IOrm orm,
            PersonFolderFieldIndex[] fieldIndexes,
            int parentFolderId,
            IEnumerable<PersonFolderFieldIndex> orderByFieldIndexes) {
            string sqlCondition = GetChildrenSqlCondition(orm, parentFolderId);

            return PersonFolderOrm.FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, -1);
        }

        /// <summary>
        /// Only direct children match, because the filter is a single equality on ParentFolderId.
        /// Deeper descendants are not included.
        /// </summary>
        static string GetChildrenSqlCondition(IOrm orm, int parentFolderId) {
            SqlBuilder sb = orm.CreateSqlBuilder();
            sb.AppendNameEqualsValue(PersonFolderFieldIndex.fldParentFolder, parentFolderId); 
            return sb.ToString();
        }

        /// <summary>
        /// Recupera las carpetas que cumplen con la condición sql relacionada con la tabla Folder 
        /// y que son de alguno de los tipos de carpeta indicados.
        /// </summary>
        /// <param name="orm">IMS</param>
        /// <param name="tableCondition">condición sql</param>
        /// <param name="folderTypes">tipos de carpeta que se quieren obtener</param>
        /// <returns>Colección de carpetas</returns>
        public static PersonFolder[] GetFolders(
            IOrm orm,
            string tableCondition,
            List<FPFolderType> folderTypes) {
            string sqlCondition = GetFoldersSqlCondition(orm, tableCondition, folderTypes);

            // These three fields are always loaded, whatever the caller needs, and no ordering is
            // requested. The asynchronous form loads the same fields.
            return PersonFolderOrm.FindAll(orm,
                new PersonFolderFieldIndex[] { PersonFolderFieldIndex.fldPersonFolder, PersonFolderFieldIndex.fldFolderType, PersonFolderFieldIndex.fldPersonOrGroupId },
                sqlCondition, null, -1);
        }


        /// <summary>
        /// Recupera de forma asíncrona las carpetas que cumplen con la condición sql relacionada con la tabla Folder 
        /// y que son de alguno de los tipos de carpeta indicados.
        /// </summary>
        /// <param name="orm">IMS</param>
        /// <param name="tableCondition">condición sql</param>
        /// <param name="folderTypes">tipos de carpeta que se quieren obtener</param>
        /// <returns>Colección de carpetas</returns>
        public static async Task<PersonFolder[]> GetFoldersAsync(
            IOrm orm,
            string tableCondition,
            List<FPFolderType> folderTypes) {

            string sqlCondition = GetFoldersSqlCondition(orm, tableCondition, folderTypes);

            return await PersonFolderOrm.FindAllAsync(orm,
                new PersonFolderFieldIndex[] { PersonFolderFieldIndex.fldPersonFolder, PersonFolderFieldIndex.fldFolderType, PersonFolderFieldIndex.fldPersonOrGroupId },
                sqlCondition, null, -1);
        }

        /// <summary>
        /// The type filter always comes first. tableCondition is appended word for word, joined
        /// with AND, only when it is neither null nor empty, and the whole condition is wrapped in
        /// parentheses. Example: "(FolderType IN (...) AND cond)".
        /// </summary>
        private static string GetFoldersSqlCondition(IOrm orm, string tableCondition, List<FPFolderType> folderTypes) {
            //1) Se construye la condición sql pedida
            SqlBuilder sb = orm.CreateSqlBuilder();
            // The builder is cleared so the condition starts empty before the opening parenthesis
            // is written.
            sb.Length = 0;

            sb.Append("(");
            // Every folderTypes entry is passed to AppendNameIn, so a folder matches if its type
            // is any one of them.
            sb.AppendNameIn(PersonFolderFieldIndex.fldFolderType, folderTypes);
            if (!string.IsNullOrEmpty(tableCondition)) {
                sb.Append(" AND ").Append(tableCondition);
            }

            sb.Append(")");

            return sb.ToString();
        }

        /// <summary>
        ///  Busca las carpetas raíz del tipo pasado como parámetro 
        /// para el personOrGroupId también pasado como parámetro.
        /// </summary>
        /// <param name="orm">IMS</param>
        /// <param name="personOrGroupId">Identificador de persona o lista que es propietaria de la carpeta</param>
        /// <param name="folderType">Tipo de carpeta</param>
        /// <returns>Colección de carpetas</returns>
        public static PersonFolder[] FindRootByFolderType(
            IOrm orm,
            PersonFolderFieldIndex[] fieldIndexes,
            int personOrGroupId,
            FPFolderType folderType)
        {
            string sqlCondition = FindRootByFolderTypeSqlCondition(orm, personOrGroupId, folderType);

            return PersonFolderOrm.FindAll(orm, fieldIndexes, sqlCondition, null, -1);
        }

        /// <summary>
        /// Busca de forma asíncrona las carpetas raíz del tipo pasado como parámetro 
        /// para el personOrGroupId también pasado como parámetro.
        /// </summary>
        /// <param name="orm">IMS</param>
        /// <param name="personOrGroupId">Identificador de persona o lista que es propietaria de la carpeta</param>
        /// <param name="fieldIndexes">Colección de campos que se desean cargar para las carpetas</param>
        /// <param name="folderType">Tipo de carpeta</param>
        /// <returns>Colección de carpetas</returns>
        public static async Task<PersonFolder[]> FindRootByFolderTypeAsync(
            IOrm orm,
            PersonFolderFieldIndex[] fieldIndexes,
            int personOrGroupId,
            FPFolderType folderType)
        {
            string sqlCondition = FindRootByFolderTypeSqlCondition(orm, personOrGroupId, folderType);

            return await PersonFolderOrm.FindAllAsync(orm, fieldIndexes, sqlCondition, null, -1);
        }

        private static string FindRootByFolderTypeSqlCondition(IOrm orm, int personOrGroupId, FPFolderType folderType)
        {
            SqlBuilder sb = orm.CreateSqlBuilder();
            sb.AppendNameEqualsValue(PersonFolderFieldIndex.fldFolderType, (int)folderType);

            // For these two folder types personOrGroupId is ignored, so roots of that type match
            // whoever owns them. Every other type adds an owner equality. Example: Global
            // with owner 5 gives only the FolderType and ParentFolderId conditions, while any
            // other type adds PersonOrGroupId = 5.
            switch (folderType) {
                case FPFolderType.Search:
                case FPFolderType.Global:
                    break;
                default:
                    sb.Append(" AND ").AppendNameEqualsValue(PersonFolderFieldIndex.fldPersonOrGroupId, personOrGroupId);
                    break;
            }

            // Every root lookup also requires ParentFolderId to equal the fixed value 28, whatever
            // the folder type and whether or not the owner filter was added.
            sb.Append(" AND ").AppendNameEqualsValue(PersonFolderFieldIndex.fldParentFolder, FP.UnknownId);

            return sb.ToString();
        }

        /// <summary>
        /// Búsqueda de todas las carpetas que cocinciden con el tipo de carpeta 
        /// </summary>
        /// <param name="fieldIndexes">Colección de campos que se quieren obtener metadata</param>
        /// <param name="folderType">Tipo de las carpetas a buscar</param>
        /// <returns>Colección de carpetas</returns>
        public static PersonFolder[] FindAllByFolderType(
            IOrm orm,
            PersonFolderFieldIndex[] fieldIndexes,
            FPFolderType folderType)
        {
            // Passing null for the ids drops the owner filter, so folders of this type are
            // returned for every owner.
            return FindAllByFolderTypeAndPersonOrGroupIds(
                orm,
                fieldIndexes,
                folderType,
                null);
        }

        /// <summary>
        /// Búsqueda de todas las carpetas que cocinciden con el tipo de carpeta
        /// </summary>
        /// <param name="fieldIndexes">Colección de campos que se quieren obtener metadata</param>
        /// <param name="folderType">Tipo de las carpetas a buscar</param>
        /// <param name="personOrGroupIds">Identificadores de persona o grupo</param>
        /// <returns>Colección de carpetas</returns>
        public static PersonFolder[] FindAllByFolderTypeAndPersonOrGroupIds(
            IOrm orm,
            PersonFolderFieldIndex[] fieldIndexes,
            FPFolderType folderType,
            ICollection<int> personOrGroupIds)
        {
            string sqlCondition = GetFindAllByFolderTypeAndGroupIdsSqlCondition(orm, folderType, personOrGroupIds);

            return PersonFolderOrm.FindAll(orm, fieldIndexes, sqlCondition, null, -1);
        }

        /// <summary>
        /// Búsqueda de todas las carpetas que cocinciden con el tipo de carpeta pasado como parámetro
        /// </summary>
        /// <param name="fieldIndexes">Colección de campos que se quieren obtener metadata</param>
        /// <param name="folderType">Tipo de las carpetas a buscar</param>
        public static async Task<PersonFolder[]> FindAllByFolderTypeAsync(
            IOrm orm,
            PersonFolderFieldIndex[] fieldIndexes,
            FPFolderType folderType) {
            // Passing null for the ids drops the owner filter, as in the blocking form.
            return await FindAllByFolderTypeAndPersonOrGroupIdsAsync(
                orm,
                fieldIndexes,
                folderType,
                null);
        }

        /// <summary>
        /// Búsqueda de todas las carpetas que cocinciden con el tipo de carpeta pasado como parámetro y con uno de los ids de persona indicados
        /// </summary>
        /// <param name="fieldIndexes">Colección de campos que se quieren obtener metadata</param>
        /// <param name="folderType">Tipo de las carpetas a buscar</param>
        /// <param name="personOrGroupIds">Identificadores de persona o grupo</param>
        public static async Task<PersonFolder[]> FindAllByFolderTypeAndPersonOrGroupIdsAsync(
            IOrm orm,
            PersonFolderFieldIndex[] fieldIndexes,
            FPFolderType folderType,
            ICollection<int> personOrGroupIds) {
            string sqlCondition = GetFindAllByFolderTypeAndGroupIdsSqlCondition(orm, folderType, personOrGroupIds);

            return await PersonFolderOrm.FindAllAsync(orm, fieldIndexes, sqlCondition, null, -1);
        }

        /// <summary>
        /// Shared by the blocking and asynchronous forms, so both apply the same type and owner
        /// filter.
        /// </summary>
        private static string GetFindAllByFolderTypeAndGroupIdsSqlCondition(
            IOrm orm,
            FPFolderType folderType,
            ICollection<int> personOrGroupIds)
        {
            SqlBuilder sb = orm.CreateSqlBuilder();
            sb.AppendNameEqualsValue(PersonFolderFieldIndex.fldFolderType, (int)folderType);
            // A null collection means any owner. A non-null collection, even an empty one, is
            // passed to AppendNameIn and adds an IN filter on OwnerPersonOrGroupId after the type
            // equality.
            if (personOrGroupIds != null)
            {
                sb.Append(" AND ").AppendNameIn(PersonFolderFieldIndex.fldPersonOrGroupId, personOrGroupIds);
            }
            return sb.ToString();
        }
    }
}

/*
 * Wraps one DalneTor.Metadata.RecordData laid out by InjuryCodeMetadata.Invariant and exposes each
 * of its columns as a typed property. Each property reads and writes the record at the position
 * given by InjuryCodeFieldIndex. The record is either created by the parameterless constructor or
 * supplied and checked by the other one, and RecordData exposes it so ORM code can persist it.
 * Separately, static helpers check a fixed list of security-level site parameters against a
 * SiteParametersContext and report which ones are switched on.
 */
using System;
namespace FenlaNor.AMS.Metadata {
    public sealed class InjuryCode
    {
        /// <summary>
        /// The single backing store for every property. It is readonly, so the instance always
        /// wraps the same record, while the setters change that record's contents.
        /// </summary>
        readonly DalneTor.Metadata.RecordData _data;

        /// <summary>
        /// Starts from a new record built from InjuryCodeMetadata.Invariant, so its layout matches
        /// the field list declared there.
        /// </summary>
        public InjuryCode()
        {
            _data = new DalneTor.Metadata.RecordData(InjuryCodeMetadata.Invariant);
        }
        
        /// <summary>
        /// Keeps the given data as its backing record once Utilities.ValidateRecordData has checked
        /// it against InjuryCodeMetadata.Invariant.
        /// </summary>
        public InjuryCode(DalneTor.Metadata.RecordData data)
        {
            Utilities.ValidateRecordData(data, InjuryCodeMetadata.Invariant);
            _data = data;
        }
        
        /// <summary>
        /// Method-group form of the checking constructor, usable wherever a converter from
        /// RecordData to InjuryCode is needed.
        /// </summary>
        public static InjuryCode Create(DalneTor.Metadata.RecordData data)
        {
            return new InjuryCode(data);
        }

        public DalneTor.Metadata.RecordData RecordData
        {
            get { return _data; }
        }

        /// <summary>
        /// Copies the record with RecordData.Clone and wraps the copy through Create, so the clone
        /// goes through the same validation.
        /// </summary>
        public InjuryCode Clone()
        {
            return InjuryCode.Create(_data.Clone());
        }
        
        /// <summary>
        /// Maps to the fldInjuryCode column, position 0 in InjuryCodeMetadata.
        /// </summary>
        public int InjuryCodeId
        {
            get { return _data.GetInt32((int)InjuryCodeFieldIndex.fldInjuryCode); }
            set { _data.SetInt32((int)InjuryCodeFieldIndex.fldInjuryCode, value); }
        }
        
        public String Name
        {
            get { return _data.GetString((int)InjuryCodeFieldIndex.fldName); }
            set { _data.SetString((int)InjuryCodeFieldIndex.fldName, value); }
        }
        
        public String Abbreviation
        {
            get { return _data.GetString((int)InjuryCodeFieldIndex.fldAbbreviation); }
            set { _data.SetString((int)InjuryCodeFieldIndex.fldAbbreviation, value); }
        }
        
        public int Category1
        {
            get { return _data.GetInt32((int)InjuryCodeFieldIndex.fldCategory1); }
            set { _data.SetInt32((int)InjuryCodeFieldIndex.fldCategory1, value); }
        }
        
        public int Category2
        {
            get { return _data.GetInt32((int)InjuryCodeFieldIndex.fldCategory2); }
            set { _data.SetInt32((int)InjuryCodeFieldIndex.fldCategory2, value); }
        }
        
        public int Category3
        {
            get { return _data.GetInt32((int)InjuryCodeFieldIndex.fldCategory3); }
            set { _data.SetInt32((int)InjuryCodeFieldIndex.fldCategory3, value); }
        }
        
        public bool IsMusculoSkeletal
        {
            get { return _data.GetBoolean((int)InjuryCodeFieldIndex.fldIsMusculoSkeletal); }
            set { _data.SetBoolean((int)InjuryCodeFieldIndex.fldIsMusculoSkeletal, value); }
        }
        
        public bool IsMedicalPhysio
        {
            get { return _data.GetBoolean((int)InjuryCodeFieldIndex.fldIsMedicalPhysio); }
            set { _data.SetBoolean((int)InjuryCodeFieldIndex.fldIsMedicalPhysio, value); }
        }
        
        public bool IsPsychological
        {
            get { return _data.GetBoolean((int)InjuryCodeFieldIndex.fldIsPsychological); }
            set { _data.SetBoolean((int)InjuryCodeFieldIndex.fldIsPsychological, value); }
        }
        
        /// <summary>
        /// Uses the field index spelled fldMedicalAlertlevel, matching the name in the metadata
        /// field list.
        /// </summary>
        public int MedicalAlertLevel
        {
            get { return _data.GetInt32((int)InjuryCodeFieldIndex.fldMedicalAlertlevel); }
            set { _data.SetInt32((int)InjuryCodeFieldIndex.fldMedicalAlertlevel, value); }
        }

        public int SortOrder
        {
            get { return _data.GetInt32((int)InjuryCodeFieldIndex.fldSortOrder); }
            set { _data.SetInt32((int)InjuryCodeFieldIndex.fldSortOrder, value); }
        }

        /// <summary>
        /// Returns, as int values, the security-level parameters from GetAllSecurityLevelSiteParams
        /// that are switched on in store.
        /// </summary>
        public static int[] PermittedSecurityLevels(SiteParametersContext store) {
            return PermittedSecurityLevelsByAssetIds(InjuryCode.GetAllSecurityLevelSiteParams(), store);
        }

        public bool IsFavourite
        {
            get { return _data.GetBoolean((int)InjuryCodeFieldIndex.fldIsFavourite); }
            set { _data.SetBoolean((int)InjuryCodeFieldIndex.fldIsFavourite, value); }
        }

        public bool IsActive
        {
            get { return _data.GetBoolean((int)InjuryCodeFieldIndex.fldIsActive); }
            set { _data.SetBoolean((int)InjuryCodeFieldIndex.fldIsActive, value); }
        }

        /// <summary>
        /// Builds a new array on each call holding 36 parameters, six groups of six levels in the
        /// order listed. PermittedSecurityLevelsByAssetIds keeps this order in its output.
        /// </summary>
        public static System.Collections.Generic.IList<SiteParameters.Params> GetAllSecurityLevelSiteParams() {
            return new SiteParameters.Params[] {

                SiteParameters.Params.AssetId_PsychologistConsult1,
                SiteParameters.Params.AssetId_PsychologistConsult2,
                SiteParameters.Params.AssetId_PsychologistConsult3,
                SiteParameters.Params.AssetId_PsychologistConsult4,
                SiteParameters.Params.AssetId_PsychologistConsult5,
                SiteParameters.Params.AssetId_PsychologistConsult6,

                SiteParameters.Params.AssetId_ConsultationLevel1,
                SiteParameters.Params.AssetId_ConsultationLevel2,
                SiteParameters.Params.AssetId_ConsultationLevel3,
                SiteParameters.Params.AssetId_ConsultationLevel4,
                SiteParameters.Params.AssetId_ConsultationLevel5,
                SiteParameters.Params.AssetId_ConsultationLevel6,

                SiteParameters.Params.AssetId_MassageConsultLevel1,
                SiteParameters.Params.AssetId_MassageConsultLevel2,
                SiteParameters.Params.AssetId_MassageConsultLevel3,
                SiteParameters.Params.AssetId_MassageConsultLevel4,
                SiteParameters.Params.AssetId_MassageConsultLevel5,
                SiteParameters.Params.AssetId_MassageConsultLevel6,

                SiteParameters.Params.AssetId_NutritionConsultLevel1,
                SiteParameters.Params.AssetId_NutritionConsultLevel2,
                SiteParameters.Params.AssetId_NutritionConsultLevel3,
                SiteParameters.Params.AssetId_NutritionConsultLevel4,
                SiteParameters.Params.AssetId_NutritionConsultLevel5,
                SiteParameters.Params.AssetId_NutritionConsultLevel6,

                SiteParameters.Params.AssetId_PhysioInterventionConsultLevel1,
                SiteParameters.Params.AssetId_PhysioInterventionConsultLevel2,
                SiteParameters.Params.AssetId_PhysioInterventionConsultLevel3,
                SiteParameters.Params.AssetId_PhysioInterventionConsultLevel4,
                SiteParameters.Params.AssetId_PhysioInterventionConsultLevel5,
                SiteParameters.Params.AssetId_PhysioInterventionConsultLevel6,

                SiteParameters.Params.AssetId_SAndCConsultLevel1,
                SiteParameters.Params.AssetId_SAndCConsultLevel2,
                SiteParameters.Params.AssetId_SAndCConsultLevel3,
                SiteParameters.Params.AssetId_SAndCConsultLevel4,
                SiteParameters.Params.AssetId_SAndCConsultLevel5,
                SiteParameters.Params.AssetId_SAndCConsultLevel6
            };
        }
        /// <summary>
        /// Collects, in input order, the int value of every parameter whose boolean value in store
        /// is true. result starts at the full input length and index counts the hits; Array.Resize
        /// then trims result to index. Example: with three inputs where only the first and third
        /// are true, result shrinks from length 3 to length 2 and holds those two values. With none
        /// true, it becomes an empty array.
        /// </summary>
        public static int[] PermittedSecurityLevelsByAssetIds(System.Collections.Generic.IList<SiteParameters.Params> assetIds, SiteParametersContext store) {
            var result = new int[assetIds.Count];
            var index = 0;

            for (var i = 0; i < assetIds.Count; i++) {
                // The parameter's int value is both the key looked up in store and the value
                // returned.
                if (store.GetBooleanValue((int)assetIds[i])) {
                    result[index] = (int)assetIds[i];
                    index++;
                }
            }
            Array.Resize(ref result, index);
            return result;
        }
    }
}

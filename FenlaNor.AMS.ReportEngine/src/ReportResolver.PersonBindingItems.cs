/*
 * Builds the list of person fields a report can bind to. It starts from the static base set, swaps
 * in site-configured captions for some medical and ethnic-origin fields, and drops the
 * ethnic-origin field when the site does not use it. It then appends one entry per active sport
 * skill. List-type skills can also carry child items nested under a dotted key prefix. A list that
 * points at persons gets its children by calling this method again with includeChildPersonItems
 * false, so person nesting goes only one level deep.
 */
using System;
using System.Collections.Generic;
using DalneTor.Core;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        private static ReportBindingItem[] GetDataBindingItems_Person(FenlaNor.AMS.Metadata.SiteParametersContext siteParams, FenlaNor.AMS.Metadata.Sport sport, bool includeChildPersonItems)
        {
            // Copying into a new list means the replacements and removals below affect only this
            // call's result, not the shared _dataBindingItems_Person.
            List<ReportBindingItem> items = new List<ReportBindingItem>(_dataBindingItems_Person);

            Dictionary<string, string> captions = new Dictionary<string, string>();
            captions.Add("MedicalMedicareNumber", "Medical - " + siteParams.MedicareNumberText);
            captions.Add("MedicalHealthFund", "Medical - " + siteParams.HealthFundText);
            captions.Add("MedicalHealthFundSubscriber", "Medical - " + siteParams.HealthFundSubscriber);
            captions.Add("MedicalHealthFundPolicy", "Medical - " + siteParams.HealthFundPolicyText);
            captions.Add("MedicalHealthFundLevel", "Medical - " + siteParams.HealthFundLevelText);
            captions.Add("MedicalPersonalDoctor", "Medical - " + siteParams.PersonalDoctorCaption);
            captions.Add("EthnicOrigin", siteParams.EthnicOrigin);

            // Maps each key to hide onto its position in items. A value of -1 means the key was
            // not found, and such entries are skipped when removing.
            Dictionary<string, int> hiddenItems = new Dictionary<string, int>();
            if (!siteParams.SiteUsesEthnicOrigin)
            {
                hiddenItems.Add("EthnicOrigin", -1);
            }

            for (int i = 0; i < items.Count; i++)
            {
                ReportBindingItem item = items[i];
                string caption;
                // A matched item is rebuilt with the same key, type, layout, code type and
                // references; only the caption changes.
                if (captions.TryGetValue(item.Key, out caption))
                {
                    items[i] = new ReportBindingItem(item.Key, caption, item.FieldType, item.ParentLayoutId, item.CodeTypeId, item.References);
                }
                // Positions are recorded before anything is removed, so they are still valid
                // indexes into items when the removal below runs.
                if (hiddenItems.ContainsKey(item.Key))
                {
                    hiddenItems[item.Key] = i;
                }
            }

            if (hiddenItems.Count > 0)
            {
                int[] indexes = new int[hiddenItems.Count];
                int indexCount = 0;
                foreach (KeyValuePair<string, int> hiddenItem in hiddenItems)
                {
                    if (hiddenItem.Value >= 0)
                    {
                        indexes[indexCount] = hiddenItem.Value;
                        indexCount++;
                    }
                }
                // Sorting and removing from the highest index down keeps the lower indexes valid.
                // For example, removing 3 before 7 would shift the old 7 to position 6.
                if (indexCount > 0)
                {
                    Array.Resize(ref indexes, indexCount);
                    Array.Sort(indexes);
                    for (int i = indexes.Length - 1; i >= 0; i--)
                    {
                        items.RemoveAt(indexes[i]);
                    }
                }
            }

            if (sport.GetActiveSkillCount() > 0)
            {
                // Skill slots 0 to 49 are scanned, and inactive slots are skipped. Keys keep the
                // slot number, so an active date picker in slot 4 gives "SkillDate4".
                for (int skillIndex = 0; skillIndex < 50; skillIndex++)
                {
                    if (!sport.GetIsActiveByIndex(skillIndex))
                    {
                        continue;
                    }

                    string key;
                    FenlaNor.AMS.Metadata.FPValueType valueType;
                    int codeTypeId;
                    FenlaNor.AMS.Metadata.PersonFieldIndex fieldIndex;
                    ReportBindingItem[] childItems = null;
                    FenlaNor.AMS.Metadata.FPControlType controlType = sport.GetSkillControlTypeByIndex(skillIndex);

                    if (controlType == FenlaNor.AMS.Metadata.FPControlType.DropDownList || controlType == FenlaNor.AMS.Metadata.FPControlType.RadioButtonList)
                    {
                        key = "SkillValue" + skillIndex.ToString();
                        fieldIndex = FenlaNor.AMS.Metadata.Person.GetSkillCodeValueFieldIndex(skillIndex);
                        valueType = FenlaNor.AMS.Metadata.FPValueType.String;
                        // A person-entity list has no code type. Its children, when wanted, are
                        // the person items built without further person children, which stops
                        // endless recursion.
                        if (sport.GetEntityTypeByIndex(skillIndex) == FenlaNor.AMS.Metadata.EntityType.Person)
                        {
                            codeTypeId = FP.UnknownId;
                            if (includeChildPersonItems)
                            {
                                childItems = GetDataBindingItems_Person(siteParams, sport, false);
                            }
                        }
                        else
                        {
                            // Any other entity uses the sport's code type for this slot, and its
                            // children are the code fields.
                            codeTypeId = (int)sport.GetSkillCodeTypeByIndex(skillIndex);
                            childItems = GetDataBindingItems_Code();
                        }
                    }
                    else if (controlType == FenlaNor.AMS.Metadata.FPControlType.DatePicker)
                    {
                        key = "SkillDate" + skillIndex.ToString();
                        valueType = FenlaNor.AMS.Metadata.FPValueType.Date;
                        codeTypeId = FP.UnknownId;
                        // Date pickers and text-style controls read the skill text field. Only
                        // list controls use the code value field.
                        fieldIndex = FenlaNor.AMS.Metadata.Person.GetSkillTextFieldIndex(skillIndex);
                    }
                    else
                    {
                        key = "SkillText" + skillIndex.ToString();
                        valueType = FenlaNor.AMS.Metadata.FPValueType.String;
                        codeTypeId = FP.UnknownId;
                        fieldIndex = FenlaNor.AMS.Metadata.Person.GetSkillTextFieldIndex(skillIndex);
                    }

                    string skillCaption = sport.GetSkillTextByIndex(skillIndex);
                    // The same Person breakdown reference is given to the skill entry and passed
                    // on to its children. The children are keyed like "SkillValue2.Name" and
                    // captioned with the skill caption plus a space.
                    ReportBindingReference reference = new ReportBindingReference(FenlaNor.AMS.Reporting.ReportBreakdownType.Person, (int)fieldIndex);
                    items.Add(new ReportBindingItem(key, skillCaption, valueType, 0, codeTypeId, reference));
                    if (childItems != null)
                    {
                        AppendChildDataBindingItems(items, childItems, key + ".", skillCaption + " ", reference);
                    }
                }
            }

            return items.ToArray();
        }
    }
}

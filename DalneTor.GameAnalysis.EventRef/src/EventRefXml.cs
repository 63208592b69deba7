/*
 * Reads and writes the eventref XML element. Loading checks its callType, version and secureMode
 * attributes, then builds read-only lists of base filters, description templates and stat levels
 * from its child elements. Stat levels are kept only if their call level mask and platforms match
 * the caller's. With secureMode V1, the element content is decrypted with Security.ClearText and
 * parsed again by a recursive LoadFromXml call, and SaveToXml mirrors this by encrypting an
 * unsecured copy of itself. Base filters and stat levels resolve named base filters through a
 * lookup that only holds the base filters already read, so a referenced filter must come earlier
 * in the element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace DalneTor.GameAnalysis.EventRef
{
	public sealed class EventRefXml
	{
		/// <summary>
		/// Root element name, required on load and written on save.
		/// </summary>
		public const string ElementName = @"eventref";

		private const string _attributeCallType = @"callType";
		private const string _attributeVersion = @"version";
		private const string _attributeSecureMode = @"secureMode";

		/// <summary>
		/// Load accepts versions 1 through this value, and save always writes this value.
		/// </summary>
		private const int _versionCurrent = 1;

		/// <summary>
		/// Shared empty read-only list used as the default and whenever a load finds no items, so
		/// the list fields never hold null.
		/// </summary>
		private static readonly IList<EventRefBaseFilter> _baseFiltersEmpty =
			Array.AsReadOnly<EventRefBaseFilter>(new EventRefBaseFilter[0]);

		private static readonly IList<EventRefDescriptionTemplate> _descriptionTemplatesEmpty =
			Array.AsReadOnly<EventRefDescriptionTemplate>(new EventRefDescriptionTemplate[0]);

		private static readonly IList<EventRefStatLevel> _statLevelsEmpty =
			Array.AsReadOnly<EventRefStatLevel>(new EventRefStatLevel[0]);

		/// <summary>
		/// The level ids for which IsStatTypeLevelId returns true.
		/// </summary>
		private static readonly int[] _statTypeLevelIds =
			new int[]
			{
				(int)EventRefKnownStatLevelId.BallInPlayBrief,
				(int)EventRefKnownStatLevelId.PossessionCycles,
				(int)EventRefKnownStatLevelId.BallInPlayExpanded,
				(int)EventRefKnownStatLevelId.Detailed
			};

		/// <summary>
		/// When non-empty, load rejects any other call type, compared case-insensitively; during a
		/// secure load it is replaced for the nested pass and then restored.
		/// </summary>
		private string _expectedCallType;
		/// <summary>
		/// Set only by the unsecured pass of a load, so a secure load takes it from the decrypted
		/// inner element.
		/// </summary>
		private string _callType;
		private IList<EventRefBaseFilter> _baseFilters = _baseFiltersEmpty;
		private IList<EventRefDescriptionTemplate> _descriptionTemplates = _descriptionTemplatesEmpty;
		private IList<EventRefStatLevel> _statLevels = _statLevelsEmpty;

		/// <summary>
		/// Leaves the expected call type null, so load accepts any non-empty call type.
		/// </summary>
		public EventRefXml() { }

		public EventRefXml(string expectedCallType)
		{
			_expectedCallType = expectedCallType;
		}

		public string CallType
		{
			get { return _callType; }
		}

		public IList<EventRefStatLevel> StatLevels
		{
			get { return _statLevels; }
		}

		/// <summary>
		/// Accepts a reader that is positioned on the eventref element or not yet started. Both the
		/// secure and the unsecured paths leave the reader after the element's end. Stat levels
		/// whose CallLevelMask shares no bit with callLevelMaskToLoad are parsed but dropped. If
		/// platforms is null, no platform filtering is done. allowDebug makes unknown attributes
		/// and child elements throw instead of being ignored.
		/// </summary>
		public void LoadFromXml(
			XmlReader reader,
			CallLevel callLevelMaskToLoad,
			IList<EventRefPlatform> platforms,
			bool allowDebug)
		{
			// A fresh reader reports None, and MoveToContent then skips any declaration or
			// whitespace to reach the root element.
			if (reader.NodeType == XmlNodeType.None)
			{
				reader.Read();
				reader.MoveToContent();
			}

			if ((reader.NodeType != XmlNodeType.Element) || (reader.Name != ElementName))
			{
				throw new InvalidOperationException(
					string.Format("Unexpected node = {0}/{1}", reader.NodeType.ToString(), reader.Name));
			}

			// Invariant culture makes the integer parsing independent of the current locale.
			IFormatProvider formatProvider = System.Globalization.CultureInfo.InvariantCulture;
			string callType = null;
			int version = 0;
			int secureMode = 0;

			// Walks every attribute, and the loop ends when MoveToNextAttribute finds no more.
			if (reader.MoveToFirstAttribute())
			{
				for (;;)
				{
					switch (reader.Name)
					{
						case _attributeCallType: callType = reader.Value; break;
						case _attributeVersion: version = int.Parse(reader.Value, formatProvider); break;
						case _attributeSecureMode: secureMode = int.Parse(reader.Value, formatProvider); break;

						// Schema reference attributes, written by SaveToXml when writeXsdReference
						// is true, are accepted and ignored.
						case @"xmlns:xsi":
						case @"xsi:noNamespaceSchemaLocation":
						{
							break;
						}

						default:
						{
							if (allowDebug)
							{
								throw new InvalidOperationException("Unexpected attribute = " + reader.Name + " on element = " + ElementName);
							}

							break;
						}
					}

					if (!reader.MoveToNextAttribute())
					{
						break;
					}
				}

				// Returns from the attributes to the element, so that IsEmptyElement, Read and
				// ReadInnerXml act on the element itself.
				reader.MoveToElement();
			}

			if (string.IsNullOrEmpty(callType))
			{
				throw new InvalidOperationException(@"Missing/invalid call type");
			}

			if (!string.IsNullOrEmpty(_expectedCallType) &&
				!string.Equals(_expectedCallType, callType, StringComparison.OrdinalIgnoreCase))
			{
				throw new InvalidOperationException(
					string.Format("Call type mismatch ({0}/{1})", _expectedCallType, callType));
			}

			// A missing version attribute leaves 0 and is rejected; with the current value 1,
			// version="2" is rejected as well.
			if ((version < 1) || (version > _versionCurrent))
			{
				throw new InvalidOperationException(string.Format("Missing/invalid version = {0}", version));
			}

			// secure mode = 0 is used in this method but it will be set to 1 if the string has been
			// encrypted. It does look strange but if that is the case the content will be massaged
			// by this method recursively.

			if (secureMode != (int)SecureTextMode.None)
			{
				// The outer call type becomes the expected one, so the decrypted inner element
				// must carry the same call type; the finally block restores the caller's
				// expectation even if the inner load throws.
				if (secureMode == (int)SecureTextMode.V1)
				{
					string previousExpectedCallType = _expectedCallType;
					_expectedCallType = callType;
					// ReadInnerXml returns the element's content and moves the reader past its end
					// tag.
					string xml = Security.ClearText(SecureTextMode.V1, reader.ReadInnerXml());

					using (StringReader stringReader = new StringReader(xml))
					using (XmlReader xmlReader = XmlReader.Create(stringReader))
					{
						try
						{
							LoadFromXml(xmlReader, callLevelMaskToLoad, platforms, allowDebug);
						}
						finally
						{
							_expectedCallType = previousExpectedCallType;
						}
					}
				}
				else
				{
					throw new InvalidOperationException(
						string.Format("Unexpected secure mode = {0}", secureMode));
				}
			}
			else
			{
				_callType = callType;

				// Results are collected locally and assigned to the fields after all children are
				// read; the dictionary maps base filter names case-insensitively to their filters.
				List<EventRefBaseFilter> baseFilters = new List<EventRefBaseFilter>();
				Dictionary<string, EventRefFilter> baseFilterDictionary = new Dictionary<string, EventRefFilter>(StringComparer.OrdinalIgnoreCase);
                List<EventRefDescriptionTemplate> descriptionTemplates = new List<EventRefDescriptionTemplate>();
                List<EventRefStatLevel> statLevels = new List<EventRefStatLevel>();

                if (!reader.IsEmptyElement)
                {
                    // Moves from the eventref start tag to its first child node.
                    reader.Read();

                    // Element cases do not advance the reader themselves, so each child's
                    // LoadFromXml, or Skip, must leave the reader after that child's element, or
                    // this loop would not progress.
                    while (reader.NodeType != XmlNodeType.None && reader.NodeType != XmlNodeType.EndElement)
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            string name = reader.Name;

                            switch (name)
                            {
                                case @"baseFilter":
                                {
                                    EventRefBaseFilter baseFilter = new EventRefBaseFilter();

                                    baseFilter.LoadFromXml(
                                        reader,
                                        allowDebug,
                    name_ => FindBaseFilterByName(name_, baseFilterDictionary));

                                    // Because the dictionary ignores case, the names "Foo" and
                                    // "foo" count as duplicates.
                                    if (FindBaseFilterByName(baseFilter.Name, baseFilterDictionary) != null)
                                    {
                                        throw new InvalidOperationException(string.Format("Duplicate base filter by name = {0}", baseFilter.Name));
                                    }

                                    baseFilters.Add(baseFilter);
                                    // Registers the filter so that base filters and stat levels
                                    // read later can resolve it by name.
                                    baseFilterDictionary.Add(baseFilter.Name, baseFilter.Filter);
                                    break;
                                }

                                case @"descriptionTemplate":
                                {
                                    EventRefDescriptionTemplate descriptionTemplate = new EventRefDescriptionTemplate();
                                    descriptionTemplate.LoadFromXml(reader, allowDebug);
                                    descriptionTemplates.Add(descriptionTemplate);
                                    break;
                                }

                                case @"statLevel":
                                {
                                    EventRefStatLevel statLevel = new EventRefStatLevel();

                                    statLevel.LoadFromXml(
                                        reader,
                                        callLevelMaskToLoad,
                                        allowDebug,
                    name_ => FindBaseFilterByName(name_, baseFilterDictionary));

                                    // Example: with a requested mask that shares no bit with the
                                    // level's CallLevelMask, the AND is None and the level is
                                    // discarded.
                                    if ((callLevelMaskToLoad & statLevel.CallLevelMask) != CallLevel.None)
                                    {
                                        statLevels.Add(statLevel);
                                    }

                                    break;
                                }

                                // Unknown child elements throw when allowDebug is set; otherwise
                                // Skip passes over the element and its whole subtree.
                                default:
                                {
                                    string message = string.Format("Unexpected child element = {0}", name);

                                    if (allowDebug)
                                    {
                                        throw new InvalidOperationException(message);
                                    }

                                    reader.Skip();
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Text, whitespace and comment nodes between children are stepped
                            // over.
                            reader.Read();
                        }
                    }
                }

                // Moves past the end tag, or past the element itself when it is empty.
                reader.Read();

				if (baseFilters.Count > 0)
				{
					_baseFilters = Array.AsReadOnly<EventRefBaseFilter>(baseFilters.ToArray());
				}
				else
				{
					_baseFilters = _baseFiltersEmpty;
				}

				// Each template's stat type codes are compared case-insensitively against those of
				// every earlier template, so a code may belong to only one template.
				if (descriptionTemplates.Count > 0)
				{
					for (int index = 0; index < descriptionTemplates.Count; index += 1)
					{
						string[] templateStatTypes = descriptionTemplates[index].StatTypeCodes;

						for (int previousIndex = 0; previousIndex < index; previousIndex += 1)
						{
							string[] previousTemplateStatTypes = descriptionTemplates[previousIndex].StatTypeCodes;

							foreach (string templateStatType in templateStatTypes)
							{
								if (Array.Exists(
									previousTemplateStatTypes,
									previousTemplateStatType =>
										string.Equals(templateStatType, previousTemplateStatType, StringComparison.OrdinalIgnoreCase)))
								{
									throw new InvalidOperationException(
										string.Format("Duplicate stat type = {0} between description templates", templateStatType));
								}
							}

						}
					}

					_descriptionTemplates = Array.AsReadOnly<EventRefDescriptionTemplate>(descriptionTemplates.ToArray());
				}
				else
				{
					_descriptionTemplates = _descriptionTemplatesEmpty;
				}

				// Duplicates are judged on Id and Applicability together: Id 99 for Source and Id
				// 99 for Outcome are both accepted, but two levels with Id 99 for Source throw.
				// This check runs before platform filtering.
				if (statLevels.Count > 0)
				{
					for (int statLevelIndex = 0; statLevelIndex < statLevels.Count; statLevelIndex += 1)
					{
						int id = statLevels[statLevelIndex].Id;
						EventRefApplicability applicability = statLevels[statLevelIndex].Applicability;

						for (int previousStatLevelIndex = 0; previousStatLevelIndex < statLevelIndex; previousStatLevelIndex += 1)
						{
							if ((id == statLevels[previousStatLevelIndex].Id) &&
								(applicability == statLevels[previousStatLevelIndex].Applicability))
							{
								throw new InvalidOperationException(
									string.Format(
										"Duplicate stat level id = {0} for applicability = {1}",
										id,
										applicability.ToString()));
							}
						}
					}

					List<EventRefStatLevel> platformFilteredStatLevels;

					// A level with null Platforms is kept on every platform. Otherwise, one shared
					// platform is enough: for a caller list [DesktopDesign], a level listing
					// AmsDesign and DesktopDesign is kept, while a level listing only AmsDesign is
					// dropped.
					if (platforms == null)
					{
						platformFilteredStatLevels = statLevels;
					}
					else
					{
						platformFilteredStatLevels = new List<EventRefStatLevel>();

						foreach (EventRefStatLevel statLevel in statLevels)
						{
							bool use;

							if (statLevel.Platforms == null)
							{
								use = true;
							}
							else
							{
								use = false;

								foreach (EventRefPlatform platform in statLevel.Platforms)
								{
									if (platforms.Contains(platform))
									{
										use = true;
										break;
									}
								}
							}

							if (use)
							{
								platformFilteredStatLevels.Add(statLevel);
							}
						}
					}

					_statLevels = Array.AsReadOnly<EventRefStatLevel>(platformFilteredStatLevels.ToArray());
				}
				else
				{
					_statLevels = _statLevelsEmpty;
				}
			}
		}

		/// <summary>
		/// TryGetValue leaves the filter at its default when the name is absent, so unknown names
		/// give null.
		/// </summary>
		private static EventRefFilter FindBaseFilterByName(
			string name, Dictionary<string, EventRefFilter> baseFilterDictionary)
		{
			EventRefFilter filter;
			baseFilterDictionary.TryGetValue(name, out filter);
			return filter;
		}

		/// <summary>
		/// Writes base filters, then description templates, then stat levels, so that base filters
		/// come before the stat levels that reference them when the output is loaded again. The
		/// version written is always the current one. Any secureMode other than None or V1 throws.
		/// </summary>
		public void SaveToXml(XmlWriter writer, int secureMode, bool writeXsdReference)
		{
			IFormatProvider formatProvider = System.Globalization.CultureInfo.InvariantCulture;
			writer.WriteStartElement(ElementName);

			if (writeXsdReference)
			{
				// Declares the xsi prefix, so that the following schema location attribute can use
				// it.
				writer.WriteAttributeString(@"xmlns", @"xsi", null, @"http://www.w3.org/2001/XMLSchema-instance");
				writer.WriteAttributeString(@"xsi", @"noNamespaceSchemaLocation", null, @"eventref.xsd");
			}

			writer.WriteAttributeString(_attributeCallType, _callType);
			writer.WriteAttributeString(_attributeVersion, _versionCurrent.ToString(formatProvider));

			if (secureMode != (int)SecureTextMode.None)
			{
				if (secureMode == (int)SecureTextMode.V1)
				{
					// Only the secure form writes the secureMode attribute, so an unsecured
					// element omits it and reads back as 0.
					writer.WriteAttributeString(_attributeSecureMode, secureMode.ToString(formatProvider));

					// The nested call writes an unsecured copy without a schema reference. The
					// using block disposes, and so flushes, the inner writer before the string is
					// read.
					StringWriter stringWriter = new StringWriter();

					using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter))
					{
						SaveToXml(xmlWriter, (int)SecureTextMode.None, false);
					}

					// Writes the secured text as the element's content, which the load side reads
					// back with ReadInnerXml.
					writer.WriteValue(Security.SecureText(SecureTextMode.V1, stringWriter.ToString()));
				}
				else
				{
					string message = string.Format("Unexpected secure mode = {0}", secureMode);
					throw new ArgumentOutOfRangeException(_attributeSecureMode, message);
				}
			}
			else
			{
				foreach (EventRefBaseFilter baseFilter in _baseFilters)
				{
					baseFilter.SaveToXml(writer);
				}

				foreach (EventRefDescriptionTemplate descriptionTemplate in _descriptionTemplates)
				{
					descriptionTemplate.SaveToXml(writer);
				}

				foreach (EventRefStatLevel statLevel in _statLevels)
				{
					statLevel.SaveToXml(writer);
				}
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Example: 97 returns true and 9100 returns false.
		/// </summary>
		public static bool IsStatTypeLevelId(int levelId)
		{
			return (Array.IndexOf(_statTypeLevelIds, levelId) >= 0);
		}

		/// <summary>
		/// Searches only the stat levels kept by the last load and returns the first with a
		/// matching Id, whatever its Applicability. If none is found, it throws when mustBeFound is
		/// set and returns null otherwise.
		/// </summary>
		public EventRefStatLevel FindStatLevel(int statLevelId, bool mustBeFound)
		{
			foreach (EventRefStatLevel statLevel in _statLevels)
			{
				if (statLevel.Id == statLevelId)
				{
					return statLevel;
				}
			}

			if (mustBeFound)
			{
				string message = string.Format("Missing stat level = {0}", statLevelId);
				throw new ArgumentOutOfRangeException(@"statLevelId", message);
			}

			return null;
		}

		/// <summary>
		/// Returns a new case-sensitive map from each stat type code to its template text. Add
		/// throws if a code repeats, and load already rejects codes repeated across different
		/// templates.
		/// </summary>
		public Dictionary<string, string> GetStatTypeCodeToDescriptionTemplate()
		{
			Dictionary<string, string> statTypeCodeToDescriptionTemplate = new Dictionary<string, string>();

			foreach (EventRefDescriptionTemplate descriptionTemplate in _descriptionTemplates)
			{
				foreach (string statTypeCode in descriptionTemplate.StatTypeCodes)
				{
					statTypeCodeToDescriptionTemplate.Add(statTypeCode, descriptionTemplate.Template);
				}
			}

			return statTypeCodeToDescriptionTemplate;
		}
	}
}

/*
 * Describes a data source by id, display name and a list of breakdowns, and serializes it in two
 * forms. The standalone form carries version, id and display name attributes, which are checked
 * when read. The embedded form, used inside expressions and by the string helpers, carries only
 * the breakdown children. IndexInParent and Children are never written and a copy resets them, so
 * they hold only in-memory links. Reading rejects two breakdowns of the same type.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Globalization;

namespace FenlaNor.AMS.Reporting {
	public sealed class ReportDataSource {
		public const string ElementName = "dataSource";
		private const string _attributeVersion = "version";
		private const string _attributeId = "id";
		private const string _attributeDisplayName = "displayName";
		private const string _childBreakdown = "breakdown";
		private const int _versionLatest = 1;

		public int Id;
		public string DisplayName = "";
		public ReportBreakdown[] Breakdowns = new ReportBreakdown[0];

		public static ReportDataSource CreateDefault() {
			return new ReportDataSource();
		}

		public static ReportDataSource CreateCopy(ReportDataSource from) {
			ReportDataSource to = new ReportDataSource();
			CloneMembers(from, to);
			return to;
		}

		/// <summary>
		/// A newly created reader starts at None; reading once and moving to content puts it on the
		/// root element, so the constructor's element check can pass.
		/// </summary>
		public static ReportDataSource CreateFromXml(XmlReader reader, bool isStandalone) {
			if (reader.NodeType == XmlNodeType.None) {
				reader.Read();
				reader.MoveToContent();
			}
			return new ReportDataSource(reader, isStandalone);
		}

		/// <summary>
		/// Left out of XML and reset by copies; -1 marks no parent position.
		/// </summary>
		public int IndexInParent = -1;
		public ReportDataSource[] Children = new ReportDataSource[0];

		private ReportDataSource() {
		}

		private ReportDataSource(XmlReader reader, bool isStandalone) {
			if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName) throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);
			IFormatProvider formatProvider = CultureInfo.InvariantCulture;
			int version = 0;
			int id = 0;
			string displayName = "";
			if (reader.MoveToFirstAttribute())
				do {
					switch (reader.Name) {
						case _attributeVersion: version = int.Parse(reader.Value, formatProvider); break;
						case _attributeId: id = int.Parse(reader.Value, formatProvider); break;
						case _attributeDisplayName: displayName = reader.Value; break;
					}
				} while (reader.MoveToNextAttribute());
			reader.MoveToElement();
			// Only the standalone form is checked: the version must equal _versionLatest, the id
			// must be positive and the display name non-empty. Embedded XML read here keeps Id 0
			// and an empty name unless those attributes are present.
			if (isStandalone) {
				if (version != _versionLatest) throw new InvalidOperationException(string.Format("Unexpected {0} = {1}", _attributeVersion, version));
				if (id <= 0) throw new InvalidOperationException(string.Format("Missing/invalid {0} = {1}", _attributeId, id));
				if (string.IsNullOrEmpty(displayName)) throw new InvalidOperationException(string.Format("Missing/invalid {0} = {1}", _attributeDisplayName, displayName));
			}
			Id = id;
			DisplayName = displayName;
			Breakdowns = null;
			int breakdownsCount = 0;
			if (!reader.IsEmptyElement) {
				reader.Read();
				while (reader.NodeType != XmlNodeType.None && reader.NodeType != XmlNodeType.EndElement) {
					switch (reader.NodeType) {
						case XmlNodeType.Element: {
								if (reader.Name == _childBreakdown) {
									// Grows by doubling from an initial four slots: a fifth
									// breakdown resizes 4 to 8, a ninth 8 to 16. breakdownsCount
									// holds the real count.
									if (Breakdowns == null) Breakdowns = new ReportBreakdown[4];
									else if (Breakdowns.Length <= breakdownsCount) Array.Resize(ref Breakdowns, 2 * breakdownsCount);
									Breakdowns[breakdownsCount] = ReportBreakdown.CreateFromXml(reader);
									++breakdownsCount;
								} else {
									reader.Skip();
								}
								break;
							}
						default:
							reader.Skip();
							break;
					}
				}
			}
			reader.Read();
			// Trims the array to the real count. With no breakdowns the field is still null here,
			// and Array.Resize then creates an empty array, so Breakdowns is never null after
			// reading.
			Array.Resize(ref Breakdowns, breakdownsCount);
			// Compares every pair of breakdowns; two with the same Type throw even when their
			// other settings differ.
			for (int b1 = 0; b1 < Breakdowns.Length; ++b1)
				for (int b2 = b1 + 1; b2 < Breakdowns.Length; ++b2)
					if (Breakdowns[b1].Type == Breakdowns[b2].Type) throw new InvalidOperationException("Duplicate " + Breakdowns[b1].Type.ToString() + " breakdown");
		}

		public void WriteXml(XmlWriter writer, bool isStandalone) {
			IFormatProvider formatProvider = CultureInfo.InvariantCulture;
			writer.WriteStartElement(ElementName);
			if (isStandalone) {
				writer.WriteAttributeString(_attributeVersion, _versionLatest.ToString(formatProvider));
				writer.WriteAttributeString(_attributeId, Id.ToString(formatProvider));
				writer.WriteAttributeString(_attributeDisplayName, DisplayName);
			}
			if (Breakdowns != null) {
				for (int b = 0; b < Breakdowns.Length; ++b)
					Breakdowns[b].WriteXml(writer);
			}
			writer.WriteEndElement();
		}

		public static ReportDataSource DeserializeFromXml(string xml) {
			// Null or empty input gives null, just as SerializeToXml gives null for a null source.
			if (string.IsNullOrEmpty(xml)) return null;
			using (XmlReader reader = XmlReader.Create(new StringReader(xml))) {
				if (reader.NodeType == XmlNodeType.None) {
					reader.Read();
					reader.MoveToContent();
				}
				return ReportDataSource.CreateFromXml(reader, false);
			}
		}

		public static string SerializeToXml(ReportDataSource dataSource) {
			if (dataSource == null) return null;
			using (MemoryStream memoryStream = new MemoryStream()) {
				// UTF-8 without a byte order mark, so the decoded string does not start with a BOM
				// character.
				Encoding encoding = new UTF8Encoding(false);
				using (XmlWriter writer = XmlWriter.Create(memoryStream, new XmlWriterSettings { Encoding = encoding })) {
					writer.WriteStartDocument();
					// Uses the embedded form, so Id and DisplayName are not kept in the string.
					dataSource.WriteXml(writer, false);
					writer.WriteEndDocument();
				}
				byte[] buf = memoryStream.ToArray();
				return encoding.GetString(buf, 0, buf.Length);
			}
		}

		public ReportDataSource Clone() {
			return CreateCopy(this);
		}

		private static void CloneMembers(ReportDataSource from, ReportDataSource to) {
			to.Id = from.Id;
			to.DisplayName = from.DisplayName;
			to.Breakdowns = CloneBreakdowns(from.Breakdowns);
			// A copy is detached from any parent tree.
			to.IndexInParent = -1;
			to.Children = new ReportDataSource[0];
		}

		/// <summary>
		/// A null array stays null and null entries stay null; every other entry is cloned.
		/// </summary>
		private static ReportBreakdown[] CloneBreakdowns(ReportBreakdown[] from) {
			if (from == null) return null;
			ReportBreakdown[] to = new ReportBreakdown[from.Length];
			for (int i = 0; i < from.Length; ++i)
				to[i] = from[i] == null ? null : from[i].Clone();
			return to;
		}
	}
}

// Stand-in for the ERP host: fills ((View.Field)) placeholders of an email template from a graph. Not the host's code.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace PX.Data.Wiki.Parser
{
	public class PXTemplateContentParser
	{
		public static PXTemplateContentParser Instance { get; } = new PXTemplateContentParser();

		static readonly Regex Placeholder = new Regex(@"\(\(\s*([\w]+)\.([\w]+)\s*\)\)");

		/// <summary>
		/// Replaces each ((Name.Field)) with the field's value: Name is a view of the graph (its first
		/// row is read) or the entity type's name (the current row of its cache). A placeholder that
		/// names neither stays as it is; an empty value gives an empty string.
		/// </summary>
		public string Process(string text, PXGraph graph, Type entityType, Guid? noteId)
		{
			if (string.IsNullOrEmpty(text)) return text;
			return Placeholder.Replace(text, m =>
			{
				string source = m.Groups[1].Value, field = m.Groups[2].Value;
				PXCache cache;
				object row;
				if (graph.Views.TryGetValue(source, out PXView view))
				{
					cache = view.Cache;
					var rows = view.SelectMulti();
					row = rows.Count > 0 ? rows[0] : null;
					if (row is PXResult res) row = res[view.GetItemType()];
				}
				else if (entityType != null && string.Equals(source, entityType.Name, StringComparison.OrdinalIgnoreCase))
				{
					cache = graph.Caches[entityType];
					row = cache.Current;
				}
				else return m.Value;
				return Format(row == null ? null : cache.GetValue(row, field));
			});
		}

		static string Format(object value)
		{
			switch (value)
			{
				case null: return "";
				case DateTime d: return d.TimeOfDay == TimeSpan.Zero ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : d.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
				case decimal n: return n.ToString("0.00", CultureInfo.InvariantCulture);
				default: return Convert.ToString(value, CultureInfo.InvariantCulture);
			}
		}
	}
}

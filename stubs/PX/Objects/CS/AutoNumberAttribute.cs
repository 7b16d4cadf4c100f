// Stand-in for the ERP host: document numbers drawn from the saved numbering sequences. Not the host's code.
using System;
using System.Globalization;
using PX.Data;

namespace PX.Objects.CS
{
	/// <summary>
	/// Numbers a document key from a Numbering: the numbering ID is read from the setup field, the
	/// sequence is the one effective on the document's date. A new row shows the numbering's
	/// placeholder; when it is saved with the key empty or still the placeholder, the next number
	/// of the sequence is drawn and the sequence's LastNbr is saved. With manual numbering the
	/// typed key is kept.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
	public class AutoNumberAttribute : PXEventSubscriberAttribute, IPXFieldDefaultingSubscriber, IPXRowPersistingSubscriber
	{
		const string DefaultSymbol = "<NEW>";
		readonly Type _setupField;
		readonly Type _dateField;

		public AutoNumberAttribute(Type setupField, Type dateField)
		{
			_setupField = setupField;
			_dateField = dateField;
		}

		public virtual void FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e)
		{
			Numbering numbering = GetNumbering(sender);
			if (numbering?.UserNumbering != true) e.NewValue = numbering?.NewSymbol ?? DefaultSymbol;
		}

		public virtual void RowPersisting(PXCache sender, PXRowPersistingEventArgs e)
		{
			if (e.Operation != PXDBOperation.Insert) return;
			string value = (sender.GetValue(e.Row, _FieldName) as string)?.Trim();
			string numberingID = GetNumberingID(sender);
			if (string.IsNullOrEmpty(numberingID))
				throw new PXException("No numbering sequence is specified in {0}.", _setupField.DeclaringType.Name + "." + _setupField.Name);
			Numbering numbering = GetNumbering(sender, numberingID);
			if (numbering == null)
				throw new PXException("The numbering sequence '{0}' cannot be found.", numberingID);
			bool placeholder = string.IsNullOrEmpty(value) || value == (numbering.NewSymbol ?? DefaultSymbol).Trim();
			if (numbering.UserNumbering == true)
			{
				if (placeholder) throw new PXException("The numbering sequence '{0}' is manual: a number must be entered.", numberingID);
				return;
			}
			if (!placeholder) return;

			DateTime date = (_dateField == null ? null : sender.GetValue(e.Row, _dateField.Name) as DateTime?)
				?? sender.Graph.Accessinfo?.BusinessDate ?? DateTime.Today;
			sender.SetValue(e.Row, _FieldName, NextNumber(numberingID, date));
		}

		/// <summary>Draws the next number of the sequence effective on the date and saves it as LastNbr.</summary>
		static string NextNumber(string numberingID, DateTime date)
		{
			NumberingMaint graph = PXGraph.CreateInstance<NumberingMaint>();
			NumberingSequence seq = PXSelect<NumberingSequence,
				Where<NumberingSequence.numberingID, Equal<Required<NumberingSequence.numberingID>>,
					And<NumberingSequence.startDate, LessEqual<Required<NumberingSequence.startDate>>>>,
				OrderBy<Desc<NumberingSequence.startDate>>>.Select(graph, numberingID, date.Date);
			if (seq == null)
				throw new PXException("The numbering sequence '{0}' has no sequence effective on {1:d}.", numberingID, date);

			string next = string.IsNullOrEmpty(seq.LastNbr) ? seq.StartNbr : Increment(seq.LastNbr, seq.NbrStep ?? 1);
			if (next == null || string.CompareOrdinal(next, seq.EndNbr) > 0 || next.Length != (seq.EndNbr ?? next).Length)
				throw new PXException("The numbering sequence '{0}' has run out of numbers.", numberingID);

			seq.LastNbr = next;
			graph.Sequence.Update(seq);
			graph.Persist();
			return next;
		}

		/// <summary>Adds the step to the trailing digits, keeping the prefix and width ("COL000009" + 1 = "COL000010"); null on overflow.</summary>
		static string Increment(string number, int step)
		{
			int i = number.Length;
			while (i > 0 && char.IsDigit(number[i - 1])) i--;
			string digits = number.Substring(i);
			if (digits.Length == 0) return null;
			string n = (long.Parse(digits, CultureInfo.InvariantCulture) + step).ToString(CultureInfo.InvariantCulture).PadLeft(digits.Length, '0');
			return n.Length > digits.Length ? null : number.Substring(0, i) + n;
		}

		Numbering GetNumbering(PXCache sender) => GetNumbering(sender, GetNumberingID(sender));

		static Numbering GetNumbering(PXCache sender, string numberingID)
		{
			if (numberingID == null) return null;
			return PXSelectReadonly<Numbering, Where<Numbering.numberingID, Equal<Required<Numbering.numberingID>>>>.Select(sender.Graph, numberingID);
		}

		/// <summary>The numbering ID held by the setup field: from the setup cache's current row, else from the saved setup row.</summary>
		string GetNumberingID(PXCache sender)
		{
			Type setupType = BqlCommand.GetItemType(_setupField);
			PXCache setupCache = sender.Graph.Caches[setupType];
			object setup = setupCache.Current
				?? new PXView(sender.Graph, true, BqlCommand.CreateInstance(typeof(Select<>).MakeGenericType(setupType))).SelectSingle();
			if (setup is PXResult res) setup = res[setupType];
			return (setup == null ? null : setupCache.GetValue(setup, _setupField.Name) as string)?.Trim();
		}
	}
}

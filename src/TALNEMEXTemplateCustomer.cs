/*
 * Builds a customer screen whose late-invoice views each return one in-memory row that summarises
 * a customer's open receivables as HTML text blocks. Each view delegate picks a due-date range
 * from the setup day counts and calls GetInvoiceTemplate or GetCreditMemosTemplate to gather
 * matching open documents. The documents belong either to the current customer alone or to it and
 * its child accounts. SetTemplateValues then copies the gathered blocks into the row. The all-late
 * and credit-memo views also attach a formatted full balance, and the all-late views a past-due
 * balance. Every view draws its customers from Customer.Current, so each one depends on a current
 * customer record being set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects;
using PX.Objects.AR;
using PX.Objects.AR.MigrationMode;
using PX.Objects.CA;
using PX.Objects.CM.Extensions;
using PX.Objects.CM;
using PX.Objects.CS;
using PX.Objects.GL;
using PX.Objects.PM;
using PX.Objects.CT;

namespace Alvinix.CM
	{
	/// <summary>
	/// Declaring Customer as the primary DAC of PXGraph&lt;TGraph, TPrimary&gt; gives the screen
	/// the standard save, cancel and record navigation actions for customers.
	/// </summary>
	public class TALNEMEXTemplateCustomer : PXGraph<TALNEMEXTemplateCustomer, Customer>
		{
		#region Selects
		/// <summary>
		/// Returns the current customer itself, through the Or branch, plus every customer whose
		/// parent account is the current one. Only direct children match, because the test compares
		/// parentBAccountID with the current ID alone.
		/// </summary>
		public PXSelect<Customer,
					Where<Customer.parentBAccountID, Equal<Current<Customer.bAccountID>>,
					Or<Customer.bAccountID, Equal<Current<Customer.bAccountID>>>>> CustomerChildren;
		/// <summary>
		/// Returns only the current customer; the helpers use it as the customer set when children
		/// are excluded.
		/// </summary>
		public PXSelect<Customer, Where<Customer.bAccountID,
			Equal<Current<Customer.bAccountID>>>> CustomerSelected;
		[PXViewName("Customer")]
		public PXSelect<Customer> Customers;

		/// <summary>
		/// Supplies the Aging1 to Aging4 and UpcomingDays values, which the bucket delegates read
		/// as day counts relative to today.
		/// </summary>
		public PXSetup<TALNEMEXSetup> SetupRecord;

		/// <summary>
		/// PXVirtualDAC keeps these rows out of the database. Each view is filled by the delegate
		/// whose name matches the view's name with a lowercase first letter, and the rows are
		/// rebuilt whenever the view is selected.
		/// </summary>
		[PXVirtualDAC]
		[PXViewName("All Late Invcs")]
		public PXSelect<TALNEMEXLateDocs> AllLateInvcs;
		[PXVirtualDAC]
		[PXViewName("Invoices 0 - 1st Bucket")]
		public PXSelect<TALNEMEXLateDocs> LateInvcs0to1st;
		[PXVirtualDAC]
		[PXViewName("Invoices between 1st-2nd Bucket")]
		public PXSelect<TALNEMEXLateDocs> LateInvcs1stto2nd;
		[PXVirtualDAC]
		[PXViewName("Invoices between 2nd-3rd Bucket")]
		public PXSelect<TALNEMEXLateDocs> LateInvcs2ndto3rd;
		[PXVirtualDAC]
		[PXViewName("Invoices between 3rd-4th Bucket")]
		public PXSelect<TALNEMEXLateDocs> LateInvcs3rdto4th;
		[PXVirtualDAC]
		[PXViewName("Invoices beyond 4th Bucket")]
		public PXSelect<TALNEMEXLateDocs> LateInvcsGreater4th;
		[PXVirtualDAC]
		[PXViewName("Upcoming Invoices")]
		public PXSelect<TALNEMEXLateDocs> UpcomingInvoices;
		[PXVirtualDAC]
		[PXViewName("(Includes Children) All Late Invcs")]
		public PXSelect<TALNEMEXLateDocs> AllLateInvcsWithChildren;
		[PXVirtualDAC]
		[PXViewName("(Includes Children) Invoices 0 - 1st Bucket")]
		public PXSelect<TALNEMEXLateDocs> LateInvcs0to1stWithChildren;
		[PXVirtualDAC]
		[PXViewName("(Includes Children) Invoices between 1st-2nd Bucket")]
		public PXSelect<TALNEMEXLateDocs> LateInvcs1stto2ndWithChildren;
		[PXVirtualDAC]
		[PXViewName("(Includes Children) Invoices between 2nd-3rd Bucket")]
		public PXSelect<TALNEMEXLateDocs> LateInvcs2ndto3rdWithChildren;
		[PXVirtualDAC]
		[PXViewName("(Includes Children) Invoices between 3rd-4th Bucket")]
		public PXSelect<TALNEMEXLateDocs> LateInvcs3rdTo4thWithChildren;
		[PXVirtualDAC]
		[PXViewName("(Includes Children) Invoices beyond 4th Bucket")]
		public PXSelect<TALNEMEXLateDocs> LateInvcsGreater4thWithChildren;
		[PXVirtualDAC]
		[PXViewName("(Includes Children) Upcoming Invoices")]
		public PXSelect<TALNEMEXLateDocs> UpcomingInvoicesWithChildren;
		[PXVirtualDAC]
		[PXViewName("Open Credit Memos")]
		public PXSelect<TALNEMEXLateDocs> OpenCreditMemos;
		[PXVirtualDAC]
		[PXViewName("(Includes Children) Open Credit Memos")]
		public PXSelect<TALNEMEXLateDocs> OpenCreditMemosWithChildren;
		#endregion
		#region methods
		/// <summary>
		/// With DateTime.MinValue as the lower bound and today as the exclusive upper bound, this
		/// takes every open invoice due before today. The row also carries the past-due and full
		/// balances for the current customer alone.
		/// </summary>
		protected virtual IEnumerable allLateInvcs()
			{
			var result = new List<TALNEMEXLateDocs>();
			TALNEMEXLateDocs myRow = new TALNEMEXLateDocs();
			var invoiceTemplate = GetInvoiceTemplate(false, DateTime.MinValue, DateTime.Today);
			SetTemplateValues(ref myRow, invoiceTemplate);
			myRow.PastDueBalance = GetPastDueBalance(false);
			myRow.FullCustomerBalance = GetDocumentBalance(false);
			result.Add(myRow);
			return result;
			}

		protected virtual IEnumerable lateInvcs0to1st()
			{
			var result = new List<TALNEMEXLateDocs>();
			TALNEMEXLateDocs myRow = new TALNEMEXLateDocs();
			// The setup aging values are nullable. The (int) cast throws if one is not set, so
			// every bucket view requires the setup record to be filled in. With Aging1 = 30 this
			// bucket takes invoices 1 to 30 days past due.
			DateTime aging1date = System.DateTime.Today.AddDays(-(int)SetupRecord.Current.Aging1);
			var invoiceTemplate = GetInvoiceTemplate(false, aging1date, DateTime.Today);
			SetTemplateValues(ref myRow, invoiceTemplate);
			result.Add(myRow);
			return result;
			}
		protected virtual IEnumerable lateInvcs1stto2nd()
			{
			var result = new List<TALNEMEXLateDocs>();
			TALNEMEXLateDocs myRow = new TALNEMEXLateDocs();
			// With Aging1 = 30 and Aging2 = 60, this takes invoices more than 30 and up to 60
			// days past due. The older date is the lower bound, so it is passed first.
			DateTime aging1date = System.DateTime.Today.AddDays(-(int)SetupRecord.Current.Aging1);
			DateTime aging2date = System.DateTime.Today.AddDays(-(int)SetupRecord.Current.Aging2);
			var invoiceTemplate = GetInvoiceTemplate(false, aging2date, aging1date);
			SetTemplateValues(ref myRow, invoiceTemplate);
			result.Add(myRow);
			return result;
			}

		/// <summary>
		/// Follows the same pattern with Aging2 and Aging3. The buckets tile without gaps or
		/// overlap only when Aging1 &lt; Aging2 &lt; Aging3 &lt; Aging4. If Aging3 were smaller
		/// than Aging2, the lower bound would be later than the upper bound and the bucket would
		/// come out empty.
		/// </summary>
		protected virtual IEnumerable lateInvcs2ndto3rd()
			{
			var result = new List<TALNEMEXLateDocs>();
			TALNEMEXLateDocs myRow = new TALNEMEXLateDocs();
			DateTime aging2date = System.DateTime.Today.AddDays(-(int)SetupRecord.Current.Aging2);
			DateTime aging3date = System.DateTime.Today.AddDays(-(int)SetupRecord.Current.Aging3);
			var invoiceTemplate = GetInvoiceTemplate(false, aging3date, aging2date);
			SetTemplateValues(ref myRow, invoiceTemplate);
			result.Add(myRow);
			return result;
			}

		/// <summary>
		/// With Aging3 = 90 and Aging4 = 120, this takes invoices due on or after today minus 120
		/// days and before today minus 90 days, so they are more than 90 and up to 120 days past
		/// due.
		/// </summary>
		protected virtual IEnumerable lateInvcs3rdto4th()
			{
			var result = new List<TALNEMEXLateDocs>();
			TALNEMEXLateDocs myRow = new TALNEMEXLateDocs();
			DateTime aging3date = System.DateTime.Today.AddDays(-(int)SetupRecord.Current.Aging3);
			DateTime aging4date = System.DateTime.Today.AddDays(-(int)SetupRecord.Current.Aging4);
			var invoiceTemplate = GetInvoiceTemplate(false, aging4date, aging3date);
			SetTemplateValues(ref myRow, invoiceTemplate);
			result.Add(myRow);
			return result;
			}

		/// <summary>
		/// The upper bound is exclusive and the lower bound is DateTime.MinValue. With Aging4 =
		/// 120, this takes every open invoice due more than 120 days ago.
		/// </summary>
		protected virtual IEnumerable lateInvcsGreater4th()
			{
			var result = new List<TALNEMEXLateDocs>();
			TALNEMEXLateDocs myRow = new TALNEMEXLateDocs();
			DateTime aging4date = System.DateTime.Today.AddDays(-(int)SetupRecord.Current.Aging4);
			var invoiceTemplate = GetInvoiceTemplate(false, DateTime.MinValue, aging4date);
			SetTemplateValues(ref myRow, invoiceTemplate);
			result.Add(myRow);
			return result;
			}

		protected virtual IEnumerable upcomingInvoices()
			{
			var result = new List<TALNEMEXLateDocs>();
			TALNEMEXLateDocs myRow = new TALNEMEXLateDocs();
			// With UpcomingDays = 14 this takes invoices due from today to 13 days from now.
			DateTime futureDate = System.DateTime.Today.AddDays((int)SetupRecord.Current.UpcomingDays);
			var invoiceTemplate = GetInvoiceTemplate(false, System.DateTime.Today, futureDate);
			SetTemplateValues(ref myRow, invoiceTemplate);
			result.Add(myRow);
			return result;
			}

		/// <summary>
		/// The WithChildren delegates repeat the ranges of their single-customer counterparts with
		/// includeChildren set to true. The documents of the parent and its direct children are
		/// pooled into the one returned row, and the balances are summed over the same set of
		/// customers.
		/// </summary>
		protected virtual IEnumerable allLateInvcsWithChildren()
			{
			var result = new List<TALNEMEXLateDocs>();
			TALNEMEXLateDocs myRow = new TALNEMEXLateDocs();
			var invoiceTemplate = GetInvoiceTemplate(true,  DateTime.MinValue, DateTime.Today);
			SetTemplateValues(ref myRow, invoiceTemplate);
			myRow.FullCustomerBalance = GetDocumentBalance(true);
			myRow.PastDueBalance = GetPastDueBalance(true);
			result.Add(myRow);
			return result;
			}

		protected virtual IEnumerable lateInvcs0to1stWithChildren()
			{
			var result = new List<TALNEMEXLateDocs>();
			TALNEMEXLateDocs myRow = new TALNEMEXLateDocs();
			DateTime aging1date = System.DateTime.Today.AddDays(-(int)SetupRecord.Current.Aging1);
			var invoiceTemplate = GetInvoiceTemplate(true, aging1date, DateTime.Today);
			SetTemplateValues(ref myRow, invoiceTemplate);
			result.Add(myRow);
			return result;
			}
		protected virtual IEnumerable lateInvcs1stto2ndWithChildren()
			{
			var result = new List<TALNEMEXLateDocs>();
			TALNEMEXLateDocs myRow = new TALNEMEXLateDocs();
			DateTime aging1date = System.DateTime.Today.AddDays(-(int)SetupRecord.Current.Aging1);
			DateTime aging2date = System.DateTime.Today.AddDays(-(int)SetupRecord.Current.Aging2);
			var invoiceTemplate = GetInvoiceTemplate(true, aging2date, aging1date);
			SetTemplateValues(ref myRow, invoiceTemplate);
			result.Add(myRow);
			return result;
			}

		protected virtual IEnumerable lateInvcs2ndto3rdWithChildren()
			{
			var result = new List<TALNEMEXLateDocs>();
			TALNEMEXLateDocs myRow = new TALNEMEXLateDocs();
			DateTime aging2date = System.DateTime.Today.AddDays(-(int)SetupRecord.Current.Aging2);
			DateTime aging3date = System.DateTime.Today.AddDays(-(int)SetupRecord.Current.Aging3);
			var invoiceTemplate = GetInvoiceTemplate(true, aging3date, aging2date);
			SetTemplateValues(ref myRow, invoiceTemplate);
			result.Add(myRow);
			return result;
			}

		protected virtual IEnumerable lateInvcs3rdTo4thWithChildren()
			{
			var result = new List<TALNEMEXLateDocs>();
			TALNEMEXLateDocs myRow = new TALNEMEXLateDocs();
			DateTime aging3date = System.DateTime.Today.AddDays(-(int)SetupRecord.Current.Aging3);
			DateTime aging4date = System.DateTime.Today.AddDays(-(int)SetupRecord.Current.Aging4);
			var invoiceTemplate = GetInvoiceTemplate(true, aging4date, aging3date);
			SetTemplateValues(ref myRow, invoiceTemplate);
			result.Add(myRow);
			return result;
			}

		protected virtual IEnumerable lateInvcsGreater4thWithChildren()
			{
			var result = new List<TALNEMEXLateDocs>();
			TALNEMEXLateDocs myRow = new TALNEMEXLateDocs();
			DateTime aging4date = System.DateTime.Today.AddDays(-(int)SetupRecord.Current.Aging4);
			var invoiceTemplate = GetInvoiceTemplate(true, DateTime.MinValue, aging4date);
			SetTemplateValues(ref myRow, invoiceTemplate);
			result.Add(myRow);
			return result;
			}

		protected virtual IEnumerable upcomingInvoicesWithChildren()
			{
			var result = new List<TALNEMEXLateDocs>();
			TALNEMEXLateDocs myRow = new TALNEMEXLateDocs();
			// Matches upcomingInvoices, but gathers invoices from the customer and its direct
			// children.
			DateTime futureDate = System.DateTime.Today.AddDays((int)SetupRecord.Current.UpcomingDays);
			var invoiceTemplate = GetInvoiceTemplate(true, System.DateTime.Today, futureDate);
			SetTemplateValues(ref myRow, invoiceTemplate);
			result.Add(myRow);
			return result;
			}

		/// <summary>
		/// Credit memos take no date range. The row gets the full customer balance but no past-due
		/// balance, so PastDueBalance stays unset.
		/// </summary>
		protected virtual IEnumerable openCreditMemos()
			{
			var result = new List<TALNEMEXLateDocs>();
			TALNEMEXLateDocs myRow = new TALNEMEXLateDocs();
			var invoiceTemplate = GetCreditMemosTemplate(false);
			SetTemplateValues(ref myRow, invoiceTemplate);
			myRow.FullCustomerBalance = GetDocumentBalance(false);
			result.Add(myRow);
			return result;
			}

		protected virtual IEnumerable openCreditMemosWithChildren()
			{
			var result = new List<TALNEMEXLateDocs>();
			TALNEMEXLateDocs myRow = new TALNEMEXLateDocs();
			var invoiceTemplate = GetCreditMemosTemplate(true);
			SetTemplateValues(ref myRow, invoiceTemplate);
			myRow.FullCustomerBalance = GetDocumentBalance(true);
			result.Add(myRow);
			return result;
			}
		#endregion
		#region event handlers

		/// <summary>
		/// The handler name binds it to the FieldUpdated event of Customer.AcctCD. Assigning the
		/// Select result to Current re-runs the allLateInvcs delegate and makes its single row
		/// current.
		/// </summary>
		public virtual void Customer_AcctCD_FieldUpdated(PXCache sender, PXFieldUpdatedEventArgs e)
			{
			// With no customer row there is nothing to summarise.
			if (e.Row == null) return;
			// Get the Late invoice List of Docs and work off them...
			AllLateInvcs.Current = AllLateInvcs.Select();
          }
        #endregion
        #region helpers
        /// <summary>
        /// Accumulates one string per output column. Each document appends one line ending in
        /// "&lt;br/&gt;" to every field, so the nth line of each field describes the same document
        /// and the columns stay aligned when rendered.
        /// </summary>
        public class InvoiceTemplate
			{
			public string myLateDocs;
			public string myRefnbr;
			public string myDueDate;
			public string myDocBal;
			public string myCuryDocBal;
			public string myOrigDocAmt;
			public string myCuryOrigDocAmt;
			public string myCuryID;
			public string myBranchID;
			public string myPastDue;
			public string myDaysOld;
			public string myDescr;
			public string myStatus;
			public string myProjectID;
			public string myCustomerOrd;
			public string myDocumentDate;
			/// <summary>
			/// All fields start empty, so concatenation begins from "" and a range with no
			/// documents yields empty strings instead of nulls.
			/// </summary>
			public InvoiceTemplate()
				{
				myLateDocs = "";
				myRefnbr = "";
				myDueDate = "";
				myDocBal = "";
				myCuryDocBal = "";
				myOrigDocAmt = "";
				myCuryOrigDocAmt = "";
				myCuryID = "";
				myBranchID = "";
				myPastDue = "";
				myDaysOld = "";
				myDescr = "";
				myStatus = "";
				myProjectID = "";
				myCustomerOrd = "";
				myDocumentDate = "";
                }

            }


		/// <summary>
		/// Collects the BAccountIDs of the chosen customers, then runs one joined query for the
		/// open credit memos of all of them. It fills the same column fields as GetInvoiceTemplate
		/// except the due date, past-due and days-old fields.
		/// </summary>
		private InvoiceTemplate GetCreditMemosTemplate(Boolean includeChildren)
			{
			List<int?> selectedBaccounts = new List<int?>();
			PXResultset<Customer> customers;
			InvoiceTemplate myTemplate = new InvoiceTemplate();
			if(includeChildren)
				customers = CustomerChildren.Select();
			else
				customers = CustomerSelected.Select();
			foreach (Customer customer in customers)
				{
				selectedBaccounts.Add(customer.BAccountID);
				}
			// The whole array is bound to the single In<Required<>> parameter, so the query
			// matches any of the customer IDs at once.
			int?[] baccounts = selectedBaccounts.ToArray();

			// The left joins keep a credit memo even when it has no branch or project match; the
			// branch code and project code are then taken from whatever the join returns.
			foreach (PXResult<ARInvoice, Branch, PMProject> res in
						PXSelectJoin<ARInvoice,
							LeftJoin<Branch, On<Branch.branchID, Equal<ARInvoice.branchID>>,
							LeftJoin<PMProject, On<PMProject.contractID, Equal<ARInvoice.projectID>>>>,
							Where<ARInvoice.customerID, In<Required<ARInvoice.customerID>>,
							And<ARInvoice.status, Equal<ARDocStatus.open>,
                            And<ARInvoice.docType, Equal<ARDocType.creditMemo>>>>>.Select(this, baccounts))
				{
				var arInvoice = (ARInvoice)res;
				var branch = (Branch)res;
				var project = (PMProject)res;

				// This combined column shows the raw DocBal value, while the dedicated balance
				// columns below use currency formatting.
				myTemplate.myLateDocs = myTemplate.myLateDocs + arInvoice.RefNbr + " " + arInvoice.DocBal + "<br/>";
				myTemplate.myRefnbr = myTemplate.myRefnbr + arInvoice.RefNbr + "<br/>";
				myTemplate.myDocBal = myTemplate.myDocBal + string.Format("{0:C}", arInvoice.DocBal) + "<br/>";
				myTemplate.myCuryDocBal = myTemplate.myCuryDocBal + string.Format("{0:C}", arInvoice.CuryDocBal) + "<br/>";
				myTemplate.myOrigDocAmt = myTemplate.myOrigDocAmt + string.Format("{0:C}", arInvoice.OrigDocAmt) + "<br/>";
				myTemplate.myCuryOrigDocAmt = myTemplate.myCuryOrigDocAmt + string.Format("{0:C}", arInvoice.CuryOrigDocAmt) + "<br/>";
				myTemplate.myCuryID = myTemplate.myCuryID + arInvoice.CuryID + "<br/>";
				myTemplate.myBranchID = myTemplate.myBranchID + branch.BranchCD + "<br/>";
				myTemplate.myDescr = myTemplate.myDescr + arInvoice.DocDesc + "<br/>";
				myTemplate.myStatus = myTemplate.myStatus + GetInvStatus(arInvoice.Status) + "<br/>";
				myTemplate.myProjectID = myTemplate.myProjectID + project.ContractCD + "<br/>";
				// Credit memos contribute no order number, but an empty line is still appended so
				// this column keeps one line per document.
				myTemplate.myCustomerOrd = myTemplate.myCustomerOrd + "<br/>";
				// The MM/dd/yy pattern fixes the order of the date parts, and {0:C} formats
				// amounts with the current culture's currency format.
				myTemplate.myDocumentDate = myTemplate.myDocumentDate + string.Format("{0:MM/dd/yy}", arInvoice.DocDate) + "<br/>";
				}
			return myTemplate;
			}


		/// <summary>
		/// Runs one grouped query per customer, summing ARBalances.currentBal for that customer's
		/// ID, and adds the results together. For example, a parent at 100 and one child at 250
		/// give 350, formatted with the current culture's currency format.
		/// </summary>
		private string GetDocumentBalance(Boolean includeChildren)
			{
			PXResultset<Customer> customers;
			decimal? amount = 0;
			if (includeChildren)
				customers = CustomerChildren.Select();
			else
				customers = CustomerSelected.Select();
			foreach (Customer customer in customers)
				{
				ARBalances arbalResult = PXSelectGroupBy<ARBalances,
				Where<ARBalances.customerID, Equal<Required<ARBalances.customerID>>>,
				Aggregate<Sum<ARBalances.currentBal,
				GroupBy<ARBalances.customerID>>>>.Select(this, customer.BAccountID);
				// A customer with no ARBalances rows yields null here and is skipped, leaving the
				// running total unchanged.
				if(arbalResult != null)
					{
					if (arbalResult.CurrentBal != null)
						amount += arbalResult.CurrentBal;
					}
				}
			// The total starts at 0 and only non-null sums are added, so an empty customer set
			// still formats as a zero amount.
			return String.Format("{0:C}", amount);
			}

		/// <summary>
		/// Sums the remaining balance of open invoices with a positive amount that are due on or
		/// before today, per customer. Invoices due today count here,
		/// although the AllLateInvcs range (due before today) excludes them.
		/// </summary>
		private string GetPastDueBalance(Boolean includeChildren)
			{
			PXResultset<Customer> customers;
			decimal? amount =0;
			if (includeChildren)
				customers = CustomerChildren.Select();
			else
				customers = CustomerSelected.Select();
			foreach (Customer customer in customers)
				{
				// The Required parameters are bound in order: the customer ID first, then today
				// for the due-date bound. Invoices whose original amount is zero or less are left
				// out by the final condition.
				ARRegister pastDue = PXSelectGroupBy<ARRegister, Where<ARRegister.customerID, Equal<Required<TALNEMEXCollMgrFilter.customerID>>,
					And<ARRegister.docType, Equal<ARDocType.invoice>,
					And<ARRegister.status, Equal<ARDocStatus.open>,
					And<ARRegister.dueDate, IsNotNull,
					And<ARRegister.dueDate, LessEqual<Required<ARRegister.dueDate>>,
					And<ARRegister.origDocAmt, Greater<decimal0>>>>>>>,
					Aggregate<GroupBy<ARRegister.customerID,
					Sum<ARRegister.docBal>>>>.Select(this, customer.BAccountID, DateTime.Today);
				if (pastDue != null)
					{
					if (pastDue.DocBal != null)
						amount += pastDue.DocBal;
					}
				}
			return String.Format("{0:C}", amount);
			}

		/// <summary>
		/// Turns a document status code into a display label for the status column. Any code not
		/// listed yields an empty string, and the caller still appends "&lt;br/&gt;" after it, so
		/// that line stays blank but present.
		/// </summary>
		private string GetInvStatus(string status)
			{
			switch (status)
				{
                case ARDocStatus.Hold:
                    return ("On Hold");
                case ARDocStatus.Balanced:
                    return ("Balanced");
                case ARDocStatus.Voided:
                    return ("Voided");
                case ARDocStatus.Scheduled:
                    return ("Scheduled");
                case ARDocStatus.Open:
                    return ("Open");
                case ARDocStatus.Closed:
                    return ("Closed");
                case ARDocStatus.PendingPrint:
                    return ("Pending Print");
                case ARDocStatus.PendingEmail:
                    return ("Pending Email");
                case ARDocStatus.CreditHold:
                    return ("Credit Hold");
                case "W":
                    return ("Pending CC Processing");
                case "Z":
                    return ("Reserved");
                case ARDocStatus.PendingApproval:
                    return ("Pending Approval");
                case "J":
                    return ("Rejected");
                default:
					return "";
				}
			}

		/// <summary>
		/// Copies every InvoiceTemplate field onto the row field for field. It does not touch
		/// FullCustomerBalance or PastDueBalance, so callers set those separately, either before or
		/// after this call. Fields a template never fills, such as DueDate for credit memos, come
		/// through as empty strings.
		/// </summary>
		private void SetTemplateValues(ref TALNEMEXLateDocs myRow, InvoiceTemplate invoiceTemplate)
			{
			myRow.DocList = invoiceTemplate.myLateDocs;
			myRow.RefNbr = invoiceTemplate.myRefnbr;
			myRow.DueDate = invoiceTemplate.myDueDate;
			myRow.DocBal = invoiceTemplate.myDocBal;
			myRow.CuryDocBal = invoiceTemplate.myCuryDocBal;
			myRow.OrigDocAmt = invoiceTemplate.myOrigDocAmt;
			myRow.CuryOrigDocAmt = invoiceTemplate.myCuryOrigDocAmt;
			myRow.CuryID = invoiceTemplate.myCuryID;
			myRow.BranchID = invoiceTemplate.myBranchID;
			myRow.PastDue = invoiceTemplate.myPastDue;
			myRow.DaysOld = invoiceTemplate.myDaysOld;
			myRow.Descr = invoiceTemplate.myDescr;
			myRow.Status = invoiceTemplate.myStatus;
			myRow.ProjectID = invoiceTemplate.myProjectID;
			myRow.CustomerOrder = invoiceTemplate.myCustomerOrd;
			myRow.DocDate = invoiceTemplate.myDocumentDate;
			}

		/// <summary>
		/// Builds one text block per column from open invoices of the customer, or of the customer
		/// and its children, due on or after minDate and before maxDate, so an invoice due on a
		/// bucket's bound falls in exactly one bucket.
		/// </summary>
		private InvoiceTemplate GetInvoiceTemplate(Boolean includeChildren, DateTime? minDate, DateTime? maxDate)
			{
			// Builds the customer ID list the same way as GetCreditMemosTemplate, so the
			// includeChildren flag selects the same customer set here as in the balance helpers.
			List<int?> selectedBaccounts = new List<int?>();
			PXResultset<Customer> customers;
			InvoiceTemplate myTemplate = new InvoiceTemplate();
			if (includeChildren)
				customers = CustomerChildren.Select();
			else
				customers = CustomerSelected.Select();
			foreach (Customer customer in customers)
				{
				selectedBaccounts.Add(customer.BAccountID);
				}
			int?[] baccounts = selectedBaccounts.ToArray();

			// The parameters bind in order: the customer IDs, then minDate for the inclusive lower
			// bound, then maxDate for the exclusive upper bound. The query filters on customer,
			// due date and open status only.
			foreach (PXResult<ARInvoice, Branch, PMProject> res in
						PXSelectJoin<ARInvoice,
							LeftJoin<Branch, On<Branch.branchID, Equal<ARInvoice.branchID>>,
							LeftJoin<PMProject, On<PMProject.contractID, Equal<ARInvoice.projectID>>>>,
							Where<ARInvoice.customerID, In<Required<ARInvoice.customerID>>,
							And<ARInvoice.dueDate, GreaterEqual<Required<ARInvoice.dueDate>>,
							And<ARInvoice.dueDate, Less<Required<ARInvoice.dueDate>>,
							And<ARInvoice.status, Equal<ARDocStatus.open>>>>>>.Select(this, baccounts, minDate, maxDate))
				{
				var arInvoice = (ARInvoice)res;
				var branch = (Branch)res;
				var project = (PMProject)res;
				// The custom fields UsrTALNEMEXPastDue and UsrTALNEMEXDaysOld come from the
				// CWCMARInvoiceExt extension of the invoice row. They are appended with default
				// string conversion, without date or currency formatting.
				var arExt = PXCache<ARInvoice>.GetExtension<CWCMARInvoiceExt>(arInvoice);

				// The combined column joins RefNbr, the formatted due date and the raw DocBal
				// value on one line for each invoice.
				myTemplate.myLateDocs = myTemplate.myLateDocs + arInvoice.RefNbr + " " + String.Format("{0:MM/dd/yy}", arInvoice.DueDate) + " " + arInvoice.DocBal + "<br/>";
				myTemplate.myRefnbr = myTemplate.myRefnbr + arInvoice.RefNbr + "<br/>";
				myTemplate.myDueDate = myTemplate.myDueDate + String.Format("{0:MM/dd/yy}", arInvoice.DueDate) + "<br/>";
				myTemplate.myDocBal = myTemplate.myDocBal + String.Format("{0:C}", arInvoice.DocBal) + "<br/>";
				myTemplate.myCuryDocBal = myTemplate.myCuryDocBal + String.Format("{0:C}", arInvoice.CuryDocBal) + "<br/>";
				myTemplate.myOrigDocAmt = myTemplate.myOrigDocAmt + String.Format("{0:C}", arInvoice.OrigDocAmt) + "<br/>";
				myTemplate.myCuryOrigDocAmt = myTemplate.myCuryOrigDocAmt + String.Format("{0:C}", arInvoice.CuryOrigDocAmt) + "<br/>";
				myTemplate.myCuryID = myTemplate.myCuryID + arInvoice.CuryID + "<br/>";
				myTemplate.myBranchID = myTemplate.myBranchID + branch.BranchCD + "<br/>";
				myTemplate.myPastDue = myTemplate.myPastDue + arExt.UsrTALNEMEXPastDue + "<br/>";
				myTemplate.myDaysOld = myTemplate.myDaysOld + arExt.UsrTALNEMEXDaysOld + "<br/>";
				myTemplate.myDescr = myTemplate.myDescr + arInvoice.DocDesc + "<br/>";
				myTemplate.myStatus = myTemplate.myStatus + GetInvStatus(arInvoice.Status) + "<br/>";
				myTemplate.myProjectID = myTemplate.myProjectID + project.ContractCD + "<br/>";
				// The customer order column is filled from the invoice's InvoiceNbr field.
				myTemplate.myCustomerOrd = myTemplate.myCustomerOrd + arInvoice.InvoiceNbr + "<br/>";
				myTemplate.myDocumentDate = myTemplate.myDocumentDate + String.Format("{0:MM/dd/yy}", arInvoice.DocDate) + "<br/>";
				}
			return myTemplate;
			}
		#endregion
		}
	}

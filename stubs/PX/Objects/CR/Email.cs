// Stand-in for the ERP host: outgoing mail. A saved email activity is the queued mail; nothing is sent. Not the host's code.
using System;
using PX.Data;

namespace PX.Objects.CR
{
	/// <summary>Mail processing states of an email activity.</summary>
	public class MailStatusListAttribute : PXStringListAttribute
	{
		public const string Draft = "D";
		public const string PreProcess = "P";
		public const string InProcess = "I";
		public const string Processed = "S";
		public const string Failed = "F";

		public MailStatusListAttribute() : base(
			new[] { Draft, PreProcess, InProcess, Processed, Failed },
			new[] { "Draft", "Pending Processing", "In Process", "Processed", "Failed" }) { }
	}

	/// <summary>An email activity. A row with MPStatus PreProcess is mail queued for sending.</summary>
	[Serializable]
	[PXCacheName("Email Activity")]
	public class CRSMEmail : IBqlTable
	{
		#region NoteID
		public abstract class noteID : PX.Data.BQL.BqlGuid.Field<noteID> { }
		[PXNote(IsKey = true)]
		public virtual Guid? NoteID { get; set; }
		#endregion
		#region MailAccountID
		public abstract class mailAccountID : PX.Data.BQL.BqlInt.Field<mailAccountID> { }
		/// <summary>The EMailAccount the mail goes out through.</summary>
		[PXDBInt]
		[PXUIField(DisplayName = "Mail Account")]
		public virtual int? MailAccountID { get; set; }
		#endregion
		#region MailFrom
		public abstract class mailFrom : PX.Data.BQL.BqlString.Field<mailFrom> { }
		[PXDBString(500, IsUnicode = true)]
		[PXUIField(DisplayName = "From")]
		public virtual string MailFrom { get; set; }
		#endregion
		#region MailReply
		public abstract class mailReply : PX.Data.BQL.BqlString.Field<mailReply> { }
		[PXDBString(500, IsUnicode = true)]
		[PXUIField(DisplayName = "Reply To")]
		public virtual string MailReply { get; set; }
		#endregion
		#region MailTo
		public abstract class mailTo : PX.Data.BQL.BqlString.Field<mailTo> { }
		[PXDBString(1000, IsUnicode = true)]
		[PXUIField(DisplayName = "To")]
		public virtual string MailTo { get; set; }
		#endregion
		#region MailCc
		public abstract class mailCc : PX.Data.BQL.BqlString.Field<mailCc> { }
		[PXDBString(1000, IsUnicode = true)]
		[PXUIField(DisplayName = "CC")]
		public virtual string MailCc { get; set; }
		#endregion
		#region MailBcc
		public abstract class mailBcc : PX.Data.BQL.BqlString.Field<mailBcc> { }
		[PXDBString(1000, IsUnicode = true)]
		[PXUIField(DisplayName = "BCC")]
		public virtual string MailBcc { get; set; }
		#endregion
		#region Subject
		public abstract class subject : PX.Data.BQL.BqlString.Field<subject> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Subject")]
		public virtual string Subject { get; set; }
		#endregion
		#region Body
		public abstract class body : PX.Data.BQL.BqlString.Field<body> { }
		[PXDBText(IsUnicode = true)]
		[PXUIField(DisplayName = "Body")]
		public virtual string Body { get; set; }
		#endregion
		#region MPStatus
		public abstract class mpstatus : PX.Data.BQL.BqlString.Field<mpstatus> { }
		[PXDBString(1, IsFixed = true)]
		[PXDefault(MailStatusListAttribute.Draft)]
		[MailStatusList]
		[PXUIField(DisplayName = "Mail Status")]
		public virtual string MPStatus { get; set; }
		#endregion
		#region CreatedDateTime
		public abstract class createdDateTime : PX.Data.BQL.BqlDateTime.Field<createdDateTime> { }
		[PXDBCreatedDateTime]
		public virtual DateTime? CreatedDateTime { get; set; }
		#endregion
	}

	/// <summary>The email activity screen.</summary>
	public class CREmailActivityMaint : PXGraph<CREmailActivityMaint, CRSMEmail>
	{
		public PXSelect<CRSMEmail> Message;
	}
}

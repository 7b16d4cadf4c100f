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
		/// <summary>The EMailAccount the mail goes out through.</summary>
		[PXDBInt]
		[PXUIField(DisplayName = "Mail Account")]
		public virtual int? MailAccountID { get; set; }
		#endregion
		#region MailFrom
		[PXDBString(500, IsUnicode = true)]
		[PXUIField(DisplayName = "From")]
		public virtual string MailFrom { get; set; }
		#endregion
		#region MailReply
		[PXDBString(500, IsUnicode = true)]
		[PXUIField(DisplayName = "Reply To")]
		public virtual string MailReply { get; set; }
		#endregion
		#region MailTo
		[PXDBString(1000, IsUnicode = true)]
		[PXUIField(DisplayName = "To")]
		public virtual string MailTo { get; set; }
		#endregion
		#region MailCc
		[PXDBString(1000, IsUnicode = true)]
		[PXUIField(DisplayName = "CC")]
		public virtual string MailCc { get; set; }
		#endregion
		#region MailBcc
		[PXDBString(1000, IsUnicode = true)]
		[PXUIField(DisplayName = "BCC")]
		public virtual string MailBcc { get; set; }
		#endregion
		#region Subject
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Subject")]
		public virtual string Subject { get; set; }
		#endregion
		#region Body
		[PXDBText(IsUnicode = true)]
		[PXUIField(DisplayName = "Body")]
		public virtual string Body { get; set; }
		#endregion
		#region MPStatus
		[PXDBString(1, IsFixed = true)]
		[PXDefault(MailStatusListAttribute.Draft)]
		[MailStatusList]
		[PXUIField(DisplayName = "Mail Status")]
		public virtual string MPStatus { get; set; }
		#endregion
	}

	/// <summary>The email activity screen.</summary>
	public class CREmailActivityMaint : PXGraph<CREmailActivityMaint, CRSMEmail>
	{
		public PXSelect<CRSMEmail> Message;
	}
}

// Stand-in for the ERP host: email templates and their screen. Not the host's code.
using System;
using PX.Data;

namespace PX.SM
{
	/// <summary>An email template; Subject, Body and the address fields may hold ((View.Field)) placeholders.</summary>
	[Serializable]
	[PXCacheName("Email Template")]
	public class Notification : IBqlTable
	{
		#region NotificationID
		public abstract class notificationID : PX.Data.BQL.BqlInt.Field<notificationID> { }
		[PXDBIdentity(IsKey = true)]
		[PXUIField(DisplayName = "Notification ID")]
		public virtual int? NotificationID { get; set; }
		#endregion
		#region Name
		public abstract class name : PX.Data.BQL.BqlString.Field<name> { }
		[PXDBString(255, IsUnicode = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Description")]
		public virtual string Name { get; set; }
		#endregion
		#region ScreenID
		public abstract class screenID : PX.Data.BQL.BqlString.Field<screenID> { }
		[PXDBString(8, InputMask = "CC.CC.CC.CC")]
		[PXUIField(DisplayName = "Screen")]
		public virtual string ScreenID { get; set; }
		#endregion
		#region NFrom
		/// <summary>The EMailAccount the mail is sent from.</summary>
		[PXDBInt]
		[PXUIField(DisplayName = "From")]
		public virtual int? NFrom { get; set; }
		#endregion
		#region NTo
		[PXDBString(1000, IsUnicode = true)]
		[PXUIField(DisplayName = "To")]
		public virtual string NTo { get; set; }
		#endregion
		#region NCc
		[PXDBString(1000, IsUnicode = true)]
		[PXUIField(DisplayName = "CC")]
		public virtual string NCc { get; set; }
		#endregion
		#region NBcc
		[PXDBString(1000, IsUnicode = true)]
		[PXUIField(DisplayName = "BCC")]
		public virtual string NBcc { get; set; }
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
	}

	/// <summary>The email templates screen.</summary>
	public class SMNotificationMaint : PXGraph<SMNotificationMaint, Notification>
	{
		public PXSelect<Notification> Notifications;
	}
}

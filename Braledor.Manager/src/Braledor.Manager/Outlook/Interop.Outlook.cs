namespace Microsoft.Office.Interop.Outlook {
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;

	/// <summary>
	/// Represents the OLE object type.
	/// </summary>
	[TypeIdentifier(@"00062fff-0000-0000-c000-000000000046", @"Microsoft.Office.Interop.Outlook.OlAttachmentType")]
	public enum OlAttachmentType {
		/// <summary>
		/// The item is a file attached to the original message.
		/// </summary>
		olByValue = 1,
		/// <summary>
		/// The item is a shortcut to a file attached to the original message.
		/// </summary>
		olByReference = 4,
		/// <summary>
		/// The item is an embedded message signified by the Message object.
		/// </summary>
		olEmbeddeditem = 5,
		/// <summary>
		/// The attachment is an OLE document.
		/// </summary>
		olOLE = 6,
	}
	/// <summary>
	/// Represents the importance of this message.
	/// </summary>
	[TypeIdentifier(@"00062fff-0000-0000-c000-000000000046", @"Microsoft.Office.Interop.Outlook.OlImportance")]
	public enum OlImportance {
		/// <summary>
		/// These values must match Outlook's type library, which the TypeIdentifier attribute binds
		/// this local type to.
		/// </summary>
		olImportanceLow = 0,
		olImportanceNormal = 1,
		olImportanceHigh = 2,
	}
	/// <summary>
	/// Represents the type of Outlook item.
	/// </summary>
	[TypeIdentifier(@"00062fff-0000-0000-c000-000000000046", @"Microsoft.Office.Interop.Outlook.OlItemType")]
	public enum OlItemType {
		/// <summary>
		/// An Outlook e-mail Message item.
		/// </summary>
		olMailItem = 0,
		/// <summary>
		/// The values follow Outlook's numbering. Nothing is defined for 8 to 10, so SMS and MMS
		/// are 11 and 12.
		/// </summary>
		olAppointmentItem = 1,
		olContactItem = 2,
		olTaskItem = 3,
		olJournalItem = 4,
		olNoteItem = 5,
		olPostItem = 6,
		olDistributionListItem = 7,
		olMobileItemSMS = 11,
		olMobileItemMMS = 12,
	}
}

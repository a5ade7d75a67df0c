// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook): Outlook is a host program and is not here.
// The program makes Outlook's Application COM object by its CLSID, casts it to Outlook.Application and calls CreateItem;
// the mail item it gets back is used late-bound (dynamic). So the one type here is the COM interface that Outlook's
// Application object answers to (the IID of _Application), called through IDispatch by the member's dispatch id.
// The item kinds (OlItemType, OlImportance, OlAttachmentType) are the program's own Outlook/Interop.Outlook.cs,
// so the argument is taken as object (an enum goes to COM as its integer value).
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    [ComImport, Guid("00063001-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Application
    {
        /// <summary>Makes a new Outlook item of the given kind (olMailItem: a mail item) and returns its COM object.</summary>
        [DispId(266)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object CreateItem(object ItemType);
    }
}

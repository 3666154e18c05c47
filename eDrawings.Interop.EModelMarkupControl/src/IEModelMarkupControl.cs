/*
 * Dual COM interface for the markup control, reachable either through its vtable or through
 * IDispatch with the listed DispIds. Comment names and IDs are looked up by index, then shown with
 * ShowComment or ShowCommentx64. The enable-feature and view-state accessors form two indexed
 * properties keyed by enum values.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace eDrawings.Interop.EModelMarkupControl
{
    [ComImport, Guid("B12D21DB-9EED-4280-B1CE-5CCBA110C716"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IEModelMarkupControl
    {
        /// <summary>
        /// Reads the name of the comment at the given index.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName, DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_CommentName([In] int CommentIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        void ShowSaveMarkup([In, MarshalAs(UnmanagedType.BStr)] string SaveName, [In] bool SaveAs);
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        void ShowComment([In] int CommentID);
        /// <summary>
        /// Sharing DispId 9 with set_EnableFeature makes this one indexed property keyed by the
        /// feature.
        /// </summary>
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        bool get_EnableFeature([In] EMVMarkupEnableFeatures feature);
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(9)]
        void set_EnableFeature([In] EMVMarkupEnableFeatures feature, [In] bool newVal);
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        bool get_ViewState([In] EMVMarkupViewState state);
        /// <summary>
        /// The retval parameter carries the value being set, not a returned value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(10)]
        void set_ViewState([In] EMVMarkupViewState state, [In] bool retval);
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
        void AddStamp([In, MarshalAs(UnmanagedType.BStr)] string Filename, [In] float X, [In] float Y, [In] float Width, [In] float Height);
        /// <summary>
        /// Returns a long ID for the comment at the given index; pass it to ShowCommentx64.
        /// </summary>
        [SpecialName, DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        long get_CommentIDx64([In] int CommentIndex);
        [DispId(16), MethodImpl(MethodImplOptions.InternalCall)]
        void ShowCommentx64([In] long CommentIDx64);
        [DispId(17), MethodImpl(MethodImplOptions.InternalCall)]
        void SetMeasureUnits([In] EMVDistanceUnit DistanceUnit, [In] EMVAngleUnit AngleUnit);
    }
}

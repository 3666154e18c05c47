/*
 * Managed class for one COM markup control; creating it creates the COM object. Its extern
 * InternalCall members have no managed body, so the runtime forwards each call to that object. The
 * object is reached through IEModelMarkupControl, by DispId or through its vtable, and through
 * IEModelAddinControl. The OnMeasureResultsChanged event is wired through the COM events interface
 * named in ComSourceInterfaces.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace eDrawings.Interop.EModelMarkupControl
{
    /// <summary>
    /// ComSourceInterfaces names _IEModelMarkupControlEvents, so adding a handler to
    /// OnMeasureResultsChanged subscribes to that COM source interface.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("eDrawings.Interop.EModelMarkupControl._IEModelMarkupControlEvents\0\0"), Guid("ABB0D6A0-EAAE-410C-81AB-C7D6F3AECD6F")]
    public class EModelMarkupControlClass : IEModelMarkupControl, EModelMarkupControl, _IEModelMarkupControlEvents_Event, IEModelAddinControl
    {
        [SpecialName, DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_CommentName([In] int CommentIndex);
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ShowSaveMarkup([In, MarshalAs(UnmanagedType.BStr)] string SaveName, [In] bool SaveAs);
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ShowComment([In] int CommentID);
        /// <summary>
        /// get_EnableFeature and set_EnableFeature share DispId 9, so together they form one
        /// property indexed by the feature.
        /// </summary>
        [SpecialName, DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool get_EnableFeature([In] EMVMarkupEnableFeatures feature);
        [SpecialName, DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_EnableFeature([In] EMVMarkupEnableFeatures feature, [In] bool newVal);
        /// <summary>
        /// get_ViewState and set_ViewState share DispId 10 and form one property indexed by the
        /// view state.
        /// </summary>
        [SpecialName, DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool get_ViewState([In] EMVMarkupViewState state);
        [SpecialName, DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_ViewState([In] EMVMarkupViewState state, [In] bool retval);
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AddStamp([In, MarshalAs(UnmanagedType.BStr)] string Filename, [In] float X, [In] float Y, [In] float Width, [In] float Height);
        /// <summary>
        /// The x64 pair returns and takes a long comment ID; use ShowCommentx64 with IDs from
        /// get_CommentIDx64.
        /// </summary>
        [SpecialName, DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern long get_CommentIDx64([In] int CommentIndex);
        [DispId(16), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ShowCommentx64([In] long CommentIDx64);
        [DispId(17), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetMeasureUnits([In] EMVDistanceUnit DistanceUnit, [In] EMVAngleUnit AngleUnit);
        /// <summary>
        /// SetMainFrame has no DispId because it comes from the IUnknown-based IEModelAddinControl
        /// and is called through the vtable; its value is pointer-sized and is carried as a long.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetMainFrame([In, ComAliasName("eDrawings.Interop.EModelMarkupControl.LONG_PTR")] long inValue);
        public virtual extern event _IEModelMarkupControlEvents_OnMeasureResultsChangedEventHandler OnMeasureResultsChanged;
    }
}

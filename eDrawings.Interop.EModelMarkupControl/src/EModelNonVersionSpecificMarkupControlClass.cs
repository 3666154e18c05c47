/*
 * Managed class for a second COM markup control, created under its own CLSID. It has the same
 * members and DispIds as EModelMarkupControlClass and differs only in its GUID and the coclass
 * interface it implements. Every extern InternalCall member is forwarded by the runtime to the COM
 * object, through IEModelMarkupControl or IEModelAddinControl. The events interface named in
 * ComSourceInterfaces supplies OnMeasureResultsChanged.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace eDrawings.Interop.EModelMarkupControl
{
    [ComImport, ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("5BBBC05A-BD4D-4E3B-AD5B-51A79DFC522F"), ComSourceInterfaces("eDrawings.Interop.EModelMarkupControl._IEModelMarkupControlEvents\0\0")]
    public class EModelNonVersionSpecificMarkupControlClass : IEModelMarkupControl, EModelNonVersionSpecificMarkupControl, _IEModelMarkupControlEvents_Event, IEModelAddinControl
    {
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_CommentName([In] int CommentIndex);
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ShowSaveMarkup([In, MarshalAs(UnmanagedType.BStr)] string SaveName, [In] bool SaveAs);
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ShowComment([In] int CommentID);
        /// <summary>
        /// The getter and setter share DispId 9 and form one property indexed by the feature value.
        /// </summary>
        [DispId(9), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool get_EnableFeature([In] EMVMarkupEnableFeatures feature);
        [SpecialName, DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_EnableFeature([In] EMVMarkupEnableFeatures feature, [In] bool newVal);
        /// <summary>
        /// The getter and setter share DispId 10 and form one property indexed by the view state.
        /// </summary>
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        public virtual extern bool get_ViewState([In] EMVMarkupViewState state);
        [DispId(10), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_ViewState([In] EMVMarkupViewState state, [In] bool retval);
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AddStamp([In, MarshalAs(UnmanagedType.BStr)] string Filename, [In] float X, [In] float Y, [In] float Width, [In] float Height);
        /// <summary>
        /// The ID from get_CommentIDx64 is a long, so pass it to ShowCommentx64 and not to the
        /// int-based ShowComment.
        /// </summary>
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern long get_CommentIDx64([In] int CommentIndex);
        [DispId(16), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ShowCommentx64([In] long CommentIDx64);
        [DispId(17), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetMeasureUnits([In] EMVDistanceUnit DistanceUnit, [In] EMVAngleUnit AngleUnit);
        /// <summary>
        /// SetMainFrame is reached through the vtable of IEModelAddinControl, not by DispId; it
        /// takes a pointer-sized value carried as a long.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetMainFrame([In, ComAliasName("eDrawings.Interop.EModelMarkupControl.LONG_PTR")] long inValue);
        public virtual extern event _IEModelMarkupControlEvents_OnMeasureResultsChangedEventHandler OnMeasureResultsChanged;
    }
}

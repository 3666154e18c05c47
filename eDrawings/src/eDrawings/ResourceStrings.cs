/*
 * Declares a flat enumeration of named constants, grouped by comment headings into sections such
 * as panel headers, status bar text, ribbon and menu tooltips, error messages, attachment prompts
 * and VR and AR option dialogs. No member has an explicit value, so each takes its zero-based
 * position in the list. The headings and blank lines add nothing to that count. The type holds no
 * text and no logic; its only behaviour comes from the language, so declaration order is what
 * fixes every numeric value.
 */
using System;
namespace eDrawings
{
    /// <summary>
    /// The underlying type is int by default. A cast such as (ResourceStrings)9999 compiles and
    /// yields a value that matches no member, so code that takes numbers from outside should check
    /// Enum.IsDefined before relying on a name.
    /// </summary>
    public enum ResourceStrings
    {
        //common
        contextMenuItemStyle,
        //left panel headers
        text3DViews,
        /// <summary>
        /// Worked numbering: contextMenuItemStyle is 0 and text3DViews is 1, so textAnimations is 2
        /// and textSection, five members further on, is 7. The comment lines in between take no
        /// value.
        /// </summary>
        textAnimations,
        textAnnotationViews,
        textComponents,
        textFilterPlaceholder,
        textConfigurations,
        textSection,
        //status bar texts
        tooltipXYPlane,
        /// <summary>
        /// Continuing the count, tooltipXYPlane is 8 and tooltipYZPlane is 9. Inserting a member
        /// anywhere above would raise both of them and every later member by one, while appending
        /// after the last member leaves all existing values unchanged.
        /// </summary>
        tooltipYZPlane,
        tooltipXZPlane,
        tooltipFacePlane,
        tooltipViewNormalToPlane,
        tooltipFlip,
        tooltipHidePlane,
        tooltipShowCap,
        textExplodedViews,
        textMBVViews,
        textMBV,
        textLayers,
        textStatusReady,
        textMarkup,
        textDistance,
        textAngle,
        textRadians,
        textMassProperties,
        textFileProperties,
        textUnits,
        textAngstroms,
        textNanometers,
        textMicrons,
        textMillimeters,
        textCentimeters,
        textMeters,
        textMicroinches,
        textMils,
        textInches,
        textFeet,
        textFI,
        textDecimalPlaces,
        textMeasure,
        textResults,
        textMoveComponents,
        textSheets,
        textLayouts,
        textStamps,
        textStudies,
        textX,
        textY,
        textZ,
        textIncrement,
        textDegrees,
        textFixtures,
        textPressures,
        textForces,
        textLogin,
        textEnterLogin,
        textPassword,
        textEnterPassword,
        textServer,
        textEnterServer,
        textContext,
        textEnterContext,
        textFilter,
        textEnterFilter,
        //items in the filters for left panel headers
        textDisplayStates,
        /// <summary>
        /// The digits in these names are part of the identifiers only. Their values still come from
        /// position, not from the numbers spelled in the names.
        /// </summary>
        text45,
        text0,
        text1,
        //tool tips for play control buttons on left panel headers
        tooltipNormal,
        tooltipLoop,
        tooltipPingPong,
        //tool tips for filter toggle buttons on left panel headers
        tooltipFullFilter,
        tooltipPartialFilter,
        //other tooltips
        textShow,
        textHide,
        tooltipShowAll,
        textHideOthers,
        tooltipHideShow,
        textMakeTransparent,
        textMakeSolid,
        tooltipTransparentSolid,
        tooltipIsolate,
        textNewPartDoc,
        textNewAssemDoc,
        //Help panel tooltips
        tooltipLogoButton,
        tooltipCommunity,
        tooltipGoPro,
        tooltipOptions,
        tooltipHelp,
        tooltipMinimize,
        tooltipMaximize,
        tooltipRestore,
        tooltipClose,      
        //Main ribbon tooltips
        tooltipPointerReset,
        tooltipPan,
        tooltipViewRotate,
        tooltipZoom,
        tooltipZoomToArea,
        tooltipMagnifier,
        tooltipZoomToFit,
        tooltipViewOrientation,
        tooltipDisplayStyle,
        tooltipOpen,
        tooltipOpenVR,
        tooltipOpenDisabled,
        /// <summary>
        /// ToString returns the member name exactly as spelled here, and Enum.Parse accepts only
        /// that spelling unless told to ignore case. Renaming a member therefore changes what any
        /// name-based lookup must use.
        /// </summary>
        tooltilOpenVRDisabled,
        tooltipPrint,
        tooltipSave,
        tooltipSend,
        tooltipTop,
        tooltipLeft,
        tooltipFront,
        tooltipRight,
        tooltipBack,
        tooltipBottom,
        tooltipIsometric,
        tooltipPerspective,
        tooltipWireframe,
        tooltipShadedWithEdges,
        tooltipShaded,
        tooltipHiddenLinesRemoved,
        tooltipHiddenLinesVisible,
        tooltipHome,
        tooltipPlayAnimations,
        tooltipExplodedViews,
        tooltipMoveComponent,
        tooltipMeasure,
        tooltipSection,
        tooltipStamps,
        tooltipMassProperties,
        tooltipFileProperties,
        tooltipMarkup,
        tooltipSimulationStudies,
        tooltip3DViews,
        tooltipAnnotationViews,
        tooltipConfigurations,
        tooltipComponents,
        tooltipLayers,
        tooltipSheets,
        //Markup ribbon tooltips
        tooltipNewComment,
        tooltipReply,
        textRename,
        tooltipMarkupOptions,
        tooltipSaveMarkup,
        tooltipLine,
        tooltipRectangle,
        tooltipCircle,
        tooltipArc,
        tooltipSpline,
        tooltipMeasureSelectFace,
        tooltipMeasureSelectEdge,
        tooltipMeasureSelectVertex,
        tooltipMeasureSelectHole,
        tooltipLabelWithLeader,
        tooltipText,
        tooltipCloudWithLeader,
        tooltipCloudWithText,
        tooltipCloud,
        tooltipLabels,
        tooltipShapes,
        tooltipDimensions,
        tooltipInsertImage,
        tooltipDeleteComment,
        /// <summary>
        /// textDeleteComment and tooltipDeleteComment are separate members with separate values.
        /// The prefix is part of the name, not a modifier the compiler understands.
        /// </summary>
        textDeleteComment,
        textDelete,
        tooltipMarkupSelectFace,
        tooltipMarkupSelectEdge,
        tooltipMarkupSelectVertex,
        tooltipMarkupSelectHole,
        //move and rotate ribbon tooltips
        tooltipFreeDrag,
        tooltipPosition,
        tooltipTranslate,
        tooltipMoveComponentsRotate,
        //simulation study ribbon tooltips
        tooltipOverview,
        tooltipPointer,
        tooltipLayouts,
        tooltipMesh,
        tooltipLegend,
        tooltipTitle,
        tooltipStudyOptions,
        tooltip3DPrintMarketplace,
        //menu headers in miscellaneous places
        menuFile,
        //menu items in File menu
        menuOpen,
        menuOpenNewWindow,
        menu3DExperiencePlatform,
        menuOpenFromCollaborativeSpace,
        menuSaveToCollaborativeSpace,
        menu3DExperienceSettings,
        menuLogOff,
        menu3DExperienceSave,
        menuSaveAs,
        menuPassword,
        menuSaveMarkup,
        menuOpenMarkup,
        menuClose,
        menuSend,
        menuPrint,
        menuPageSetup,
        menuCustomProperties,
        menuRecentDocuments,
        //menu items in Ribbon Menu
        //-- View
        menuView,
        menuOverviewWindow,//Overview window check #4701
        menuZoomToFit,
        menuZoomToArea,
        menuZoomInOut,
        menuRotate,
        menuPan,
        menuSelect,
        menuReset,
        menuShaded,
        menuShadedWithEdges,
        menuWireframe,
        menuPerspective,
        menuCreateLayout,
        menu3DPointer,
        menuAllAnnotations,
        //-- Tools
        menuTools,
        menuMoveComponent,
        menuMeasure,
        menuCrossSection,
        menuMassProperties,
        menuFileProperties,
        menuMarkup,
        menuNewComment,
        menuReplyToComment,
        menuDimension,
        menuImage,
        menuTextWithLeader,
        menuText,
        menuCloudWithLeader,
        menuCloudWithText,
        menuCloud,
        menuLine,
        menuRectangle,
        menuCircle,
        menuArc,
        menuSpline,
        //-- Options
        menuOptions,
        //-- Help
        menuHelp,
        menuEDrawingsHelp,
        menuUseEDrawingsWebHelp,
        menuRegisterEDrawingsProfessional,
        menuCheckForUpdates,
        menuEDrawingsReleaseNotes,
        menuAboutEDrawings,
        //-- Exit
        menuExit,
        //-- 3DE ribbon
        menu3DE,
        menu3DEOpen,
        menu3DESave,
        menu3DESaveAs,
        menu3DELaunch3DD,
        menu3DESignOut,

        //animation control buttons
        textReset,
        textAnimate,
        textExplode,
        textMove,
        textProperties,
        /// <summary>
        /// textfileProperties and the earlier textFileProperties are two distinct members, because
        /// C# identifiers are case-sensitive; each has its own value.
        /// </summary>
        textfileProperties,
        textAnnotations,
        //Error texts
        errorUnsupportedFileType,
        errorUnsupportedFileTypeForVR,
        errorFileLoadSuccess,
        errorOldFileVersion,
        errorUnsupportedFileFormat,
        errorFutureFileVersion,
        errorNoDisplayData,
        errorFileParsingException,
        errorEmptyDisplayData,
        errorBadDLBucket,
        errorFileOpenFail,
        errorNoBodies,
        errorUnknownError,
        /// <summary>
        /// textCreated and textDescription sit under the error heading, but like every member here
        /// they belong to no group within the type itself; the headings are comments only.
        /// </summary>
        textCreated,
        textDescription,

        //3D Experience Message Box Strings
        menu3DLogIn,
        /// <summary>
        /// The members text3Dsave1 to text3Dsave5 are not contiguous, because error and success
        /// members are interleaved with them. Their numbers do not form a run and cannot be reached
        /// by adding an offset to text3Dsave1.
        /// </summary>
        text3Dsave1,
        textSaveChanges,
        text3Dsave2,
        text3Dexperror1,
        text3Dexperror2,
        text3Dexperror3,
        text3Dexperror4,
        text3Dexperror5,
        text3Dexperror6,
        text3Dexpsuccess1,
        text3Dsave3,
        text3Dsave4,
        text3Dexperror7,
        text3Dexplogoff,
        text3DexpDBerr,
        text3Dexperror8,
        text3Dexperror9,
        text3Dexperror10,
        text3Dsave5,
        text3DDelete1,
        text3DDelete2,

        //Attachments
        textAttachments,
        tooltipAttachments,
        textView,
        tooltipView,
        textExtract,
        tooltipExtract,
        textExtractFailed,
        tooltipDelete,
        textDeleteSingleAttachment,
        textDeleteMultiAttachments,
        textWarnSingleDelete,
        textWarnMultiDelete,
        textOverwritePrompt,

        /// <summary>
        /// The blank line before this member closes the attachments group only visually; the
        /// numbering runs on without a gap.
        /// </summary>
        textDefaultExplode,
        textLoading,
        textRendering,
        //Printing service
        text3DPrintService,
        text3DPrintServiceWarning,

        tooltipAmbientOcclusion,
        tooltipViewSettings,
        menuAmbientOcclusion,

        // OPENVR
        menuOpenVR,
        textVRToggle,
        tooltipVRToggle,
        textVRSettings,
        tooltipVRSettings,
        textVRModelMgr,
        tooltipVRModelMgr,
        textVRComponent,
        //OPENAR
        menuOpenAR,
        /// <summary>
        /// In the AR group each tooltip member comes before its text member, which is the reverse
        /// of the VR group above. Pairs cannot be assumed to sit in the same relative order across
        /// groups.
        /// </summary>
        tooltipARToggle,
        textARToggle,
        tooltipARDevices,
        textARDevices,
        tooltipARPlaylist,
        textARPlaylist,
        tooltipARTestConnection,
        textARTestConnection,

        //#3715969 Capture Feature Requests
        tooltipEDWFeedback,
        textIvalidEmail,
        textFeedbackThanksTitle,
        textFeedbackThanksMsg,
        textAskQuestion,
        textSubmitBug,
        textWhatYouThink,
        textSpecificFun,
        textMoreAbtFun,
        textEmail,
        textDeclare,
        textPrivatePolicy,
        textAcceptAgreement,
        textCancel,

        //VR lights preview setting
        VRLightSetting,

        //VR Environment Setting
        VRPresetEnvironments,
        /// <summary>
        /// These members lack the text, tooltip or menu prefix used elsewhere. The compiler places
        /// no rule on naming, so every member stays a plain constant whatever its prefix.
        /// </summary>
        VRCustomEnvironments,
        VRCustomEnvironmentsFloor,
        VRCustomEnvironmentsSky,
        VREnvironments,

        //VR controls options
        tooltipVRcontrols,
        /// <summary>
        /// tooltipVRcontrols and textVRcontrols use a lower-case c, while textVRControlsOne and the
        /// members after it use an upper-case C. All of them are distinct identifiers, and a
        /// case-sensitive name lookup must match each one exactly.
        /// </summary>
        textVRcontrols,
        tooltipVRreset,
        textVRreset,


        //mantis #4693 Centre Text: Visibility Markups
        textInkMarkupTitle,
        texteDrawingsMarkupTitle,

        //#5137 - Ensure Text String Localized 
        menuXROptions,

        /// <summary>
        /// This group has no heading of its own, so it carries on the numbering directly from
        /// menuXROptions; headings never affect values either way.
        /// </summary>
        textARAddDeviceHeader,
        textARAddDevice,
        textXROptionsCancel,
        textXROptionsDone,
        textXROptionsHeader,
        textXROptionsFloorHeader,
        textXROptionsSkyHeader,
        textXROptionsFloorText,
        textXROptionsSkyText,
        textXROptionsBrowse,
        textXROptionsClear,
        textXROptionsSWMaterialFolderPath,
        textVRFloorSizeHeader,
        textXROptionsMoreInfo,
        textVRControlsOne,
        textVRControlsTwo,
        textVRControlsThree,
        textVRControlsFour,
        textVRControlsThreeCenter,
        textVRControlsThreeUpDown,
        textVRControlsThreeLeftRight,
        textSWMaterialCheckMaterialMissing,
        textSWMaterialCheckIncorrectAppearance,
        textSWMaterialCheckClickNext,
        titleSWMaterialSelectDestination,//#5297 - 2025 SP00 - VR/MR Installation Issues{3118171}
        textSWMaterialDestinationFolder,
        textSWMaterialRequiredFreeSpace,
        textSelectDestination,
        textSWMaterialSetupComplete,
        textNext,
        textLater,
        textBrowse,
        textUnzipping,
        textDownload,
        textDownloading,
        textFinish,
        textFinished,
        //EMessage
        headerVRControlsHeaderTitle,
        textVRHeadsetNotPresent,
        textVRBatteryWarning,
        /// <summary>
        /// The five titleEMessageBox members form a contiguous run, so swapping any two of them
        /// swaps their values as well as their places.
        /// </summary>
        titleEMessageBoxError,
        titleEMessageBoxWarning,
        titleEMessageBoxConfirmation,
        titleEMessageBoxInformation,
        titleEMessageBoxAlert,
        titleSWMaterialCheck,
        titleSWMaterialSpecifyLocation,
        //#5297 - 2025 SP00 - VR/MR Installation Issues{3118171}
        textPublishToEdrawingsProhibited,
        textXROptionsScreenCaptureFolderPath,
        textVRWritableFolderWarning,

        //#5435 Add some debugging aids
        textExperimentalText,
        /// <summary>
        /// ShowbuttonlabelsText breaks the prefix-first pattern of the other members, so a search
        /// by a prefix such as text or tooltip will not find it.
        /// </summary>
        ShowbuttonlabelsText,
        //#13911 Restore legacy component tree behaviors
        textComponentTreeHighlightParents,
        /// <summary>
        /// The trailing comma after the last member is legal C#, so a new member can be appended on
        /// the next line without editing this one. Appending here is the only place where no
        /// existing value moves.
        /// </summary>
        textComponentTreeShowComponentDescriptions,
    }
}

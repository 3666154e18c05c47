using System;
using System.Collections.ObjectModel;

namespace eDrawings3DExperience
{
    /// <summary>
    /// What the user asked for in one of the platform dialogs.
    /// </summary>
    public enum id
    {
        UserLoggedOutFile,
        UserLoggedOutDash,
        SignInRequest,
        SearchRequest,
        FileOpenRequest,
        NavToSignInPage,
        SaveRequest,
        FileDeleteRequest
    }

    /// <summary>
    /// The dialog to show once the user has signed in.
    /// </summary>
    public enum IntentAfterSplashScreen
    {
        eOpen,
        eSave,
        eSaveAsNew,
        eDashboard
    }

    public class ThreeDExpEventArgs : EventArgs
    {
        public ThreeDExpEventArgs(id iId, params string[] iArgs)
        {
            ID = iId;
            Args = new Collection<string>(iArgs);
        }

        public id ID { get; private set; }
        public Collection<string> Args { get; private set; }
    }
}

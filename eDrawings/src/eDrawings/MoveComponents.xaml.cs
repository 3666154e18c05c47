/*
 * Drives interactive moving of assembly components from a WPF panel by forwarding user actions to
 * the component manager of the current document. SetDocument registers a document and subscribes
 * to its triad event, SwitchDataContext picks which registered document the handlers act on, and
 * RemoveDocument unsubscribes and forgets one. Radio buttons choose a move tool and a mode on the
 * manager. The X/Y/Z boxes show the triad center or push typed absolute positions, and plus/minus
 * buttons step translation and rotation by shared increments. Distances are converted between the
 * selected display unit and meters, with helpers that parse and format feet-and-inches text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IEdw;

namespace eDrawings
{
    public partial class MoveComponents : UserControl
    {
        #region Constants

        /// <summary>
        /// Static, so the translate and rotate increments are shared by every instance and survive
        /// document switches. The increment text boxes write into them as the user types, and
        /// SetDocument copies them back into the boxes. In feet-and-inches mode mIncrementTranslate
        /// holds inches.
        /// </summary>
        static float mIncrementTranslate = 1.0f;
        static float mIncrementRotate = 45.0f;

        /// <summary>
        /// These values have two encodings. mSelectedMoveTool stores the tool itself, while
        /// mMoveModeSelection stores a value one step lower per button: free move 0, XYZ 1,
        /// translate 2, rotate 3. SwitchOnOffRadioButtons maps that value back to a button. Only
        /// MOVE_NONE and MOVE_FREE_MOVE are ever passed to SetMoveMode.
        /// </summary>
        const int MOVE_NONE = 0;
        const int MOVE_FREE_MOVE = 1;
        const int MOVE_ASOLUTE_POSITION = 2;
        const int MOVE_RELATIVE_POSITION = 3;
        const int MOVE_RELATIVE_ROTATION = 4;

        /// <summary>
        /// Item positions of the unit combo boxes, compared against SelectedIndex, so their order
        /// has to match the combo items.
        /// </summary>
        const int LISTIDMillimeters = 0;
        const int LISTIDCentimeters = 1;
        const int LISTIDMeters = 2;
        const int LISTIDInches = 3;
        const int LISTIDFeet = 4;
        const int LISTIDFeetAndInches = 5;

        #endregion

        #region Class Members

        /// <summary>
        /// Every value other than MOVE_FREE_MOVE, MOVE_NONE included, lets UpdatePositionEditBoxes
        /// show the triad center.
        /// </summary>
        int mSelectedMoveTool = MOVE_FREE_MOVE;

        IEdw_Doc theDoc = null;
        IEdw_ComponentMgr mComponentMgr = null;

        /// <summary>
        /// Holds one component manager per registered document, so SwitchDataContext can restore a
        /// manager without asking the document again. It stays null if the constructor's
        /// initialization throws, which is why every use checks for null.
        /// </summary>
        Dictionary<IEdw_Doc, IEdw_ComponentMgr> DataContextDictionary = null;

        /// <summary>
        /// Set true around programmatic writes to the coordinate boxes so that Coord_TextChanged
        /// ignores them and they are not sent back to the manager as a new position.
        /// </summary>
        bool mTriadOrUnitsChanged;
        /// <summary>
        /// Remembers the last checked button so that showing the panel again can re-check it; the
        /// Unchecked handlers do not clear it.
        /// </summary>
        int mMoveModeSelection;
        /// <summary>
        /// Set by SetDocument and cleared after the first show with free move remembered, so
        /// FreeMove_On is forced once per registration.
        /// </summary>
        bool mFirstTimeEver;

        #endregion

        #region Public Methods

        /// <summary>
        /// Exceptions from InitializeComponent or the dictionary creation are swallowed. The mode
        /// starts at MOVE_NONE, which SwitchOnOffRadioButtons reads as the free move button.
        /// </summary>
        public MoveComponents()
        {
            try
            {
                InitializeComponent();

                DataContextDictionary = new Dictionary<IEdw_Doc, IEdw_ComponentMgr>();
            }
            catch (Exception)
            {
            }

            mMoveModeSelection = MOVE_NONE;
        }

        /// <summary>
        /// Passing null detaches the triad handler from the current manager and clears the current
        /// document, but leaves the dictionary untouched. A non-null document becomes current and
        /// is registered. Dictionary.Add throws if the same document is registered twice without
        /// RemoveDocument in between.
        /// </summary>
        public void SetDocument(IEdw_Doc doc)
        {
            if (doc == null)
            {
                if (mComponentMgr != null)
                {
                    mComponentMgr.OnTriadChanged -= new IEdw_ComponentMgr.TriadChangedChangedDelegate(this.MoveComponents_OnTriadChanged);
                }

                theDoc = null;
                mComponentMgr = null;
            }
            else
            {
                theDoc = doc;
                mComponentMgr = theDoc.GetComponentMgr();
                mComponentMgr.OnTriadChanged += new IEdw_ComponentMgr.TriadChangedChangedDelegate(this.MoveComponents_OnTriadChanged);

                // Writing the increment texts raises their TextChanged handlers, which parse the
                // same values back into the static fields.
                this.increment_translate.Text = mIncrementTranslate.ToString();
                this.increment_rotate.Text = mIncrementRotate.ToString();

                mFirstTimeEver = true;

                if (DataContextDictionary != null)
                {
                    DataContextDictionary.Add(doc, mComponentMgr);
                }
            }
        }

        /// <summary>
        /// The document becomes current even when it was never registered; in that case the
        /// previous manager stays in mComponentMgr. A null doc makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public void SwitchDataContext(IEdw_Doc doc)
        {
            theDoc = doc;
            if (DataContextDictionary != null && DataContextDictionary.ContainsKey(doc) == true)
            {
                mComponentMgr = DataContextDictionary[doc];
            }
        }

        /// <summary>
        /// Documents that were never registered are ignored. mComponentMgr keeps its value even if
        /// it belongs to the removed document.
        /// </summary>
        public void RemoveDocument(IEdw_Doc doc)
        {
            if (DataContextDictionary != null && DataContextDictionary.ContainsKey(doc) == true)
            {
                // The triad handler is removed from the document's manager with its map entry. The
                // current document reference is left as it is.
                DataContextDictionary[doc].OnTriadChanged -= new IEdw_ComponentMgr.TriadChangedChangedDelegate(this.MoveComponents_OnTriadChanged);
                DataContextDictionary.Remove(doc);
            }
        }

        /// <summary>
        /// Called by the manager when the triad changes. The boxes are refreshed only when the
        /// manager reports UINeedsUpdate, and the guard flag keeps the refresh from being applied
        /// as a typed position. mComponentMgr is read without a null check, so a document must have
        /// been set.
        /// </summary>
        public void MoveComponents_OnTriadChanged()
        {
            if (theDoc == null)
            {
                return;
            }
            if (mComponentMgr.UINeedsUpdate == true)
            {
                this.mTriadOrUnitsChanged = true;
                this.UpdatePositionEditBoxes();
                this.mTriadOrUnitsChanged = false;
            }
        }

        #endregion

        #region Private Methods

        private void UpdateComponents()
        {
            if (mComponentMgr == null)
            {
                return;
            }
            float x, y, z, xm, ym, zm;

            // Feet-and-inches text is parsed to inches and then converted to meters. Example:
            // "1'-2\"" gives 14 inches, and 14 / 39.37008 is about 0.3556, further divided by the
            // document's conversion factor when a document is set. Text that is not recognized
            // parses to 0.
            if (moveunits != null && moveunits.SelectedIndex == LISTIDFeetAndInches)
            {
                x = GetFloatInches(Xcoord.Text);
                y = GetFloatInches(Ycoord.Text);
                z = GetFloatInches(Zcoord.Text);
                xm = GetDistanceInMeters(x);
                ym = GetDistanceInMeters(y);
                zm = GetDistanceInMeters(z);
                mComponentMgr.SetSelectedComponentsPosition(xm, ym, zm);
            }
            else if (float.TryParse(Xcoord.Text.Trim(), out x) && float.TryParse(Ycoord.Text.Trim(), out y) && float.TryParse(Zcoord.Text.Trim(), out z))
            {
                // In the other units all three boxes must parse as floats. If any one fails,
                // nothing is sent, so a half-typed "-" leaves the components in place.
                xm = GetDistanceInMeters(x);
                ym = GetDistanceInMeters(y);
                zm = GetDistanceInMeters(z);
                mComponentMgr.SetSelectedComponentsPosition(xm, ym, zm);
            }
        }

        /// <summary>
        /// The boxes are filled from the triad only when a positioning tool is active and the triad
        /// is visible; otherwise they are emptied.
        /// </summary>
        private void UpdatePositionEditBoxes()
        {
            if (mComponentMgr == null)
            {
                return;
            }
            if ((mSelectedMoveTool != MOVE_FREE_MOVE) && mComponentMgr.TriadIsShown == true)
            {
                SetPositionEditBoxesToTriadCenter();
            }
            else
            {
                ClearPositionEditBoxes();
            }
        }

        /// <summary>
        /// Converts each triad center coordinate from meters to the unit chosen in moveunits and
        /// writes it. The caret index is saved and restored around each write because replacing
        /// Text moves the caret. Feet-and-inches is formatted like 1'-2"; the other units go
        /// through GetStrValueAfterMassage, so trailing zeros or a dot the user typed are kept.
        /// </summary>
        private void SetPositionEditBoxesToTriadCenter()
        {
            if (mComponentMgr == null)
            {
                return;
            }
            float x = mComponentMgr.TriadCenterX;
            float y = mComponentMgr.TriadCenterY;
            float z = mComponentMgr.TriadCenterZ;

            int index = Xcoord.CaretIndex;
            // Only the moveunits combo decides the format here, unlike GetDistanceInMeters, which
            // falls back to moveunits_translate.
            if (moveunits.SelectedIndex == LISTIDFeetAndInches)
            {
                Xcoord.Text = GetTextFeetAndInches(ConvertDistanceToSelectedUnit(x));
            }
            else
            {
                Xcoord.Text = GetStrValueAfterMassage(Xcoord.Text, ConvertDistanceToSelectedUnit(x));
            }
            Xcoord.CaretIndex = index;

            index = Ycoord.CaretIndex;
            if (moveunits.SelectedIndex == LISTIDFeetAndInches)
            {
                Ycoord.Text = GetTextFeetAndInches(ConvertDistanceToSelectedUnit(y));
            }
            else
            {
                Ycoord.Text = GetStrValueAfterMassage(Ycoord.Text, ConvertDistanceToSelectedUnit(y));
            }
            Ycoord.CaretIndex = index;

            index = Zcoord.CaretIndex;
            if (moveunits.SelectedIndex == LISTIDFeetAndInches)
            {
                Zcoord.Text = GetTextFeetAndInches(ConvertDistanceToSelectedUnit(z));
            }
            else
            {
                Zcoord.Text = GetStrValueAfterMassage(Zcoord.Text, ConvertDistanceToSelectedUnit(z));
            }
            Zcoord.CaretIndex = index;
        }

        /// <summary>
        /// Formats iNewValue but keeps the trailing decimal zeros or the lone dot still shown in
        /// iOldValue, so live refreshes do not strip what the user is typing. Examples: old "2.0"
        /// with new 2 gives "2" plus ".0", which is "2.0"; old "2." with new 2 gives "2.".
        /// </summary>
        string GetStrValueAfterMassage(string iOldValue, float iNewValue)
        {
            string result;
            string strNewVal = iNewValue.ToString();
            string strAppend = "";
            // Counts the digits after the first '.' in each string. A string without '.' counts 0,
            // and "2." also counts 0 because the part after the dot is empty.
            int oldValLength = iOldValue.Split('.').Length > 1 ? iOldValue.Split('.')[1].Length : 0;
            int newValLength = strNewVal.Split('.').Length > 1 ? strNewVal.Split('.')[1].Length : 0;
            int diff = oldValLength - newValLength;
            // A new value with more decimals than the old text gets no padding. The -1 case is
            // reached only when the old text ends in a bare dot, and it adds that dot back.
            if (diff < 0)
            {
                diff = 0;
            }
            //to handle '.12' situation
            else if (oldValLength == 0 && iOldValue.LastIndexOf('.') != -1)
            {
                diff = -1;
            }

            switch (diff)
            {
                case -1:
                    {
                        strAppend = ".";
                        break;
                    }
                case 0:
                    {
                        strAppend = "";
                        break;
                    }
                // Zeros are appended only if the old text itself contains that run of zeros after
                // a dot. "1.50" against 1.5 has a difference of 1 but no ".0", so nothing is
                // added. Differences above 3 append nothing.
                case 1:
                    {
                        if (iOldValue.LastIndexOf(".0") != -1)
                        {
                            strAppend = ".0";
                        }
                        break;
                    }
                case 2:
                    {
                        if (iOldValue.LastIndexOf(".00") != -1)
                        {
                            strAppend = ".00";
                        }
                        break;
                    }
                case 3:
                    {
                        if (iOldValue.LastIndexOf(".000") != -1)
                        {
                            strAppend = ".000";
                        }
                        break;
                    }
                default:
                    {
                        strAppend = "";
                        break;
                    }
            }
            result = strNewVal + strAppend;
            // Appending can leave two dots. Old "1.00" with new 1.5 gives a difference of 1, and
            // ".0" is found, so "1.5.0" is built and then cut back at its last dot to "1.5".
            int dotCount = result.Length - result.Replace(".", "").Length;
            if (dotCount > 1)
            {
                result = result.Substring(0, result.LastIndexOf('.'));
            }
            return result;
        }

        private void ClearPositionEditBoxes()
        {
            Xcoord.Text = "";
            Ycoord.Text = "";
            Zcoord.Text = "";
        }

        /// <summary>
        /// Refreshes the boxes and enablement, then selects the manager's Units value in both unit
        /// combos, so that value must be one of the LISTID positions. Changing moveunits here
        /// raises its SelectionChanged, which reformats the boxes again.
        /// </summary>
        private void SetDlgState()
        {
            this.UpdatePositionEditBoxes();
            this.UpdateMoveControls();

            moveunits.SelectedIndex = mComponentMgr.Units;
            moveunits_translate.SelectedIndex = mComponentMgr.Units;
        }

        /// <summary>
        /// The Enable calls all write the same coordinate boxes. EnableMoveControls runs last, so
        /// its stricter state, which also needs a visible triad, decides Xcoord, Ycoord and Zcoord.
        /// </summary>
        private void UpdateMoveControls()
        {
            bool moveComponentState = (mSelectedMoveTool != MOVE_FREE_MOVE);

            bool moveControlsState = (moveComponentState == true && mComponentMgr.TriadIsShown == true);

            this.MoveXYZ.IsEnabled = moveComponentState;
            this.MoveTranslate.IsEnabled = moveComponentState;
            this.MoveRotate.IsEnabled = moveComponentState;
            this.EnablePositionControls(moveComponentState);
            this.EnableTranslateControls(moveComponentState);
            this.EnableRotateControls(moveComponentState);

            this.EnableMoveControls(moveControlsState);
        }

        private void EnableMoveControls(bool enable)
        {
            this.Xcoord.IsEnabled = enable;
            this.Ycoord.IsEnabled = enable;
            this.Zcoord.IsEnabled = enable;
        }

        /// <summary>
        /// The Enable and Show helpers share moveunits and the coordinate boxes, so whichever
        /// helper runs last decides their state.
        /// </summary>
        private void EnablePositionControls(bool val)
        {
            this.MoveXYZ.IsEnabled = val;
            this.moveunits.IsEnabled = val;
            this.Xcoord.IsEnabled = val;
            this.Ycoord.IsEnabled = val;
            this.Zcoord.IsEnabled = val;
        }

        /// <summary>
        /// Uses Collapsed, not Hidden, so hidden controls give up their layout space.
        /// GetDistanceInMeters and OnLostFocus read IsVisible to choose a unit combo.
        /// </summary>
        private void ShowPositionControls(bool val)
        {
            this.MoveXYZ.Visibility = val ? Visibility.Visible : Visibility.Collapsed;
            this.moveunits.Visibility = val ? Visibility.Visible : Visibility.Collapsed;
            this.Xcoord.Visibility = val ? Visibility.Visible : Visibility.Collapsed;
            this.Ycoord.Visibility = val ? Visibility.Visible : Visibility.Collapsed;
            this.Zcoord.Visibility = val ? Visibility.Visible : Visibility.Collapsed;
        }

        private void EnableTranslateControls(bool val)
        {
            this.MoveTranslate.IsEnabled = val;
            this.moveunits.IsEnabled = val;
            this.Xcoord.IsEnabled = val;
            this.Ycoord.IsEnabled = val;
            this.Zcoord.IsEnabled = val;
        }

        private void ShowTranslateControls(bool val)
        {
            this.MoveTranslate.Visibility = val ? Visibility.Visible : Visibility.Collapsed;
            this.moveunits.Visibility = val ? Visibility.Visible : Visibility.Collapsed;
            this.Xcoord.Visibility = val ? Visibility.Visible : Visibility.Collapsed;
            this.Ycoord.Visibility = val ? Visibility.Visible : Visibility.Collapsed;
            this.Zcoord.Visibility = val ? Visibility.Visible : Visibility.Collapsed;
        }

        private void EnableRotateControls(bool val)
        {
            this.MoveRotate.IsEnabled = val;
            this.moveunits.IsEnabled = val;
            this.Xcoord.IsEnabled = val;
            this.Ycoord.IsEnabled = val;
            this.Zcoord.IsEnabled = val;
        }

        private void ShowRotateControls(bool val)
        {
            this.MoveRotate.Visibility = val ? Visibility.Visible : Visibility.Collapsed;
            this.moveunits.Visibility = val ? Visibility.Visible : Visibility.Collapsed;
            this.Xcoord.Visibility = val ? Visibility.Visible : Visibility.Collapsed;
            this.Ycoord.Visibility = val ? Visibility.Visible : Visibility.Collapsed;
            this.Zcoord.Visibility = val ? Visibility.Visible : Visibility.Collapsed;
        }

        //'Converts input in meters to selected units on combo box
        private float ConvertDistanceToSelectedUnit(float meters)
        {
            // The document factor is applied before the unit conversion, and GetDistanceInMeters
            // divides by the same factor. Example with factor 1 and 0.3556 m: 35.56 cm, 355.6 mm,
            // 14 inches, about 1.1667 feet.
            if (theDoc != null)
            {
                meters *= theDoc.GetUnitConversionFactorForHEFiles();
            }
            const float MILLIMETERS_TO_METER = 1000.0f;
            float centimeters = meters * 100;
            float millimeters = meters * MILLIMETERS_TO_METER;
            float inches = centimeters / 2.54f;
            float feet = inches / 12;

            //'Based on combobox selection, covert input to different units...
            if (moveunits.SelectedIndex == LISTIDCentimeters)
            {
                return round(centimeters, 4);
            }
            else if (moveunits.SelectedIndex == LISTIDFeet)
            {
                return round(feet, 4);
            }
            else if (moveunits.SelectedIndex == LISTIDInches || moveunits.SelectedIndex == LISTIDFeetAndInches)
            {
                return round(inches, 4);
            }
            else if (moveunits.SelectedIndex == LISTIDMeters)
            {
                return round(meters, 4);
            }
            else if (moveunits.SelectedIndex == LISTIDMillimeters)
            {
                return round(millimeters, 4);
            }
            // Returned when no known item is selected, for example when SelectedIndex is -1.
            return 0;
        }

        /// <summary>
        /// Reverses ConvertDistanceToSelectedUnit, using 3.28084 feet and 39.37008 inches per meter
        /// instead of dividing by 2.54 and 12. The unit comes from moveunits if it is visible,
        /// otherwise from moveunits_translate. If neither combo is visible, or meters is selected,
        /// the value is only divided by the document factor. Example: 10 in millimeters gives 0.01.
        /// </summary>
        private float GetDistanceInMeters(float distance)
        {
            if (theDoc != null)
            {
                distance /= theDoc.GetUnitConversionFactorForHEFiles();
            }
            int index = -1;
            if (moveunits.IsVisible == true)
            {
                index = moveunits.SelectedIndex;
            }
            else if (moveunits_translate.IsVisible == true)
            {
                index = moveunits_translate.SelectedIndex;
            }

            if (index == LISTIDCentimeters)
            {
                distance /= 100.0f;
            }
            else if (index == LISTIDFeet)
            {
                distance /= 3.28084f;
            }
            else if (index == LISTIDInches || index == LISTIDFeetAndInches)
            {
                distance /= 39.37008f;
            }
            else if (index == LISTIDMillimeters)
            {
                distance /= 1000.0f;
            }
            return distance;
        }

        /// <summary>
        /// Rounds to decPlace decimals only when the value has more fractional digits than that;
        /// shorter values are returned unchanged. The digit count is the decimal's scale, read from
        /// the third byte of its flags word on a little-endian machine. Example: 1.1666667f becomes
        /// decimal 1.166667 with scale 6 &gt; 4, and Floor(11666.67 + 0.5) / 10000 gives 1.1667.
        /// </summary>
        private float round(float number, int decPlace)
        {
            decimal value = (decimal)number;
            var bits = decimal.GetBits(value);
            var scale = BitConverter.GetBytes(bits[3])[2];
            if (scale > decPlace)
            {
                double ten = Math.Pow(10.0, decPlace);
                // Adding 0.5 before Floor sends ties toward positive infinity, for negative values
                // too.
                double rounded = Math.Floor(ten * number + 0.5) / ten;
                return (float)rounded;
            }
            return number;
        }

        /// <summary>
        /// The tool is recorded even when there is no manager. The manager is switched on for
        /// moving and given mode MOVE_NONE, while the other three tools pass MOVE_FREE_MOVE.
        /// </summary>
        private void FreeMove_On()
        {
            if (theDoc == null)
            {
                return;
            }
            mSelectedMoveTool = MOVE_FREE_MOVE;
            if (mComponentMgr == null)
            {
                return;
            }
            if (mComponentMgr.MoveComponent == false)
            {
                mComponentMgr.MoveComponent = true;
            }
            mComponentMgr.SetMoveMode(MOVE_NONE);
            mMoveModeSelection = MOVE_NONE;
        }

        #endregion

        #region UI Callbacks

        private void FreeMove_Checked(object sender, RoutedEventArgs e)
        {
            FreeMove_On();
        }

        private void FreeMove_Unchecked(object sender, RoutedEventArgs e)
        {
            if (theDoc == null)
            {
                return;
            }
            // Leaves no tool selected. UpdatePositionEditBoxes treats MOVE_NONE like a positioning
            // tool because it differs from MOVE_FREE_MOVE.
            mSelectedMoveTool = MOVE_NONE;
        }

        private void MoveXYZ_Checked(object sender, RoutedEventArgs e)
        {
            if (theDoc == null)
            {
                return;
            }
            // Only this absolute XYZ tool makes Coord_TextChanged push typed coordinates to the
            // manager.
            mSelectedMoveTool = MOVE_ASOLUTE_POSITION;
            if (mComponentMgr == null)
            {
                return;
            }
            if (mComponentMgr.MoveComponent == false)
            {
                mComponentMgr.MoveComponent = true;
            }
            mComponentMgr.SetMoveMode(MOVE_FREE_MOVE);
            mMoveModeSelection = MOVE_FREE_MOVE;
        }

        private void MoveXYZ_Unchecked(object sender, RoutedEventArgs e)
        {
            if (theDoc == null)
            {
                return;
            }
            mSelectedMoveTool = MOVE_NONE;
        }

        private void MoveTranslate_Checked(object sender, RoutedEventArgs e)
        {
            if (theDoc == null)
            {
                return;
            }
            mSelectedMoveTool = MOVE_RELATIVE_POSITION;
            if (mComponentMgr == null)
            {
                return;
            }
            if (mComponentMgr.MoveComponent == false)
            {
                mComponentMgr.MoveComponent = true;
            }
            mComponentMgr.SetMoveMode(MOVE_FREE_MOVE);
            // Stored one step below the tool value, in the encoding that SwitchOnOffRadioButtons
            // reads.
            mMoveModeSelection = MOVE_ASOLUTE_POSITION;
        }

        private void MoveTranslate_Unchecked(object sender, RoutedEventArgs e)
        {
            if (theDoc == null)
            {
                return;
            }
            mSelectedMoveTool = MOVE_NONE;
        }

        private void MoveRotate_Checked(object sender, RoutedEventArgs e)
        {
            if (theDoc == null)
            {
                return;
            }
            mSelectedMoveTool = MOVE_RELATIVE_ROTATION;
            if (mComponentMgr == null)
            {
                return;
            }
            if (mComponentMgr.MoveComponent == false)
            {
                mComponentMgr.MoveComponent = true;
            }
            mComponentMgr.SetMoveMode(MOVE_FREE_MOVE);
            mMoveModeSelection = MOVE_RELATIVE_POSITION;
        }

        private void MoveRotate_Unchecked(object sender, RoutedEventArgs e)
        {
            if (theDoc == null)
            {
                return;
            }
            mSelectedMoveTool = MOVE_NONE;
        }

        private void moveunits_position_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (theDoc == null)
            {
                return;
            }
            // Reformats the coordinate boxes in the newly chosen unit without the writes being
            // applied as a new position.
            mTriadOrUnitsChanged = true;
            UpdatePositionEditBoxes();
            mTriadOrUnitsChanged = false;
        }

        private void moveunits_translate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (theDoc == null || moveunits_translate == null)
            {
                return;
            }
            // The stored increment is not converted; only its text form changes. A stored 14 shows
            // as 1'-2" in feet-and-inches and as 14 in any other unit. That text is then parsed
            // back into mIncrementTranslate by its TextChanged handler.
            if (moveunits_translate.SelectedIndex == LISTIDFeetAndInches)
            {
                //for feet and inches value, the value in increment_translate is passed to engine in meters
                //so for converting it to string representation use mIncrementTranslate
                increment_translate.Text = GetTextFeetAndInches(mIncrementTranslate);
            }
            else
            {
                increment_translate.Text = mIncrementTranslate.ToString();
            }
        }

        private void Coord_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (theDoc == null)
            {
                return;
            }
            // Skips writes made by the code itself while the guard flag is set.
            if (mTriadOrUnitsChanged == true)
            {
                return;
            }
            // With the absolute tool, every keystroke in a box moves the selection immediately.
            if (mSelectedMoveTool == MOVE_ASOLUTE_POSITION)
            {
                UpdateComponents();
            }
        }

        #endregion

        #region Radio Button Management

        /// <summary>
        /// Called when the panel is shown or hidden. Showing re-checks the button remembered in
        /// mMoveModeSelection, whose Checked handler sets the manager's mode again. Hiding unchecks
        /// that button and turns MoveComponent off, while the remembered mode is kept for the next
        /// show.
        /// </summary>
        void SwitchOnOffRadioButtons(bool iState)
        {
            if (theDoc == null || mComponentMgr == null)
            {
                return;
            }
            switch (mMoveModeSelection)
            {
                case MOVE_FREE_MOVE:
                    MoveXYZ.IsChecked = iState;
                    break;
                case MOVE_ASOLUTE_POSITION:
                    MoveTranslate.IsChecked = iState;
                    break;
                case MOVE_RELATIVE_POSITION:
                    MoveRotate.IsChecked = iState;
                    break;
                case MOVE_NONE:
                    FreeMove.IsChecked = iState;
                    // If FreeMove is already checked, assigning true raises no Checked event, so
                    // FreeMove_On is called directly the first time after SetDocument.
                    if (mFirstTimeEver == true)
                    {
                        FreeMove_On();
                        mFirstTimeEver = false;
                    }
                    break;
            }

            // If state is False, release the MoveComponentMgr
            if (iState == false)
                mComponentMgr.MoveComponent = false;
        }

        private void Grid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (theDoc == null)
            {
                return;
            }
            // NewValue carries the new IsVisible value as a boxed bool.
            bool isVisible = (bool)e.NewValue;
            SwitchOnOffRadioButtons(isVisible);
        }

        #endregion

        #region Translate Buttons

        /// <summary>
        /// The increment is converted from the displayed unit to meters at click time, so changing
        /// the unit combo changes the step length without changing the number. Each subtract button
        /// passes the negated value on the same axis.
        /// </summary>
        private void bAddX_Click(object sender, RoutedEventArgs e)
        {
            if (theDoc == null || mComponentMgr == null)
            {
                return;
            }
            mComponentMgr.TranslateSelectedComponents(GetDistanceInMeters(mIncrementTranslate), 0.0f, 0.0f);
        }

        private void bSubtractX_Click(object sender, RoutedEventArgs e)
        {
            if (theDoc == null || mComponentMgr == null)
            {
                return;
            }
            mComponentMgr.TranslateSelectedComponents(-GetDistanceInMeters(mIncrementTranslate), 0.0f, 0.0f);
        }

        private void bAddY_Click(object sender, RoutedEventArgs e)
        {
            if (theDoc == null || mComponentMgr == null)
            {
                return;
            }
            mComponentMgr.TranslateSelectedComponents(0.0f, GetDistanceInMeters(mIncrementTranslate), 0.0f);
        }

        private void bSubtractY_Click(object sender, RoutedEventArgs e)
        {
            if (theDoc == null || mComponentMgr == null)
            {
                return;
            }
            mComponentMgr.TranslateSelectedComponents(0.0f, -GetDistanceInMeters(mIncrementTranslate), 0.0f);
        }

        private void bAddZ_Click(object sender, RoutedEventArgs e)
        {
            if (theDoc == null || mComponentMgr == null)
            {
                return;
            }
            mComponentMgr.TranslateSelectedComponents(0.0f, 0.0f, GetDistanceInMeters(mIncrementTranslate));
        }

        private void bSubtractZ_Click(object sender, RoutedEventArgs e)
        {
            if (theDoc == null || mComponentMgr == null)
            {
                return;
            }
            mComponentMgr.TranslateSelectedComponents(0.0f, 0.0f, -GetDistanceInMeters(mIncrementTranslate));
        }

        #endregion

        #region Rotate Buttons

        private void bAddRotX_Click(object sender, RoutedEventArgs e)
        {
            if (theDoc == null || mComponentMgr == null)
            {
                return;
            }
            // Passes a unit axis vector and the unconverted rotate increment; each subtract button
            // negates the angle.
            mComponentMgr.RotateSelectedComponents(1.0f, 0.0f, 0.0f, mIncrementRotate);
        }

        private void bSubtractRotX_Click(object sender, RoutedEventArgs e)
        {
            if (theDoc == null || mComponentMgr == null)
            {
                return;
            }
            mComponentMgr.RotateSelectedComponents(1.0f, 0.0f, 0.0f, -mIncrementRotate);
        }

        private void bAddRotY_Click(object sender, RoutedEventArgs e)
        {
            if (theDoc == null || mComponentMgr == null)
            {
                return;
            }
            mComponentMgr.RotateSelectedComponents(0.0f, 1.0f, 0.0f, mIncrementRotate);
        }

        private void bSubtractRotY_Click(object sender, RoutedEventArgs e)
        {
            if (theDoc == null || mComponentMgr == null)
            {
                return;
            }
            mComponentMgr.RotateSelectedComponents(0.0f, 1.0f, 0.0f, -mIncrementRotate);
        }

        private void bAddRotZ_Click(object sender, RoutedEventArgs e)
        {
            if (theDoc == null || mComponentMgr == null)
            {
                return;
            }
            mComponentMgr.RotateSelectedComponents(0.0f, 0.0f, 1.0f, mIncrementRotate);
        }

        private void bSubtractRotZ_Click(object sender, RoutedEventArgs e)
        {
            if (theDoc == null || mComponentMgr == null)
            {
                return;
            }
            mComponentMgr.RotateSelectedComponents(0.0f, 0.0f, 1.0f, -mIncrementRotate);
        }

        #endregion 

        /// <summary>
        /// In feet-and-inches mode any text parses, and unrecognized text yields 0, so the
        /// increment can become 0 while typing. In other units, text that is not a float leaves the
        /// previous increment.
        /// </summary>
        private void increment_translate_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (moveunits_translate != null && moveunits_translate.SelectedIndex == LISTIDFeetAndInches)
            {
                mIncrementTranslate = GetFloatInches(increment_translate.Text);
            }
            else
            {
                float temp;
                if (float.TryParse(increment_translate.Text.Trim(), out temp))
                {
                    mIncrementTranslate = temp;
                }
            }
        }

        /// <summary>
        /// Text that does not parse leaves the previous rotation increment.
        /// </summary>
        private void increment_rotate_TextChanged(object sender, TextChangedEventArgs e)
        {
            float temp;
            if (float.TryParse(increment_rotate.Text.Trim(), out temp))
            {
                mIncrementRotate = temp;
            }
        }

        #region Common
        /// <summary>
        /// Only digit keys on both rows, numpad decimal, minus and subtract pass. Every other key,
        /// the main-keyboard period and quote keys included, is marked handled so it is not typed.
        /// </summary>
        private void AlphabetCheck_KeyDown(object sender, KeyEventArgs e)
        {
            //enable numbers both alph and actual numpad, decimal, oemminus, subtract
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                || e.Key == Key.Decimal || e.Key == Key.OemMinus || e.Key == Key.Subtract)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }

            //some UX required focus set on next element hence handle tab   
            if (e.Key == Key.Tab)
            {
                e.Handled = false;
            } 
        }

        //when focus is lost from text box while mouse is still down the values always revert back to the initialization value as
        //the switch to drag event happens back. Hence value has to be stored before removing focus
        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            // Only in feet-and-inches mode, the box's original text is replaced by the formatted
            // translate increment, whichever box lost focus.
            if (sender is TextBoxWithMouseIncrementing)
            {
                int index = -1;
                if (moveunits.IsVisible == true)
                {
                    index = moveunits.SelectedIndex;
                }
                else if (moveunits_translate.IsVisible == true)
                {
                    index = moveunits_translate.SelectedIndex;
                }

                if (index == LISTIDFeetAndInches)
                {
                    (sender as TextBoxWithMouseIncrementing).StrOriginalTextValue = GetTextFeetAndInches(mIncrementTranslate);
                }
            }
        }
        #endregion

        #region Ft and Inches support
        /// <summary>
        /// Converts feet and inches to inches e.g. 1' 2" would return 14
        /// </summary>
        public static float GetFloatInches(string feetAndInches)
        {
            // Discards the format flag from the full overload.
            bool isFloatAndInchesString = true;
            return GetFloatInches(feetAndInches, out isFloatAndInchesString);
        }

        /// <summary>
        /// Converts feet and inches to inches e.g. 1' 2" would return 14
        /// </summary>
        public static float GetFloatInches(string feetAndInches, out bool isFloatAndInchesString)
        {
            // Accepts "3ft 4in", "1'-2\"", "1'2\"" and a plain number taken as inches. A leading
            // '-' negates the whole result. Feet or inches parts that do not parse count as 0, so
            // unrecognized text returns 0.
            float inches = 0;
            isFloatAndInchesString = true;
            feetAndInches = feetAndInches.Trim();
            bool isNegative = false;
            // The sign is stripped first so the later '-' check sees only a feet/inches separator.
            // Example: "- 1'-2\"", the negative form GetTextFeetAndInches produces, becomes "
            // 1'-2\"", parses to 14, and returns -14.
            if (feetAndInches.IndexOf("-") == 0)
            {
                isNegative = true;
                feetAndInches = feetAndInches.Substring(1);
            }
            string strFeet = string.Empty;
            string strInches = feetAndInches;

            // For "3ft 4in": indxft is 1 and indxin is 5, so feet is "3" and inches is " 4", taken
            // from the characters between "ft" and "in", giving 40.
            if (feetAndInches.IndexOf("ft") != -1 && feetAndInches.IndexOf("in") != -1) //contains ft and in
            {
                int indxft = feetAndInches.IndexOf("ft");
                int indxin = feetAndInches.IndexOf("in");
                strFeet = feetAndInches.Substring(0, indxft);
                strInches = feetAndInches.Substring(indxft + 2, indxin - indxft - 2);//space before inches
            }
            else if (feetAndInches.IndexOf("-") != -1 && feetAndInches.IndexOf("'") != -1 && feetAndInches.IndexOf('"') != -1) //contains ' and "
            {
                // For "1'-2\"": the minus is at 2, the quote at 1 and the double quote at 4, so
                // feet is "1" and inches is "2", giving 12 + 2 = 14.
                int minusind = feetAndInches.IndexOf("-");
                int quoteind = feetAndInches.IndexOf("'");
                int dblQuoteind = feetAndInches.IndexOf('"');
                strFeet = feetAndInches.Substring(0, quoteind);
                strInches = feetAndInches.Substring(minusind + 1, dblQuoteind - minusind - 1); //skip the '-' before the number
            }
            else if (feetAndInches.IndexOf("'") != -1 && feetAndInches.IndexOf('"') != -1)
            {
                // For "1'2\"", the inches are taken between the two quote marks.
                int quoteind = feetAndInches.IndexOf("'");
                int dblQuoteind = feetAndInches.IndexOf('"');
                strFeet = feetAndInches.Substring(0, quoteind);
                strInches = feetAndInches.Substring(quoteind + 1, dblQuoteind - quoteind - 1);
            }
            else
            {
                // With no recognized markers, strFeet stays empty and the whole text is parsed as
                // inches, so "14" returns 14 with the flag false.
                isFloatAndInchesString = false;
            }

            float temp = 0;
            if (float.TryParse(strFeet.Trim(), out temp))
            {
                inches = temp * 12;
            }
            if (float.TryParse(strInches.Trim(), out temp))
            {
                inches += temp;
            }

            if (isNegative)
            {
                inches = -inches;
            }
            return inches;
        }

        /// <summary>
        /// Convert inches to ft and inches e.g input 14 will return 1'-2
        /// </summary>
        public static string GetTextFeetAndInches(float inches)
        {
            // Splits the absolute value into whole feet and remaining inches, and prefixes
            // negatives with "- ", the form GetFloatInches reads back. Example: 14.5 gives feet 1
            // and inches 2.5, so 1'-2.5"; -14 gives - 1'-2".
            float val = Math.Abs(inches);
            float feet = (float)Math.Floor(val / 12d);
            float ins = val - feet * 12f;
            return (inches >= 0 ? feet.ToString() + "'-" + ins.ToString() + "\"" : "- " + feet.ToString() + "'-" + ins.ToString() + "\"");
        }

        #endregion

    }
}

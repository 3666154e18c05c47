#region using

using System.Windows;

#endregion

namespace eDrawings
{
    using System.ComponentModel;
    using System.Windows.Controls;
    using IEdw;

    /// <summary>
    /// A row of the mass properties table
    /// </summary>
    public class MassPropertiesNode : INotifyPropertyChanged
    {
        /// <summary>
        /// Stuff To be Shown in Table
        /// </summary>
        private string property;

        /// <summary>
        /// The massproperties manager
        /// </summary>
        private IEdw_MassProperties mExplodemmgr;

        /// <summary>
        /// Gets or sets the Property
        /// </summary>
        public string Property
        {
            get
            {
                return this.property;
            }

            // Assigning here raises no PropertyChanged, so bound views pick up the new text only
            // if OnPropertyChanged is called for "Property" afterwards.
            set
            {
                this.property = value;
            }
        }

        /// <summary>
        /// Gets the ExplodeNode
        /// </summary>
        public MassPropertiesNode explodenode
        {
            get
            {
                // Returns the row itself, so a binding path can reach the whole row object rather
                // than only one of its values.
                return this;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MassPropertiesNode"/> class.
        /// Constructors
        /// </summary>
        public MassPropertiesNode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MassPropertiesNode"/> class.
        /// </summary>
        /// <param name="property">The property<see cref="string"/></param>
        public MassPropertiesNode(string property)
        {
            // The text is stored as given, including null, with no check.
            this.property = property;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MassPropertiesNode"/> class.
        /// </summary>
        /// <param name="property">The property<see cref="string"/></param>
        /// <param name="eMassProps">The eMassProps<see cref="IEdw_MassProperties"/></param>
        public MassPropertiesNode(string property, IEdw_MassProperties eMassProps)
        {
            this.property = property;
            // Only this constructor sets the mass-property reference; rows built any other way
            // keep it null.
            this.mExplodemmgr = eMassProps;
        }

        /// <summary>
        /// Defines the PropertyChangedEventHandler
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// <para>The function is used to Inform wpf what value has been changed</para>
        /// <para>Just call It after Change the Value in the back-end data</para>
        /// </summary>
        /// <param name="propertyName">The propertyName</param>
        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, and invoking it would throw a
            // NullReferenceException.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(
                    this,
                    new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

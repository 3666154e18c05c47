/*
 * Holds the measure toolbar's state for four filters (face, point, edge, hole) as paired flags:
 * one says whether the filter is on, the one suffixed _allowed whether it may be used. Every
 * setter stores the value in its backing field and then calls OnPropertyChanged with the
 * property's exact name, so bound controls reread it. Nothing here ties a filter to its _allowed
 * flag; each is set independently.
 */
using System.ComponentModel;

namespace eDrawings
{
    /// <summary>
    /// Class to handle MVVM pattern for measure toolbar.
    /// </summary>
    public class MeasureState : INotifyPropertyChanged
    {
        private bool _filter_face;
        public bool filter_face
        {
            get
            {
                return _filter_face;
            }
            set
            {
                // The field is written before notifying, so a handler that reads filter_face sees
                // the new value; the event fires even when the value is unchanged.
                this._filter_face = value;
                // The string must match the property name exactly, or bindings on filter_face will
                // not refresh.
                OnPropertyChanged("filter_face");
            }
        }

        private bool _filter_face_allowed;
        public bool filter_face_allowed
        {
            get
            {
                return _filter_face_allowed;
            }
            set
            {
                this._filter_face_allowed = value;
                OnPropertyChanged("filter_face_allowed");
            }
        }

        private bool _filter_point;
        public bool filter_point
        {
            get
            {
                return _filter_point;
            }
            set
            {
                this._filter_point = value;
                OnPropertyChanged("filter_point");
            }
        }

        private bool _filter_point_allowed;
        public bool filter_point_allowed
        {
            get
            {
                return _filter_point_allowed;
            }
            set
            {
                this._filter_point_allowed = value;
                OnPropertyChanged("filter_point_allowed");
            }
        }


        private bool _filter_edge;
        public bool filter_edge
        {
            get
            {
                return _filter_edge;
            }
            set
            {
                this._filter_edge = value;
                OnPropertyChanged("filter_edge");
            }
        }

        private bool _filter_edge_allowed;
        public bool filter_edge_allowed
        {
            get
            {
                return _filter_edge_allowed;
            }
            set
            {
                this._filter_edge_allowed = value;
                OnPropertyChanged("filter_edge_allowed");
            }
        }


        private bool _filter_hole;
        public bool filter_hole
        {
            get
            {
                return _filter_hole;
            }
            set
            {
                this._filter_hole = value;
                OnPropertyChanged("filter_hole");
            }
        }

        private bool _filter_hole_allowed;
        public bool filter_hole_allowed
        {
            get
            {
                return _filter_hole_allowed;
            }
            set
            {
                this._filter_hole_allowed = value;
                OnPropertyChanged("filter_hole_allowed");
            }
        }


        /// <summary>
        /// Raised by every setter in this class after its backing field is updated.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, so code outside the class can also raise a change notification for any name it
        /// passes.
        /// </summary>
        public void OnPropertyChanged(string PropertyName)
        {
            // Skips raising when no listener has subscribed; invoking the null delegate would
            // throw a NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
    }
}

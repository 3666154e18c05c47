// Stand-in for the viewer engine's .NET view layer (a CAD engine and renderer that can't be had
// here): the view of a document, its measure tool and its attachments, all computed from the
// document's XML model description.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using IEdw;

namespace E_NET
{
    public enum MeasureFilterType { Face, Edge, Vertex, Hole }
    /// <summary>
    /// Same order as the unit lists that show them.
    /// </summary>
    public enum DistUnits { Millimeters, Centimeters, Meters, Inches, Feet, FeetAndInches }
    public enum AngleUnits { Degrees, Radians }

    public class E_NET_View
    {
        public E_NET_View(IEdw_Doc doc)
        {
            Doc = doc;
        }

        public IEdw_Doc Doc { get; private set; }

        /// <summary>
        /// Asks for a file name of the document's kind and writes the document there.
        /// </summary>
        public void FileSaveAs()
        {
            string ext = Path.GetExtension(Doc.FilenameAndPath());
            using (System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog())
            {
                dialog.FileName = Path.GetFileName(Doc.FilenameAndPath());
                dialog.Filter = "*" + ext + "|*" + ext;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Doc.SaveAs(dialog.FileName);
                }
            }
        }
    }

    /// <summary>
    /// The measure tool of a document; it holds no state of its own here.
    /// </summary>
    public class E_NET_Measure_Doc
    {
        public E_NET_Measure_Doc(IEdw_Doc doc)
        {
            Doc = doc;
        }

        public IEdw_Doc Doc { get; private set; }
    }

    /// <summary>
    /// The measure tool of a view. The model's measure element names the picked entity kind, two
    /// points (meters) and, for an angle, two directions; the result follows units and filters.
    /// </summary>
    public class E_NET_Measure_View
    {
        public delegate void ResultsChanged();
        public event ResultsChanged OnResultsChanged;

        private readonly XElement mMeasure;
        private readonly Dictionary<MeasureFilterType, bool> mFilters = new Dictionary<MeasureFilterType, bool>();
        private DistUnits mDistanceUnits;
        private AngleUnits mAngularUnits;

        public E_NET_Measure_View(E_NET_View view)
        {
            mMeasure = view.Doc.Model.Element("measure");
            mDistanceUnits = (DistUnits)((int?)view.Doc.Model.Attribute("units") ?? 0);
            mAngularUnits = (AngleUnits)((int?)view.Doc.Model.Attribute("angleUnits") ?? 0);
            foreach (MeasureFilterType type in Enum.GetValues(typeof(MeasureFilterType)))
            {
                mFilters[type] = GetFilterAllowed(type);
            }
        }

        public int GetLinearUnitIndex { get { return (int)mDistanceUnits; } }
        public int GetAngularUnitIndex { get { return (int)mAngularUnits; } }

        public DistUnits DistanceUnits
        {
            get { return mDistanceUnits; }
            set { mDistanceUnits = value; Changed(); }
        }

        public AngleUnits AngularUnits
        {
            get { return mAngularUnits; }
            set { mAngularUnits = value; Changed(); }
        }

        public bool GetFilterAllowed(MeasureFilterType type)
        {
            return mMeasure != null && IEdw_Doc.SplitList((string)mMeasure.Attribute("allowed")).Contains(type.ToString());
        }

        public void SetFilter(MeasureFilterType type, bool on)
        {
            mFilters[type] = on && GetFilterAllowed(type);
            Changed();
        }

        void Changed()
        {
            if (OnResultsChanged != null)
            {
                OnResultsChanged();
            }
        }

        static double[] Vector(string text)
        {
            return text.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>
        /// "Distance: ..." and, when two directions are given, "\nAngle: ..."; empty when nothing
        /// is measured or the picked kind is filtered out.
        /// </summary>
        public string ResultString
        {
            get
            {
                MeasureFilterType entity;
                if (mMeasure == null || !Enum.TryParse((string)mMeasure.Attribute("entity"), out entity) || !mFilters[entity])
                {
                    return "";
                }
                double[] a = Vector((string)mMeasure.Attribute("from")), b = Vector((string)mMeasure.Attribute("to"));
                double meters = Math.Sqrt(a.Zip(b, (p, q) => (q - p) * (q - p)).Sum());
                string result = "Distance: " + FormatDistance(meters, mDistanceUnits);
                if (mMeasure.Attribute("dir1") != null && mMeasure.Attribute("dir2") != null)
                {
                    double[] u = Vector((string)mMeasure.Attribute("dir1")), v = Vector((string)mMeasure.Attribute("dir2"));
                    double cos = u.Zip(v, (p, q) => p * q).Sum() / Math.Sqrt(u.Sum(p => p * p) * v.Sum(q => q * q));
                    double radians = Math.Acos(Math.Max(-1, Math.Min(1, cos)));
                    result += "\nAngle: " + (mAngularUnits == AngleUnits.Degrees
                        ? (radians * 180 / Math.PI).ToString("0.##", CultureInfo.InvariantCulture) + "°"
                        : radians.ToString("0.####", CultureInfo.InvariantCulture) + " rad");
                }
                return result;
            }
        }

        static string FormatDistance(double meters, DistUnits units)
        {
            double inches = meters / 0.0254;
            switch (units)
            {
                case DistUnits.Millimeters: return (meters * 1000).ToString("0.##", CultureInfo.InvariantCulture) + " mm";
                case DistUnits.Centimeters: return (meters * 100).ToString("0.###", CultureInfo.InvariantCulture) + " cm";
                case DistUnits.Meters: return meters.ToString("0.#####", CultureInfo.InvariantCulture) + " m";
                case DistUnits.Inches: return inches.ToString("0.###", CultureInfo.InvariantCulture) + " in";
                case DistUnits.Feet: return (inches / 12).ToString("0.####", CultureInfo.InvariantCulture) + " ft";
                default:
                    int feet = (int)Math.Floor(inches / 12);
                    return feet + "' " + (inches - feet * 12).ToString("0.##", CultureInfo.InvariantCulture) + "\"";
            }
        }
    }

    /// <summary>
    /// The attachments of a document: the files its model lists, lying beside the model file,
    /// numbered from 1 in the listed order.
    /// </summary>
    public class E_NET_Attachment_Doc
    {
        public delegate void ExtractionCompleted(uint attachmentIndex, int returnCode);
        public event ExtractionCompleted OnExtractionCompleted;

        private readonly List<string> mFiles;
        private readonly HashSet<uint> mMarkedForDelete = new HashSet<uint>();

        public E_NET_Attachment_Doc(IEdw_Doc doc, E_NET_View view)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(doc.FilenameAndPath()));
            mFiles = doc.Model.Elements("attachment").Select(a => Path.Combine(folder, (string)a.Attribute("file"))).ToList();
        }

        /// <summary>
        /// Ids of the attachments not marked for deletion.
        /// </summary>
        public List<uint> IDs
        {
            get { return Enumerable.Range(1, mFiles.Count).Select(i => (uint)i).Where(id => !mMarkedForDelete.Contains(id)).ToList(); }
        }

        public int Count { get { return IDs.Count; } }

        public string GetName(uint id)
        {
            return Path.GetFileName(mFiles[(int)id - 1]);
        }

        public void SetMarkedForDelete(uint id, bool marked)
        {
            if (marked)
            {
                mMarkedForDelete.Add(id);
            }
            else
            {
                mMarkedForDelete.Remove(id);
            }
        }

        /// <summary>
        /// Copies the attachment to path; returns 0 when it fails.
        /// </summary>
        public int Extract(uint id, string path)
        {
            int result = 0;
            if (IDs.Contains(id))
            {
                try
                {
                    File.Copy(mFiles[(int)id - 1], path, true);
                    result = 1;
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
            if (OnExtractionCompleted != null)
            {
                OnExtractionCompleted(id, result);
            }
            return result;
        }
    }

    /// <summary>
    /// An ink markup of the engine; only its type is used.
    /// </summary>
    public class E_NET_InkMarkup
    {
    }
}

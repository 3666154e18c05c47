// Stand-in for the viewer engine's application and document objects (a CAD engine and renderer
// that can't be had here). A document is a small XML model description (see sample/); its
// extension gives the kind: .eprt/.sldprt part, .easm/.sldasm assembly, .edrw/.slddrw drawing.
// Every answer the managers give is computed from that description.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace IEdw
{
    /// <summary>
    /// The engine's application object: opens documents and knows the active one.
    /// </summary>
    public class IEdw_App
    {
        private IEdw_Doc mActiveDoc;

        /// <summary>
        /// Opens the description at path. shownPath is the name the document goes by (an extracted
        /// attachment is read from a temporary copy); a parent makes it one of its child documents.
        /// </summary>
        public IEdw_Doc OpenDocument(string path, string shownPath = null, IEdw_Doc parent = null, int attachmentId = -1)
        {
            IEdw_Doc doc = new IEdw_Doc(path, shownPath ?? path, parent, attachmentId);
            mActiveDoc = doc;
            return doc;
        }

        public void CloseDocument(IEdw_Doc doc)
        {
            if (doc.GetParentDoc() != null)
            {
                doc.GetParentDoc().ChildDocs.Remove(doc);
            }
            if (mActiveDoc == doc)
            {
                mActiveDoc = null;
            }
        }

        public void SetActiveDocument(IEdw_Doc doc)
        {
            mActiveDoc = doc;
        }

        public IEdw_Doc ActiveDocument()
        {
            return mActiveDoc;
        }
    }

    public class IEdw_Doc
    {
        static int sNextID = 1;
        static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".bmp" };

        internal readonly XElement Model;
        private readonly string mPath;
        private readonly IEdw_Doc mParent;
        private readonly IEdw_3DViewsMgr m3DViewsMgr;
        private readonly IEdw_ConfigMgr mConfigMgr;
        private readonly IEdw_AnnotationMgr mAnnotationMgr;
        private readonly IEdw_ConnectMgr mConnectMgr = new IEdw_ConnectMgr();
        private readonly IEdw_MBVMgr mMBVMgr;
        private readonly IEdw_MarkupMgr mMarkupMgr;
        private readonly IEdw_ComponentMgr mComponentMgr;
        private readonly IEdw_ViewingMgr mViewingMgr;
        private readonly IEdw_AnimationMgr mAnimationMgr;

        internal IEdw_Doc(string readPath, string shownPath, IEdw_Doc parent, int attachmentId)
        {
            Model = XElement.Load(readPath);
            mPath = shownPath;
            mParent = parent;
            AttachmentId = attachmentId;
            ID = sNextID++;
            ChildDocs = new List<IEdw_Doc>();
            if (parent != null)
            {
                parent.ChildDocs.Add(this);
            }
            string ext = Path.GetExtension(shownPath).ToLowerInvariant();
            isPart = ext == ".eprt" || ext == ".sldprt";
            isAssembly = ext == ".easm" || ext == ".sldasm";

            mConfigMgr = new IEdw_ConfigMgr(this);
            m3DViewsMgr = new IEdw_3DViewsMgr(this);
            mAnnotationMgr = new IEdw_AnnotationMgr(this);
            mMBVMgr = new IEdw_MBVMgr(this);
            mMarkupMgr = new IEdw_MarkupMgr(this);
            mComponentMgr = new IEdw_ComponentMgr(this);
            mViewingMgr = new IEdw_ViewingMgr(this);
            mAnimationMgr = new IEdw_AnimationMgr(this);
        }

        public int ID { get; private set; }
        /// <summary>
        /// Id of the parent's attachment this document was opened from; -1 for a model file.
        /// </summary>
        public int AttachmentId { get; private set; }
        public List<IEdw_Doc> ChildDocs { get; private set; }
        public bool isPart { get; private set; }
        public bool isAssembly { get; private set; }
        public bool HasShowAll3dViews { get; set; }

        public string FilenameAndPath() { return mPath; }
        public IEdw_Doc GetParentDoc() { return mParent; }

        /// <summary>
        /// Scale between the model's stored length unit and meters (attribute unitFactor, 1 when
        /// absent).
        /// </summary>
        public float GetUnitConversionFactorForHEFiles()
        {
            return (float?)Model.Attribute("unitFactor") ?? 1.0f;
        }

        public IEdw_3DViewsMgr Get3DViewsMgr() { return m3DViewsMgr; }
        public IEdw_ConfigMgr GetConfigMgr() { return mConfigMgr; }
        public IEdw_AnnotationMgr GetAnnotationMgr() { return mAnnotationMgr; }
        public IEdw_ConnectMgr GetConnectMgr() { return mConnectMgr; }
        public IEdw_MBVMgr GetMBVMgr() { return mMBVMgr; }
        public IEdw_MarkupMgr GetMarkupMgr() { return mMarkupMgr; }
        public IEdw_ComponentMgr GetComponentMgr() { return mComponentMgr; }
        public IEdw_ViewingMgr GetViewingMgr() { return mViewingMgr; }
        public IEdw_AnimationMgr GetAnimationMgr() { return mAnimationMgr; }

        /// <summary>
        /// Writes the model description in its current state, or a blank picture of the view when
        /// the path names an image.
        /// </summary>
        public void SaveAs(string path)
        {
            if (ImageExtensions.Contains(Path.GetExtension(path).ToLowerInvariant()))
            {
                using (Bitmap image = IEdw_3DViewsMgr.BlankBitmap())
                {
                    image.Save(path, Path.GetExtension(path).ToLowerInvariant() == ".png" ? ImageFormat.Png
                        : Path.GetExtension(path).ToLowerInvariant() == ".bmp" ? ImageFormat.Bmp : ImageFormat.Jpeg);
                }
                return;
            }
            Model.Save(path);
        }

        internal static List<string> SplitList(string text)
        {
            return (text ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();
        }
    }
}

/*
 * Wraps a page dictionary together with its parent dictionary and edits the page's content in
 * place. The indexers, Remove and ContainsKey pass integer name codes straight to the wrapped
 * dictionary. AddBackground clones another page's dictionary into a form stored as /BackgroundForm
 * in this page's resources, then puts a stream that paints it at the front of the content.
 * AddOverlay wraps the existing content in graphics-state save and restore streams, adds a control
 * layer drawn through a matrix, and adds an annotation placed with that same matrix. BBox supplies
 * the target rectangle for the matrix by searching four keys, first in the page and then in its
 * parent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dalronia.Publisher.Configuration;
using Dalronia.Drawing;
using Dalronia.Collections;

namespace Dalronia.PDF.Input.CosLevel
{
    /// <summary>
    /// User-level dictionary manager
    /// </summary>
    internal class PDFPageNode
    {
        /// <summary>
        /// Returns the wrapped dictionary itself, not a copy, so any edit made through it changes
        /// this page directly.
        /// </summary>
        public PDFDict Dictionary
        {
            get
            {
                return m_Dict;
            }
        }
        public void Remove(int name)
        {
            m_Dict.Remove(name);
        }
        internal PDFObject this[int name]
        {
            get
            {
                return m_Dict[name];
            }
            set
            {
                m_Dict[name] = value;
            }
        }
        /// <summary>
        /// Works like the integer indexer, with the tag's Code used as the key.
        /// </summary>
        internal PDFObject this[Tag name]
        {
            get
            {
                return m_Dict[name.Code];
            }
            set
            {
                m_Dict[name.Code] = value;
            }
        }
        /// <summary>
        /// Key 50 and key 227 are both read without a presence check, so the page must already have
        /// them; only subentries are created when missing.
        /// </summary>
        internal void AddBackground(PDFPageNode bg, ChainedDictionary<int, int> pairs)
        {
            // The clone is built in this page's document, and pairs is passed on to Clone; the
            // source page's dictionary is not changed.
            PDFDict bckgrFormDict = (bg.m_Dict.Clone(m_Dict.Document, pairs)) as PDFDict;
            bckgrFormDict[259] = new PDFName(m_Dict.Document.Names.GetById(277), m_Dict.Document);
            bckgrFormDict[245] = new PDFName(m_Dict.Document.Names.GetById(114), m_Dict.Document);
            bckgrFormDict.Remove(205);
            bckgrFormDict.Remove(14);
            // Copies the value of key 166 into key 22 before removing 166; doing it in the other
            // order would copy nothing.
            bckgrFormDict[22] = bckgrFormDict[166];
            bckgrFormDict.Remove(166);
            // Each entry of the clone's key-12 array is resolved and registered again in this
            // document, then appended to this page's key-12 array, which is created if it is
            // missing.
            if (bckgrFormDict.ContainsKey(12))
            {
                if (!m_Dict.ContainsKey(12))
                {
                    m_Dict[12] = new PDFArray(m_Dict.Document);
                }
                foreach (PDFObject obj in bckgrFormDict[12].AsArray())
                {
                    m_Dict[12].AsArray().Add(
                        m_Dict.Document.RegisterDirect(obj.AsDirect()));
                }
            }


            // Builds a content stream with one operation that paints the form named
            // /BackgroundForm. FlushBuffer runs before stm.Length is read, so the length stored
            // under key 149 and the stream's extent cover the written bytes.
            MemoryStream stm = new MemoryStream();
            PDFDict shortDict = new PDFDict(m_Dict.Document);
            PdfContentWriter wr = new PdfContentWriter(stm, null);
            PdfContentWriter.ContentWriter wb = new PdfContentWriter.ContentWriter(wr);
            wb.PaintXObject("/BackgroundForm");
            wr.FlushBuffer();
            shortDict[149] = new PDFInteger((int)stm.Length, m_Dict.Document);
            PDFStream bgFormStreamObj = new PDFStream(shortDict, stm, 0, (int)stm.Length, m_Dict.Document);
            //content stream
            if (m_Dict[50].Type() == CosType.Array2 && m_Dict[50].AsDirect().Type() != CosType.Array)
            {
                // Key 50 holds an indirect entry whose target is not an array, so it is replaced
                // by a new array of [paint stream, original entry], which draws the background
                // first.
                PDFArray tempA = new PDFArray(m_Dict.Document);
                tempA.Add(m_Dict.Document.RegisterDirect(bgFormStreamObj));
                tempA.Add(m_Dict[50]);
                m_Dict[50] = tempA;
            }
            else if (m_Dict[50].AsDirect().Type() == CosType.Array)
            {
                // An existing array gets the paint stream at index 0, so the background is painted
                // before, and therefore beneath, the existing content. Any other shape of key 50
                // leaves the content unchanged.
                m_Dict[50].AsDirect().AsArray().Insert((PDFObject)m_Dict.Document.RegisterDirect(bgFormStreamObj), 0);
            }
            //======= resources
            if (!m_Dict[227].AsDictionary().ContainsKey(277))
            {
                // Only the key-277 subdictionary of the resources is created when it is missing.
                m_Dict[227].AsDictionary()[277] = new PDFDict(m_Dict.Document);
            }
            // Stores the clone under the name /BackgroundForm, which is the name the paint stream
            // above refers to.
            m_Dict[227].AsDictionary()[277].AsDictionary()[
                m_Dict.Document.Names.GetOrAdd("/BackgroundForm").Code] = m_Dict.Document.RegisterDirect(bckgrFormDict);
        }
        internal void AddOverlay(PDFStream controlLayerDefinition, PDFDirect controlLayer)
        {
            //1. print control layer to page
            MemoryStream stm = new MemoryStream();
            PDFDict shortDict = new PDFDict(m_Dict.Document);
            PdfContentWriter wr = new PdfContentWriter(stm, null);
            PdfContentWriter.ContentWriter wb = new PdfContentWriter.ContentWriter(wr);
            // The source rectangle runs from 0,0 to iconWidth by iconHeight, and mtr maps it onto
            // BBox.
            double iconWidth = 262.46832;
            double iconHeight = 383.59536;
            BoundingRect matr = new BoundingRect(0, 0, iconWidth, iconHeight);
            AffineMatrix mtr = AffineMatrix.CreateRectMapping(matr, BBox);
            // When key 304 is present, its integer is treated as degrees; for example, 90 gives
            // pi/2, with cos 0 and sin 1. The corner (iconWidth, iconHeight) is passed through the
            // rotation and overwrites both sizes. The source rectangle is then rebuilt from the
            // rotated origin and that corner, and the rectangle mapping is multiplied with the
            // rotation.
            if (m_Dict.ContainsKey(304))
            {
                double rotateRadians = m_Dict[304].AsInteger() * Math.PI / 180.0;
                AffineMatrix rotateMatrix = new AffineMatrix(Math.Cos(rotateRadians), Math.Sin(rotateRadians),
                    -Math.Sin(rotateRadians), Math.Cos(rotateRadians), 0, iconWidth);
                double x, y;
                rotateMatrix.Transform(0, 0, out x, out y);
                rotateMatrix.Transform(iconWidth, iconHeight, out iconWidth, out iconHeight);
                matr = new BoundingRect(x, y, iconWidth, iconHeight);
                mtr = AffineMatrix.CreateRectMapping(matr, BBox);
                mtr = mtr.Multiply(rotateMatrix);
            }
            // The final content order is: begin (save), original content, this stream (restore,
            // save, concatenate mtr), control layer, close (restore). This drops the original
            // content's state changes before mtr applies, and it pairs every save with a restore.
            wb.RestoreGraphicsState();
            wb.SaveGraphicsState();
            wb.ConcatenateMatrix(mtr);
            wr.FlushBuffer();
            shortDict[149] = new PDFInteger((int)stm.Length, m_Dict.Document);
            PDFStream iconStreamObj = new PDFStream(shortDict, stm, 0, (int)stm.Length, m_Dict.Document);
            //close operation
            MemoryStream stmClose = new MemoryStream();
            // The second stream holds only the closing restore, which runs after the control
            // layer.
            PDFDict shortDictClose = new PDFDict(m_Dict.Document);
            wr = new PdfContentWriter(stmClose, null);
            wb = new PdfContentWriter.ContentWriter(wr);
            wr.stream.Flush();
            wb.RestoreGraphicsState();
            wr.FlushBuffer();
            shortDictClose[149] = new PDFInteger((int)stmClose.Length, m_Dict.Document);
            PDFStream streamClose = new PDFStream(shortDictClose, stmClose, 0, (int)stmClose.Length, m_Dict.Document);
            //create different content stream
            MemoryStream stm1 = new MemoryStream();
            // The third stream holds only the opening save, which is placed ahead of the existing
            // content.
            PDFDict shortDict1 = new PDFDict(m_Dict.Document);
            wr = new PdfContentWriter(stm1, null);
            wb = new PdfContentWriter.ContentWriter(wr);
            wr.stream.Flush();
            wb.SaveGraphicsState();
            wr.FlushBuffer();
            shortDict1[149] = new PDFInteger((int)stm1.Length, m_Dict.Document);
            // iconStreamBegin is built on each call from shortDict1 and stm1 for this page's document.
            PDFStream iconStreamBegin = new PDFStream(shortDict1, stm1, 0, (int)stm1.Length, m_Dict.Document);
            //if absent => create Contents
            if (!m_Dict.ContainsKey(50))
            {
                // A page without key 50 gets an empty array to receive the streams.
                m_Dict[50] = new PDFArray(m_Dict.Document);
            }
            // Indirect content that is not an array becomes a new five-element array in the
            // drawing order described above.
            if (m_Dict[50].Type() == CosType.Array2 && m_Dict[50].AsDirect().Type() != CosType.Array)
            {
                PDFArray array = new PDFArray(m_Dict.Document);
                array.Add(m_Dict.Document.RegisterDirect(iconStreamBegin));
                array.Add(m_Dict[50]);
                array.Add(m_Dict.Document.RegisterDirect(iconStreamObj));
                array.Add(m_Dict.Document.RegisterDirect(controlLayerDefinition));
                array.Add(m_Dict.Document.RegisterDirect(streamClose));
                m_Dict[50] = array;
            }
            else if (m_Dict[50].AsDirect().Type() == CosType.Array)
            {
                // An existing array gets the save stream at the front and the other three streams
                // at the end, in the same order.
                m_Dict[50].AsDirect().AsArray().Insert((PDFObject)m_Dict.Document.RegisterDirect(iconStreamBegin), 0);
                m_Dict[50].AsDirect().AsArray().Add((PDFObject)m_Dict.Document.RegisterDirect(iconStreamObj));
                m_Dict[50].AsDirect().AsArray().Add((PDFObject)m_Dict.Document.RegisterDirect(controlLayerDefinition));
                m_Dict[50].AsDirect().AsArray().Add((PDFObject)m_Dict.Document.RegisterDirect(streamClose));
            }
            //=== resources
            if (!m_Dict.ContainsKey(227))
            {
                // Unlike AddBackground, this method creates missing resources here, and it also
                // creates the key-47 subdictionary below.
                m_Dict[227] = m_Dict.Document.RegisterDirect(new PDFDict(m_Dict.Document));
            }
            PDFDict resDict = m_Dict[227].AsDictionary();
            if (!resDict.ContainsKey(47))
            {
                resDict[47] = new PDFDict(m_Dict.Document);
            }
            // The control layer is stored under key 303 only when that slot is empty, so repeated
            // calls keep the entry that is already there.
            if (!resDict[47].AsDictionary().ContainsKey(303))
            {
                resDict[47].AsDictionary()[303] = m_Dict.Document.RegisterDirect(controlLayer);
            }
            //2. Create annotation
            PDFDict icon = new PDFDict(m_Dict.Document);
            // The annotation dictionary gets two fixed names, the integer 4 under key 88, and an
            // array of three zeros under key 26.
            icon[259] = new PDFName(m_Dict.Document.Names.GetById(11), m_Dict.Document);
            icon[245] = new PDFName(m_Dict.Document.Names.GetById(154), m_Dict.Document);
            icon[88] = new PDFInteger(4, m_Dict.Document);
            icon[26] = new PDFArray(m_Dict.Document);//border, empty (no borders)
            icon[26].AsArray().Add(new PDFInteger(0, m_Dict.Document),
                new PDFInteger(0, m_Dict.Document), new PDFInteger(0, m_Dict.Document));
            //
            icon[1] = new PDFDict(m_Dict.Document);
            icon[1].AsDictionary()[229] = new PDFName(m_Dict.Document.Names.GetById(264), m_Dict.Document);//uri
            icon[1].AsDictionary()[264] = new PDFString("http://www.vendor.example", m_Dict.Document);
            //
            double t1, t2;
            // Positions come from fixed points in icon coordinates passed through mtr, so the
            // annotation follows the same scaling and rotation as the drawn layer. Key 223 gets
            // two points, which is four numbers.
            mtr.Transform(116.00235, 249.20005, out t1, out t2);
            icon[223] = new PDFArray(m_Dict.Document);
            icon[223].AsArray().Add(new PDFDouble(t1, m_Dict.Document), new PDFDouble(t2, m_Dict.Document));
            mtr.Transform(213.26085, 387.39807, out t1, out t2);
            icon[223].AsArray().Add(new PDFDouble(t1, m_Dict.Document), new PDFDouble(t2, m_Dict.Document));
            // Key 217 gets four points, which is eight numbers, in the order listed.
            icon[217] = new PDFArray(m_Dict.Document);
            mtr.Transform(116.00235, 266.68163, out t1, out t2);
            icon[217].AsArray().Add(new PDFDouble(t1, m_Dict.Document), new PDFDouble(t2, m_Dict.Document));
            mtr.Transform(180.58434, 387.39807, out t1, out t2);
            icon[217].AsArray().Add(new PDFDouble(t1, m_Dict.Document), new PDFDouble(t2, m_Dict.Document));
            mtr.Transform(213.26085, 369.91649, out t1, out t2);
            icon[217].AsArray().Add(new PDFDouble(t1, m_Dict.Document), new PDFDouble(t2, m_Dict.Document));
            mtr.Transform(148.67886, 249.20005, out t1, out t2);
            icon[217].AsArray().Add(new PDFDouble(t1, m_Dict.Document), new PDFDouble(t2, m_Dict.Document));
            // The annotation is registered and appended to this page's key-12 array, which is
            // created if it is missing.
            if (!m_Dict.ContainsKey(12))
            {
                m_Dict[12] = new PDFArray(m_Dict.Document);
            }
            PDFArray ay = m_Dict[12].AsArray();
            ay.Add(m_Dict.Document.RegisterDirect(icon));
        }
        internal void Initialize()
        {
        }
        public bool ContainsKey(int name)
        {
            return m_Dict.ContainsKey(name);
        }
        /// <summary>
        /// Compares against a PDFDict, not a PDFPageNode. It returns false for any other type or
        /// for a dictionary from a different document. Otherwise it returns true when every key of
        /// the argument maps to an equal value in this page's dictionary; keys that exist only in
        /// this page are not checked.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is PDFDict))
            {
                return false;
            }
            PDFDict container = obj as PDFDict;
            if (!container.Document.Equals(m_Dict.Document))
            {
                return false;
            }
            foreach (KeyValuePair<int, PDFObject> nm in container)
            {
                if (!container[nm.Key].Equals(m_Dict[nm.Key]))
                {
                    return false;
                }
            }
            return true;
        }
        internal PDFDict Parent
        {
            get
            {
                return m_pParentDict;
            }
        }
        /// <summary>
        /// Tries keys 56, 306, 166 and 305 in that order, checking this page before its parent at
        /// each step, and returns the first match. For example, a page with only key 166, whose
        /// parent has key 56, gets the parent's 56. The entry is cast to PDFArray, and its first
        /// four numbers become the rectangle.
        /// </summary>
        public BoundingRect BBox
        {
            get
            {
                if (m_Dict.ContainsKey(56))
                {
                    PDFArray asd = (PDFArray)m_Dict[56];
                    return new BoundingRect(asd[0].AsNumber(), asd[1].AsNumber(), asd[2].AsNumber(), asd[3].AsNumber());
                }
                else if (m_pParentDict.ContainsKey(56))
                {
                    PDFArray asd = (PDFArray)m_pParentDict[56];
                    return new BoundingRect(asd[0].AsNumber(), asd[1].AsNumber(), asd[2].AsNumber(), asd[3].AsNumber());
                }
                else if (m_Dict.ContainsKey(306))
                {
                    PDFArray asd = (PDFArray)m_Dict[306];
                    return new BoundingRect(asd[0].AsNumber(), asd[1].AsNumber(), asd[2].AsNumber(), asd[3].AsNumber());
                }
                else if (m_pParentDict.ContainsKey(306))
                {
                    PDFArray asd = (PDFArray)m_pParentDict[306];
                    return new BoundingRect(asd[0].AsNumber(), asd[1].AsNumber(), asd[2].AsNumber(), asd[3].AsNumber());
                }
                else if (m_Dict.ContainsKey(166))
                {
                    PDFArray asd = (PDFArray)m_Dict[166];
                    return new BoundingRect(asd[0].AsNumber(), asd[1].AsNumber(), asd[2].AsNumber(), asd[3].AsNumber());
                }
                else if (m_pParentDict.ContainsKey(166))
                {
                    PDFArray asd = (PDFArray)m_pParentDict[166];
                    return new BoundingRect(asd[0].AsNumber(), asd[1].AsNumber(), asd[2].AsNumber(), asd[3].AsNumber());
                }
                else if (m_Dict.ContainsKey(305))
                {
                    PDFArray asd = (PDFArray)m_Dict[305];
                    return new BoundingRect(asd[0].AsNumber(), asd[1].AsNumber(), asd[2].AsNumber(), asd[3].AsNumber());
                }
                else if (m_pParentDict.ContainsKey(305))
                {
                    PDFArray asd = (PDFArray)m_pParentDict[305];
                    return new BoundingRect(asd[0].AsNumber(), asd[1].AsNumber(), asd[2].AsNumber(), asd[3].AsNumber());
                }
                else
                {
                    // This is reached only when none of the four keys exists in either dictionary.
                    throw new PDFInputException("Media box is absent");
                }
            }
        }
        /// <summary>
        /// m_pParentDict provides the fallback values for BBox and is exposed through Parent.
        /// </summary>
        private PDFDict m_Dict, m_pParentDict;
        internal PDFPageNode(PDFDict Dict, PDFDict ParentDict, PDFDocument document)
        {
            m_Dict = Dict;
            m_pParentDict = ParentDict;
        }
    }
}

/*
 * Renders PDF pages to bitmaps and feeds them as a producer into a BlockingCollection supplied by
 * the caller. RenderAllPages counts the pages, splits them into batches of ten, starts one task
 * per batch and blocks until all of them end. Each task opens its own read-only stream and
 * Document and adds its pages in order, so bitmaps from different batches may interleave. The
 * cancellation token skips unstarted tasks, stops a batch before it opens the file, and ends a
 * blocked Add.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Apitron.PDF.Rasterizer;
using Apitron.PDF.Rasterizer.Configuration;
using LorroTia.SelneRel.Modules.BarCodeReader.Properties;

/// <summary>
///     Responsible for extracting the image data of a pdf
/// </summary>
internal class PdfPageRenderer
{
    #region Fields

    private readonly BlockingCollection<Image> m_dataCollection;
    private readonly CancellationToken m_ct;
    private readonly int? m_maxDegreeOfParallelism;

    #endregion

    #region Constructors

    public PdfPageRenderer(BlockingCollection<Image> collection, int? maxDegreeOfParallelism, CancellationToken ct)
    {
        m_dataCollection = collection;
        m_ct = ct;
        m_maxDegreeOfParallelism = maxDegreeOfParallelism;
    }

    #endregion

    #region Public Methods

    public void RenderAllPages(string fileName)
    {
        var totalNumPages = PdfPageCounter.CountPages(fileName);
        var tasks = new List<Task>();
        for (var startPage = 0; startPage < totalNumPages; startPage += 10)
        {
            // For example, 23 pages give batches 0–9, 10–19 and 20–22, because the last set is
            // Math.Min(10, 3) = 3.
            int set = Math.Min(10, totalNumPages - startPage);
            // The loop variable is copied into locals so each lambda captures its own page range.
            var firstPage = startPage;
            var lastPage = startPage + set - 1;
            tasks.Add(Task.Factory.StartNew(() => ProcessRequest(fileName, firstPage, lastPage), m_ct,
                                            TaskCreationOptions.AttachedToParent, TaskScheduler.Default));
        }
        // A failed or canceled batch makes WaitAll throw an AggregateException after all tasks
        // finish.
        Task.WaitAll(tasks.ToArray());
    }

    #endregion
    #region Private Methods

    private void ProcessRequest(string szfileName, int currentStartPage, int currentEndPage)
    {
        var resolution = m_maxDegreeOfParallelism ?? 72;
        m_ct.ThrowIfCancellationRequested();
        // FileShare.Read lets the parallel batches open the same file at once.
        using (var fs = new FileStream(szfileName, FileMode.Open, FileAccess.Read, FileShare.Read))
        using (var doc = new Document(fs))
        {
            for (var pageIndex = currentStartPage; pageIndex <= currentEndPage; pageIndex += 1)
            {
                var page = doc.Pages[pageIndex];
                var result = GetDefaultRenderSettings();
                Bitmap bmp = page.Render(new Resolution(resolution, resolution), result, null);
                // The bitmap is not disposed here, so whoever takes it from the collection owns
                // it. On a bounded collection this call blocks while the collection is full, and
                // it throws OperationCanceledException on cancellation.
                m_dataCollection.Add(bmp, m_ct);
            }
        }
    }

    /// <summary>
    /// A fresh settings object is built for each page. It draws images and shapes but skips
    /// annotations and text.
    /// </summary>
    private RenderingSettings GetDefaultRenderSettings()
    {
        return new RenderingSettings
               {
                   DrawAnotations = false,
                   DrawText = false,
                   RenderMode = RenderMode.Shapes,
                   ScaleMode = ScaleMode.ByMediaBox,
                   DrawImages = true,
                   PrinterMode = true
               };
    }
    #endregion
}

/*
 * Holds the state of one output run. It owns the page, form, annotation, color, destination,
 * resource and optional-content objects, and each is built with a reference back to this context.
 * Input is formatted through Append, which wraps the input session's own Append in a logged stage.
 * StartPages and EndPages each walk the pages, and Dispose releases pages, forms and the input
 * session once.
 */
using System;
using Dalronia.Publisher.Input;
using System.Linq;
using Dalronia.Collections;
using Dalronia.Configuration;
using Dalronia.Drawing;
using Dalronia.Drawing.Graphics;
using Dalronia.Drawing.OptionalContent;
using Dalronia.IO;
using Dalronia.Publisher.Output.Collections;
using Dalronia.Publisher.Output.Graphics;
using Dalronia.Publisher.Output.Metadata;

namespace Dalronia.Publisher.Output
{
	internal class OutputContext:IDisposable
	{	
		private readonly ColorPalette colors;
		private readonly PageCollection pages;
		internal int activeStage;
		private readonly FormCollection forms;
		private readonly AnnotationCollection annotations;
		internal int revision;
		private readonly DestinationRegistry namedRegistry;
		private readonly ResourceRegistry registry;
		private readonly OptionalContentBuilder optionalContent;

		internal TagTable imageCache;
		private DocumentInfo metadata;
		private IOutputWriter writer;
		internal InputDocument inputSource;
		internal InputSession resourceManager;
		private readonly EmbeddedFileList extraState=new EmbeddedFileList();
        internal SettingsCollection config;
		private bool disposed;
		
		public OutputContext(InputFormatRegistry formats,SettingsCollection config)
		{
		    this.config = config;
		    pages=new PageCollection(this);
			forms=new FormCollection(this);
		    colors=new ColorPalette();
		    annotations=new AnnotationCollection(this);
			namedRegistry=new DestinationRegistry(this);
			imageCache=new TagTable(100,true){AllowNewTags=true};
		    registry=new ResourceRegistry(this);
		    resourceManager=new InputSession(this,formats);
		    // Optional content starts from an empty set of groups.
		    optionalContent=new OptionalContentBuilder(this,new Set<ContentGroup>());
		}
	    /// <summary>
	    /// Builds the starting style for pages and forms: black fill and stroke, stroke width 1,
	    /// miter limit 10, identity transforms for fill and stroke, and empty clip paths. A new
	    /// style object is made on every call, so each page or form gets its own.
	    /// </summary>
	    internal GraphicsStyle CreateGraphicsState()
	    {
	        var style=new GraphicsStyle();
	        style.Fill.color=colors.Black;
	        style.Stroke.color=colors.Black;
	        style.Stroke.Width3=1;
	        style.Stroke.MiterLimit2=10;
	        style.FillTransformField=AffineMatrix.Identity;
            style.StrokeTransformField=AffineMatrix.Identity;
	        style.FillClipField=PathCollection.Empty();
	        style.StrokeClipField=PathCollection.Empty();
	        return style;
	    }
		
		public IOutputWriter Writer {
            get { return writer; }
            set { writer=value; }
        }
        
        public DocumentInfo Metadata
	    {
	        get { return metadata; }
	        set { metadata = value; }
	    }

	    /// <summary>
	    /// Calls DrawFooter on each page that exists at the time of the call; pages added later are
	    /// not visited.
	    /// </summary>
	    public void StartPages()
		{
		   	foreach(PageView page in pages)
		   		page.DrawFooter();
		}
		/// <summary>
		/// Walks the pages in the same way as StartPages, calling FitToPageView on each page that
		/// exists now.
		/// </summary>
		public void EndPages()
		{
		   	foreach(PageView page in pages)
		   		page.FitToPageView();
		}
		
	    public InputDocument Append(InputSource source,Log log,BoundingRect paperSize)
	    {
	        InputDocument document;
	        // The stage index is used below to end this same stage. On any exception the stage is
	        // ended with the error and the exception is rethrown.
	        var index=log.StartStage("Formatting",1);
	        try
	        {
	            var pagesOutput=new PagesOutput(paperSize,this,log);
	            document=resourceManager.Append(source,pagesOutput,log,paperSize);
	        }
	        catch(Exception e)
	        {
	            log.EndStageWithError(e,index);
	            throw;
	        }
	        log.EndStage(index);
	        return document;
	    }
	    /// <summary>
	    /// Works like the other overload, but names the stage after the url, gives it the caller's
	    /// weight and passes the url on to the input session.
	    /// </summary>
	    public InputDocument Append(InputSource source,string url,Log log,double weight,BoundingRect paperSize)
	    {
	        var pagesOutput=new PagesOutput(paperSize,this,log);
	        InputDocument document;
	        var index=log.StartStage("Formatting "+url,weight);
	        try
	        {
	            document=resourceManager.Append(source,url,pagesOutput,log,paperSize);
	        }
	        catch(OutOfMemoryException){
	            throw;
	        }
	        catch(Exception e)
	        {
	            log.EndStageWithError(e,index);
	            throw;
	        }
	        log.EndStage(index);
	        return document;
	    }
	    public ResourceRegistry Registry {
	        get { return registry; }
	    }
	    
	    public ColorPalette Colors
		{
			get {return colors;}
		}

        public PageCollection Pages
        {
            get { return pages; }
        }
        public FormCollection Forms
        {
            get { return forms; }
        }
        public AnnotationCollection Annotations
        {
            get { return annotations; }
        }
        public SettingsCollection Configuration
        {
            get { return config; }
        }
        public void Dispose()
        {
            // The flag makes repeated calls do nothing.
            if (!disposed)
            {
                disposed = true;
                foreach (var page in pages)
                    page.Dispose();
                foreach (var widget in forms)
                    widget.Dispose();
                resourceManager.Dispose();
            }
        }
        public DestinationRegistry NamedRegistry
        {
            get { return namedRegistry; }
        }

        public InputSession Resources
        {
            get { return resourceManager; }
        }
        public EmbeddedFileList ExtraState
        {
            get { return extraState; }
            
        }
        public OptionalContentBuilder OptionalContent
        {
            get { return optionalContent; }
        }

    }
}

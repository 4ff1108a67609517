/*
 * Creates and tracks the optional-content objects of one output run: content groups, visibility
 * expressions that combine groups or other expressions, and named content configurations. Groups
 * go into a set supplied by the caller. Every expression built by the combinator methods is also
 * stored in Memberships, so later output code can enumerate all expressions in use. MixedOf
 * collapses its input when only one item is non-null, which lets GraphicsGroup pass possibly null
 * visibilities straight in. Named configurations live in a dictionary created on first Add, and a
 * default configuration is made at construction.
 */
using Dalronia.Drawing.OptionalContent;
using System.Linq;
using Dalronia.Drawing;
using Dalronia.Collections;

namespace Dalronia.Publisher.Output.Collections
{
    internal class OptionalContentBuilder
    {
        private OutputContext context;
        private readonly Set<ContentGroup> groups = new Set<ContentGroup>();        
        /// <summary>
        /// Supplies keys for groups added without one. It starts at 0 and only grows, so keyless
        /// groups get 0, 1, 2 and so on.
        /// </summary>
        private int nextKey;
        private ContentConfig defaultConfig;
        private ChainedDictionary<string, ContentConfig> configs;
        private readonly Set<VisibilityExpression> memberships = new Set<VisibilityExpression>();

        public OptionalContentBuilder( OutputContext context, Set<ContentGroup> groups )
        {
            this.context = context;
            // Groups added later land in this caller-owned set, so its owner sees them without
            // going through Groups.
            this.groups = groups;
            defaultConfig = new ContentConfig();
        }

        internal OutputContext Context
        {
            get { return context; }
        }

        internal Set<ContentGroup> Groups
        {
            get { return groups; }
        }

        internal Set<VisibilityExpression> Memberships
        {
            get { return memberships; }
        }

       /// <summary>
       /// A null key is replaced by the next counter value, boxed as an object. For example, the
       /// first two keyless calls get keys 0 and 1. The group returned is the result of groups.Add,
       /// not the local instance.
       /// </summary>
       public ContentGroup Add( string name, object key )
        {
            if( key == null )
                key = nextKey++;
            var group = new ContentGroup( name, key, context );
           return groups.Add( group );
        }

       /// <summary>
       /// Counts the non-null entries and remembers the position of the last one seen. It returns
       /// that entry only when exactly one is non-null; with none or several it returns null. For
       /// example, (null, a, null) gives a, while (a, b) gives null.
       /// </summary>
       private IContentVisibility SingleNonNull( params IContentVisibility[] items )
       {
           var count = 0;
           var index = -1;
           for( int i = 0; i < items.Length; i++ )
           {
               if( items[i] != null )
               {
                   count++;
                   index = i;
               }
           }

           if( count == 1 )
               return items[index];

           return null;
       }

       /// <summary>
       /// AllOn, AnyOn, AllOff and AnyOff differ only in the operator. Each builds a new expression
       /// over the given groups, records it in Memberships and returns it.
       /// </summary>
       public IContentVisibility AllOn( params ContentGroup[] items )
       {
           VisibilityExpression expression = new VisibilityExpression( VisibilityExpression.VisibilityOperator.AllOn, items );
            memberships.Add(expression);
           return expression;
       }

       public IContentVisibility AnyOn( params ContentGroup[] items )
       {
           VisibilityExpression expression = new VisibilityExpression( VisibilityExpression.VisibilityOperator.AnyOn, items );
            memberships.Add(expression);
           return expression;
       }

       public IContentVisibility AllOff( params ContentGroup[] items )
       {
           VisibilityExpression expression = new VisibilityExpression( VisibilityExpression.VisibilityOperator.AllOff, items );
            memberships.Add(expression);
           return expression;
       }

       public IContentVisibility AnyOff( params ContentGroup[] items )
       {
           VisibilityExpression expression = new VisibilityExpression( VisibilityExpression.VisibilityOperator.AnyOff, items );
            memberships.Add(expression);
           return expression;
       }

       /// <summary>
       /// With exactly one non-null item, that item comes back unchanged and nothing is recorded.
       /// With two or more non-null items, one All expression is built over the whole array, nulls
       /// included, and recorded. When every item is null, or the array is empty, the result is
       /// null. Example: MixedOf(null, v) returns v, while MixedOf(v, w) returns a new recorded
       /// expression.
       /// </summary>
       public IContentVisibility MixedOf( params IContentVisibility[] items )
       {
           var single = SingleNonNull( items );
           if( single != null )
                return single;
            foreach (var item in items)
            {
                if (item != null)
                {
                    VisibilityExpression expression = new VisibilityExpression(VisibilityExpression.VisibilityOperator.All, items);
                    memberships.Add(expression);
                    return expression;
                }
            }
            return null;
       }

       /// <summary>
       /// Unlike MixedOf, ExclusiveOf and InverseOf always create and record an expression, even
       /// when every item is null.
       /// </summary>
       public IContentVisibility ExclusiveOf( params IContentVisibility[] items )
       {
           VisibilityExpression expression = new VisibilityExpression( VisibilityExpression.VisibilityOperator.Any, items );
            memberships.Add(expression);
           return expression;
       }

       public IContentVisibility InverseOf( params IContentVisibility[] items )
       {
           VisibilityExpression expression = new VisibilityExpression( VisibilityExpression.VisibilityOperator.Negated, items );
            memberships.Add(expression);
           return expression;
       }

       public ContentConfig Default
       {
           get { return defaultConfig; }
       }

       /// <summary>
       /// Returns null for any name until the first Add(ContentConfig). After that, a missing name
       /// is handled by ChainedDictionary's indexer.
       /// </summary>
       public ContentConfig this[string name]
       {
           get { return configs == null ? null : configs[ name ]; }
       }

       /// <summary>
       /// Creates the dictionary on first use and files the config under its Name. A repeated name
       /// is handled by ChainedDictionary.Add.
       /// </summary>
       public void Add( ContentConfig config )
       {
           if( configs == null )
               configs = new ChainedDictionary<string, ContentConfig>();

           configs.Add( config.Name, config );
       }
    }
}

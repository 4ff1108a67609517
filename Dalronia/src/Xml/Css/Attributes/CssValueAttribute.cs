using System;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css.Attributes2;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    /// <summary>
    /// Base for style properties: it stores a parsed value on a node and resolves it through
    /// inheritance or a default.
    /// </summary>
    internal class CssValueAttribute: CssValueParser
    {
        public IAttributeValue DefaultValue2;
        protected bool InheritByDefault;

        protected CssValueAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
		}

        /// <summary>
        /// Values that begin with url( or a quote go through ReadValue; anything else is stored
        /// whole as a string. Text that is empty throws on the first character check.
        /// </summary>
        protected bool TryParseValue( NumberReader text, IXmlNode node )
        {
            int index = 0;
            IAttributeValue value;

            if( text.StartsWith( "url(", index ) || text[index] == '\'' || text[index] == '"' )
            {
                value = ReadValue( text, ref index, node );
            }
            else
            {
                value = new Xml.Attributes.StringAttribute( text.ToString() );
            }

            if( value == null )
                return false;

            node.Attributes[ this ] = value;
            return true;
        }

        // Визначає кінець значення, що представля URL
        protected static IAttributeValue ReadValue( NumberReader text, ref int index, IXmlNode node )
        {
            text.SkipWhitespace( ref index );
            int start = index;

            // Дивимося наступний символ, щоб зрозуміти - з чого починається рядок
            switch( text[index] )
            {
                case '\'':
                    // Значення URL виділене одинарними лапками
                    while( ++index < text.Length && text[index] != '\'' ) ;
                    // Steps past the closing quote; if the quote is missing, index ends one past
                    // Length and the range check below rejects the token.
                    ++index;
                    break;
                case '"':
                    // Значення URL виділене подвійними лапками
                    while( ++index < text.Length && text[index] != '"' ) ;
                    ++index;
                    break;
                case 'u':
                    if( text.StartsWith( "url(", index ) )
                    {
                        index += 4;
                        text.SkipWhitespace( ref index );

                        switch( text[index] )
                        {
                            case '"':
                                while( ++index < text.Length && text[index] != '"' ) ;
                                ++index;
                                text.SkipWhitespace( ref index );
                                break;

                            case '\'':
                                while( ++index < text.Length && text[index] != '\'' ) ;
                                ++index;
                                text.SkipWhitespace( ref index );
                                break;

                            default:
                                while( index < text.Length && text[index] != ')' )
                                    ++index;
                                break;
                        }

                        // When a quoted URL has no closing quote, index can equal Length here, so
                        // this read can go out of range.
                        if( text[index] == ')' )
                        {
                            ++index;
                            text.SkipWhitespace( ref index );
                            return new Xml.Attributes.StringAttribute( text.ToString( start, index - start ) );
                        }

                        index = start;
                        return null;
                    }
                    // A token that starts with u but is not url( falls through with index
                    // unchanged, so the check below returns null.
                    break;

                default:
                    while( ++index < text.Length && !char.IsWhiteSpace( text[index] ) ) ;
                    break;
            }

            // An empty token or one that runs past the end of the text is rejected.
            if( index > start && index <= text.Length )
                return new Xml.Attributes.StringAttribute( text.ToString( start, index - start ) );

            index = start;
            return null;
        }

        /// <summary>
        /// Отримує атрибут DOM-елемента, навіть якщо його немає в самому елементі.
        /// Для атрибутів, які можуть успадковуватися, даний метод піднімається по ієрархії
        /// елементів аж до кореневого елемента.
        /// </summary>
        /// <param name="node">DOM-елемент</param>
        /// <returns>Атрибут DOM-елемента або значення за замовчуванням</returns>
        public override IAttributeValue GetAttribute( IXmlNode node )
		{
            // Walks from the node toward the root. A value whose Type is 0 (inherit) is always
            // skipped. A missing value is skipped only when the property inherits by default.
            for( ; ; )
            {
                if( node.Attributes != null )
                {
                    IAttributeValue ret = node.Attributes.Get( this );
                    if( ret != null )
                    {
                        if( ret.Type != 0 )
                            return ret;

                        if( InheritByDefault )
                        {
                            node = node.Parent;
                            if( node != null )
                                continue;
                            break;
                        }
                    }
                    else if( !InheritByDefault )
                        break;
                }
                else if( !InheritByDefault )
                {
                    break;
                }

                node = node.Parent;

                if( node == null )
                    break;
            }

            // When the walk reaches the root, node is null here, and GetDefault receives null.
            return GetDefault( node );
		}

        /// <summary>
        /// Отримує атрибут DOM-елемента, навіть якщо його немає в самому елементі.
        /// Для атрибутів, які можуть успадковуватися, даний метод піднімається по ієрархії
        /// елементів аж до кореневого елемента.
        /// </summary>
        /// <param name="node">DOM-елемент</param>
        /// <param name="attribute">Вже знайдений атрибут елемента або null</param>
        /// <returns>Атрибут DOM-елемента або значення за замовчуванням</returns>
        public override IAttributeValue GetAttribute( IXmlNode node, IAttributeValue attribute )
		{
            // Works like the other overload but uses an attribute the caller has already found for
            // the first node; for parent nodes it is cleared and looked up again. A node without
            // attributes counts as having no value.
            for( ; ; )
            {
                if( attribute == null && node.Attributes != null )
                    attribute = node.Attributes.Get( this );

                if( attribute != null )
                {
                    if( attribute.Type != 0 )
                        return attribute;
                }
                else if( !InheritByDefault )
                {
                    break;
                }

                if( ( node = node.Parent ) == null )
                    break;

                attribute = null;
            }

            return GetDefault( node );
		}

        /// <summary>
        /// Повертає значення атрибута за замовчуванням.
        /// </summary>
        /// <param name="node">DOM-елемент</param>
        /// <returns>Значення за замовчуванням</returns>
        protected virtual IAttributeValue GetDefault( IXmlNode node )
        {
            return DefaultValue2;
        }
    }
}

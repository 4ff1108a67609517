/*
 * Computes the per-side padding, spacing, margin and border sets for a report item box from the
 * document element behind a ContentElement. ResolveBorders dispatches on the box definition kind
 * (image, sourceless wrapper group, page, body inside a row) and then on the element's local name
 * code, and falls back to BoxProperties.EmptyBorders. ResolvePadding, ResolveMargins and
 * ResolveVerticalSpacing return Border2 sets that carry only spacing values; the other resolvers
 * return Border sets with width, color and style. Side data comes either from border child
 * elements read through contentBuilder.ReadBorderSide or from the element's resolved Style under
 * Keys.Borders or Keys.Margins.
 */
using System;
using System.Collections.Generic;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Formatting;
using Dalronia.Formatting.Contents;
using Dalronia.Formatting.Layout;
using Dalronia.Drawing.Colors;
using Dalronia.Publishing;
using Dalronia.Documents.Theme;
namespace Dalronia.Layout.Formatting{
partial class ContentFormatter:WordContentFormatter{
/// <summary>
/// Normally each side's padding is the spacing of the matching side child under the borders child.
/// When the borders node's attribute has Type 2, padding is instead each of four lengths on another
/// child of source, divided by 20, minus that side's border spacing and width. For example, a
/// length of 200 gives 10, and a side with spacing 2 and width 1 leaves 7. A side with no child
/// keeps 0 or its unadjusted length, and a duplicate side child overrides the earlier one.
/// </summary>
private SideMap<Border2> ResolvePadding(ContentElement element,ReportItemBox box)
{DocumentElement2 source=(DocumentElement2)element.source;if(source!=null){IXmlNode borders=source.FindChild(486543273);if(borders!=null){double top=0;double bottom=0;double left=0;double right=0;bool flag=false;if(borders.Attributes[486543003]!=null&&borders.Attributes[486543003].Type==2){flag=true;}if(!flag){
foreach(IXmlNode side in borders.Children3){switch(side.Name.LocalName.Code){case 5613:top=contentBuilder.ReadBorderSide(side).Spacing;break;
case 618:bottom=contentBuilder.ReadBorderSide(side).Spacing;break;case 2990:left=contentBuilder.ReadBorderSide(side).Spacing;break;case 4455:right=contentBuilder.ReadBorderSide(side).Spacing;break;}}}else{
DocumentElement2 p=source.FindChild(486543274);left=p.GetLength(486542254)/20.0;bottom=p.GetLength(486539882)/20.0;right=p.GetLength(486543719)/20.0;top=p.GetLength(486544877)/20.0;foreach(IXmlNode side in borders.Children3){BorderSpec spec;switch(side.Name.LocalName.Code){case 5613:
spec=contentBuilder.ReadBorderSide(side);top=top-spec.Spacing-spec.Width;break;case 618:
spec=contentBuilder.ReadBorderSide(side);bottom=bottom-spec.Spacing-spec.Width;break;case 2990:
spec=contentBuilder.ReadBorderSide(side);left=left-spec.Spacing-spec.Width;break;case 4455:
spec=contentBuilder.ReadBorderSide(side);right=right-spec.Spacing-spec.Width;break;}}}
// Every SideSet constructor in this file takes its sides in left, bottom, right, top order.
return new SideSet<Border2>(new Border2(left,false),new Border2(bottom,false),new Border2(right,false),new Border2(top,false));}}return BoxProperties.EmptyCorners;}
/// <summary>
/// Returns null rather than an empty set when no spacing applies.
/// </summary>
internal SideMap<Border2> ResolveSpacing(ContentElement element,ReportItemBox box,bool enabled)
{
// By operator precedence, the method continues only when enabled is set and the parent is a group
// or has no source.
if(!enabled||element.ParentElement2.Kind!=ElementKind.Group&&element.ParentElement2.source!=null){return null;}
if(enabled&&box.Definition.Type!=ElementKind.Root2&&element.source!=null){switch(((IXmlNode)element).Name.LocalName.Code){case 3874:
return ResolveVerticalSpacing(element,box);}}return null;}
/// <summary>
/// The checks run in order and the first match wins: image, sourceless wrapper group, page, body
/// cell in a row, then the element's name code. The body-in-row case is the only one taken
/// regardless of enabled.
/// </summary>
internal SideMap<Border> ResolveBorders(ContentElement element,ReportItemBox box,bool enabled,CellState state)
{if(enabled&&box.Definition.Type==ElementKind.Image&&element.source!=null){return ResolveImageBorders(element,box);}
if(enabled&&box.Definition.Type==ElementKind.Group&&element.source==null&&element.Options.IsWrapper){return ResolveGroupBorders(element,box);}
if(enabled&&box.Definition.Type==ElementKind.Page){return ResolvePageBorders(element,box);}
// A body cell inside a row gets dotted before and after borders sized by how far the previous cell
// state differs from the current one on the over and under edges. A NaN before or after width falls
// back to 0.
if(box.Definition.Type==ElementKind.Body&&box.Parent.Definition.Type==ElementKind.Row&&state.Current!=null){
// The difference keeps its sign. For example, with a previous over value of 12 and a current value
// of 5, the before border is 7 wide.
WritingOrientation location=box.Parent.Edges;double beforeWidth=state.previous[location.Over]-state.Current[location.Over];Border before=new Border(!double.IsNaN(beforeWidth)?beforeWidth:0d,borderColor,BorderStyle.FineDotted,false);
double afterWidth=state.previous[location.Under]-state.Current[location.Under];Border after=new Border(!double.IsNaN(afterWidth)?afterWidth:0d,borderColor,BorderStyle.FineDotted,false);
return SideSet<Border>.FromPairs(location,before,after,Border.Empty,Border.Empty);}
// Name code 3874 reads borders from the Margins entry, 4254 from the Borders entry, and 4693
// builds the fixed default set.
if(enabled&&box.Definition.Type!=ElementKind.Root2&&element.source!=null){switch(((IXmlNode)element).Name.LocalName.Code){case 3874:return ResolveStyleBorders(element,box);
case 4254:return ResolveStyleEdgeBorders(element,box);case 4693:return CreateDefaultBorders(element,box);}}
return BoxProperties.EmptyBorders;}
/// <summary>
/// Produces a single top border of thickness 1 in black, and zero-width white single borders on the
/// other three sides.
/// </summary>
private SideMap<Border> CreateDefaultBorders(ContentElement element,ReportItemBox box)
{double thickness=1d;SRgbColorSpace space=SRgbColorSpace.Instance;double[] black=new double[3];
Border top=new Border(thickness,new ColorValue(space,black),BorderStyle.Single,false);
Border other=new Border(0d,new ColorValue(SRgbColorSpace.Instance,new double[]{1d,1d,1d}),BorderStyle.Single,false);
return new SideSet<Border>(other,other,other,top);}
/// <summary>
/// Only a source whose local name hash is 4737 yields parsed borders; any other image gets empty
/// borders.
/// </summary>
private SideMap<Border> ResolveImageBorders(ContentElement element,ReportItemBox box)
{if(element.source.Name.LocalNameHash==4737){return ParseBorderElement(element.source,box);}return BoxProperties.EmptyBorders;}
/// <summary>
/// Each side starts as a zero-width None border and is replaced by the child whose NameId matches,
/// with a later duplicate winning. Color attributes on the node itself are applied afterwards, so
/// they set a side's color even when no child defined that side.
/// </summary>
private SideMap<Border> ParseBorderElement(IXmlNode node,ReportItemBox box)
{Border top=new Border(0d,new ColorValue(SRgbColorSpace.Instance,new double[3]),BorderStyle.None,false);
Border bottom=new Border(0d,new ColorValue(SRgbColorSpace.Instance,new double[3]),BorderStyle.None,false);
Border left=new Border(0d,new ColorValue(SRgbColorSpace.Instance,new double[3]),BorderStyle.None,false);
Border right=new Border(0d,new ColorValue(SRgbColorSpace.Instance,new double[3]),BorderStyle.None,false);
foreach(DocumentElement2 child in node.Children3){switch(child.NameId){case 611:top=ParseBorder(child);break;case 555:bottom=ParseBorder(child);break;
case 575:left=ParseBorder(child);break;case 588:right=ParseBorder(child);break;}}
foreach(KeyValuePair<AttributeDefinition,IAttributeValue> entry in node.Attributes){switch(entry.Key.LocalNameHash){case 613:top.Color=((ColorAttribute)entry.Value).Color;break;
case 557:bottom.Color=((ColorAttribute)entry.Value).Color;break;case 590:right.Color=((ColorAttribute)entry.Value).Color;break;case 577:left.Color=((ColorAttribute)entry.Value).Color;break;}}
return new SideSet<Border>(left,bottom,right,top);}
/// <summary>
/// Thickness is the attribute's length divided by 8, or 0 when the attribute is absent; 12 gives
/// 1.5. A missing style attribute yields None, and a style code not in the switch falls back to
/// Single. The returned color always has zero components and may later be replaced by
/// ParseBorderElement's color attributes.
/// </summary>
private Border ParseBorder(DocumentElement2 node){IdentifierAttribute styleAttribute=(IdentifierAttribute)node.Attributes[5695];BorderStyle style=null;double thickness=0;if(node.Attributes[5996]!=null){thickness=node.GetLength(5996)/8.0;}if(styleAttribute==null){style=BorderStyle.None;}else{switch(styleAttribute.Type){case 51:style=BorderStyle.LargeDashed;break;
case 52:style=BorderStyle.DashSmallGap;break;case 57:style=BorderStyle.DotDash;break;case 58:style=BorderStyle.DotDotDash;
break;case 59:style=BorderStyle.FineDotted;break;case 60:style=BorderStyle.DoubleGap;break;case 139:style=BorderStyle.Single;break;case 153:style=BorderStyle.ThickThinLargeGap;break;case 154:style=BorderStyle.ThickThinMediumGap;break;
case 155:style=BorderStyle.ThickThinSmallGap;break;case 156:style=BorderStyle.ThinThickLargeGap;break;case 157:style=BorderStyle.ThinThickMediumGap;break;case 158:style=BorderStyle.ThinThickSmallGap;break;case 159:style=BorderStyle.ThinThickThinLargeGap;break;
case 160:style=BorderStyle.ThinThickThinMediumGap;break;case 161:style=BorderStyle.ThinThickThinSmallGap;break;case 162:style=BorderStyle.Engrave;break;case 163:style=BorderStyle.Emboss;break;case 175:style=BorderStyle.Triple;
break;case 107:style=BorderStyle.NoBorder;break;case 106:style=BorderStyle.Nil;break;case 6:style=BorderStyle.BasicDashes;
break;case 7:style=BorderStyle.BasicDots;break;case 8:style=BorderStyle.BasicSquares;break;case 9:style=BorderStyle.BasicThinLines;
break;case 109:style=BorderStyle.Outset;break;default:style=BorderStyle.Single;break;}}
return new Border(thickness,new ColorValue(SRgbColorSpace.Instance,new double[3]),style,false);}
/// <summary>
/// Reads each side child through ReadBorderSide and keeps the whole result as a Border. A side with
/// no matching child becomes Border.Empty, and a duplicate side child replaces the earlier one.
/// </summary>
private SideMap<Border> ResolvePageBorders(ContentElement element,ReportItemBox box)
{DocumentElement2 source=(DocumentElement2)element.source;if(source!=null){IXmlNode borders=source.FindChild(486543273);if(borders!=null){Border top=null;Border bottom=null;Border left=null;Border right=null;
foreach(IXmlNode side in borders.Children3){switch(side.Name.LocalName.Code){case 5613:top=(Border)contentBuilder.ReadBorderSide(side);break;
case 618:bottom=(Border)contentBuilder.ReadBorderSide(side);break;case 2990:left=(Border)contentBuilder.ReadBorderSide(side);break;case 4455:right=(Border)contentBuilder.ReadBorderSide(side);break;}}
return new SideSet<Border>(left??Border.Empty,bottom??Border.Empty,right??Border.Empty,top??Border.Empty);}}return BoxProperties.EmptyBorders;}
/// <summary>
/// Uses the Borders entry of the first child whose source element has a style, and applies it to
/// the whole wrapper group. Returns empty when there are no children, no styled child, or no
/// Borders entry. Sides are cast directly, so a null side stays null in the result.
/// </summary>
private SideMap<Border> ResolveGroupBorders(ContentElement element,ReportItemBox box){Style style=null;if(element.Children4==null){return BoxProperties.EmptyBorders;}
foreach(ContentElement child in element.Children4){style=((DocumentElement2)child.source).ElementStyle;if(style!=null){break;}}if(style==null||style.Get<EdgeStyles>(Keys.Borders)==null){
return BoxProperties.EmptyBorders;}
EdgeStyles borders=style.Get<EdgeStyles>(Keys.Borders);Border top=(Border)borders.Top;Border bottom=(Border)borders.Bottom;Border right=(Border)borders.Right;Border left=(Border)borders.Left;
return new SideSet<Border>(left,bottom,right,top);}
/// <summary>
/// Applies only when the parent is a sourceless group. For name code 3874 it delegates to
/// ResolveGroupItemBorders unless the box definition suppresses item borders; every other case
/// returns null.
/// </summary>
internal SideMap<Border> ResolveGroupSpacing(ContentElement element,ReportItemBox box,bool enabled)
{if(!enabled||element.ParentElement2.Kind!=ElementKind.Group||element.ParentElement2.source!=null){return null;}
if(enabled&&box.Definition.Type!=ElementKind.Root2&&element.source!=null){switch(((IXmlNode)element).Name.LocalName.Code){case 3874:if(!box.Definition.SuppressItemBorders){
return ResolveGroupItemBorders(element,box);}break;}}return null;}
/// <summary>
/// Takes the spacing of each side of the Margins entry, so width and color are dropped; a missing
/// side gives 0.
/// </summary>
internal SideMap<Border2> ResolveMargins(ContentElement element,ReportItemBox box)
{Style style=((DocumentElement2)element.source).ElementStyle;if(style==null||style.Get<EdgeStyles>(Keys.Margins)==null){return BoxProperties.EmptyCorners;}
EdgeStyles margins=style.Get<EdgeStyles>(Keys.Margins);
Border2 top=new Border2(margins.Top==null?0:margins.Top.Spacing,false);Border2 bottom=new Border2(margins.Bottom==null?0:margins.Bottom.Spacing,false);
Border2 right=new Border2(margins.Right==null?0:margins.Right.Spacing,false);Border2 left=new Border2(margins.Left==null?0:margins.Left.Spacing,false);
return new SideSet<Border2>(left,bottom,right,top);}
/// <summary>
/// Spacing exists only when Margins has an InsideHorizontal entry of nonzero width. That entry's
/// spacing goes on the bottom, top is empty, and left and right stay null.
/// </summary>
internal SideMap<Border2> ResolveVerticalSpacing(ContentElement element,ReportItemBox box){Style style=((DocumentElement2)element.source).ElementStyle;if(style==null||style.Get<EdgeStyles>(Keys.Margins)==null||style.Get<EdgeStyles>(Keys.Margins).InsideHorizontal==null||style.Get<EdgeStyles>(Keys.Margins).InsideHorizontal.Width==0){
return BoxProperties.EmptyCorners;}
Border2 spacing=new Border2(style.Get<EdgeStyles>(Keys.Margins).InsideHorizontal.Spacing,false);return new SideSet<Border2>(null,spacing,null,Border2.Empty);}
/// <summary>
/// Builds full borders from the Margins entry rather than from Borders, with each missing side set
/// to Border.Empty.
/// </summary>
internal SideMap<Border> ResolveStyleBorders(ContentElement element,ReportItemBox box)
{Style style=((DocumentElement2)element.source).ElementStyle;if(style==null||style.Get<EdgeStyles>(Keys.Margins)==null){return BoxProperties.EmptyBorders;}
EdgeStyles margins=style.Get<EdgeStyles>(Keys.Margins);
Border top=margins.Top==null?Border.Empty:(Border)margins.Top;Border bottom=margins.Bottom==null?Border.Empty:(Border)margins.Bottom;Border right=margins.Right==null?Border.Empty:(Border)margins.Right;
Border left=margins.Left==null?Border.Empty:(Border)margins.Left;return new SideSet<Border>(left,bottom,right,top);}
/// <summary>
/// With no visible inside horizontal rule, the item's index among its parent's children fills the
/// two pair slots. The first item gets null in the first slot, the last item gets null in the
/// second, and every other position gets Border.Empty. In a three-item group, the middle item gets
/// Empty in both slots.
/// </summary>
internal SideMap<Border> ResolveGroupItemBorders(ContentElement element,ReportItemBox box){Style style=((DocumentElement2)element.source).ElementStyle;int index;if(style==null||style.Get<EdgeStyles>(Keys.Margins)==null||style.Get<EdgeStyles>(Keys.Margins).InsideHorizontal==null||style.Get<EdgeStyles>(Keys.Margins).InsideHorizontal.Width==0){
index=((List<ContentElement>)element.ParentElement2.Children4).IndexOf(element);
return SideSet<Border>.FromPairs(box.Edges,index==0?null:Border.Empty,index==(element.ParentElement2.Children4.Count-1)?null:Border.Empty,null,null);}
// With a rule, a single-style border of the rule's width and color fills the second slot. The last
// slot is null when the parent box has no kids.
Border line=new Border(style.Get<EdgeStyles>(Keys.Margins).InsideHorizontal.Width,style.Get<EdgeStyles>(Keys.Margins).InsideHorizontal.Color,BorderStyle.Single,false);return SideSet<Border>.FromPairs(box.Edges,null,line,null,box.Parent.Kids.Count==0?null:Border.Empty);}
/// <summary>
/// Items directly under a sourceless wrapper group get no borders of their own, because
/// ResolveBorders sends the wrapper box to ResolveGroupBorders.
/// </summary>
internal SideMap<Border> ResolveStyleEdgeBorders(ContentElement element,ReportItemBox box){if(box.Parent.Definition.Type==ElementKind.Group&&element.ParentElement2.source==null&&element.ParentElement2.Options.IsWrapper){
return BoxProperties.EmptyBorders;}
Style style=((DocumentElement2)element.source).ElementStyle;if(style==null||style.Get<EdgeStyles>(Keys.Borders)==null){return BoxProperties.EmptyBorders;}
EdgeStyles borders=style.Get<EdgeStyles>(Keys.Borders);Border top=(Border)borders.Top;Border bottom=(Border)borders.Bottom;Border right=(Border)borders.Right;Border left=(Border)borders.Left;
return new SideSet<Border>(left,bottom,right,top);}public override Dalronia.Xml.Css.ComputedStyle.StyleBuilder GetStyleSheet(){return xmlLayoutState;}
/// <summary>
/// Only a source whose local name code is 2230 needs a wrapper; a null element or source returns
/// false. IsUnset is true while contentCollection is null.
/// </summary>
public override bool NeedsWrapper(ContentElement element){if(element!=null&&element.source!=null&&element.source.Name.LocalName.Code==2230)
{return true;}else{return false;}}public bool IsUnset(){bool unset=contentCollection==null;return unset;}}}

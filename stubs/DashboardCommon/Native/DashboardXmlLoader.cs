// Stand-in for the vendor core's dashboard file reader (DashboardCommon.Native). The stand-in
// reads a plain XML format of its own, not the vendor's:
//
// <Dashboard>
//   <Title Text="Sales" Alignment="Left|Center" ImageUrl="..." ImageBase64="..."/>
//   <DataSources>
//     <ObjectDataSource ComponentName="ds1" Name="Sales"/>        rows come from DataLoading
//     <ObjectDataSource ComponentName="ds2" TypeName="Ns.Sales" AssemblyFile="Sales.dll"
//                       DataMember="GetRows"/>   else from the type (AssemblyFile, DataMember optional)
//     <SqlDataSource ComponentName="ds3" ConnectionName="db" FileName="sales.db" Table="Sales"/>
//     <SqlDataSource ComponentName="ds4" FileName="sales.db"><CustomSql>SELECT ...</CustomSql>
//     </SqlDataSource>                    FileName: a SQLite file; either Table or <CustomSql>
//     <ExcelDataSource ComponentName="ds5" FileName="sales.csv" ValueSeparator=","
//                      UseFirstRowAsHeader="true" Culture="en-US"/>   a CSV file
//     (file paths are taken relative to the current directory)
//   </DataSources>
//   <Parameters>
//     <Parameter Name="Region" Type="System.String" Value="East"/>    Type defaults to String;
//   </Parameters>                                                     Value is read invariantly
//   <Groups>
//     <Group ComponentName="group1" Name="Caption" ShowCaption="true" IsMasterFilter="false"
//            IgnoreMasterFilters="false"/>
//   </Groups>
//   <Items>      one element per item, named by its kind (see below), in dashboard order
//     <Grid ComponentName="grid1" Name="Caption" ShowCaption="true" DataSource="ds1" Group="group1">
//       <InteractivityOptions MasterFilterMode="None|Single|Multiple" IsDrillDownEnabled="false"
//                             IgnoreMasterFilters="false" TargetDimensions="Arguments|Series|Points"/>
//       <ParameterFilters><ParameterFilter DataMember="Region" Parameter="Region"/></ParameterFilters>
//       <Dimensions>
//         <Dimension UniqueId="dRegion" DataMember="Region" Name="Region" Format="..."/>
//       </Dimensions>
//       <Measures>
//         <Measure UniqueId="mSales" DataMember="Sales" Name="Sales" SummaryType="Sum" Format="N2"/>
//       </Measures>
//     </Grid>
//     ...
//   </Items>
//   <Layout Orientation="Vertical">             the root group; without it a default layout
//     <LayoutGroup Orientation="Horizontal" Weight="1" DashboardItem="group1">  (optional name)
//       <LayoutItem DashboardItem="grid1" Weight="2"/>
//     </LayoutGroup>
//   </Layout>
// </Dashboard>
//
// Data items: a <Dimension> has UniqueId, DataMember, Name, Format; a <Measure> has the same and
// SummaryType (Count|Sum|Min|Max|Average, default Sum). UniqueId is optional (DataItemN is
// given). Format: "N2" number with group separators, "F2" without, "D" integer, "C2" currency,
// "P1" percent, "E3" scientific, "G" general, each with an optional unit suffix K|M|B|A(auto);
// any other text is a custom .NET format string ("yyyy-MM", "0.0#").
// Item kinds and their children (every slot element holds <Dimension>/<Measure> elements; a
// single-valued slot such as <Latitude> or <Actual> carries the data item's attributes itself):
//   Grid (WordWrap, ColumnWidthMode): Dimensions, Measures,
//     DeltaColumns/<DeltaColumn UniqueId Name DisplayMode=Delta|Value><Actual/><Target/></DeltaColumn>,
//     SparklineArgument (a dimension), SparklineColumns (measures; ViewType=Line|Area|Bar|WinLoss,
//     ShowStartEndValues), Totals/<Total Column="a dimension's, measure's or delta column's
//     UniqueId" Type="Count|Sum|Min|Max|Average"/>,
//     HyperlinkColumns/<HyperlinkColumn Dimension="a dimension's UniqueId"
//     UriPattern="https://example.com/{0}"/>: that dimension's column shows its text as a link
//     to the pattern with {0} replaced by the row's value
//   Chart (SeriesType=Bar|Line|..., Rotated, ShowLegend): Arguments, SeriesDimensions, Measures
//   ScatterChart: Arguments, AxisX, AxisY, Weight (measures)
//   Pie (PieType=Pie|Donut, LabelContentType, TooltipContentType, ElementSelectionEnabled: with
//     arguments and series dimensions, one measure's pies at a time, chosen by the item's select
//     element button): Arguments, SeriesDimensions, Measures
//   Card (ContentArrangementMode, ContentLineCount): SeriesDimensions,
//     Cards/<Card UniqueId Name><Actual .../><Target .../></Card>
//   Gauge (ViewType, ShowGaugeCaptions, ContentArrangementMode, ContentLineCount):
//     SeriesDimensions, Gauges/<Gauge UniqueId Name Minimum Maximum><Actual/><Target/></Gauge>
//   ComboBox (ComboBoxType=Standard|ListBox), ListBox (ListBoxType=Checked|Radio),
//     TreeView (TreeViewType, AutoExpandNodes); all with ShowAllValue, EnableSearch: Dimensions
//   RangeFilter (SeriesType): Argument (a dimension), SeriesDimensions, Measures
//   Treemap (LayoutAlgorithm): Arguments, Measures
//   Pivot: Columns, Rows, Measures
//   Grid and Pivot also take format rules, tested in a grid's rows and in a pivot's cells of
//   the deepest column and row values (not its totals):
//     <FormatRules>
//       <Value DataItem="mSales" Condition="Greater" Value="10" BackColor="#FFC7CE"
//              ForeColor="DarkRed" FontStyle="Bold"/>     styles the cells whose value meets it
//       <Bar DataItem="mSales" BackColor="#5F8B95" ShowBarOnly="false" DrawAxis="false"/>
//     </FormatRules>                  a bar of each number (ShowBarOnly hides the cell's text)
//     DataItem: the UniqueId of a measure or dimension of the item, whose value is tested;
//     ApplyTo (default DataItem): the UniqueId of the column, or the pivot's measure, formatted.
//     Condition (default Equal): Equal|NotEqual|Greater|GreaterOrEqual|Less|LessOrEqual, against
//     Value (a number, else text). BackColor (a bar's color) and ForeColor: "#RRGGBB" or a color
//     name; FontStyle: Regular|Bold|Italic|Underline|Strikeout.
//   BoundImage (DataBindingMode=Binary|Uri, UriPattern, DefaultImageBase64, SizeMode,
//     HorizontalAlignment, VerticalAlignment): ImageDimension (a dimension)
//   Image (Url, ImageBase64, SizeMode, HorizontalAlignment, VerticalAlignment)
//   TextBox (Text: plain text, or Rtf: RTF text): Measures (document variables by UniqueId)
//   ChoroplethMap (AttributeName, LockNavigation, ShapeTitleAttributeName): AttributeDimension,
//     Measures
//   GeoPointMap / BubbleMap / PieMap (EnableClustering, LockNavigation; PieMap IsWeighted):
//     Latitude, Longitude (dimensions); GeoPointMap Value, BubbleMap Weight and Color
//     (measures); PieMap Argument (a dimension) and Measures
//   every map kind also: Shapes, the shapes drawn under the data: <Path> (its <Segment>s, each a
//     closed, filled polygon of <Point Latitude Longitude/>s) or <Dot Latitude Longitude/>, each
//     with <Attribute Name Value/>s (text values); a choropleth shape whose AttributeName
//     attribute equals a value of the AttributeDimension is colored by that value's measure
//   CustomItem (CustomItemType: its item type code): Dimensions, Measures
// Boolean attributes are "true"/"false"; enum attributes take the member names. A file that is
// not well-formed XML, whose root is not <Dashboard>, or that names an unknown kind, data
// source, group, enum member or item throws DashboardLoadException.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using DevExpress.Dashboard.Model;
using DevExpress.DataProcessing;

namespace DevExpress.DashboardCommon.Native {
	/// <summary>
	/// Reads a dashboard in the stand-in's XML format (see the top of this file).
	/// </summary>
	static partial class DashboardXmlLoader {
		public static Dashboard Load(Stream stream) {
			XDocument document;
			try {
				document = XDocument.Load(stream);
			}
			catch(XmlException e) {
				throw new DashboardLoadException("The file is not a dashboard: " + e.Message, e);
			}
			return Load(document.Root);
		}
		static Dashboard Load(XElement root) {
			if(root == null || root.Name.LocalName != "Dashboard")
				throw new DashboardLoadException("The file is not a dashboard: its root element is not <Dashboard>.");
			Dashboard dashboard = new Dashboard();
			XElement title = root.Element("Title");
			if(title != null) {
				dashboard.Title.Text = (string)title.Attribute("Text");
				dashboard.Title.Alignment = GetEnum(title, "Alignment", DashboardTitleAlignment.Left);
				dashboard.Title.ImageUrl = (string)title.Attribute("ImageUrl");
				dashboard.Title.ImageBase64 = (string)title.Attribute("ImageBase64");
			}
			foreach(XElement element in Children(root, "DataSources"))
				dashboard.DataSources.Add(ReadDataSource(element));
			foreach(XElement element in Children(root, "Parameters"))
				dashboard.Parameters.Add(ReadParameter(element));
			foreach(XElement element in Children(root, "Groups")) {
				DashboardItemGroup group = new DashboardItemGroup();
				ReadItemBase(group, element);
				group.InteractivityOptions.IsMasterFilter = GetBool(element, "IsMasterFilter", false);
				group.InteractivityOptions.IgnoreMasterFilters = GetBool(element, "IgnoreMasterFilters", false);
				dashboard.Groups.Add(group);
			}
			foreach(XElement element in Children(root, "Items"))
				dashboard.Items.Add(ReadItem(dashboard, element));
			foreach(DashboardItem item in dashboard.Items.Cast<DashboardItem>().Concat(dashboard.Groups))
				if(dashboard.Items.Count(i => i.ComponentName == item.ComponentName) + dashboard.Groups.Count(g => g.ComponentName == item.ComponentName) > 1)
					throw new DashboardLoadException(string.Format("Two items are named '{0}'.", item.ComponentName));
			XElement layout = root.Element("Layout");
			if(layout != null)
				dashboard.LayoutRoot = ReadLayoutGroup(dashboard, layout, true);
			return dashboard;
		}
		static IEnumerable<XElement> Children(XElement parent, string name) {
			XElement container = parent.Element(name);
			return container == null ? Enumerable.Empty<XElement>() : container.Elements();
		}
		static string Required(XElement element, string attribute) {
			string value = (string)element.Attribute(attribute);
			if(string.IsNullOrEmpty(value))
				throw new DashboardLoadException(string.Format("<{0}> has no {1}.", element.Name.LocalName, attribute));
			return value;
		}
		static bool GetBool(XElement element, string attribute, bool defaultValue) {
			string value = (string)element.Attribute(attribute);
			if(value == null)
				return defaultValue;
			bool result;
			if(!bool.TryParse(value, out result))
				throw new DashboardLoadException(string.Format("{0} of <{1}> is not true or false: '{2}'.", attribute, element.Name.LocalName, value));
			return result;
		}
		static double? GetDouble(XElement element, string attribute) {
			string value = (string)element.Attribute(attribute);
			if(value == null)
				return null;
			double result;
			if(!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
				throw new DashboardLoadException(string.Format("{0} of <{1}> is not a number: '{2}'.", attribute, element.Name.LocalName, value));
			return result;
		}
		static T GetEnum<T>(XElement element, string attribute, T defaultValue) where T : struct {
			string value = (string)element.Attribute(attribute);
			if(value == null)
				return defaultValue;
			T result;
			if(!Enum.TryParse(value, false, out result) || !Enum.IsDefined(typeof(T), result))
				throw new DashboardLoadException(string.Format("{0} of <{1}> is not one of {2}: '{3}'.", attribute, element.Name.LocalName, string.Join(", ", Enum.GetNames(typeof(T))), value));
			return result;
		}
		static IDashboardDataSource ReadDataSource(XElement element) {
			string componentName = Required(element, "ComponentName"), name = (string)element.Attribute("Name");
			string fileName = (string)element.Attribute("FileName");
			switch(element.Name.LocalName) {
				case "ObjectDataSource":
					DashboardObjectDataSource objectDataSource = new DashboardObjectDataSource(componentName, name) { TypeName = (string)element.Attribute("TypeName"), AssemblyFile = (string)element.Attribute("AssemblyFile"), DataMember = (string)element.Attribute("DataMember") };
					if(objectDataSource.TypeName == null && (objectDataSource.AssemblyFile != null || objectDataSource.DataMember != null))
						throw new DashboardLoadException("<ObjectDataSource> has AssemblyFile or DataMember but no TypeName.");
					return objectDataSource;
				case "SqlDataSource":
					DashboardSqlDataSource sqlDataSource = new DashboardSqlDataSource(componentName, name) { ConnectionName = (string)element.Attribute("ConnectionName"), TableName = (string)element.Attribute("Table"), CustomSql = (string)element.Element("CustomSql") };
					if((sqlDataSource.TableName == null) == (sqlDataSource.CustomSql == null))
						throw new DashboardLoadException("<SqlDataSource> needs either Table or <CustomSql>.");
					if(fileName != null)
						sqlDataSource.ConnectionParameters = new DataAccess.ConnectionParameters.SQLiteConnectionParameters(fileName);
					return sqlDataSource;
				case "ExcelDataSource":
					DashboardExcelDataSource excelDataSource = new DashboardExcelDataSource(componentName, name) { FileName = Required(element, "FileName") };
					string separator = (string)element.Attribute("ValueSeparator");
					if(separator != null && separator.Length != 1)
						throw new DashboardLoadException(string.Format("ValueSeparator of <ExcelDataSource> is not one character: '{0}'.", separator));
					if(separator != null)
						excelDataSource.SourceOptions.ValueSeparator = separator[0];
					excelDataSource.SourceOptions.UseFirstRowAsHeader = GetBool(element, "UseFirstRowAsHeader", true);
					string culture = (string)element.Attribute("Culture");
					if(culture != null) {
						try {
							excelDataSource.SourceOptions.Culture = CultureInfo.GetCultureInfo(culture);
						}
						catch(CultureNotFoundException e) {
							throw new DashboardLoadException(string.Format("Unknown culture '{0}'.", culture), e);
						}
					}
					return excelDataSource;
				default:
					throw new DashboardLoadException(string.Format("Unknown data source kind <{0}>.", element.Name.LocalName));
			}
		}
		static DashboardParameter ReadParameter(XElement element) {
			string typeName = (string)element.Attribute("Type") ?? "System.String";
			Type type = Type.GetType(typeName, false);
			if(type == null)
				throw new DashboardLoadException(string.Format("Unknown parameter type '{0}'.", typeName));
			string text = (string)element.Attribute("Value");
			object value = null;
			if(text != null) {
				try {
					value = type == typeof(DateTime) ? DateTime.Parse(text, CultureInfo.InvariantCulture) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
				}
				catch(Exception e) {
					if(e is FormatException || e is InvalidCastException || e is OverflowException)
						throw new DashboardLoadException(string.Format("The value of parameter '{0}' is not a {1}: '{2}'.", (string)element.Attribute("Name"), type.Name, text), e);
					throw;
				}
			}
			return new DashboardParameter(Required(element, "Name"), type, value);
		}
		static void ReadItemBase(DashboardItem item, XElement element) {
			item.ComponentName = Required(element, "ComponentName");
			item.Name = (string)element.Attribute("Name");
			item.ShowCaption = GetBool(element, "ShowCaption", true);
		}
		static DashboardItem ReadItem(Dashboard dashboard, XElement element) {
			DashboardItem item = CreateItem(element);
			ReadItemBase(item, element);
			string groupName = (string)element.Attribute("Group");
			if(groupName != null) {
				item.Group = dashboard.Groups[groupName];
				if(item.Group == null)
					throw new DashboardLoadException(string.Format("Item '{0}' names an unknown group '{1}'.", item.ComponentName, groupName));
			}
			DataDashboardItem dataItem = item as DataDashboardItem;
			if(dataItem != null) {
				string dataSourceName = (string)element.Attribute("DataSource");
				if(dataSourceName != null) {
					dataItem.DataSource = dashboard.DataSources[dataSourceName];
					if(dataItem.DataSource == null)
						throw new DashboardLoadException(string.Format("Item '{0}' names an unknown data source '{1}'.", item.ComponentName, dataSourceName));
				}
				ReadInteractivityOptions(dataItem, element.Element("InteractivityOptions"));
				foreach(XElement filter in Children(element, "ParameterFilters"))
					dataItem.ParameterFilters.Add(new DashboardParameterFilter { DataMember = Required(filter, "DataMember"), ParameterName = Required(filter, "Parameter") });
			}
			ReadItemContent(item, element);
			if(dataItem != null)
				dataItem.EnsureUniqueIds();
			return item;
		}
		static DashboardItem CreateItem(XElement element) {
			switch(element.Name.LocalName) {
				case "Grid":
					return new GridDashboardItem();
				case "Chart":
					return new ChartDashboardItem();
				case "ScatterChart":
					return new ScatterChartDashboardItem();
				case "Pie":
					return new PieDashboardItem();
				case "Card":
					return new CardDashboardItem();
				case "Gauge":
					return new GaugeDashboardItem();
				case "ComboBox":
					return new ComboBoxDashboardItem();
				case "ListBox":
					return new ListBoxDashboardItem();
				case "TreeView":
					return new TreeViewDashboardItem();
				case "RangeFilter":
					return new RangeFilterDashboardItem();
				case "Treemap":
					return new TreemapDashboardItem();
				case "Pivot":
					return new PivotDashboardItem();
				case "BoundImage":
					return new BoundImageDashboardItem();
				case "Image":
					return new ImageDashboardItem();
				case "TextBox":
					return new TextBoxDashboardItem();
				case "ChoroplethMap":
					return new ChoroplethMapDashboardItem();
				case "GeoPointMap":
					return new GeoPointMapDashboardItem();
				case "BubbleMap":
					return new BubbleMapDashboardItem();
				case "PieMap":
					return new PieMapDashboardItem();
				case "CustomItem":
					return new CustomDashboardItem();
				default:
					throw new DashboardLoadException(string.Format("Unknown item kind <{0}>.", element.Name.LocalName));
			}
		}
		static void ReadInteractivityOptions(DataDashboardItem item, XElement element) {
			if(element == null)
				return;
			item.InteractivityOptionsBase.IgnoreMasterFilters = GetBool(element, "IgnoreMasterFilters", false);
			DashboardItemInteractivityOptions options = item.InteractivityOptionsBase as DashboardItemInteractivityOptions;
			if(options != null) {
				options.MasterFilterMode = GetEnum(element, "MasterFilterMode", DashboardItemMasterFilterMode.None);
				options.IsDrillDownEnabled = GetBool(element, "IsDrillDownEnabled", false);
			}
			ChartInteractivityOptions chartOptions = options as ChartInteractivityOptions;
			if(chartOptions != null)
				chartOptions.TargetDimensions = GetEnum(element, "TargetDimensions", TargetDimensions.Arguments);
		}
		static void ReadItemContent(DashboardItem item, XElement element) {
			GridDashboardItem grid = item as GridDashboardItem;
			if(grid != null) {
				grid.WordWrap = GetBool(element, "WordWrap", false);
				grid.ColumnWidthMode = GetEnum(element, "ColumnWidthMode", GridColumnWidthMode.Manual);
				ReadDimensions(element, "Dimensions", grid.Dimensions);
				ReadMeasures(element, "Measures", grid.Measures);
				ReadGridColumns(grid, element);
				ReadFormatRules(element, grid.FormatRules);
				return;
			}
			ScatterChartDashboardItem scatter = item as ScatterChartDashboardItem;
			if(scatter != null) {
				ReadDimensions(element, "Arguments", scatter.Arguments);
				scatter.AxisXMeasure = ReadSingleMeasure(element, "AxisX");
				scatter.AxisYMeasure = ReadSingleMeasure(element, "AxisY");
				scatter.Weight = ReadSingleMeasure(element, "Weight");
				return;
			}
			ChartDashboardItem chart = item as ChartDashboardItem;
			if(chart != null) {
				chart.SeriesType = GetEnum(element, "SeriesType", ViewModel.ChartSeriesViewModelType.Bar);
				chart.Rotated = GetBool(element, "Rotated", false);
				chart.ShowLegend = GetBool(element, "ShowLegend", true);
				ReadDimensions(element, "Arguments", chart.Arguments);
				ReadDimensions(element, "SeriesDimensions", chart.SeriesDimensions);
				ReadMeasures(element, "Measures", chart.Values);
				return;
			}
			PieDashboardItem pie = item as PieDashboardItem;
			if(pie != null) {
				pie.PieType = GetEnum(element, "PieType", PieType.Pie);
				pie.LabelContentType = GetEnum(element, "LabelContentType", PieValueType.ArgumentAndPercent);
				pie.TooltipContentType = GetEnum(element, "TooltipContentType", PieValueType.ArgumentValueAndPercent);
				ReadDimensions(element, "Arguments", pie.Arguments);
				ReadDimensions(element, "SeriesDimensions", pie.SeriesDimensions);
				ReadMeasures(element, "Measures", pie.Values);
				if(GetBool(element, "ElementSelectionEnabled", false))
					pie.ElementContainer = new MeasureElementContainer(pie.Values);
				return;
			}
			CardDashboardItem card = item as CardDashboardItem;
			if(card != null) {
				ReadKpi(card, element);
				foreach(XElement cardElement in Children(element, "Cards"))
					card.Cards.Add(ReadKpiElement(new Card(), cardElement));
				return;
			}
			GaugeDashboardItem gauge = item as GaugeDashboardItem;
			if(gauge != null) {
				ReadKpi(gauge, element);
				gauge.ViewType = GetEnum(element, "ViewType", GaugeViewType.CircularFull);
				gauge.ShowGaugeCaptions = GetBool(element, "ShowGaugeCaptions", true);
				foreach(XElement gaugeElement in Children(element, "Gauges")) {
					Gauge value = ReadKpiElement(new Gauge(), gaugeElement);
					value.Minimum = GetDouble(gaugeElement, "Minimum");
					value.Maximum = GetDouble(gaugeElement, "Maximum");
					gauge.Gauges.Add(value);
				}
				return;
			}
			FilterElementDashboardItem filterElement = item as FilterElementDashboardItem;
			if(filterElement != null) {
				filterElement.ShowAllValue = GetBool(element, "ShowAllValue", true);
				filterElement.EnableSearch = GetBool(element, "EnableSearch", false);
				ComboBoxDashboardItem comboBox = item as ComboBoxDashboardItem;
				if(comboBox != null)
					comboBox.ComboBoxType = GetEnum(element, "ComboBoxType", ComboBoxDashboardItemType.Standard);
				ListBoxDashboardItem listBox = item as ListBoxDashboardItem;
				if(listBox != null)
					listBox.ListBoxType = GetEnum(element, "ListBoxType", ListBoxDashboardItemType.Checked);
				TreeViewDashboardItem treeView = item as TreeViewDashboardItem;
				if(treeView != null) {
					treeView.TreeViewType = GetEnum(element, "TreeViewType", TreeViewDashboardItemType.CheckedList);
					treeView.AutoExpandNodes = GetBool(element, "AutoExpandNodes", false);
				}
				ReadDimensions(element, "Dimensions", filterElement.FilterDimensions);
				return;
			}
			RangeFilterDashboardItem rangeFilter = item as RangeFilterDashboardItem;
			if(rangeFilter != null) {
				rangeFilter.SeriesType = GetEnum(element, "SeriesType", ViewModel.ChartSeriesViewModelType.Line);
				rangeFilter.Argument = ReadSingleDimension(element, "Argument");
				ReadDimensions(element, "SeriesDimensions", rangeFilter.SeriesDimensions);
				ReadMeasures(element, "Measures", rangeFilter.Values);
				return;
			}
			TreemapDashboardItem treemap = item as TreemapDashboardItem;
			if(treemap != null) {
				treemap.LayoutAlgorithm = GetEnum(element, "LayoutAlgorithm", DashboardTreemapLayoutAlgorithm.Squarified);
				ReadDimensions(element, "Arguments", treemap.Arguments);
				ReadMeasures(element, "Measures", treemap.Values);
				return;
			}
			PivotDashboardItem pivot = item as PivotDashboardItem;
			if(pivot != null) {
				ReadDimensions(element, "Columns", pivot.Columns);
				ReadDimensions(element, "Rows", pivot.Rows);
				ReadMeasures(element, "Measures", pivot.Values);
				ReadFormatRules(element, pivot.FormatRules);
				return;
			}
			BoundImageDashboardItem boundImage = item as BoundImageDashboardItem;
			if(boundImage != null) {
				boundImage.DataBindingMode = GetEnum(element, "DataBindingMode", ImageDataBindingMode.Binary);
				boundImage.UriPattern = (string)element.Attribute("UriPattern");
				boundImage.DefaultImageBase64 = (string)element.Attribute("DefaultImageBase64");
				boundImage.SizeMode = GetEnum(element, "SizeMode", ImageSizeMode.Clip);
				boundImage.HorizontalAlignment = GetEnum(element, "HorizontalAlignment", ImageHorizontalAlignment.Center);
				boundImage.VerticalAlignment = GetEnum(element, "VerticalAlignment", ImageVerticalAlignment.Center);
				boundImage.ImageDimension = ReadSingleDimension(element, "ImageDimension");
				return;
			}
			ImageDashboardItem image = item as ImageDashboardItem;
			if(image != null) {
				image.Url = (string)element.Attribute("Url");
				image.ImageBase64 = (string)element.Attribute("ImageBase64");
				image.SizeMode = GetEnum(element, "SizeMode", ImageSizeMode.Clip);
				image.HorizontalAlignment = GetEnum(element, "HorizontalAlignment", ImageHorizontalAlignment.Center);
				image.VerticalAlignment = GetEnum(element, "VerticalAlignment", ImageVerticalAlignment.Center);
				return;
			}
			TextBoxDashboardItem textBox = item as TextBoxDashboardItem;
			if(textBox != null) {
				string rtf = (string)element.Attribute("Rtf");
				string text = (string)element.Attribute("Text");
				textBox.Rtf = rtf ?? (text != null ? ToRtf(text) : null);
				ReadMeasures(element, "Measures", textBox.Values);
				return;
			}
			MapDashboardItem map = item as MapDashboardItem;
			if(map != null) {
				map.LockNavigation = GetBool(element, "LockNavigation", false);
				map.ShapeTitleAttributeName = (string)element.Attribute("ShapeTitleAttributeName");
				ReadMapShapes(map, element);
				ReadMapContent(map, element);
				return;
			}
			CustomDashboardItem custom = item as CustomDashboardItem;
			if(custom != null) {
				custom.CustomItemType = (string)element.Attribute("CustomItemType") ?? "CUSTOM";
				ReadDimensions(element, "Dimensions", custom.Dimensions);
				ReadMeasures(element, "Measures", custom.Measures);
			}
		}
		static void ReadMapShapes(MapDashboardItem map, XElement element) {
			foreach(XElement child in Children(element, "Shapes")) {
				MapShapeItem shape;
				switch(child.Name.LocalName) {
					case "Path":
						MapShapePath path = new MapShapePath();
						foreach(XElement segmentElement in child.Elements("Segment")) {
							MapShapeSegment segment = new MapShapeSegment { IsClosed = true, IsFilled = true };
							segment.Points.AddRange(segmentElement.Elements("Point").Select(ReadMapPoint));
							path.Segments.Add(segment);
						}
						shape = path;
						break;
					case "Dot":
						MapShapePoint point = ReadMapPoint(child);
						shape = new MapShapeDot { Latitude = point.Latitude, Longitude = point.Longitude };
						break;
					default:
						throw new DashboardLoadException(string.Format("Unknown shape kind <{0}>.", child.Name.LocalName));
				}
				shape.Attributes.AddRange(child.Elements("Attribute").Select(a => new MapShapeItemAttribute(Required(a, "Name"), (string)a.Attribute("Value") ?? string.Empty)));
				map.MapItems.Add(shape);
			}
		}
		static MapShapePoint ReadMapPoint(XElement element) {
			Required(element, "Latitude");
			Required(element, "Longitude");
			return new MapShapePoint(GetDouble(element, "Latitude").Value, GetDouble(element, "Longitude").Value);
		}
		static void ReadMapContent(MapDashboardItem map, XElement element) {
			ChoroplethMapDashboardItem choropleth = map as ChoroplethMapDashboardItem;
			if(choropleth != null) {
				choropleth.AttributeName = (string)element.Attribute("AttributeName");
				choropleth.AttributeDimension = ReadSingleDimension(element, "AttributeDimension");
				ReadMeasures(element, "Measures", choropleth.Values);
				return;
			}
			GeoPointMapDashboardItemBase geoPoint = (GeoPointMapDashboardItemBase)map;
			geoPoint.EnableClustering = GetBool(element, "EnableClustering", false);
			geoPoint.Latitude = ReadSingleDimension(element, "Latitude");
			geoPoint.Longitude = ReadSingleDimension(element, "Longitude");
			GeoPointMapDashboardItem points = map as GeoPointMapDashboardItem;
			if(points != null)
				points.Value = ReadSingleMeasure(element, "Value");
			BubbleMapDashboardItem bubbles = map as BubbleMapDashboardItem;
			if(bubbles != null) {
				bubbles.Weight = ReadSingleMeasure(element, "Weight");
				bubbles.Color = ReadSingleMeasure(element, "Color");
			}
			PieMapDashboardItem pies = map as PieMapDashboardItem;
			if(pies != null) {
				pies.IsWeighted = GetBool(element, "IsWeighted", false);
				pies.Argument = ReadSingleDimension(element, "Argument");
				ReadMeasures(element, "Measures", pies.Values);
			}
		}
		static void ReadKpi<T>(KpiDashboardItem<T> item, XElement element) where T : KpiElement {
			item.ContentArrangementMode = GetEnum(element, "ContentArrangementMode", ContentArrangementMode.Auto);
			item.ContentLineCount = (int)(GetDouble(element, "ContentLineCount") ?? 3);
			ReadDimensions(element, "SeriesDimensions", item.SeriesDimensions);
		}
		static T ReadKpiElement<T>(T kpiElement, XElement element) where T : KpiElement {
			kpiElement.UniqueId = (string)element.Attribute("UniqueId");
			kpiElement.Name = (string)element.Attribute("Name");
			kpiElement.ActualValue = ReadSingleMeasure(element, "Actual");
			kpiElement.TargetValue = ReadSingleMeasure(element, "Target");
			if(kpiElement.ActualValue == null)
				throw new DashboardLoadException(string.Format("<{0}> has no <Actual>.", element.Name.LocalName));
			return kpiElement;
		}
		static void ReadDimensions(XElement element, string slot, ICollection<Dimension> dimensions) {
			foreach(XElement child in Children(element, slot))
				dimensions.Add(ReadDimension(child));
		}
		static void ReadMeasures(XElement element, string slot, ICollection<Measure> measures) {
			foreach(XElement child in Children(element, slot))
				measures.Add(ReadMeasure(child));
		}
		static Dimension ReadSingleDimension(XElement element, string slot) {
			XElement child = element.Element(slot);
			return child == null ? null : ReadDimension(child);
		}
		static Measure ReadSingleMeasure(XElement element, string slot) {
			XElement child = element.Element(slot);
			return child == null ? null : ReadMeasure(child);
		}
		static Dimension ReadDimension(XElement element) {
			Dimension dimension = new Dimension((string)element.Attribute("UniqueId"), Required(element, "DataMember"));
			ReadDataItem(dimension, element);
			return dimension;
		}
		static Measure ReadMeasure(XElement element) {
			Measure measure = new Measure((string)element.Attribute("UniqueId"), Required(element, "DataMember"), GetEnum(element, "SummaryType", SummaryType.Sum));
			ReadDataItem(measure, element);
			return measure;
		}
		static void ReadDataItem(DataItem dataItem, XElement element) {
			dataItem.Name = (string)element.Attribute("Name");
			dataItem.Format = (string)element.Attribute("Format");
		}
		static DashboardLayoutNode ReadLayoutGroup(Dashboard dashboard, XElement element, bool isRoot) {
			string itemName = (string)element.Attribute("DashboardItem");
			if(itemName != null && dashboard.Groups[itemName] == null)
				throw new DashboardLoadException(string.Format("The layout names an unknown group '{0}'.", itemName));
			DashboardLayoutNode node = DashboardLayoutNode.CreateGroup(itemName, GetEnum(element, "Orientation", isRoot ? DashboardLayoutGroupOrientation.Vertical : DashboardLayoutGroupOrientation.Horizontal), GetDouble(element, "Weight") ?? 1);
			foreach(XElement child in element.Elements()) {
				switch(child.Name.LocalName) {
					case "LayoutGroup":
						node.ChildNodes.Add(ReadLayoutGroup(dashboard, child, false));
						break;
					case "LayoutItem":
						string childName = Required(child, "DashboardItem");
						if(dashboard.Items[childName] == null)
							throw new DashboardLoadException(string.Format("The layout names an unknown item '{0}'.", childName));
						node.ChildNodes.Add(DashboardLayoutNode.CreateItem(childName, GetDouble(child, "Weight") ?? 1));
						break;
					default:
						throw new DashboardLoadException(string.Format("Unknown layout element <{0}>.", child.Name.LocalName));
				}
			}
			return node;
		}
		/// <summary>
		/// Plain text as an RTF document: one paragraph per line, characters outside ASCII as
		/// Unicode escapes.
		/// </summary>
		internal static string ToRtf(string text) {
			StringBuilder builder = new StringBuilder(@"{\rtf1\ansi ");
			foreach(char c in text.Replace("\r\n", "\n")) {
				switch(c) {
					case '\\':
					case '{':
					case '}':
						builder.Append('\\').Append(c);
						break;
					case '\n':
						builder.Append(@"\par ");
						break;
					default:
						if(c > 127)
							builder.Append(@"\u").Append(((int)(short)c).ToString(CultureInfo.InvariantCulture)).Append('?');
						else
							builder.Append(c);
						break;
				}
			}
			return builder.Append('}').ToString();
		}
	}
}

namespace DevExpress.DashboardCommon {
	/// <summary>
	/// Thrown when a file or stream does not hold a dashboard the stand-in can read.
	/// </summary>
	public class DashboardLoadException : Exception {
		public DashboardLoadException(string message) : base(message) {
		}
		public DashboardLoadException(string message, Exception innerException) : base(message, innerException) {
		}
	}
}
